/*
 * A marker on an attachment slot, listing which construction types can attach there.
 * ConstructionObject gathers these in Init and reads ConnectableObjects in GetObjectInPlacerType.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    public class ConstructionPartPlacer : MonoBehaviour
    {
        public List<ConstructionObjectType> ConnectableObjects;
        public ConstructionObject MainObject;
    }
}
