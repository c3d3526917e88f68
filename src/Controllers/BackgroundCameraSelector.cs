/*
 * Turns off every background camera object, then turns on one picked at random.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class BackgroundCameraSelector : MonoBehaviour
    {
        public List<GameObject> Cameras;

        public void Initialize(GameManager gameManager)
        {
            foreach (var gameObj in Cameras)
            {
                gameObj.SetActive(false);
            }

            // The int overload excludes the upper bound, so three cameras yield an index of 0, 1
            // or 2.
            var index = Random.Range(0, Cameras.Count);
            var objToActivate = Cameras[index];
            objToActivate.SetActive(true);
        }
    }
}
