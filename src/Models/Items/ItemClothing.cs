namespace Assets.Scripts.Models.Items
{
    public class ItemClothing : ItemBase
    {
        public WearPoint WearPointType;
    }
}
