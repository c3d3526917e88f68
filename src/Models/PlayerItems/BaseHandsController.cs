using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems
{
    /// <summary>
    /// One rig of the player's hands. The held object is put on WeaponPlacer; only the rig of the
    /// current item controller is shown.
    /// </summary>
    public class BaseHandsController : MonoBehaviour
    {
        public GameObject WeaponPlacer;
        public Animator HandsAnimator;

        public GameObject InstantiatedWeapon { get; set; }

        public void Initialize()
        {
            gameObject.SetActive(false);
        }

        public void SetAnimation(HandsAnimationType animationType)
        {
            HandsAnimator.SetTrigger(animationType.ToString());
        }
    }
}
