/*
 * Saves a control unit's Id, its state as an int and its power consumption, and reads them back
 * with MyJsonHelper defaults for any missing field. Because State is stored as a number,
 * reordering the state enum would change what older saves load as.
 */
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity
{
    /// <summary>
    /// Save model of a control unit; State is the int of EcuState.
    /// </summary>
    public class ElectricalControlUnitSaveModel : BaseSceneSaveModel
    {
        public string Id;
        public int State;
        public float CurrentPowerConsumption;

        public ElectricalControlUnitSaveModel()
        {
            SaveModelType = SaveModelType.ElectricalControlUnit;
        }

        public override JSONObject Serialize()
        {
            var json = new JSONObject();
            json.AddField("Id", Id);
            json.AddField("State", State);
            json.AddField("CurrentPowerConsumption", CurrentPowerConsumption);
            return json;
        }

        public override void Deserialize(JSONObject json)
        {
            Id = MyJsonHelper.GetStringField(json, "Id");
            // GetIntField truncates toward zero, so a stored 2.7 loads as 2.
            State = MyJsonHelper.GetIntField(json, "State");
            CurrentPowerConsumption = MyJsonHelper.GetFloatField(json, "CurrentPowerConsumption");
        }
    }
}
