using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.MainManagers.DisplayManagers;
using Assets.Scripts.Controllers.MainManagers.GameReferences;
using Assets.Scripts.Controllers.MainManagers.InApps;
using Assets.Scripts.Controllers.MainManagers.QuestSystem;
using Assets.Scripts.Models;
using Assets.Scripts.Network;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// The first scene's object: holds the managers and services and boots the game.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public ParseRestGameServerApi GameServerApi { get; set; }
        public ReferencesManager ReferencesManager { get; set; }
        public DisplayManager DisplayManager { get; set; }
        public SoundManager SoundManager { get; set; }
        public DataManager DataManager { get; set; }
        public LevelManager LevelManager { get; set; }
        public QuestManager QuestManager { get; set; }
        public ShopManager ShopManager { get; set; }
        public GameMoney GameMoney { get; set; }

        private void Start()
        {
            throw new System.NotImplementedException();
        }
    }
}
