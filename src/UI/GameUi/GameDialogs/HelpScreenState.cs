/*
 * Tracks which level of the help screen is shown: categories, an item list or one item.
 */
namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    public enum HelpScreenState
    {
        Categories,
        Items,
        SelectedItem
    }
}
