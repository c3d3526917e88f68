/*
 * Handles tools and torches held in the hand. Selecting an item instantiates its in-hand prefab on
 * the weapon placer and caches it as a tool or a torch. For a tool, an attack plays the attack
 * animation and starts a MeleeAttack. That action's OnAttackTime event runs OnMeleeAttack: a ray
 * from the screen centre finds a target, a material sound plays, the hit is dealt and the tool
 * wears down. A torch cannot attack; instead, ManualUpdate burns its condition every frame. Either
 * kind is dropped to empty hands once its condition falls to 0.05 or less (a tool only if
 * breakable).
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerActions;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.SpecialItems;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    public class MeleeItemController : BaseItemController
    {
        #region Fields

        /// <summary>
        /// Reach of the centre-screen ray in OnMeleeAttack; anything farther away counts as a swing
        /// through air.
        /// </summary>
        private const float MELEE_ATTACK_DISTANCE = 3f;

        private ItemTool _toolItem;
        private ItemTorch _torch;

        #endregion

        #region Methods

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();

            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Simple");
        }

        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            var itemHandy = itemHolder.Item as ItemHandy;

            HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReferenceScaleSaving(
                itemHandy.InHandPrefab, HandsController.WeaponPlacer);

            HandsController.SetAnimation(HandsAnimationType.Idle);

            // These casts yield null for other item types; _toolItem drives wear per hit in
            // UpdateItemConditionOnHit, and _torch drives wear over time in ManualUpdate.
            _toolItem = SelectedItem.Item as ItemTool;

            _torch = SelectedItem.Item as ItemTorch;
        }

        public override void AttackClicked()
        {
            base.AttackClicked();

            // Torches skip the animation and the MeleeAttack, so they never deal damage.
            if (SelectedItem.Item is ItemTorch)
            {
                return;
            }

            HandsController.SetAnimation(HandsAnimationType.Attack);

            // A new MeleeAttack is made on each click and OnMeleeAttack is subscribed to it, so
            // the hit is applied at the action's attack moment rather than at the click.
            Player.CurrentPlayerAction = new MeleeAttack();
            Player.CurrentPlayerAction.Init();
            (Player.CurrentPlayerAction as MeleeAttack).OnAttackTime += OnMeleeAttack;
        }

        private void OnMeleeAttack()
        {
            // Items with zero or negative damage points swing but do nothing at the hit moment: no
            // ray, no sound and no wear.
            if (SelectedItem == null || SelectedItem.Item.DamagePoints <= 0) return;

            var ray = PlayerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));

            if (Player.WorldInteractionController.RaycastIgnorePlayer(ray, out RaycastHit hit, MELEE_ATTACK_DISTANCE))
            {
                if (hit.collider != null)
                {
                    GameObject colliderObject = hit.collider.gameObject;

                    IHitable hitable = colliderObject.GetComponent<IHitable>();
                    // A collider without IHitable may carry a HitableReference pointing at the
                    // object that has one; that object's IHitable is used instead.
                    if (hitable == null)
                    {
                        HitableReference hitReference = colliderObject.GetComponent<HitableReference>();

                        if (hitReference != null)
                        {
                            hitable = hitReference.HitableObject.GetComponent<IHitable>();
                        }
                    }

                    if (hitable != null)
                    {
                        MaterialType materialType = hitable.GetMaterialType();

                        PlayHitSound(materialType);

                        hitable.Hit(SelectedItem.Item, 1);

                        UpdateItemConditionOnHit();

                        if (hitable != null && hitable.NeedShowDamage())
                        {
                            // Health is clamped at 0 for display, so a target left at -10 of 100
                            // shows "0/100".
                            string log = $"{Mathf.Max(0, hitable.GetHp())}/{hitable.GetMaxHp()}";

                            Player.PlayerUiController.ShowLogText(log);
                        }
                    }
                    else
                    {
                        PlayHitSound(MaterialType.None);
                    }
                }
            }
            else
            {
                PlayHitSound(MaterialType.None);
            }
        }

        private void UpdateItemConditionOnHit()
        {
            if (_toolItem != null && _toolItem.IsBreakable)
            {
                // Each hit subtracts the ratio SelfdestroyPoints / MaxConditionPoints. With a
                // ratio of 0.1, a tool at condition 1 drops to 0.9 after one hit, and after the
                // tenth hit it is at or near 0 and is unequipped.
                SelectedItem.Condition -= _toolItem.SelfdestroyPoints / _toolItem.MaxConditionPoints;

                if (SelectedItem.Condition < 0)
                {
                    SelectedItem.Condition = 0;
                }

                Player.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();

                // 0.05 is the same threshold that CanSelectItem in the equipment controller uses,
                // so a breakable item removed from the hands here cannot be selected again.
                if (SelectedItem.Condition <= 0.05)
                {
                    Player.PlayerEquipmentController.SetEmptyHands();
                }
            }
        }

        private void PlayHitSound(MaterialType matType)
        {
            // Only tools have sounds; for other items, and for materials not listed below, nothing
            // plays.
            var itemTool = SelectedItem.Item as ItemTool;
            if (itemTool != null)
            {
                if (matType == MaterialType.Wood)
                {
                    GameManager.SoundManager.PlayGameFx(itemTool.AttackWoodSound, 0, 1, false);
                }
                else if (matType == MaterialType.Stone)
                {
                    GameManager.SoundManager.PlayGameFx(itemTool.AttackStoneSound, 0, 1, false);
                }
                else if (matType == MaterialType.Meat)
                {
                    GameManager.SoundManager.PlayGameFx(itemTool.AttackBodySound, 0, 1, false);
                }
                else if (matType == MaterialType.None)
                {
                    GameManager.SoundManager.PlayGameFx(itemTool.AttackAirSound, 0, 1, false);
                }
                else if (matType == MaterialType.Iron)
                {
                    GameManager.SoundManager.PlayGameFx(itemTool.AttackIronSound, 0, 1, false);
                }
            }
        }

        public override void ManualUpdate(float deltaTime)
        {
            base.ManualUpdate(deltaTime);

            if (_torch != null && SelectedItem != null)
            {
                // Wear here scales with frame time, so the ratio acts as a per-second rate: at
                // 0.01, a torch starting at condition 1 lasts 95 seconds before reaching 0.05.
                SelectedItem.Condition -= (_torch.SelfdestroyPoints / _torch.MaxConditionPoints) * deltaTime;

                if (SelectedItem.Condition < 0)
                {
                    SelectedItem.Condition = 0;
                }

                Player.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();

                if (SelectedItem.Condition <= 0.05)
                {
                    Player.PlayerEquipmentController.SetEmptyHands();
                }
            }
        }

        #endregion
    }
}
