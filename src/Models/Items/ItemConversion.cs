using System.Collections.Generic;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// What a converter ("well", "furnace", "campfire") makes of one unit of an item.
    /// </summary>
    public class ItemConversion
    {
        public string ConverterType;
        public Dictionary<string, int> ConvertResult = new Dictionary<string, int>();
    }
}
