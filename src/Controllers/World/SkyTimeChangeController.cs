/*
 * Drives a TOD_Sky's hour from the game clock. Init finds the sky in the scene, replacing any
 * inspector reference, and picks up a camera under it. ManualUpdate then copies the cycle fraction
 * across as hours.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World {
    public class SkyTimeChangeController : MonoBehaviour {
        public TOD_Sky SkyController;
        public GameObject SkyboxCamera;

        private WorldController _worldController;
        private float _cyclePercentSmooth;
        private GameManager _gameManager;

        public void Init(GameManager gameManager) {
            _gameManager = gameManager;
            _worldController = gameManager.LevelManager.WorldController;

            InitSkyController();
        }

        private void InitSkyController() {
            // FindObjectOfType overrides the serialized SkyController and leaves it null when no
            // sky exists, which makes ManualUpdate do nothing.
            SkyController = FindObjectOfType<TOD_Sky>();
            if (SkyController != null) {
                var cam = SkyController.gameObject.GetComponentInChildren<Camera>();
                if (cam != null) {
                    SkyboxCamera = cam.gameObject;
                }
            }
        }

        public void ManualUpdate(float deltaTime) {
            if (_worldController != null && SkyController != null) {
                _cyclePercentSmooth = _worldController.GameTimeController.GetDayNightCycleSmoothPercent();
            
                // Fraction 0.5 becomes hour 12, and 0.25 becomes hour 6.
                SkyController.Cycle.Hour = _cyclePercentSmooth * 24f;
            }
        }
    }
}
