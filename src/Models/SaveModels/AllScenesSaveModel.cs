/*
 * Reads and writes the save data of every scene, one SceneSaveModel per scene name.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.SaveModels
{
	/// <summary>
	/// Save models of the scenes, keyed by scene name.
	/// </summary>
	public class AllScenesSaveModel
	{
		public Dictionary<string, SceneSaveModel> ScenesData = new Dictionary<string, SceneSaveModel>();

		public AllScenesSaveModel()
		{
		}

		public AllScenesSaveModel(JSONObject jsonObject)
		{
			// keys and list are parallel, so keys[i] is the scene name of list[i]; each scene
			// model is also given its name.
			for (int i = 0; i < jsonObject.keys.Count; i++)
			{
				ScenesData[jsonObject.keys[i]] = new SceneSaveModel(jsonObject.list[i], jsonObject.keys[i]);
			}
		}

		public JSONObject GetSerializedJson()
		{
			var json = new JSONObject();
			foreach (var pair in ScenesData)
			{
				// Each scene is written under its own name, which the JSON constructor reads back
				// as the key.
				json.AddField(pair.Key, pair.Value.GetSerializedJson());
			}
			return json;
		}
	}
}
