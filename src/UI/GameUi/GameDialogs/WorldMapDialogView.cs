/*
 * Shows a world map dialog that puts a marker on the island matching the level manager's selected
 * scene. When the player clicks a different island, it saves the game, shows the loader screen and
 * asks the save/load manager to travel to that scene. Initialization wires the three island
 * objects and the close button to click handlers, localizes the island labels and places the
 * marker. Both the marker placement and the travel logic map the MainIsland object to the scene
 * name "FarmIsland". HarborIsland and LootIsland use their own names as scene names.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.UiBaseControllers;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    public class WorldMapDialogView : UiBaseDialogView
    {
        public GameObject CloseWindowButton;

        public GameObject PlayerPositionMarker;

        public GameObject MainIsland;
        public UILabel MainIslandLabel;

        public GameObject HarborIsland;
        public UILabel HarborIslandLabel;

        public GameObject LootIsland;
        public UILabel LootIslandLabel;

        private Dictionary<ItemBase, int> _travelPrice;
        private Dictionary<ItemBase, int> _travelPriceAlt;

        protected override void OnInitialize()
        {
            // All three islands share OnIslandClicked, which tells them apart by comparing the
            // clicked GameObject with these fields.
            UIEventListener.Get(MainIsland).onClick += OnIslandClicked;
            UIEventListener.Get(HarborIsland).onClick += OnIslandClicked;
            UIEventListener.Get(LootIsland).onClick += OnIslandClicked;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;

            RefreshPosition();

            MainIslandLabel.text = Localization.Get("isl-MainIsland");
            HarborIslandLabel.text = Localization.Get("isl-HarborIsland");
            LootIslandLabel.text = Localization.Get("isl-LootIsland");
            RefreshPosition();
        }

        /// <summary>
        /// Copies the local position of the island whose scene name equals SelectedScene onto the
        /// marker. Any other scene name matches no case and leaves the marker where it was. Copying
        /// localPosition only lines the marker up with an island when both share a parent
        /// transform.
        /// </summary>
        private void RefreshPosition()
        {
            var scene = GameManager.LevelManager.SelectedScene;
            switch (scene)
            {
                case "FarmIsland":
                    PlayerPositionMarker.transform.localPosition = MainIsland.transform.localPosition;
                    break;
                case "HarborIsland":
                    PlayerPositionMarker.transform.localPosition = HarborIsland.transform.localPosition;
                    break;
                case "LootIsland":
                    PlayerPositionMarker.transform.localPosition = LootIsland.transform.localPosition;
                    break;
            }
        }

        private void OnIslandClicked(GameObject go)
        {
            // The save runs before the travel check, so it happens on every island click,
            // including a click on the island the player is already on.
            GameManager.DataManager.SaveLoadManager.SaveGame(false);
            if (CanTravel())
            {
                var scene = GetCurrentScene();
                // A click on the island that matches the current scene falls through all three
                // branches, so nothing loads and the dialog stays open.
                if (go == MainIsland && scene != "FarmIsland")
                {
                    LoadIsland("FarmIsland");
                    Close();
                }
                else if (go == HarborIsland && scene != "HarborIsland")
                {
                    LoadIsland("HarborIsland");
                    Close();
                }
                else if (go == LootIsland && scene != "LootIsland")
                {
                    LoadIsland("LootIsland");
                    Close();
                }
            }
            else
            {
                // The localized template is filled with three format arguments. The warning dialog
                // receives the text under "localizedText" and a localization key under "title".
                var localizedText = string.Format(Localization.Get("ui-you_need_to_have_to_travel"), "2", "2", "2");
                var param = new Dictionary<string, object>
                {
                    {"localizedText", localizedText},
                    {"title", "ui-warning"}
                };
                GameManager.DisplayManager.ShowDialogView("WarningDialog", param);
                Close();
            }
        }

        private string GetCurrentScene()
        {
            return GameManager.LevelManager.SelectedScene;
        }

        /// <summary>
        /// Shows the loader screen and the user name first. It then sets SelectedScene before
        /// TravelToScene, so the level manager already names the destination when the travel
        /// starts.
        /// </summary>
        private void LoadIsland(string islandName)
        {
            var saveLoadManager = GameManager.DataManager.SaveLoadManager;
            GameManager.DisplayManager.LoaderScreen.Show();
            GameManager.DisplayManager.LoaderScreen.ShowPlayerId(GameManager.GameServerApi.User.UserName);

            GameManager.LevelManager.SelectedScene = islandName;
            saveLoadManager.TravelToScene(islandName);
        }

        public bool CanTravel()
        {
            return true;
        }

        private void PayTravelPrice(Dictionary<ItemBase, int> price)
        {
        }

        private void OnCloseClicked(GameObject go)
        {
            Close();
        }
    }
}
