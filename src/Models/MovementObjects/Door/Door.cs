/*
 * Activation passes the activated state to every door leaf, which moves each one open or closed.
 */
using UnityEngine;

namespace Assets.Scripts.Models.MovementObjects.Door
{
    public class Door : BaseActivatedObject
    {
        public DoorLeaf[] DoorLeaves;

        protected override void OnActivate()
        {
            foreach (var doorLeaf in DoorLeaves)
            {
                doorLeaf.ChangeState(ActivatedState);
            }
        }
    }
}
