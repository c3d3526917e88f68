using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Item placed on the ground: TemplatePrefab is the preview, Prefab the placed object.
    /// </summary>
    public class ItemGroundPlaced : ItemBase
    {
        public string TemplatePrefab;

        public ItemGroundPlaced(JSONObject json) : base(json)
        {
            TemplatePrefab = MyJsonHelper.GetStringField(json, "template_prefab", string.Empty);
        }
    }
}
