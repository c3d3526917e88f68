/*
 * Switches a water body between a high-quality and an old surface mesh and reacts as players move
 * in and out of its trigger volume. A player body entering or leaving toggles its head's water
 * mode. A head collider, either a PlayerHeadObject or a DummyPlayerHeadObject pointing to one,
 * switches the surface to its underwater look and the camera effects to underwater mode, and back
 * on exit. For the high-quality mesh the underwater look comes from flipping and moving the mesh
 * and changing its render queue and density; the old mesh is simply hidden. SetWaterQuality should
 * run before the trigger fires, because EnableWaterMesh branches on the quality it stores.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class WaterVolumeController : MonoBehaviour
    {
        #region public (unity) fields
        public MeshRenderer WaterMeshHiQuality;
        public MeshRenderer WaterMeshOld;
        public AQUAS_Reflection ReflectionScript;
        #endregion

        #region private fields

        private GameManager _gameManager;
        private PlayerViewController _player;
        private bool _hiQualityWater;
        private bool _enableReflections;
        #endregion

        #region public methods

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _player = gameManager.LevelManager.Player;
        }

        public void SetWaterQuality(int waterQuality)
        {
            // 0 selects the old mesh; any other value, negative included, selects high quality.
            if (waterQuality == 0)
            {
                _hiQualityWater = false;
                
            }     
            else
            {
                _hiQualityWater = true;
            }
            WaterMeshOld.gameObject.SetActive(!_hiQualityWater);
            WaterMeshHiQuality.gameObject.SetActive(_hiQualityWater);
            // The reflection script is switched off at either quality; the shader value is 0.6
            // when _enableReflections is set and 0 otherwise.
            ReflectionScript.enabled = false;
            WaterMeshHiQuality.material.SetFloat("_EnableReflections", _enableReflections? 0.6f: 0f); 

        }
        #endregion

        #region private methods
        void OnTriggerEnter(Collider otherCollider)
        {
            var player = otherCollider.GetComponent<PlayerViewController>();
            if (player != null)
            {
                // The body check does not return, so the same collider is still tested as a head
                // below.
                player.GetComponentInChildren<PlayerHeadObject>().InWaterMode(true);
            }
            // A dummy head is checked before a real head and each branch returns, so one collider
            // changes the surface at most once.
            var dummyPlayer = otherCollider.GetComponent<DummyPlayerHeadObject>();
            if (dummyPlayer != null)
            {
                EnableWaterMesh(false);
                dummyPlayer.PlayerRealHead.UnderWater(true);
                var camera = dummyPlayer.PlayerRealHead.GetComponent<Camera>();
                dummyPlayer.PlayerRealHead.Player.PlayerCameraFxController.SetCamerasMode(PlayerCameraMode.Underwater);
                return;
            }
            var playerHead = otherCollider.GetComponent<PlayerHeadObject>();
            if (playerHead != null)
            {
                EnableWaterMesh(false);
                playerHead.UnderWater(true);
                var camera = playerHead.GetComponent<Camera>();
                playerHead.Player.PlayerCameraFxController.SetCamerasMode(PlayerCameraMode.Underwater);
                return;
            }
        }

        void OnTriggerExit(Collider otherCollider)
        {
            var player = otherCollider.GetComponent<PlayerViewController>();
            if (player != null)
            {
                player.GetComponentInChildren<PlayerHeadObject>().InWaterMode(false);
            }

            var dummyPlayer = otherCollider.GetComponent<DummyPlayerHeadObject>();
            if (dummyPlayer != null)
            {
                EnableWaterMesh(true);
                dummyPlayer.PlayerRealHead.UnderWater(false);
                dummyPlayer.PlayerRealHead.Player.PlayerCameraFxController.SetCamerasMode(PlayerCameraMode.Normal);
                return;
            }
            var playerHead = otherCollider.GetComponent<PlayerHeadObject>();
            if (playerHead != null)
            {
                EnableWaterMesh(true);
                playerHead.UnderWater(false);
                playerHead.Player.PlayerCameraFxController.SetCamerasMode(PlayerCameraMode.Normal);
                return;
            }
        }

        private void EnableWaterMesh(bool enableMesh)
        {
            if (_hiQualityWater)
            {
                Vector3 targetRotation = WaterMeshHiQuality.gameObject.transform.localEulerAngles;
                // The high-quality mesh must carry a RenderQueueWaterEditor, since the result is
                // used without a null check.
                RenderQueueWaterEditor targetQueueEditor = WaterMeshHiQuality.gameObject.GetComponent<RenderQueueWaterEditor>();
                if (enableMesh)
                {
                    // Above-water look: upright, render queue 2800, density 1.05, and 0.3 units
                    // lower.
                    targetRotation.z = 0;
                    targetQueueEditor.renderQueueIndex = 2800;
                    WaterMeshHiQuality.material.SetFloat("Density", 1.05f);
                    var localPos =  WaterMeshHiQuality.gameObject.transform.localPosition;
                    localPos.y = localPos.y - 0.3f;
                    WaterMeshHiQuality.gameObject.transform.localPosition = localPos;
                    
                }
                else
                {
                    // Underwater look: flipped 180 degrees on z, render queue -1, density 0.25,
                    // and 0.3 units higher; entries and exits must alternate or the height drifts
                    // by 0.3 per unmatched call.
                    targetRotation.z = 180;
                    targetQueueEditor.renderQueueIndex = -1;
                    WaterMeshHiQuality.material.SetFloat("Density", 0.25f);
                    var localPos =  WaterMeshHiQuality.gameObject.transform.localPosition;
                    localPos.y = localPos.y + 0.3f;
                    WaterMeshHiQuality.gameObject.transform.localPosition = localPos;
                }
                WaterMeshHiQuality.gameObject.transform.localEulerAngles = targetRotation;
            }
            else
            {
                WaterMeshOld.enabled = enableMesh;   
            }
        }

        private void OnDestroy()
        {
             //water quality return
            if(WaterMeshHiQuality != null)       
            {
                // Puts the high-quality mesh back to its upright rotation, render queue 2800 and
                // density 1.05, so destruction while underwater does not leave it flipped.
                Vector3 targetRotation = WaterMeshHiQuality.gameObject.transform.localEulerAngles;
                RenderQueueWaterEditor targetQueueEditor = WaterMeshHiQuality.gameObject.GetComponent<RenderQueueWaterEditor>();                
                targetRotation.z = 0;
                targetQueueEditor.renderQueueIndex = 2800;
                WaterMeshHiQuality.material.SetFloat("Density", 1.05f);
                WaterMeshHiQuality.gameObject.transform.localEulerAngles = targetRotation;
            }                        
        }
        #endregion
    }
}
