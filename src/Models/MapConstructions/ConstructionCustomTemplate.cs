/*
 * Placement preview for a custom construction part that tracks overlap with existing custom
 * pieces. Each non-trigger collider carrying a ConstructionCustomObject that enters raises a
 * counter and blocks installing. CanInstall becomes true again only after every such collider has
 * left.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Tools.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
	public class ConstructionCustomTemplate : MonoBehaviour
	{
	    public ConstructionCustomType PartType;

	    public bool CanInstall;

	    private int _counter;

	    void Start()
	    {
	        CanInstall = true;
            _counter = 0;
	        
	    }


	    void OnTriggerEnter(Collider other)
	    {
	        // Trigger colliders are skipped on both enter and exit, so the counter stays balanced.
	        if (other.isTrigger)
	        {
	            return;
	        }

	        var connectableObj = other.GetComponent<ConstructionCustomObject>();
	        if (connectableObj != null)
	        {
	            _counter++;
                CanInstall = false;
	        }
	       
	       
	    }

        void OnTriggerExit(Collider other)
        {
            if (other.isTrigger)
            {
                return;
            }
            var connectableObj = other.GetComponent<ConstructionCustomObject>();
            if (connectableObj != null)
            {
                _counter--;
                if (_counter == 0)
                {
                    CanInstall = true;
                }
            }
        }

	    
	}
}
