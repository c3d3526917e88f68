using Assets.GUI;
using Assets.Scripts.Controllers.Environment;
using Assets.Scripts.UI._2D;
using Assets.Scripts.UI._2D.MainMenu;
using UnityEngine;
using Assets.Scripts.Utility;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Values follow declaration order; inserting a member shifts all that follow.
    /// </summary>
    public enum GameState
    {
        CoreScene,
        MainMenu,
        IntroScene,
        LevelInitialized
    }

    public enum LoadManagerState
    {
        CreatingNewGame,
        LoadingGame,
        Travel
    }
}
