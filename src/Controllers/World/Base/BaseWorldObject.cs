using UnityEngine;

namespace Assets.Scripts.Controllers.World.Base
{
    /// <summary>
    /// A world object that keeps the GameManager it was initialised with.
    /// </summary>
    public abstract class BaseWorldObject : MonoBehaviour
    {
        public GameManager GameManager { get; private set; }

        public virtual void Init(GameManager gameManager)
        {
            GameManager = gameManager;
        }
    }
}
