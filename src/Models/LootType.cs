/*
 * Names loot kinds, including gas station fuel and bunker rooms.
 */
namespace Assets.Scripts.Models
{
    public enum LootType
    {
        Simple,
        GasStation,
        GasStationFuel,
        BunkerRoom
    }
}
