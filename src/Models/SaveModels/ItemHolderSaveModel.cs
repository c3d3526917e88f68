/*
 * Save model of an item holder, read from and written to JSON. All five keys are always written,
 * so holders with no ammo or fluid save 0 for them. ItemHolderFactory.GetItem(ItemHolderSaveModel)
 * applies those two values only to the matching holder types.
 */
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.SaveModels
{
    /// <summary>
    /// Save model of an item holder. AmmoAmount and FluidAmount are used by firearm and fluid can
    /// holders only.
    /// </summary>
    public class ItemHolderSaveModel
    {
        public string ItemName;
        public int Amount;
        public float Condition;
        public int AmmoAmount;
        public float FluidAmount;

        public ItemHolderSaveModel()
        {
        }

        public ItemHolderSaveModel(JSONObject jsonObject)
        {
            // Keys match those in GetSerializedJson one for one, and no fallbacks are passed.
            ItemName = MyJsonHelper.GetStringField(jsonObject, "ItemName");
            Amount = MyJsonHelper.GetIntField(jsonObject, "Amount");
            Condition = MyJsonHelper.GetFloatField(jsonObject, "Condition");
            AmmoAmount = MyJsonHelper.GetIntField(jsonObject, "AmmoAmount");
            FluidAmount = MyJsonHelper.GetFloatField(jsonObject, "FluidAmount");
        }

        public JSONObject GetSerializedJson()
        {
            // Writes every field whatever the holder type, so saved data always has the same
            // shape.
            var json = new JSONObject();
            json.AddField("ItemName", ItemName);
            json.AddField("Amount", Amount);
            json.AddField("Condition", Condition);
            json.AddField("AmmoAmount", AmmoAmount);
            json.AddField("FluidAmount", FluidAmount);
            return json;
        }
    }
}
