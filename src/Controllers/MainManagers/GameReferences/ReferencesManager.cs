/*
 * Holds the game's reference texts keyed by name and loads them from either text assets bundled
 * under Resources/References or a password-protected zip at persistentDataPath/refs.zip.
 * Initialize must run first: it fills the enum-to-name table used by both the bundled load and
 * GetReference, and sets LocalRefsPath. Callers then read single texts by enum value through
 * GetReference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ionic.Zip;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers.GameReferences
{
    public class ReferencesManager
    {
        /// <summary>
        /// Read only in Initialize, so it must be set before that call for the SaveGameTest
        /// reference to be added.
        /// </summary>
        public bool HaveSavedGameForDebug = false;
        /// <summary>
        /// ReferencesLoader resets it to -1000 before a server request and stores it in PlayerPrefs
        /// once a new zip is reported written.
        /// </summary>
        public int RemoteRefVersion;
        public string LocalRefsPath { get; set; }

        public readonly Dictionary<ReferencesNames, string> ReferenceName =
            new Dictionary<ReferencesNames, string>();

        public Dictionary<string, string> References = new Dictionary<string, string>();
        /// <summary>
        /// Compared by ReferencesLoader with the BuildVersion stored in PlayerPrefs; a mismatch
        /// deletes the cached zip.
        /// </summary>
        public int BuildVersion = 5;
        private bool _developmentMode = true;


        private GameManager _gameManager;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;

            // Each value is both the bundled asset name and the zip entry stem used as the
            // References key, e.g. GameWorldTimeData maps to "WorldTimeData"; Add throws if
            // Initialize runs twice on one instance.
            ReferenceName.Add(ReferencesNames.Paths, "Paths");
            ReferenceName.Add(ReferencesNames.MoneyShop, "MoneyShop");
            ReferenceName.Add(ReferencesNames.Items, "Items");
            ReferenceName.Add(ReferencesNames.PlayerInitialData, "PlayerInitialData");
            ReferenceName.Add(ReferencesNames.TestConfiguration, "TestConfiguration");
            ReferenceName.Add(ReferencesNames.ProducerTemplates, "ProducerTemplates");
            ReferenceName.Add(ReferencesNames.PlantsData, "PlantsData");
            ReferenceName.Add(ReferencesNames.GameSettingsPresets, "GameSettingsPresets");
            ReferenceName.Add(ReferencesNames.GameWorldTimeData, "WorldTimeData");
            ReferenceName.Add(ReferencesNames.DailyBonus, "DailyBonus");
            ReferenceName.Add(ReferencesNames.Animals, "Animals");
            ReferenceName.Add(ReferencesNames.BaseBuildings, "BaseBuildings");
            ReferenceName.Add(ReferencesNames.PlayerStats, "PlayerStats");
            
            if (HaveSavedGameForDebug)
            {
                ReferenceName.Add(ReferencesNames.SaveGameTest, "SaveGameTest");
            }
            LocalRefsPath = Application.persistentDataPath + "/refs.zip";
        }

        /// <summary>
        /// Returns true after loading bundled texts when development mode is on or forced; false
        /// means nothing was loaded and the caller must use another source.
        /// </summary>
        public bool LoadReferencesDevMode(bool forceDevelopmentMode = false)
        {
            if (_developmentMode || forceDevelopmentMode)
            {
                LoadReferencesDevelopmentMode();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the whole archive into a new dictionary and replaces References only after every
        /// entry succeeds; a missing file logs an error and keeps the current texts.
        /// </summary>
        public void LoadLocalReferences()
        {
            if (File.Exists(LocalRefsPath))
            {
                Debug.Log("local references FOUND - load refs from local zip in  " + LocalRefsPath);
                var stringsReferencesDictionary = new Dictionary<string, string>();

                using (var zip = File.OpenRead(LocalRefsPath))
                using (var archive = ZipFile.Read(zip))
                {
                    foreach (var entry in archive.Entries)
                    {
                        var memStream = new MemoryStream();
                        entry.ExtractWithPassword(memStream, "<zip-password>");
                        // The key is the entry name up to its first dot, e.g. "Items.json" becomes
                        // "Items"; two entries with the same stem make Add throw.
                        stringsReferencesDictionary.Add(entry.FileName.Split('.')[0],
                            Encoding.UTF8.GetString(memStream.ToArray()));
                    }
                }

                References = stringsReferencesDictionary;
            }
            else
            {
                Debug.LogError("When try load - local refs not found. File not exist: " + LocalRefsPath);
            }
        }

        /// <summary>
        /// Overwrites or adds one entry per mapped name and keeps any other keys; an asset missing
        /// from Resources makes Load return null and reading text throw.
        /// </summary>
        private void LoadReferencesDevelopmentMode()
        {
            Debug.Log("Load references in DEV_MODE");
            foreach (var value in ReferenceName.Values)
            {
                References[value] = Resources.Load<TextAsset>("References/" + value).text;
            }
        }

        /// <summary>
        /// An enum value absent from ReferenceName throws KeyNotFoundException, since that lookup
        /// sits outside the try; a mapped name with no loaded text logs and returns null.
        /// </summary>
        public string GetReference(ReferencesNames name)
        {
            var refName = ReferenceName[name];
            try
            {
                return References[refName];
            }
            catch (KeyNotFoundException)
            {
                Debug.Log("Справочник не найден");
                return null;
            }
        }
    }
}
