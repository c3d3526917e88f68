using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    public class ResourceSpawnZonesAgregator : MonoBehaviour
    {
        public void Init(GameManager gameManager)
        {
            throw new System.NotImplementedException();
        }
    }
}
