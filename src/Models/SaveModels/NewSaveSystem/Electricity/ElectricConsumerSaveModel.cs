using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity
{
    /// <summary>
    /// Save model of a consumer; SwitchId is "none" for a consumer with no switch.
    /// </summary>
    public class ElectricConsumerSaveModel : BaseSceneSaveModel
    {
        public string SwitchId;

        public ElectricConsumerSaveModel()
        {
            SaveModelType = SaveModelType.ElectricConsumer;
        }

        public override JSONObject Serialize()
        {
            var json = new JSONObject();
            json.AddField("SwitchId", SwitchId);
            return json;
        }

        public override void Deserialize(JSONObject json)
        {
            SwitchId = MyJsonHelper.GetStringField(json, "SwitchId");
        }
    }
}
