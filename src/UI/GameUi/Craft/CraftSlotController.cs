/*
 * A single recipe slot in the craft grid. Init fills in the icon, localized name and workbench
 * marker and subscribes to clicks. A click is passed on to the craft panel, which then calls
 * Selected on every slot so only one shows the selected background.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Craft
{
    public class CraftSlotController : MonoBehaviour
    {
        public UISprite BackgroundSprite;
        public UISprite BackgroundSpriteSelected;
        public UISprite IconSprite;
        public GameObject IconWorkbecnhSprite;
        public UILabel NameLabel;

        private ItemBase _item;
        private GameManager _gameManager;
        private bool _isSelected;

        public void Init(ItemBase item, GameManager gameManager)
        {
            _gameManager = gameManager;
            _item = item;

            var size = 130;
            IconSprite.spriteName = _item.Icon;
            GameHelper.SetSpriteSizeByHeight(IconSprite, size, size);

            NameLabel.text = Localization.Get(_item.LocalizedName);

            IconWorkbecnhSprite.SetActive(item.NeedWorkbench);

            // Each call to Init adds another click handler, so it is meant to run once per slot.
            UIEventListener.Get(gameObject).onClick += Clicked;
        }

        public void Clicked(GameObject go)
        {
            // The slot reaches the panel through the game manager rather than holding a reference
            // to it.
            _gameManager.LevelManager.Player.PlayerUiController.GameScreenView.CraftPanel.OnCraftSlotClicked(_item);
        }

        public void Selected(bool isSelected)
        {
            _isSelected = isSelected;

            UpdateSelection();
        }

        private void UpdateSelection()
        {
            // Exactly one of the two background sprites is enabled at any time.
            if (_isSelected)
            {
                BackgroundSprite.enabled = false;
                BackgroundSpriteSelected.enabled = true;
            }
            else
            {
                BackgroundSprite.enabled = true;
                BackgroundSpriteSelected.enabled = false;
            }
        }
    }
}
