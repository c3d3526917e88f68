/*
 * Names the kinds of selected item, with None at zero.
 */
namespace Assets.Scripts.Models.PlayerItems
{
    public enum SelectedItemState
    {
        None,
        Tool,
        Rifle,
        Pistol,
        Bow,
        FishingRod,
        Construction,
        Farming,
        GroundPlaced
    }
}
