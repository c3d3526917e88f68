/*
 * Lets an object resolve to the IBaseInteractive component on MainBaseInteractive; GetInteractive
 * returns null if that object has none.
 */
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class BaseInteractiveReference : MonoBehaviour
    {
        public GameObject MainBaseInteractive;
        public IBaseInteractive GetInteractive()
        {
            return MainBaseInteractive.GetComponent<IBaseInteractive>();
        }
    }
}
