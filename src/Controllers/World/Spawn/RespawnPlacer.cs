using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    /// <summary>
    /// A place in the level whose spawned object is its child; once the object is gone a new one
    /// comes after RespawnTime.
    /// </summary>
    public abstract class RespawnPlacer : MonoBehaviour
    {
        public float RespawnTime = 600f;

        protected GameManager GameManager;
        private float _respawnTimer;

        public void Init(GameManager gameManager)
        {
            GameManager = gameManager;
            Respawn();
        }

        public void ManualUpdate(float deltaTime)
        {
            if (GameManager == null || HasSpawned())
            {
                return;
            }
            _respawnTimer -= deltaTime;
            if (_respawnTimer <= 0f)
            {
                Respawn();
            }
        }

        protected abstract bool HasSpawned();

        protected abstract void Spawn();

        private void Respawn()
        {
            _respawnTimer = RespawnTime;
            Spawn();
        }
    }
}
