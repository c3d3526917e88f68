using System;
using System.IO;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Starts the game as the host does: a clean engine, the first scene's object carrying
    /// GameManager, then frames at a fixed step.
    /// </summary>
    public static class TestGame
    {
        public static string NewDataPath()
        {
            return Directory.CreateTempSubdirectory("game-test-").FullName;
        }

        public static GameManager Start(string dataPath = null, float seconds = 1f)
        {
            Frames.Reset();
            UnityEngine.Random.InitState(1);
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", dataPath ?? NewDataPath());
            var gameManager = new GameObject("GameManager").AddComponent<GameManager>();
            Run(seconds);
            return gameManager;
        }

        /// <summary>
        /// The island's terrain with one tree at the position, kept through the scene load.
        /// </summary>
        public static void PlantTree(Vector3 position, float heightScale = 1f)
        {
            var terrain = new GameObject("Terrain").AddComponent<Terrain>();
            terrain.transform.position = position;
            terrain.terrainData.treeInstances = new[] {new TreeInstance {heightScale = heightScale}};
            UnityEngine.Object.DontDestroyOnLoad(terrain.gameObject);
        }

        /// <summary>
        /// Holds the HUD's use button down for the given seconds, then lets it go; past a second it
        /// is a long tap.
        /// </summary>
        public static void PressUse(PlayerViewController player, float seconds)
        {
            var button = player.PlayerUiController.GameScreenView.ActionButtons.UseButton.gameObject;
            UIEventListener.Get(button).onPress(button, true);
            Run(seconds);
            UIEventListener.Get(button).onPress(button, false);
            Run(0.2f);
        }

        public static void Run(float seconds, float step = 0.1f)
        {
            for (var time = 0f; time < seconds; time += step)
            {
                Frames.Step(step);
            }
        }
    }
}
