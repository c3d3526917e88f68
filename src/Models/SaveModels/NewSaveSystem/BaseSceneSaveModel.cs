namespace Assets.Scripts.Models.SaveModels.NewSaveSystem
{
    /// <summary>
    /// Base of the save models. SerializeToJson writes {"type": SaveModelType, "data": Serialize()};
    /// SaveModelFactory makes the model from "type".
    /// </summary>
    public abstract class BaseSceneSaveModel
    {
        public SaveModelType SaveModelType { get; protected set; }

        public abstract JSONObject Serialize();

        public abstract void Deserialize(JSONObject json);

        public JSONObject SerializeToJson()
        {
            var json = new JSONObject();
            json.AddField("type", SaveModelType.ToString());
            json.AddField("data", Serialize());
            return json;
        }
    }
}
