using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Blueprint; using it teaches the recipe of the item named by Item.
    /// </summary>
    public class ItemBlueprint : ItemBase
    {
        public string Item;

        public ItemBlueprint(JSONObject json) : base(json)
        {
            Item = MyJsonHelper.GetStringField(json, "item", string.Empty);
        }
    }
}
