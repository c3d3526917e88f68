using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.WeaponControllers
{
    /// <summary>
    /// Pool of the arrows shot by the player.
    /// </summary>
    public class ArrowPoolController : MonoBehaviour
    {
        private readonly List<ArrowController> _arrows = new List<ArrowController>();

        public void Initialize(GameManager gameManager)
        {
        }

        /// <summary>
        /// An arrow back in the pool, or a new one kept under the pool.
        /// </summary>
        public ArrowController GetFreeArrow()
        {
            var arrow = _arrows.Find(pooled => pooled.IsFree);
            if (arrow == null)
            {
                arrow = GameResourcesManager.InstantiateFromReference("Arrow", gameObject).GetComponent<ArrowController>();
                arrow.SetRoot(transform);
                _arrows.Add(arrow);
            }

            return arrow;
        }
    }
}
