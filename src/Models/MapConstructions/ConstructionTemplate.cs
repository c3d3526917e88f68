/*
 * A component that tags an object with its construction part type.
 */
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    public class ConstructionTemplate : MonoBehaviour
    {
        public ConstructionObjectType PartType;
    }
}
