using System.Collections.Generic;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Food and drink; Conversion (may be null) says what a campfire makes of it.
    /// </summary>
    public class ItemFood : ItemConsumable
    {
        public ItemConversion Conversion;
        public Dictionary<string, float> Effects = new Dictionary<string, float>();
    }
}
