/*
 * Passes water state from the player's head to the player's controllers and toggles a dummy head:
 * it is hidden while the interaction controller holds a car controller and shown otherwise.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.World {
    public class PlayerHeadObject : MonoBehaviour {
        public PlayerViewController Player;
        public BeautifyEffect.Beautify EnhanceImageEffect;
        public GameObject UnderWaterEffect;
        public GameObject DummyHeadObj;

        /// <summary>
        /// Effect, movement and interaction modes are switched together in one call.
        /// </summary>
        public void UnderWater(bool under) {
            UnderWaterEffect.SetActive(under);
            Player.PlayerMovementController.UnderWaterMode = under;
            Player.WorldInteractionController.SetUnderwaterMode(under);
        }

        public void InWaterMode(bool inWater) {
            Player.PlayerMovementController.InWaterMode = inWater;
        }

        private void Update() {
            // Checking activeSelf first means SetActive is called only when the state actually
            // changes.
            if (Player.WorldInteractionController.CarController != null && DummyHeadObj.activeSelf) {
                DummyHeadObj.SetActive(false);
            }

            if (Player.WorldInteractionController.CarController == null && !DummyHeadObj.activeSelf) {
                DummyHeadObj.SetActive(true);
            }
        }
    }
}
