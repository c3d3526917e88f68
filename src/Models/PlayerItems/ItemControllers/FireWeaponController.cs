/*
 * Drives a held firearm. The magazine count lives on the FireWeaponItemHolder, and the reserve is
 * the inventory resource named by WeaponItem.Ammo. Selection spawns the in-hand model, initialises
 * its GunController, resolves the ammo item and reports counts through OnAmmoChange. Attacks fire
 * a ray from the screen centre, spend one round and wear the weapon's condition. ReloadFinished
 * moves rounds from the bag into the magazine.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Controllers.Characters.PlayerControllers;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
	public class FireWeaponController : BaseItemController
	{
		protected ItemFirearm WeaponItem;
		protected FireWeaponItemHolder SelectedFireWeapon;
		protected ItemAmmo AmmoItem;
		protected Controllers.WeaponControllers.GunController GunController;

		public FireWeaponController() : base() { }

		protected override void OnControllerEnable()
		{
			base.OnControllerEnable();
			GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Weapon");
		}

		protected override void OnItemWasSelected(ItemHolder itemHolder)
		{
			WeaponItem = SelectedItem.Item as ItemFirearm;
			SelectedFireWeapon = SelectedItem as FireWeaponItemHolder;

			HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReferenceScaleSaving(WeaponItem.InHandPrefab, HandsController.WeaponPlacer);
			HandsController.SetAnimation(HandsAnimationType.Idle);

			GunController = HandsController.InstantiatedWeapon.GetComponent<Controllers.WeaponControllers.GunController>();
			GunController.Initialize(Player);

			// Resolved once per selection; the same item is passed to Hit as the projectile.
			AmmoItem = FactoryManager.ItemBasePool.GetItem(WeaponItem.Ammo) as ItemAmmo;

			// The listener receives the weapon, the rounds in the magazine, the rounds in the bag
			// and the ammo item.
			if (Player.PlayerEquipmentController.OnAmmoChange != null)
				Player.PlayerEquipmentController.OnAmmoChange(WeaponItem, SelectedFireWeapon.AmmoAmount,
					Player.InventoryController.PlayerInventory.GetAmountResourceByName(WeaponItem.Ammo), AmmoItem);

		}

		public override void ReloadFinished()
		{
			base.ReloadFinished();

			// Example: MaxAmmo 30 with 12 loaded needs 18. A bag of 10 takes the else branch and
			// loads 10, giving 22. A bag of 50 loads 18, and a bag of exactly 18 also loads 18
			// through the else branch.
			int ammoForReload = WeaponItem.MaxAmmo - SelectedFireWeapon.AmmoAmount;
			if (ammoForReload == 0) return;

			int ammoInBag = Player.InventoryController.PlayerInventory.GetAmountResourceByName(WeaponItem.Ammo);
			if (ammoInBag == 0) return;

			if (ammoForReload < ammoInBag)
			{
				SelectedFireWeapon.AmmoAmount += ammoForReload;
				Player.InventoryController.PlayerInventory.RemoveAmountResourceByName(WeaponItem.Ammo, ammoForReload);
			}
			else
			{
				SelectedFireWeapon.AmmoAmount += ammoInBag;
				Player.InventoryController.PlayerInventory.RemoveAmountResourceByName(WeaponItem.Ammo, ammoInBag);
			}

				if (Player.PlayerEquipmentController.OnAmmoChange != null)
					Player.PlayerEquipmentController.OnAmmoChange(WeaponItem, SelectedFireWeapon.AmmoAmount,
						Player.InventoryController.PlayerInventory.GetAmountResourceByName(WeaponItem.Ammo), AmmoItem);

			// The inventory changed, so the bag is flagged for refresh and the quick slots are
			// redrawn.
			Player.InventoryController.PlayerInventory.BagInventory.ChangedAndNeedsRefresh = true;
			Player.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();
		}

		public override void AttackClicked()
		{
			base.AttackClicked();
			int ammoAmount = SelectedFireWeapon.AmmoAmount;
			// An empty magazine plays only the empty sound: no animation, no ray and no wear.
			if (ammoAmount == 0)
			{
				GameManager.SoundManager.PlayGameFxForced(WeaponItem.EmptySound);
				return;
			}

			HandsController.SetAnimation(HandsAnimationType.Attack);
			GameManager.SoundManager.PlayGameFxForced(WeaponItem.ShotSound);
			GunController.MakeShotEffect();

			UnityEngine.Ray ray = PlayerCamera.ViewportPointToRay(new UnityEngine.Vector3(.5f, .5f));
			UnityEngine.RaycastHit hit;
			// Hits are sought only within ShootRange.
			if (Player.WorldInteractionController.RaycastIgnorePlayer(ray, out hit, WeaponItem.ShootRange))
			{
				IHitable hitable = hit.collider.gameObject.GetComponent<IHitable>();
				if (hitable != null)
				{
					hitable.Hit(AmmoItem, 1f);
				}
				UnityEngine.Rigidbody rb = hit.collider.gameObject.GetComponent<UnityEngine.Rigidbody>();
				if (rb != null)
				{
					// Any rigidbody hit gets a fixed impulse of 10 along the ray.
					rb.AddForce(ray.direction.normalized * 10, UnityEngine.ForceMode.Impulse);
				}
			}
			// The round is spent whether or not the ray hit anything.
			SelectedFireWeapon.AmmoAmount--;

			if (Player.PlayerEquipmentController.OnAmmoChange != null)
				Player.PlayerEquipmentController.OnAmmoChange(WeaponItem, SelectedFireWeapon.AmmoAmount,
					Player.InventoryController.PlayerInventory.GetAmountResourceByName(WeaponItem.Ammo), 
					AmmoItem);

			UpdateItemConditionOnHit();
		}

		void UpdateItemConditionOnHit()
		{
			if (WeaponItem != null && WeaponItem.IsBreakable)
			{
				// Each shot removes SelfdestroyPoints / MaxConditionPoints from the condition,
				// clamped at 0.
				SelectedItem.Condition -= WeaponItem.SelfdestroyPoints / WeaponItem.MaxConditionPoints;
				if (SelectedItem.Condition < 0f)
				{
					SelectedItem.Condition = 0f;
				}
				Player.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();
				// At 0.05 or below the weapon is taken out of the hands, before the condition
				// reaches zero.
				if (SelectedItem.Condition <= 0.05)
				{
					Player.PlayerEquipmentController.SetEmptyHands();
				}
			}
		}

		public override void ReloadClicked()
		{
			base.ReloadClicked();
			// Only the sound plays here; ammo is moved in ReloadFinished.
			GameManager.SoundManager.PlayGameFx(WeaponItem.ReloadSound);
		}
	}
}
