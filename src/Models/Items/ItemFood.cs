using System.Collections.Generic;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Food and drink; Conversion (may be null) says what a campfire makes of it.
    /// </summary>
    public class ItemFood : ItemConsumable
    {
        public ItemConversion Conversion;
        public Dictionary<string, float> Effects = new Dictionary<string, float>();

        public ItemFood(JSONObject json) : base(json)
        {
            Conversion = ItemConversion.GetModel(json);
            foreach (var effect in MyJsonHelper.GetDictStringObject(json, "effects"))
            {
                Effects[effect.Key] = effect.Value.n;
            }
        }
    }
}
