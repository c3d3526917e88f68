using System.Collections.Generic;

namespace Assets.Scripts.Models.SaveModels
{
	/// <summary>
	/// Save models of the scenes, keyed by scene name.
	/// </summary>
	public class AllScenesSaveModel
	{
		public Dictionary<string, SceneSaveModel> ScenesData = new Dictionary<string, SceneSaveModel>();
	}
}
