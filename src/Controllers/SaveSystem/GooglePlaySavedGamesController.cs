namespace Assets.Scripts.Controllers.SaveSystem
{
    /// <summary>
    /// Google Play Saved Games; CloudSaveController does not use it yet.
    /// </summary>
    public class GooglePlaySavedGamesController
    {
        public void Initialize(GameManager gameManager)
        {
        }
    }
}
