namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Can for fluids; its holder is a LiquidCanItemHolder.
    /// </summary>
    public class ItemFluidCan : ItemBase
    {
        public float CanVolume;
    }
}
