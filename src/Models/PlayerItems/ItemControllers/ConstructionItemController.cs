/*
 * Lets the player preview and place building blocks taken from the inventory. Selecting an item
 * turns on construction mode, resets the rotation and height offset, puts a template in the hands
 * slot and switches the HUD. ManualUpdate moves the template every frame: foundations snap onto
 * terrain, other blocks snap to a matching placer found by repeated raycasts, and anything else
 * goes to the carry point. AttackClicked makes the same raycast decisions and builds the real
 * prefab at the template's pose. It then registers the object with the construction manager,
 * consumes one item and publishes OnPlaceItem.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MapConstructions;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// служит для отображения и установки объектов, являющихся отдельными блоками построек, активируется из инвентаря
    /// </summary>
    public class ConstructionItemController : BaseItemController
    {
        public ConstructionItemController() : base() { }

        /// <summary>
        /// отступ высоты объекта от земли
        /// </summary>
        private float _constructionHeightMod = 0f;
        /// <summary>
        /// The setter clamps to the range -1 to 1, so setting 1.3 stores 1. With the 0.2 steps from
        /// PlusClicked and MinusClicked, five presses from 0 reach a bound, and further presses
        /// leave the value there.
        /// </summary>
        public float ConstructionHeightMod
        {
            get { return _constructionHeightMod; }
            set
            {
                _constructionHeightMod = value;
                if (_constructionHeightMod < -1f) _constructionHeightMod = -1f;
                if (_constructionHeightMod > 1f) _constructionHeightMod = 1f;
            }
        }

        /// <summary>
        /// угол поворота
        /// </summary>
        private float _constructionAngle = 0f;

        /// <summary>
        /// Fetched from the construction manager on the first selection and reused afterwards;
        /// placed blocks are parented under it in AttackClicked.
        /// </summary>
        private GameObject _constructionsRoot;
        /// <summary>
        /// The two item types are checked independently. ItemConstruction gets HUD_Construction and
        /// ItemConstructionCustom gets HUD_Simple; any other item leaves the hands slot unchanged.
        /// </summary>
        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            if (_constructionsRoot == null)
                _constructionsRoot = GameManager.LevelManager.ConstructionManager.GetConstructionsRoot();

            // Construction mode is switched back off in OnControllerDisable.
            GameManager.LevelManager.ConstructionManager.SetConstructionMode(true);

            // Both values reset on every selection, so a newly chosen block starts unrotated and
            // at zero height offset.
            _constructionAngle = 0f;
            ConstructionHeightMod = 0f;

            //строимый объект
            if (itemHolder.Item is ItemConstruction)
            {
                HandsController.InstantiatedWeapon =
                                                    GameResourcesManager.InstantiateFromReference((itemHolder.Item as ItemConstruction).TemplatePrefab);

                GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Construction");
            }
            if (itemHolder.Item is ItemConstructionCustom)
            {
                HandsController.InstantiatedWeapon =
                GameResourcesManager.InstantiateFromReference((itemHolder.Item as ItemConstructionCustom).TemplatePrefab);

                GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Simple");
            }

        }

        protected override void OnControllerDisable()
        {
            GameManager.LevelManager.ConstructionManager.SetConstructionMode(false);
        }

        /// <summary>
        /// Raises the offset by 0.2 through the clamping property. Only the foundation-on-terrain
        /// path in CheckConstructionTemplateUpdate reads the offset.
        /// </summary>
        public override void PlusClicked()
        {
            ConstructionHeightMod += 0.2f;
        }

        public override void MinusClicked()
        {
            ConstructionHeightMod -= 0.2f;
        }

        public override void RotateClicked()
        {
            RotateConstructionItem();
        }

        /// <summary>
        /// The angle grows by 90 per click without wrapping (0, 90, 180, 270, 360, ...). It is
        /// applied to the template at once and is written again every frame while a placer is
        /// found.
        /// </summary>
        private void RotateConstructionItem()
        {
            _constructionAngle += 90f;
            UpdateConstructionRotation(HandsController.InstantiatedWeapon.transform);

        }
        /// <summary>
        /// обновление каждый кадр
        /// </summary>
        /// <param name="deltaTime"></param>
        public override void ManualUpdate(float deltaTime)
        {
            // All per-frame work is template positioning; placement itself happens only in
            // AttackClicked.
            CheckConstructionTemplateUpdate();
        }

        /// <summary>
        /// перемещение по поверхности
        /// </summary>
        private void CheckConstructionTemplateUpdate()
        {
            // With no template in hands there is nothing to position.
            if (HandsController.InstantiatedWeapon == null)
            {
                return;
            }
            Transform templateTransform = HandsController.InstantiatedWeapon.transform;

            // Terrain is tried first: a foundation's terrain hit returns early and the placer
            // search is skipped; other blocks go on placers only, as in AttackClicked.
            if (SelectedItem.Item is ItemConstruction)
            {
                var item = SelectedItem.Item as ItemConstruction;

                // The ray goes from the centre of the main camera's viewport, so the crosshair
                // decides where blocks go.
                Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f));
                RaycastHit hit;

                //op-301: Режим "фундамент"
                const float RAYCAST_DISTANCE = 10f;
                // This path needs all three conditions: a hit within 10 units, that hit being
                // terrain, and the block being a Foundation. A foundation that hits anything else
                // falls through to the placer search.
                if (Player.WorldInteractionController.RaycastIgnorePlayer(ray, out hit, RAYCAST_DISTANCE) && hit.collider is TerrainCollider
                    && item.ConstructionType == ConstructionObjectType.Foundation)
                {
                    // The world position is set first, then the local Y is replaced. Snapping
                    // therefore happens in the parent's space. Example: local y 3.7 floors to 3,
                    // plus 2 gives 5, and a height offset of 0.4 gives 5.4.
                    templateTransform.position = hit.point;
                    Vector3 pos = templateTransform.localPosition;
                    pos.y = Mathf.FloorToInt(pos.y); 
                    pos.y += 2f; 
                    /* + 2f сделано для того чтобы опускание "фундамента" учитывало рельеф */
                    pos.y += ConstructionHeightMod;
                    // Returning here skips the placer search and the carry-point fallback for this
                    // frame.
                    templateTransform.localPosition = pos;
                    return; //прерываем выполнение функции
                }


                //op-301: Режим "грань" 
                ConstructionPartPlacer constructionPlacement = RaycastWhileNotFoundConstructionPlacer(ray, RAYCAST_DISTANCE, item.ConstructionType, 4);
                // A null result means terrain, an unrelated collider, a miss, or no match within
                // four casts.
                if (constructionPlacement != null)
                {
                    templateTransform.position = constructionPlacement.transform.position;
                    templateTransform.rotation = constructionPlacement.transform.rotation;

                    // The template takes the placer's pose, but its local Y angle is replaced, not
                    // added to, by the player's angle. A placer yaw of 45 with an angle of 90 ends
                    // at 90.
                    Vector3 eulerAngles = templateTransform.localEulerAngles;
                    eulerAngles.y = _constructionAngle;
                    templateTransform.localEulerAngles = eulerAngles;
                    return; //прерываем выполнение функции
                }
            }

            if (SelectedItem.Item is ItemConstructionCustom)
            {
                var item = SelectedItem.Item as ItemConstructionCustom;

                const float RAYCAST_DISTANCE = 10f;
                Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f));
                Vector3? hitPos;
                // Uses the custom search; hitPos receives the point of the last ray hit.
                ConstructionCustomPartPlacer wallPlacer = RaycastWhileNotFoundConstructionCustomPlacer(ray, RAYCAST_DISTANCE, item.ConstructionType, out hitPos, 4);
                if (wallPlacer != null)
                {
                    // WallPlaced follows the exact hit point on the placer surface. Other custom
                    // types snap to the placer's own origin.
                    if (item.ConstructionType == ConstructionCustomType.WallPlaced)
                    {
                        //костыль чтобы пока стены есть и нет рационализаторов - оставляем как есть и имеющейся системой
                        templateTransform.rotation = wallPlacer.transform.rotation;
                        // When a placer is returned, hitPos holds that hit's point, so with this
                        // search the placer-position branch is not taken.
                        templateTransform.position = hitPos != null ? hitPos.Value : wallPlacer.transform.position;

                    }
                    else
                    {
                        templateTransform.position = wallPlacer.transform.position;
                        templateTransform.rotation = wallPlacer.transform.rotation;
                    }

                    return; //прерываем выполнение функции
                }
            }
            // Reached when no branch above returned, including when no placer matched. The
            // template sits at the carry point and keeps its last rotation.
            templateTransform.position = Player.WorldInteractionController.CarryObjectPoint.transform.position;

        }

        /// <summary>
        /// обновляем поворот
        /// </summary>
        /// <param name="constructionTransform"></param>
        private void UpdateConstructionRotation(Transform constructionTransform)
        {
            // Only the local Y angle is overwritten; local X and Z are kept.
            Vector3 eulerAngles = constructionTransform.localEulerAngles;
            eulerAngles.y = _constructionAngle;
            constructionTransform.localEulerAngles = eulerAngles;
        }

        /// <summary>
        /// выбор объекта строения и его постройка при нажатии на атаку
        /// </summary>
        public override void AttackClicked()
        {
            //op-301
            if (!Player.WorldInteractionController.CanBuild)
            {
                // The CanBuild gate stops both item kinds before any raycast, so nothing is
                // consumed when building is refused.
                Player.PlayerUiController.ShowLogText(Localization.Get("ui-you_cant_build_here"));
                return;
            }

            // Only ItemConstruction with type Foundation may be placed straight onto terrain; other
            // types fall through to the placer search.
            if (SelectedItem.Item is ItemConstruction)
            {
                // If this branch finds neither terrain nor a placer, execution reaches the custom
                // check, which fails, and the click does nothing.
                var item = SelectedItem.Item as ItemConstruction;

                const float RAYCAST_DISTANCE = 10f;
                Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f));
                RaycastHit hit;

                //op-301: Режим "фундамент"
                if (Player.WorldInteractionController.RaycastIgnorePlayer(ray, out hit, RAYCAST_DISTANCE) && hit.collider is TerrainCollider
                    && item.ConstructionType == ConstructionObjectType.Foundation)
                {
                    // The real block uses the template's current pose, which ManualUpdate already
                    // snapped with the height offset, rather than the raw hit point.
                    var templateTransform = HandsController.InstantiatedWeapon.transform;

                    Vector3 globalPos = templateTransform.position;
                    Quaternion globalRot = templateTransform.localRotation;

                    var constructionManager = Player.GameManager.LevelManager.ConstructionManager;

                    // Instantiated directly under the constructions root with scale one.
                    var constructionObjectGameObj = GameResourcesManager.InstantiateFromReferenceGlobal(item.Prefab,
                                                                _constructionsRoot,
                                                                globalPos,
                                                                Vector3.one,
                                                                globalRot);
                    // Init runs before PlaceObject, so the manager receives an initialised object.
                    var constructionObj = constructionObjectGameObj.GetComponent<ConstructionObject>();
                    constructionObj.Init(constructionManager, item);
                    constructionManager.PlaceObject(constructionObj);

                    ReduceItemAmount(1);

                    // The event carries the item's first name; Names must hold at least one entry.
                    EventBus.Instance.Publish(Topic.OnPlaceItem, new PlaceItemMessage(item.Names[0]));

                    return;
                }

                //op-301: Режим "грань" --------S
                ConstructionPartPlacer constructionPlacement = RaycastWhileNotFoundConstructionPlacer(ray, RAYCAST_DISTANCE, item.ConstructionType, 4);
                // The placer found here can differ from last frame's, because the search runs
                // again at click time.
                if (constructionPlacement != null)
                {
                    //---------------------Еще один кусочек взят из старого метода CreateConstruction----------
                    GameObject constructionObjectGameObj = GameResourcesManager.InstantiateFromReferenceLocal(item.Prefab,
                                                                constructionPlacement.gameObject,
                                                                Vector3.zero,
                                                                Vector3.one,
                                                                Quaternion.identity);
                    
                    // Spawned under the placer at zero offset and identity rotation, so it takes
                    // the placer's world pose. It is then moved under the constructions root.
                    constructionObjectGameObj.transform.parent = _constructionsRoot.transform;
                    // After reparenting, the player's angle is written as the local Y angle
                    // relative to the constructions root.
                    Vector3 eulerAngles = constructionObjectGameObj.transform.localEulerAngles;
                    eulerAngles.y = _constructionAngle;
                    constructionObjectGameObj.transform.localEulerAngles = eulerAngles;

                    var constructionManager = Player.GameManager.LevelManager.ConstructionManager;

                    var constructionObj = constructionObjectGameObj.GetComponent<ConstructionObject>();
                    constructionObj.Init(constructionManager, item);
                    // The placer's main object records the new block against this placer before
                    // the construction manager registers it.
                    constructionObj.Parent = constructionPlacement.MainObject;
                    constructionPlacement.MainObject.Place(constructionObj, constructionPlacement);
                    constructionManager.PlaceObject(constructionObj);
                    ReduceItemAmount(1);

                    EventBus.Instance.Publish(Topic.OnPlaceItem, new PlaceItemMessage(item.Names[0]));

                    return;
                }

            }

            // Runs for custom items, and also after a construction branch that found nothing,
            // where this type test fails.
            if (SelectedItem.Item is ItemConstructionCustom)
            {
                var item = SelectedItem.Item as ItemConstructionCustom;

                const float RAYCAST_DISTANCE = 10f;
                Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f));
                Vector3? hitPos;
                // Same four-cast search as the preview, but run again here.
                ConstructionCustomPartPlacer customPlacement = RaycastWhileNotFoundConstructionCustomPlacer(ray, RAYCAST_DISTANCE, item.ConstructionType, out hitPos, 4);
                if (customPlacement != null)
                {
                    //op-301:костыль для стен
                    if (item.ConstructionType == ConstructionCustomType.WallPlaced)
                    {
                        ConstructionCustomTemplate template = HandsController.InstantiatedWeapon.GetComponent<ConstructionCustomTemplate>();
                        // A WallPlaced wall is built only when its template reports CanInstall.
                        // Otherwise nothing is consumed, but the method still returns.
                        if (template.CanInstall)
                        {
                            customPlacement.MainObject.PlaceCustomObject(item, customPlacement, hitPos);
                            ReduceItemAmount(1);
                            EventBus.Instance.Publish(Topic.OnPlaceItem, new PlaceItemMessage(item.Names[0]));
                        }
                    }
                    else 
                    {
                        // Non-wall custom objects pass no hit point, so the main object places
                        // them from the placer alone.
                        hitPos = null;
                        customPlacement.MainObject.PlaceCustomObject(item, customPlacement, hitPos);
                        ReduceItemAmount(1);
                        EventBus.Instance.Publish(Topic.OnPlaceItem, new PlaceItemMessage(item.Names[0]));
                    }

                    return;

                }
            }

        }

        #region CustomPlacementScripts
        /// <summary>
        /// Casts the same ray up to maxIterations times. Terrain, an unrelated collider or a miss
        /// ends the search with null. A placer accepting the type is returned. A placer of another
        /// type, or a custom placer, has its collider disabled so the next cast can reach what lies
        /// behind it. Example: a custom placer, then a floor placer, then a matching wall placer
        /// returns on the third cast. A maxIterations of 0 returns null without casting.
        /// </summary>
        public ConstructionPartPlacer RaycastWhileNotFoundConstructionPlacer(Ray ray, float dist, ConstructionObjectType constructionType, int maxIterations = 4)
        {
            int currentIterations = maxIterations;
            RaycastHit hit;
            // Holds every collider disabled during this search; each exit path re-enables them, so
            // none stays disabled after the call.
            var hitColliders = new System.Collections.Generic.List<Collider>();

            while (currentIterations > 0)
            {
                if (Player.WorldInteractionController.RaycastIgnorePlayer(ray, out hit, dist))
                {

                    //Грунт
                    if (hit.collider is TerrainCollider)
                    {
                        foreach (var col in hitColliders)
                        {
                            col.enabled = true;
                        }
                        return null;
                    }
                    else if (hit.collider.gameObject.GetComponent<ConstructionPartPlacer>() != null)
                    {
                        var placer = hit.collider.gameObject.GetComponent<ConstructionPartPlacer>();
                        if (placer.ConnectableObjects.Contains(constructionType))
                        {
                            foreach (var col in hitColliders)
                            {
                                col.enabled = true;
                            }
                            return placer;
                        }
                        //если другой тип конструкции то чтобы не спереться 
                        else
                        {
                            // Recording before disabling guarantees the collider is restored on
                            // whichever path returns.
                            hitColliders.Add(hit.collider);
                            hit.collider.enabled = false;
                        }
                    }
                    else if (hit.collider.gameObject.GetComponent<ConstructionCustomPartPlacer>() != null)
                    {
                        hitColliders.Add(hit.collider);
                        hit.collider.enabled = false;
                    }
                    else
                    {
                        // Any collider that is neither terrain nor a placer blocks the ray, and
                        // the search stops.
                        foreach (var col in hitColliders)
                        {
                            col.enabled = true;
                        }
                        return null;
                    }
                }
                else
                {
                    foreach (var col in hitColliders)
                    {
                        col.enabled = true;
                    }
                    return null;
                }

                // Only casts that passed through a collider use up an iteration; every other
                // outcome has already returned.
                currentIterations--;
            }
            foreach (var col in hitColliders)
            {
                col.enabled = true;
            }
            return null;
        }

        /// <summary>
        /// Mirrors RaycastWhileNotFoundConstructionPlacer with the placer roles swapped: custom
        /// placers are matched, and ordinary placers are passed through. hitPos also reports the
        /// last hit point.
        /// </summary>
        public ConstructionCustomPartPlacer RaycastWhileNotFoundConstructionCustomPlacer(Ray ray, float dist, ConstructionCustomType constructionCustomType, out Vector3? hitPos, int maxIterations = 4)
        {
            int currentIterations = maxIterations;
            RaycastHit hit;
            var hitColliders = new System.Collections.Generic.List<Collider>();

            while (currentIterations > 0)
            {
                if (Player.WorldInteractionController.RaycastIgnorePlayer(ray, out hit, dist))
                {
                    // Updated on every hit, so on terrain or an unrelated collider it holds that
                    // blocker's point, and on success the placer's point.
                    hitPos = hit.point;
                    //Грунт
                    if (hit.collider is TerrainCollider)
                    {
                        foreach (var col in hitColliders)
                        {
                            col.enabled = true;
                        }
                        return null;
                    }
                    else if (hit.collider.gameObject.GetComponent<ConstructionCustomPartPlacer>() != null)
                    {
                        var placer = hit.collider.gameObject.GetComponent<ConstructionCustomPartPlacer>();
                        if (placer.ConnectableCustomObjects.Contains(constructionCustomType))
                        {
                            foreach (var col in hitColliders)
                            {
                                col.enabled = true;
                            }
                            return placer;
                        }
                        //если другой тип конструкции то чтобы не спереться 
                        else
                        {
                            hitColliders.Add(hit.collider);
                            hit.collider.enabled = false;
                        }
                    }
                    else if (hit.collider.gameObject.GetComponent<ConstructionPartPlacer>() != null)
                    {
                        hitColliders.Add(hit.collider);
                        hit.collider.enabled = false;
                    }
                    else
                    {
                        foreach (var col in hitColliders)
                        {
                            col.enabled = true;
                        }
                        return null;
                    }
                }
                else
                {
                    // A miss reports Vector3.zero rather than null.
                    hitPos = Vector3.zero;
                    foreach (var col in hitColliders)
                    {
                        col.enabled = true;
                    }
                    return null;
                }

                currentIterations--;
            }
            // When every cast passed through a collider, hitPos is also Vector3.zero.
            hitPos = Vector3.zero;
            foreach (var col in hitColliders)
            {
                col.enabled = true;
            }
            return null;
        }
        #endregion

    }
}
