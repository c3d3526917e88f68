/*
 * Keeps the current settings preset and moves it between the server, the game's reference data and
 * the running engine. Initialize must come first, because every other instance member dereferences
 * the game manager or the preset. ApplyMainSettings pushes the global values (quality level, grass
 * density, volumes, language). ApplyInGameSettings pushes the per-player values (camera draw
 * distance, movement sensitivity, sun shafts), so it needs LevelManager.Player to exist.
 * SendSettings serializes the preset to the server and also stores that JSON on the user object,
 * flagging it dirty.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers.GameReferences;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace Assets.Scripts.Models.GameSettings {
    public class SettingsManager {
        private GameManager _gameManager;

        /// <summary>
        /// The list order is the cycling order of SetNextLanguage, and every name GetSystemLanguage
        /// can return appears here.
        /// </summary>
        private readonly List<string> _languageKeyList = new List<string> {
            "English", "Russian", "Italian", "German", "French", "Spanish", "Portuguese", "Turkish", "Polish"
        };

        public GameSettingsPreset CurrentPreset { get; set; }

        public SettingsManager() {
        }

        /// <summary>
        /// Must run before any other member, since they all dereference the game manager or the
        /// preset. A user with no settings on the server starts from the "Default" preset of the
        /// references, in the system language.
        /// </summary>
        public void Initialize(GameManager gameManager) {
            _gameManager = gameManager;
            JSONObject serverSettings = _gameManager.GameServerApi.GetSettings();
            // A null response and an object with no keys both count as having no saved settings.
            if (serverSettings != null && serverSettings.keys.Count > 0) {
                CurrentPreset = new GameSettingsPreset(serverSettings);
            } else {
                JSONObject presets = new JSONObject(_gameManager.ReferencesManager.GetReference(ReferencesNames.GameSettingsPresets));
                CurrentPreset = new GameSettingsPreset(presets["Default"], GetSystemLanguage());
            }
        }

        public void SendSettings() {
            JSONObject json = CurrentPreset.GetSerializedJson();
            _gameManager.GameServerApi.SendSettings(json);
            _gameManager.GameServerApi.User.Settings = json;
            _gameManager.GameServerApi.User.IsDirty = true;
        }

        public string GetCurrentLanguage() {
            return CurrentPreset.CurrentLanguage;
        }

        public string SetNextLanguage() {
            // IndexOf returns -1 for a language missing from the list, giving index 0, which is
            // "English". "Polish" sits at index 8, so 8 + 1 = 9 reaches Count and wraps to 0.
            int nextIndex = _languageKeyList.IndexOf(CurrentPreset.CurrentLanguage) + 1;
            if (nextIndex >= _languageKeyList.Count)
                nextIndex = 0;
            CurrentPreset.CurrentLanguage = _languageKeyList[nextIndex];
            // The UI language switches at once, but the change reaches the server only when
            // SendSettings is called.
            Localization.language = CurrentPreset.CurrentLanguage;
            
            return CurrentPreset.CurrentLanguage;
        }

        /// <summary>
        /// Maps Unity's detected OS language onto a key of the language list; any language without
        /// a mapping falls to "English".
        /// </summary>
        public static string GetSystemLanguage() {
            string defaultLanguage = "English";
            if (Application.systemLanguage == SystemLanguage.Russian)
                defaultLanguage = "Russian";
            else if (Application.systemLanguage == SystemLanguage.English)
                defaultLanguage = "English";
            else if (Application.systemLanguage == SystemLanguage.Italian)
                defaultLanguage = "Italian";
            else if (Application.systemLanguage == SystemLanguage.German)
                defaultLanguage = "German";
            else if (Application.systemLanguage == SystemLanguage.French)
                defaultLanguage = "French";
            else if (Application.systemLanguage == SystemLanguage.Spanish)
                defaultLanguage = "Spanish";
            else if (Application.systemLanguage == SystemLanguage.Portuguese)
                defaultLanguage = "Portuguese";
            else if (Application.systemLanguage == SystemLanguage.Polish)
                defaultLanguage = "Polish";
            else if (Application.systemLanguage == SystemLanguage.Turkish)
                defaultLanguage = "Turkish";
            else
                defaultLanguage = "English";
            
            return defaultLanguage;
        }

        public void ApplyMainSettings() {
            // GraphicsQuality is passed straight through as the index into the project's quality
            // levels.
            QualitySettings.SetQualityLevel(CurrentPreset.GraphicsQuality);
            // With no active terrain the grass step is skipped, and the remaining settings are
            // still applied.
            if (Terrain.activeTerrain != null)
                Terrain.activeTerrain.detailObjectDensity = CurrentPreset.GrassAmount;
            _gameManager.SoundManager.SetCommonFxVolume(CurrentPreset.SoundVolume);
            _gameManager.SoundManager.SetCommonMusicVolume(CurrentPreset.MusicVolume);
            Localization.language = CurrentPreset.CurrentLanguage;
        }

        public void ApplyInGameSettings() {
            var playerViewController = _gameManager.LevelManager.Player;
            // DrawDistance can be from [100..1000]
            float drawDistance = 100f + CurrentPreset.DrawDistance * 900f;
            playerViewController.PlayerCameraFxController.SetMainCameraDrawDistance(drawDistance);

            // The raw 0..1 sensitivity value is used directly as the movement multiplier.
            playerViewController.PlayerMovementController.SensivityMult = CurrentPreset.ControlSensivity;

            // If the player camera has no SunShafts component, this setting is ignored.
            var sunShaftsCamera = playerViewController.PlayerCameraFxController.PlayerCamera.GetComponent<SunShafts>();
            if (sunShaftsCamera != null) {
                // Only the value 1 enables the effect; 0 and any other value disable it.
                sunShaftsCamera.enabled = CurrentPreset.SunShafts == 1;
            }
        }
    }
}
