/*
 * Holds one scene's saved state as separate lists of save models, one list per kind of object. The
 * two-argument constructor fills the lists from a JSON object, and GetSerializedJson writes them
 * back under the same keys. Environment entries differ from the other kinds: a factory builds each
 * one from its "type" string, and the model then reads its own "data" node. SceneName is not
 * written to JSON, so whoever rebuilds the model has to pass the name in again. The static
 * IsLegacy flag is shared by every instance, and nothing in this class resets it.
 */
namespace Assets.Scripts.Models.SaveModels
{
	/// <summary>
	/// Save model of information about scene.
	/// </summary>
	public class SceneSaveModel
	{
		/// <summary>
		/// Name of scene.
		/// </summary>
		public string SceneName;
		/// <summary>
		/// Save model of construction objects.
		/// </summary>
		public System.Collections.Generic.List<MapConstructions.ConstructionObjectSaveModel> ConstructionObjects;
		/// <summary>
		/// Save model of objects in world on land.
		/// </summary>
		public System.Collections.Generic.List<GroundItemSaveModel> GroundItems;
		/// <summary>
		/// Save model of garden beds.
		/// </summary>
		public System.Collections.Generic.List<GardenBedSaveModel> GardenBeds;
		/// <summary>
		/// Save model of cars.
		/// </summary>
		public System.Collections.Generic.List<CarSaveModel> Cars;
        /// <summary>
        /// Save model of enviroment objects.
        /// </summary>
		public System.Collections.Generic.List<NewSaveSystem.BaseSceneSaveModel> EnviromentObjects;
        /// <summary>
        /// Set when a loaded save holds base save models in the legacy format.
        /// </summary>
		public static bool IsLegacy;
		/// <summary>
		/// Initialize object from serialized json object.
		/// </summary>
		/// <param name="sceneSaveJsonObject">Json which we need to deserialize.</param>
		/// <param name="sceneName">Name of old scene.</param>
		public SceneSaveModel(JSONObject sceneSaveJsonObject, string sceneName)
		{
			// Every list is created before any field is checked, so a JSON object without a given
			// section still gives an empty list rather than null.
			SceneName = sceneName;
			ConstructionObjects = new System.Collections.Generic.List<MapConstructions.ConstructionObjectSaveModel>();
			GroundItems = new System.Collections.Generic.List<GroundItemSaveModel>();
			GardenBeds = new System.Collections.Generic.List<GardenBedSaveModel>();
            EnviromentObjects = new System.Collections.Generic.List<NewSaveSystem.BaseSceneSaveModel>();
			Cars = new System.Collections.Generic.List<CarSaveModel>();
			if (sceneSaveJsonObject.HasField("ConstructionObjects"))
			{
				var array = sceneSaveJsonObject["ConstructionObjects"].list;
				// The presence of "baseSaveModels" decides which ConstructionObjectSaveModel
				// constructor runs. With it, every entry also receives the whole baseSaveModels
				// node alongside its own JSON.
				if (!sceneSaveJsonObject.HasField("baseSaveModels"))
				{
					foreach (var jsonObject in array)
					{
						ConstructionObjects.Add(new MapConstructions.ConstructionObjectSaveModel(jsonObject));
					}
				}
				else
				{
					// Because IsLegacy is static, once one legacy scene is loaded the flag stays
					// true for all instances and for later loads.
					IsLegacy = true;
					foreach (var jsonObject in array)
					{
						ConstructionObjects.Add(new MapConstructions.ConstructionObjectSaveModel(jsonObject, sceneSaveJsonObject["baseSaveModels"]));
					}
				}
			}
			if (sceneSaveJsonObject.HasField("GroundItems"))
			{
				foreach (var jsonObject in sceneSaveJsonObject["GroundItems"].list)
				{
					GroundItems.Add(new GroundItemSaveModel(jsonObject));
				}
			}
			if (sceneSaveJsonObject.HasField("GardenBeds"))
			{
				foreach (var jsonObject in sceneSaveJsonObject["GardenBeds"].list)
				{
					GardenBeds.Add(new GardenBedSaveModel(jsonObject));
				}
			}
			if (sceneSaveJsonObject.HasField("Cars"))
			{
				foreach (var jsonObject in sceneSaveJsonObject["Cars"].list)
				{
					Cars.Add(new CarSaveModel(jsonObject));
				}
			}
            // The key is spelled "Enviroment", and it must match the key GetSerializedJson writes,
            // or environment objects are lost on reload.
            if (sceneSaveJsonObject.HasField("Enviroment"))
            {
                foreach (var jsonObject in sceneSaveJsonObject["Enviroment"].list)
                {
                    // Each entry needs a "type" string for the factory and a "data" node for
                    // Deserialize, and the model is added only after it has read its data.
                    var model = FactoryManager.SaveModelFactory.GetSaveModel(jsonObject["type"].str);
                    model.Deserialize(jsonObject["data"]);
                    EnviromentObjects.Add(model);
                }
            }
		}
		/// <summary>
		/// Initialize object.
		/// </summary>
		public SceneSaveModel() {}
        /// <summary>
        /// Serialize object.
        /// </summary>
        /// <returns>Serialized json object.</returns>
        public JSONObject GetSerializedJson()
        {
            // The keys written here mirror the keys the constructor reads, which lets a saved
            // scene be loaded back.
            var resultJson = new JSONObject();
            // Lists are null only on an instance made with the parameterless constructor and left
            // unfilled. A null list leaves its key out entirely, while an empty list writes [].
            if (ConstructionObjects != null)
            {
                var array = new JSONObject(JSONObject.Type.ARRAY);
                foreach (var model in ConstructionObjects)
                {
                    array.Add(model.GetSerializedJson());
                }
                resultJson.AddField("ConstructionObjects", array);
            }
            if (GroundItems != null)
            {
                var array = new JSONObject(JSONObject.Type.ARRAY);
                foreach (var model in GroundItems)
                {
                    array.Add(model.GetSerializedJson());
                }
                resultJson.AddField("GroundItems", array);
            }
            if (GardenBeds != null)
            {
                var array = new JSONObject(JSONObject.Type.ARRAY);
                foreach (var model in GardenBeds)
                {
                    array.Add(model.GetSerializedJson());
                }
                resultJson.AddField("GardenBeds", array);
            }
            if (Cars != null)
            {
                var array = new JSONObject(JSONObject.Type.ARRAY);
                foreach (var model in Cars)
                {
                    array.Add(model.GetSerializedJson());
                }
                resultJson.AddField("Cars", array);
            }
            if (EnviromentObjects != null)
            {
                var array = new JSONObject(JSONObject.Type.ARRAY);
                foreach (var model in EnviromentObjects)
                {
                    // The constructor reads "type" and "data" back from each entry, so for a round
                    // trip SerializeToJson's output must carry both fields.
                    array.Add(model.SerializeToJson());
                }
                resultJson.AddField("Enviroment", array);
            }
            return resultJson;
        }
	}
}
