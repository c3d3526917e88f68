namespace Assets.Scripts.Models.SaveModels
{
	/// <summary>
	/// Save model of the whole game: the player and every visited scene.
	/// </summary>
	public class SaveModel
	{
		public PlayerSaveModel PlayerSaveModel;
		public AllScenesSaveModel AllScenesSaveModel;
	}
}
