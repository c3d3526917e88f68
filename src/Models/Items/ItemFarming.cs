namespace Assets.Scripts.Models.Items
{
    public class ItemFarming : ItemGroundPlaced
    {
    }
}
