namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Construction block: TemplatePrefab is the preview, Prefab the built part.
    /// </summary>
    public class ItemConstruction : ItemBase
    {
        public string TemplatePrefab;
        public ConstructionObjectType ConstructionType;
    }
}
