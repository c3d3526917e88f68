namespace Assets.Scripts.Models.Items
{
    public class ItemBow : ItemHandy
    {
    }
}
