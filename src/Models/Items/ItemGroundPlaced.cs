namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Item placed on the ground: TemplatePrefab is the preview, Prefab the placed object.
    /// </summary>
    public class ItemGroundPlaced : ItemBase
    {
        public string TemplatePrefab;
    }
}
