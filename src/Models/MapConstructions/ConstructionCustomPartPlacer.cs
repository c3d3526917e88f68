/*
 * Attachment point on a construction. It caches its own BoxCollider on Awake and lists which
 * custom part types may connect to it, along with the construction it belongs to.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MapConstructions;
using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
	public class ConstructionCustomPartPlacer : MonoBehaviour
    {

	    public BoxCollider Collider { get; set; }

	    public List<ConstructionCustomType> ConnectableCustomObjects;

        public ConstructionObject MainObject;

        private void Awake()
        {
            Collider = GetComponent<BoxCollider>();
        }
	}
}
