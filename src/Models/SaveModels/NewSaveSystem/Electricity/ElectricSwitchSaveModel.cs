/*
 * Holds a switch's saved state and writes it as a flat JSON object with LinedId, State and EcuId.
 * The constructor tags the model with its SaveModelType so the factory can rebuild it. Deserialize
 * reads through MyJsonHelper, so a missing string field becomes an empty string and a missing
 * State becomes false.
 */
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity
{
    /// <summary>
    /// Save model of a switch; EcuId is "none" for a switch with no control unit.
    /// </summary>
    public class ElectricSwitchSaveModel : BaseSceneSaveModel
    {
        public string LinedId;
        public bool State;
        public string EcuId;

        public ElectricSwitchSaveModel()
        {
            SaveModelType = SaveModelType.ElectricSwitch;
        }

        public override JSONObject Serialize()
        {
            var json = new JSONObject();
            json.AddField("LinedId", LinedId);
            json.AddField("State", new JSONObject(State));
            json.AddField("EcuId", EcuId);
            return json;
        }

        public override void Deserialize(JSONObject json)
        {
            LinedId = MyJsonHelper.GetStringField(json, "LinedId");
            State = MyJsonHelper.GetBoolField(json, "State");
            EcuId = MyJsonHelper.GetStringField(json, "EcuId");
        }
    }
}
