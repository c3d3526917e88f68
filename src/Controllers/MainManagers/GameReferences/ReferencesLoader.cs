/*
 * Decides where the game's reference texts come from and reports completion through
 * OnReferencesLoaded. LoadReferences logs in, or signs up a default user when no local user data
 * is stored, and WaitForReadyToPlay then polls the server API's ReadyToPlay for up to 10 s while
 * filling the loader bar. The texts come either from bundled resources or from
 * LoadReferencesCoroutine. That coroutine checks the cached zip against PlayerPrefs, asks the
 * server for references and polls RefLoadStatus until a file is written, loading fails or time
 * runs out. Every path through it ends by invoking OnReferencesLoaded when set.
 */
using System;
using System.Collections;
using System.IO;
using Assets.Scripts.Network.Models;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts.Controllers.MainManagers.GameReferences
{
    public class ReferencesLoader : MonoBehaviour
    {
        /// <summary>
        /// Sentinel for "no usable cached reference version", used for localRefVersion,
        /// RemoteRefVersion and the stored ReferenceVersion.
        /// </summary>
        private const int NoRefVersion = -1000;

        public Action OnReferencesLoaded;
        public RefLoadStatus RefLoadStatus;

        private GameManager _gameManager;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        /// <summary>
        /// Must follow Initialize, since it reads the GameManager's server API; it returns before
        /// any references are loaded.
        /// </summary>
        public void LoadReferences()
        {
            var networkService = _gameManager.GameServerApi;

            var localUserData = networkService.LocalUserData;

            // With no stored user, a default user is created and registered and ReadyToPlay is set
            // at once, so the wait loop below is skipped entirely.
            if (string.IsNullOrEmpty(localUserData))
            {
                Debug.Log("Local user data NOT found...");

                networkService.CreateDefaultUserModel();
                networkService.SignUpAndLogin(networkService.User.UserName, networkService.User.Password);
                
                networkService.ReadyToPlay = true;
            }
            else
            {
                Debug.Log("Local user data found...");
                
                // Stored data is parsed into the user, whose saved name and password are used to
                // log in; ReadyToPlay is not set here, so the coroutine waits for it.
                networkService.User = new ParseUser(localUserData);

                Debug.Log("Created user from local data...  " + localUserData);
                networkService.LogIn(networkService.User.UserName, networkService.User.Password, string.Empty);
            }

            Debug.Log("READY_TO_PLAY = " + networkService.ReadyToPlay);

            StartCoroutine(WaitForReadyToPlay());
        }

        private IEnumerator WaitForReadyToPlay()
        {
            Debug.Log("WAIT ReadyToPlay?");
            var networkService = _gameManager.GameServerApi;

            // Polls every 0.2 s for about 10 s (some 50 checks). The bar shows 1 - timeout/10,
            // e.g. 0 on the first check and 0.02 on the next, labelled connection_to_server above
            // 7 s and planting_trees down to 5 s (fill about 0.5); below that it is left as is.
            float timeout = 10;
            float initialTimeOut = timeout;
            
            while (timeout > 0 && !networkService.ReadyToPlay)
            {
                yield return new WaitForSeconds(0.2f);

                if (timeout > 7)
                {
                    _gameManager.DisplayManager.LoaderScreen.SetProgressBarFillAmount(1 - timeout / initialTimeOut,
                        "connection_to_server");

                }
                else if (timeout > 5)
                {
                    _gameManager.DisplayManager.LoaderScreen.SetProgressBarFillAmount(1 - timeout / initialTimeOut,
                        "planting_trees");
                }
                
                timeout -= 0.2f;
            }

            // A timeout does not stop loading: both branches go on, and only the ready branch sets
            // the bar to 0.5.
            if (networkService.ReadyToPlay)
            {
                _gameManager.DisplayManager.LoaderScreen.SetProgressBarFillAmount(0.5f, "awaking_animals");

                Debug.Log("WAIT FINISHED READY_TO_PLAY = " + networkService.ReadyToPlay);
                LoadReferencesWhenReadyToPlay();
            }
            else
            {
                Debug.LogWarning("READY TO PLAY TIMEOUT!");
                LoadReferencesWhenReadyToPlay();
            }
        }

        /// <summary>
        /// When the manager's dev mode loads bundled references, the server path is skipped and the
        /// callback fires at once; otherwise the coroutine takes over.
        /// </summary>
        private void LoadReferencesWhenReadyToPlay()
        {
            var loadedFromDev = _gameManager.ReferencesManager.LoadReferencesDevMode();
            if (loadedFromDev)
            {
                if (OnReferencesLoaded != null)
                {
                    OnReferencesLoaded();
                }
            }
            else
            {
                StartCoroutine(LoadReferencesCoroutine());
            }
        }

        private IEnumerator LoadReferencesCoroutine()
        {
            Debug.Log("START LoadReferencesCoroutine");
            // Stays NoRefVersion unless a cached zip exists together with its recorded version.
            int localRefVersion = NoRefVersion;

            var refManager = _gameManager.ReferencesManager;
            var networkService = _gameManager.GameServerApi;


            // A stored build version that differs from the manager's invalidates the cache, e.g.
            // stored 4 against 5 deletes the zip and resets a stored ReferenceVersion; with no
            // stored BuildVersion this check is skipped.
            if (PlayerPrefs.HasKey("BuildVersion"))
            {
                var localBuildVer = PlayerPrefs.GetInt("BuildVersion");
                var recentBuildVer = refManager.BuildVersion;
                if (localBuildVer != recentBuildVer)
                {
                    Debug.Log(string.Format("LocalBuildVer != RecentBuildVer ({0} != {1})", localBuildVer,
                        recentBuildVer));
                    File.Delete(refManager.LocalRefsPath);
                    localRefVersion = NoRefVersion;
                    if (PlayerPrefs.HasKey("ReferenceVersion"))
                    {
                        PlayerPrefs.SetInt("ReferenceVersion", NoRefVersion);
                    }
                }
                else
                {
                    Debug.Log(string.Format("LocalBuildVer == RecentBuildVer ({0} == {1})", localBuildVer,
                        recentBuildVer));
                }
            }

            // A zip without a recorded version cannot be compared with the server, so it is
            // deleted; localRefVersion therefore holds a real version only while the zip exists.
            if (File.Exists(_gameManager.ReferencesManager.LocalRefsPath))
            {
                if (PlayerPrefs.HasKey("ReferenceVersion"))
                {
                    localRefVersion = PlayerPrefs.GetInt("ReferenceVersion");
                }
                else
                {
                    Debug.Log("DeleteFile because ReferenceVersion Not Found");
                    File.Delete(refManager.LocalRefsPath);
                    localRefVersion = NoRefVersion;
                }
            }
            Debug.Log("Check local ReferenceVersion = " + localRefVersion);

            // Reset before the server call so states left from an earlier run do not satisfy the
            // waits below.
            RefLoadStatus = RefLoadStatus.None;
            refManager.RemoteRefVersion = NoRefVersion;
            Debug.Log("RefLoadStatus" + RefLoadStatus);
            // Without a login the server is not asked: bundled references are forced and the
            // coroutine ends after firing the callback.
            if (!networkService.User.IsLoggedIn)
            {
                Debug.Log("User is NOT LoggedIn, LoadReferencesDevMode");
                refManager.LoadReferencesDevMode(true);
                if (OnReferencesLoaded != null)
                {
                    OnReferencesLoaded();
                }
                Debug.Log("STOP LoadReferencesCoroutine");
                yield break;
            }

            Debug.Log("User is LoggedIn, then try load refs from server");
            // The loader itself is passed to the server API; RefLoadStatus values other than None
            // and Abort are not set in this class, so the waits below depend on that call changing
            // them.
            networkService.LoadReferences(localRefVersion, _gameManager, this);

            // First wait: up to 3 s in 0.5 s steps (6 checks) while the status is LoadingRefsInfo;
            // any other status, None included, ends it at once.
            float timeout = 3;
            while (timeout > 0 && RefLoadStatus == RefLoadStatus.LoadingRefsInfo)
            {
                yield return new WaitForSeconds(0.5f);
                timeout -= 0.5f;
                Debug.Log("WAIT LoadingRefsInfo timeout = " + timeout);
            }

            if (RefLoadStatus != RefLoadStatus.RefsFileWritten)
            {
                //Refs parsed, wait for fileSaved if need...
                timeout = 20;

                // Second wait: up to 20 s in 0.5 s steps (40 checks), ending early on
                // RefsFileWritten or RefsLoadFailed.
                while (RefLoadStatus != RefLoadStatus.RefsFileWritten && RefLoadStatus != RefLoadStatus.RefsLoadFailed &&
                       timeout > 0)
                {
                    yield return new WaitForSeconds(0.5f);
                    timeout -= 0.5f;
                    Debug.Log("WAIT RefsFileWritten timeout = " + timeout);
                }

                // The server's version is stored only once a written zip is reported, so a later
                // run never pairs that version with an unwritten file.
                if (RefLoadStatus == RefLoadStatus.RefsFileWritten)
                {
                    Debug.Log("Save RemoteRefsVersion to local after zip was written");
                    PlayerPrefs.SetInt("ReferenceVersion", refManager.RemoteRefVersion);
                }
                else if (RefLoadStatus == RefLoadStatus.RefsFileLoaded)
                {
                    // This wait lasts up to 20 s more; a file still not written then ends as
                    // Abort, so OnReferencesLoaded still fires below.
                    timeout = 20;
                    while (RefLoadStatus != RefLoadStatus.RefsFileWritten && timeout > 0)
                    {
                        // Polls once per frame, subtracting each frame's Time.deltaTime from the
                        // 20 s.
                        yield return new WaitForEndOfFrame();
                        timeout -= Time.deltaTime;
                        Debug.Log("WAIT fileWritten?");
                    }

                    if (RefLoadStatus != RefLoadStatus.RefsFileWritten)
                    {
                        RefLoadStatus = RefLoadStatus.Abort;
                    }
                    else
                    {
                        Debug.Log("STOP fileWritten!");
                        Debug.Log("SET local ReferenceVersion = " + refManager.RemoteRefVersion);
                        PlayerPrefs.SetInt("ReferenceVersion", refManager.RemoteRefVersion);
                    }
                }
                else
                {
                    // Any other state, such as RefsLoadFailed or an expired wait, becomes Abort; a
                    // cached zip, if any, is still used below.
                    RefLoadStatus = RefLoadStatus.Abort;
                }
            }
            else
            {
                Debug.Log("FileWritten!");
                Debug.Log("SET local ReferenceVersion = " + refManager.RemoteRefVersion);
                PlayerPrefs.SetInt("ReferenceVersion", refManager.RemoteRefVersion);
            }

            // Bundled references are the fallback only when there was neither a cached version nor
            // a new file; e.g. Abort with cached version 12 still loads the old zip through
            // LoadLocalReferences.
            if (localRefVersion == NoRefVersion && RefLoadStatus != RefLoadStatus.RefsFileWritten)
            {
                Debug.Log("locacl references NOT FOUND - load refs in dev mode...");
                refManager.LoadReferencesDevMode(true);
            }
            else
            {
                refManager.LoadLocalReferences();
            }

            // Reached on every server-branch path, Abort included, so the caller is always told
            // loading ended.
            if (OnReferencesLoaded != null)
            {
                OnReferencesLoaded();
            }
        }
    }
}
