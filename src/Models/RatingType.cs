/*
 * Names rating categories, from days on the island to best driver.
 */
namespace Assets.Scripts.Models
{
    public enum RatingType
    {
        DaysOnTheIsland,
        BestHunter,
        BestMiner,
        BestWalker,
        SkyscraperOwner,
        BestFarmer,
        BestDriver
    }
}
