namespace Assets.Scripts.Models.SaveModels
{
	/// <summary>
	/// Save model of the whole game: the scene the player is in, the player and every visited scene.
	/// </summary>
	public class SaveModel
	{
		public string SceneName;
		public PlayerSaveModel PlayerSaveModel;
		public AllScenesSaveModel AllScenesSaveModel;

		public SaveModel()
		{
		}

		public SaveModel(JSONObject jsonObject)
		{
			SceneName = jsonObject["SceneName"].str;
			PlayerSaveModel = new PlayerSaveModel(jsonObject["PlayerSaveModel"]);
			AllScenesSaveModel = new AllScenesSaveModel(jsonObject["AllScenesSaveModel"]);
		}

		public JSONObject GetSerializedJson()
		{
			var json = new JSONObject();
			json.AddField("SceneName", SceneName);
			json.AddField("PlayerSaveModel", PlayerSaveModel.GetSerializedJson());
			json.AddField("AllScenesSaveModel", AllScenesSaveModel.GetSerializedJson());
			return json;
		}
	}
}
