using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity
{
    /// <summary>
    /// Save model of a generator; EcuId is "none" for a generator with no control unit.
    /// </summary>
    public class ElectricGeneratorSaveModel : BaseSceneSaveModel
    {
        public string EcuId;

        public ElectricGeneratorSaveModel()
        {
            SaveModelType = SaveModelType.Generator;
        }

        public override JSONObject Serialize()
        {
            var json = new JSONObject();
            json.AddField("EcuId", EcuId);
            return json;
        }

        public override void Deserialize(JSONObject json)
        {
            EcuId = MyJsonHelper.GetStringField(json, "EcuId");
        }
    }
}
