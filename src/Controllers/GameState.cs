/*
 * Enumerates top-level game phases and the three ways loading can begin: a new game, a saved game
 * or travel.
 */
using UnityEngine;
using Assets.Scripts.Utility;

namespace Assets.Scripts.Controllers
{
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
