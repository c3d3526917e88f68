/*
 * Shows a progress bar and an animation while the player has a craft in progress, by polling the
 * craft controller every frame.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.CraftModels;
using Assets.Scripts.UI.GameUi.HUD;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Craft
{
    public class CraftProgressWidget : UiBaseWidget
    {
        public UISprite FillSprite;
        public Animation CraftAnimation;

        /// <summary>
        /// Tracks whether the widget is showing, so Enable and Play, or Stop and Disable, run once
        /// per change instead of every frame.
        /// </summary>
        private bool _enabled;

        protected override void OnInitialize()
        {
            _enabled = false;

            Disable();
        }

        private void Update()
        {
            if (GameManager != null)
            {
                var currentCraft = GameManager.LevelManager.Player.CraftController.CurrentCraft;

                if (currentCraft != null)
                {
                    if (!_enabled)
                    {
                        Enable();
                        CraftAnimation.Play();
                        _enabled = true;
                    }

                    // The fill follows GetTotalProgress every frame for as long as the craft
                    // lasts.
                    FillSprite.fillAmount = currentCraft.GetTotalProgress();
                }
                else
                {
                    if (_enabled)
                    {
                        CraftAnimation.Stop();
                        Disable();
                        _enabled = false;
                    }
                }
            }
        }
    }
}
