using Assets.Scripts.Models.Base;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// An item that may drop as a reward: Chance in percent, Amount from Min to Max.
    /// </summary>
    public class ItemRewardModel
    {
        public string ItemName;
        public int Chance;
        public Range Amount;

        public ItemRewardModel(JSONObject json)
        {
            ItemName = MyJsonHelper.GetStringField(json, "item_name", string.Empty);
            Chance = MyJsonHelper.GetIntField(json, "chance", 0);
            Amount = new Range
            {
                Min = MyJsonHelper.GetIntField(json, "amount_min", 0),
                Max = MyJsonHelper.GetIntField(json, "amount_max", 0)
            };
        }
    }
}
