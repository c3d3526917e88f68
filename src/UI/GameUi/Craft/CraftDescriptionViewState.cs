/*
 * Names the states of the craft description view: nothing selected, ready to craft, or crafting.
 */
namespace Assets.Scripts.UI.GameUi.Craft
{
    public enum CraftDescriptionViewState
    {
        NoItemSelected,
        ReadyToCraft,
        CraftInProgress,
    }
}
