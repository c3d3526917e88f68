/*
 * Places a base-building template chosen from a construction plan item and then hands the building
 * over to its construction state. On selection, any existing in-hand object is destroyed. The
 * building model is looked up from the plan's BaseBuilding key, and its prefab is spawned under
 * the constructions root and switched to template state. Each frame the template follows the
 * terrain point under the screen centre. A click that passes the CanBuild check commits the
 * building, releases it from the hands and consumes one item.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.BaseBuildingModels;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Controllers.World.BaseBuildings;
using UnityEngine;
using Assets.Scripts.Controllers.Characters.PlayerControllers;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// Контроллер для размещения шаблонов базовых построек, и последующего перехода к таймерной стройке
    /// </summary>
    public class ConstructionPlanItemController : BaseItemController
    {
        private ItemConstructionPlan _constructionPlanItem;
        /// <summary>
        /// Set on selection and cleared on placement; while null, ManualUpdate and AttackClicked do
        /// nothing.
        /// </summary>
        BaseBuildingModel _currentBuildingModel;
        BaseBuilding _currentBuilding;
        Vector3 _lastGlobalPos;
        public ConstructionPlanItemController() : base() { }

        GameObject _constructionsRoot;
        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            if (_constructionsRoot == null)
                _constructionsRoot = GameManager.LevelManager.ConstructionManager.GetConstructionsRoot();

            // Clears whatever the hands held so only the new template remains.
            if (HandsController.InstantiatedWeapon != null)
                Object.Destroy(HandsController.InstantiatedWeapon);

            _constructionPlanItem = itemHolder.Item as ItemConstructionPlan;
            
            // The plan's BaseBuilding value indexes the models table.
            _currentBuildingModel = ModelsManager.ModelsData.BaseBuildingModels[_constructionPlanItem.BaseBuilding];

            HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReference(_currentBuildingModel.BuildingPrefab, _constructionsRoot);

            _currentBuilding = HandsController.InstantiatedWeapon.GetComponent<BaseBuilding>();
            //op-288 //op-301
            _currentBuilding.Initialize(GameManager, _currentBuildingModel);
            // Initialize must run before the switch to template state.
            _currentBuilding.SwitchToTemplateState();
        }

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Construction");
        }
        protected override void OnControllerDisable()
        {

        }
        public override void ManualUpdate(float deltaTime)
        {
            if (_currentBuilding != null)
            {
                Ray ray = PlayerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f));
                RaycastHit hit;

                const float RAYCAST_DISTANCE = 10f;
                // Only terrain hits within 10 units move the template. Other hits or misses leave
                // it where it was last placed.
                if (Player.WorldInteractionController.RaycastIgnorePlayer(ray, out hit, RAYCAST_DISTANCE))
                {
                    var terrainCollider = hit.collider.gameObject.GetComponent<TerrainCollider>();
                    if (terrainCollider != null)
                    {
                        _lastGlobalPos = hit.point; 
                        _lastGlobalPos.y += 0;
                        HandsController.InstantiatedWeapon.transform.position = _lastGlobalPos;
                    }
                }
            }
        }

        public override void AttackClicked()
        {
            //op-301
            if (!Player.WorldInteractionController.CanBuild)
            {
                Player.PlayerUiController.ShowLogText(Localization.Get("ui-you_cant_build_here"));
                return;
            }

            if (_currentBuilding != null)
            {
                // After the switch, both references are dropped, so the building stays in the
                // world and the template no longer follows the camera. Further clicks do nothing
                // until an item is selected again.
                _currentBuilding.SwitchToConstructionState(); //op-288
                _currentBuilding = null;
                HandsController.InstantiatedWeapon = null;

                ReduceItemAmount(1);
            }
            
        }
    }
}
