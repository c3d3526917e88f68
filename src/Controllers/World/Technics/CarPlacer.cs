using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics
{
    /// <summary>
    /// Marks where the default car stands and where a car is respawned.
    /// </summary>
    public class CarPlacer : MonoBehaviour
    {
    }
}
