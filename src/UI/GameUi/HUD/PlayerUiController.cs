/*
 * Bridge from the player to the HUD. Init finds the scene's GameScreenView and initializes it. The
 * other methods forward damage effects, center and log text, item pick-up notices and marker
 * toggles to its widgets. All of them read GameScreenView, so Init must run first.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    /// <summary>
    /// Added to the player by PlayerViewController.LinkPlayerUi; links the player to the game
    /// screen of the scene.
    /// </summary>
    public class PlayerUiController : MonoBehaviour
    {
        public GameScreenView GameScreenView { get; private set; }

        public void Init(GameManager gameManager)
        {
            // FindObjectOfType returns the first active GameScreenView in the scene, or null if
            // there is none, in which case the next line throws.
            GameScreenView = FindObjectOfType<GameScreenView>();
            GameScreenView.Init(gameManager);
        }

        public void ShowDamageEffect()
        {
            GameScreenView.ScreenEffects.ShowDamageEffect();
        }

        public void SetCenterInfoText(string text)
        {
            GameScreenView.ScreenCenterView.CentralInfoLabel.text = text;
        }

        public void ShowLogText(string text)
        {
            GameScreenView.ScreenCenterView.InfoLog.ShowText(text);
        }

        public void ShowItemAddedText(ItemHolder itemHolder)
        {
            GameScreenView.ResourceIncomeWidget.SetItem(itemHolder);
        }

        /// <summary>
        /// Shows the pick-up button with the item's icon, or hides it for null.
        /// </summary>
        public void UpdateGetItemButton(ItemBase item)
        {
            var button = GameScreenView.ActionButtons.GetItemFromGroundButton;
            button.gameObject.SetActive(item != null);
            if (item != null)
                button.IconSprite.spriteName = item.Icon;
        }

        public void EnableNoConstructionMarker(bool enable)
        {
            GameScreenView.NoConstructionMarker.SetActive(enable);
        }

        public void EnableWorkbenchMarker(bool enable)
        {
            GameScreenView.CraftView.WorkbenchMarker.SetActive(enable);
        }
    }
}
