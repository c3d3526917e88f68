/*
 * Shows the selected item's icon, name and one-unit recipe, along with only the craft buttons that
 * fit the current state. SetItem stores the item and redraws. Each button hands its action to the
 * player's craft controller and then redraws, so the buttons follow the controller's state. The
 * controller is looked up through GameManager on every access rather than kept. OnInitialize must
 * run before any click, since it links the buttons and passes GameManager to the recipe view.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.GameUi.HUD;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Craft
{
    /// <summary>
    /// Description of the item selected in the craft panel: its recipe and the buttons that start,
    /// cancel or skip the craft.
    /// </summary>
    public class CraftDescriptionView : UiBaseWidget
    {
        public UISprite ItemIcon;
        public UILabel ItemNameLabel;
        public CraftRecipeView RecipeView;
        public GameObject StartCraftButton;
        public GameObject CancelCraftButton;
        public GameObject SkipCraftButton;

        private ItemBase _item;

        private PlayerCraftController CraftController
        {
            get { return GameManager.LevelManager.Player.CraftController; }
        }

        protected override void OnInitialize()
        {
            RecipeView.Initialize(GameManager);
            UIEventListener.Get(StartCraftButton).onClick += StartCraftClicked;
            UIEventListener.Get(CancelCraftButton).onClick += CancelCraftClicked;
            UIEventListener.Get(SkipCraftButton).onClick += SkipCraftClicked;
        }

        public void SetItem(ItemBase item)
        {
            _item = item;
            UpdateView();
        }

        public void UpdateView()
        {
            var state = GetState();
            // With no item, the icon, name and recipe keep whatever they last showed; only the
            // buttons change.
            if (_item != null)
            {
                ItemIcon.spriteName = _item.Icon;
                ItemNameLabel.text = Localization.Get(_item.LocalizedName);
                RecipeView.SetItemRecipe(_item.Recipe, 1);
            }

            StartCraftButton.SetActive(state == CraftDescriptionViewState.ReadyToCraft);
            CancelCraftButton.SetActive(state == CraftDescriptionViewState.CraftInProgress);
            SkipCraftButton.SetActive(state == CraftDescriptionViewState.CraftInProgress);
        }

        private CraftDescriptionViewState GetState()
        {
            // A running craft takes priority over the selection. Even with another item selected,
            // only Cancel and Skip are shown, and Start reappears once CurrentCraft is null.
            if (CraftController.CurrentCraft != null)
            {
                return CraftDescriptionViewState.CraftInProgress;
            }

            return _item != null ? CraftDescriptionViewState.ReadyToCraft : CraftDescriptionViewState.NoItemSelected;
        }

        private void StartCraftClicked(GameObject go)
        {
            // Always crafts one unit, matching the recipe shown for one.
            CraftController.StartNewCraft(_item, 1);
            UpdateView();
        }

        private void CancelCraftClicked(GameObject go)
        {
            CraftController.CancelCraft();
            UpdateView();
        }

        private void SkipCraftClicked(GameObject go)
        {
            CraftController.SkipCraft();
            UpdateView();
        }
    }
}
