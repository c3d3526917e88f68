using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Can for fluids; its holder is a LiquidCanItemHolder.
    /// </summary>
    public class ItemFluidCan : ItemBase
    {
        public float CanVolume;

        public ItemFluidCan(JSONObject json) : base(json)
        {
            CanVolume = MyJsonHelper.GetFloatField(json, "can_volume", 0.0f);
        }
    }
}
