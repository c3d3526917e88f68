/*
 * Loading screen that covers the game while a scene loads and fades out once the scene arrives.
 * Show turns on the background, picture, collider and content, and stops any fade still running.
 * When Unity reports a loaded level, the content and progress bar go away and FadeBackground fades
 * out the plain background. Each frame, Update polls the AsyncOperation handed in through
 * SetLoadLevelAsyncOperation and mirrors its progress on the bar.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.UI.LoadingUi
{
        public class LoaderScreen : MonoBehaviour
        {
                public UISprite LoaderBackground;
                public UITexture LoaderBackgroundImage;
                public BoxCollider LoaderBackgroundCollider;
                public GameObject LoaderContent;
                public UILabel PlayerIdText;

                public UiHelpScripts.UiProgressBarController LoadingBar;

                /// <summary>
                /// True from Show until FadeBackground finishes, including the fade itself.
                /// </summary>
                public bool IsEnabled { get; private set; }

                /// <summary>
                /// Handle of the running fade, so Show can stop it part way and put the alpha back
                /// to 1.
                /// </summary>
                private Coroutine _fadeCoroutine;

                private AsyncOperation _loadLevelAsyncOperation;
                /// <summary>
                /// Records that the async load drove the bar on an earlier frame, so the bar is
                /// disabled once when the load ends rather than every frame.
                /// </summary>
                private bool _loadingLevel;

                public void Initialize()
                {
                        LoaderBackground.gameObject.SetActive(false);
                        LoaderContent.SetActive(false);
                        IsEnabled = false;
                }

                public void Show()
                {
                        LoadingBar.Disable();
                        if (_fadeCoroutine != null)
                        {
                                StopCoroutine(_fadeCoroutine);
                                // A fade stopped part way leaves the background semi-transparent,
                                // so alpha is reset here.
                                LoaderBackground.color = new Color(LoaderBackground.color.r, LoaderBackground.color.g, LoaderBackground.color.b, 1f);
                                _fadeCoroutine = null;
                        }
                        LoaderBackground.gameObject.SetActive(true);
                        LoaderBackgroundImage.enabled = true;
                        LoaderBackgroundCollider.enabled = true;
                        LoaderContent.SetActive(true);
                        IsEnabled = true;
                }

                public void SetProgressBarFillAmount(float fillAmount)
                {
                        LoadingBar.SetFillAmount(fillAmount);
                }

                public void SetProgressBarFillAmount(float fillAmount, string textToShow)
                {
                        LoadingBar.SetFillAmount(fillAmount, textToShow);
                }

                public void ShowPlayerId(string playerId)
                {
                }

                /// <summary>
                /// Unity message sent after a scene finishes loading; IsEnabled stays true here and
                /// is cleared only at the end of the fade.
                /// </summary>
                private void OnLevelWasLoaded(int level)
                {
                        _fadeCoroutine = StartCoroutine(FadeBackground());
                        LoaderContent.SetActive(false);
                        LoadingBar.Disable();
                }

                private IEnumerator FadeBackground()
                {
                        // The picture disappears at once; only the plain sprite fades.
                        LoaderBackgroundImage.enabled = false;
                        yield return new WaitForSeconds(1);
                        float fadeTimeMax = 2f;
                        // Alpha is the remaining fraction of 2 s: with 1.5 s left it is 0.75, and
                        // it reaches 0 after about two seconds of frames.
                        for (float fadeTime = fadeTimeMax; fadeTime > 0; fadeTime -= Time.deltaTime)
                        {
                                LoaderBackground.color = new Color(LoaderBackground.color.r, LoaderBackground.color.g, LoaderBackground.color.b, fadeTime / fadeTimeMax);
                                yield return new WaitForEndOfFrame();
                        }
                        // After the fade the sprite is hidden and its alpha set back to 1, so the
                        // next Show starts fully opaque.
                        LoaderBackground.gameObject.SetActive(false);
                        LoaderBackgroundCollider.enabled = false;
                        LoaderBackground.color = new Color(LoaderBackground.color.r, LoaderBackground.color.g, LoaderBackground.color.b, 1f);
                        IsEnabled = false;
                        _fadeCoroutine = null;
                }

                void Update()
                {
                        CheckIfLoadingLevel();
                }

                public void SetLoadLevelAsyncOperation(AsyncOperation asyncOper)
                {
                        _loadLevelAsyncOperation = asyncOper;
                }
                
                private void CheckIfLoadingLevel()
                {
                        // No progress is written before an operation is set or once it is done.
                        if (_loadLevelAsyncOperation != null && !_loadLevelAsyncOperation.isDone)
                        {
                                LoadingBar.SetFillAmount(_loadLevelAsyncOperation.progress);
                                _loadingLevel = true;
                        }
                        else if(_loadingLevel)
                        {
                                _loadingLevel = false;
                                
                                LoadingBar.Disable();
                        }
                }
        }
}
