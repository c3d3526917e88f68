using Assets.Scripts.Models.SaveModels;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Saves and loads the game and moves the player between scenes.
    /// </summary>
    public class SaveLoadManager : MonoBehaviour
    {
        /// <summary>
        /// The loaded save; null when there is none.
        /// </summary>
        public SaveModel GameWorldSaveModel { get; private set; }

        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public void SaveGame(bool saveToServer)
        {
            throw new System.NotImplementedException();
        }

        public void TravelToScene(string sceneName)
        {
            throw new System.NotImplementedException();
        }
    }
}
