using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    /// <summary>
    /// Stands in for the player's head in water checks and points to the real head.
    /// </summary>
    public class DummyPlayerHeadObject : MonoBehaviour
    {
        public PlayerHeadObject PlayerRealHead;
    }
}
