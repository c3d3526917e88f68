namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Fitting placed on a construction part (window, door, wall or floor object).
    /// </summary>
    public class ItemConstructionCustom : ItemBase
    {
        public string TemplatePrefab;
        public ConstructionCustomType ConstructionType;
    }
}
