using Assets.Scripts.Controllers.World.Base;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    /// <summary>
    /// An item lying in the world that the player can pick up.
    /// </summary>
    public class WorldItem : MonoBehaviour
    {
        public string ItemType;

        public ItemHolder ItemHolder { get; set; }
        public float SqrDistToPlayer { get; set; }

        public void Init(GameManager gameManager, ItemHolder itemHolder)
        {
            throw new System.NotImplementedException();
        }
    }
}
