/*
 * Drives the fishing rod. Each LateUpdate, a line is drawn from the rod tip to a point 3 units
 * below it, which snaps to the water surface when a downward ray hits water. While over water with
 * a fish near, a 2-second hook window opens. An attack inside that window catches the fish with a
 * 34% chance, if the spawn controller still has fish to give. A coroutine holds the caught fish at
 * the line end for about a second, then flags it dead and free, detaches it and adds one
 * "raw_sea_bream" to the inventory.
 */
using System.Collections;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Controllers.World.Underwater;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    public class RodItemController : BaseItemController
    {
        #region Properties

        /// <summary>
        /// End of the line in world space, and also where a caught fish is held; Vector3.zero means
        /// not yet set and is replaced by a point 3 units below the tip.
        /// </summary>
        public Vector3 PrevInWaterPos { get; set; }

        #endregion

        #region Fields

        private Transform _fishingRodEnd;
        private LineRenderer _rope;
        /// <summary>
        /// Remaining pause, in seconds, before the water raycast runs again.
        /// </summary>
        private float _refreshTimer = 0;
        /// <summary>
        /// Above 0 while a fish is on the hook and counting down; 0 or less means no bite, and -1
        /// marks a fish that was just caught.
        /// </summary>
        private float _fishOnTheHookTime;

        #endregion

        #region Methods

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();

            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Simple");

            // The rope and the tip reference are built once, on the first enable, and reused
            // across later enable and disable cycles.
            if (_rope == null)
            {
                _fishingRodEnd = HandsController.WeaponPlacer.transform;
                PrevInWaterPos = Vector3.zero;
                PrepareLine();
            }

            _rope.enabled = true;
        }

        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            HandsController.SetAnimation(HandsAnimationType.Idle);
        }

        public override void AttackClicked()
        {
            base.AttackClicked();

            HandsController.SetAnimation(HandsAnimationType.Attack);

            FishSpawnController fishSpawnController = GameManager.LevelManager.FishSpawnController;

            if (fishSpawnController.NearFish != null && _fishOnTheHookTime > 0)
            {
                // Integer Random.Range excludes the upper bound, so only values 66 to 99 succeed:
                // 34 of 100, a 34% chance per click.
                if (fishSpawnController.FishSpawnCount > 0 && Random.Range(0, 100) > 65)
                {
                    fishSpawnController.FishSpawnCount -= 1;

                    _fishOnTheHookTime = -1;

                    // StartCoroutine runs ReleaseFish up to its first yield at once, so the
                    // coroutine reads NearFish.transform before the next lines clear NearFish.
                    StartCoroutine(ReleaseFish(fishSpawnController.NearFish));
                    fishSpawnController.NearFish.IsDead = true;
                    fishSpawnController.NearFish = null;

                }
            }
        }

        private IEnumerator ReleaseFish(FishController fish)
        {
            FishSpawnController fishSpawnContr = GameManager.LevelManager.FishSpawnController;

            Transform fishTransf = fishSpawnContr.NearFish.transform;

            fishTransf.parent = _fishingRodEnd;
            // The fish is tilted relative to the rod tip; the loop below overwrites its world
            // position each frame, so the parent only ties its orientation to the rod.
            fishTransf.localEulerAngles = new Vector3(-90, 0, 0);

            float holdTime = 1;

            while (holdTime > 0)
            {
                fishTransf.position = PrevInWaterPos;

                holdTime -= Time.deltaTime;

                yield return new WaitForEndOfFrame();
            }

            fish.IsDead = true;
            fish.NeedToBeFree = true;

            fishTransf.parent = null;
            fishTransf.position = Vector3.zero;
            fishTransf.localEulerAngles = new Vector3(0, 0, 0);
            
            GameManager.LevelManager.Player.InventoryController.PlayerInventory.AddItem(
                FactoryManager.ItemHolderFactory.GetItem("raw_sea_bream", 1, 1.0f));
        }

        private void PrepareLine()
        {
            // The rope lives on its own root-level GameObject, not under this controller, which is
            // why OnDestroy destroys it explicitly.
            GameObject ropeObj = new GameObject();

            ropeObj.transform.position = Vector3.zero;
            ropeObj.AddComponent<LineRenderer>();

            _rope = ropeObj.GetComponent<LineRenderer>();
            _rope.material = new Material(Shader.Find("Particles/Additive"));

            Color lineColor = new Color(0.3f, 0.3f, 0.3f, 0.5f);

            _rope.SetColors(lineColor, lineColor);
            _rope.SetWidth(0.025f, 0.025f);
        }

        private void LateUpdate()
        {
            if(_rope != null && _rope.enabled)
            {
                if(PrevInWaterPos == Vector3.zero)
                {
                    PrevInWaterPos = _fishingRodEnd.position + Vector3.down * 3;
                }

                // The line is drawn to last frame's end point. The value is then reset to 3 units
                // below the tip and may be moved to the water hit below, so the drawn end lags by
                // one frame.
                _rope.SetPosition(0, _fishingRodEnd.position);
                _rope.SetPosition(1, PrevInWaterPos);

                PrevInWaterPos = _fishingRodEnd.position + Vector3.down * 3;

                // After a miss, the hook window closes and the water raycast is skipped for 2
                // seconds.
                if (_refreshTimer <= 0)
                {
                    Ray ray = new Ray(_fishingRodEnd.position, Vector3.down);

                    if (Physics.Raycast(ray, out RaycastHit hit, 3))
                    {
                        // Hitting anything other than water, or being under water, counts as a
                        // miss.
                        if (hit.collider.GetComponent<WaterVolumeController>() != null &&
                            !Player.PlayerStatsController.IsUnderWater)
                        {
                            PrevInWaterPos = hit.point;

                            // A bite opens the 2-second window and plays the custom animation; if
                            // the fish is still near when the window runs out, it opens again on
                            // the next frame.
                            if(GameManager.LevelManager.FishSpawnController.NearFish != null && _fishOnTheHookTime <= 0)
                            {
                                _fishOnTheHookTime = 2;
                                HandsController.SetAnimation(HandsAnimationType.Custom);
                            }
                            if(_fishOnTheHookTime > 0)
                            {
                                _fishOnTheHookTime -= Time.deltaTime;
                            }
                        }
                        else
                        {
                            _refreshTimer = 2;
                            _fishOnTheHookTime = 0;
                        }
                    }
                    else
                    {
                        _refreshTimer = 2;
                        _fishOnTheHookTime = 0;
                    }
                }
                else
                {
                    _refreshTimer -= Time.deltaTime;
                }
            }
        }

        protected override void OnControllerDisable()
        {
            base.OnControllerDisable();

            _rope.enabled = false;
        }

        private void OnDestroy()
        {
            if(_rope != null)
            {
                Destroy(_rope.gameObject);
            }
        }

        #endregion
    }
}
