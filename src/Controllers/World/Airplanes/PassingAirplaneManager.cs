using UnityEngine;

namespace Assets.Scripts.Controllers.World.Airplanes
{
    /// <summary>
    /// Sends the airplane over the island to drop an air drop of the given type.
    /// </summary>
    public class PassingAirplaneManager : MonoBehaviour
    {
        public void Init(GameManager gameManager)
        {
            throw new System.NotImplementedException();
        }

        public void ActivateAirplane(int airdropType)
        {
            throw new System.NotImplementedException();
        }
    }
}
