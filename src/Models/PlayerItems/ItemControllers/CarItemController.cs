namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// Controller while the player drives a car: no hands, no item.
    /// </summary>
    public class CarItemController : BaseItemController
    {
    }
}
