namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Raw material; Conversion (may be null) says what a converter makes of it.
    /// </summary>
    public class ItemResource : ItemBase
    {
        public ItemConversion Conversion;

        public ItemResource(JSONObject json) : base(json)
        {
            Conversion = ItemConversion.GetModel(json);
        }
    }
}
