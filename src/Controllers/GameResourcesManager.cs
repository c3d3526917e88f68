/*
 * Turns reference names into prefab instances. Init reads the Paths reference into a static map
 * from name to Resources path. The static helpers then instantiate by name and place the copy
 * under a parent in world or local terms. Init must run before any helper is used.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.MainManagers.GameReferences;
using Assets.Scripts.Tools.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Makes objects from the prefabs named in the Paths reference ({"name": "Resources path"}).
    /// </summary>
    public class GameResourcesManager : MonoBehaviour
    {
        /// <summary>
        /// The map is static so the helpers work without an instance. An empty map makes every
        /// lookup throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<string, string> _paths = new Dictionary<string, string>();

        public void Init(GameManager gameManager)
        {
            var paths = new JSONObject(gameManager.ReferencesManager.GetReference(ReferencesNames.Paths));
            foreach (var pair in MyJsonHelper.ConvertToDictStringObject(paths))
            {
                // A name seen again overwrites its path, and a second Init adds to the map without
                // clearing it.
                _paths[pair.Key] = pair.Value.str;
            }
        }

        /// <summary>
        /// Without worldPositionStays the prefab's local position, rotation and scale are kept under the parent.
        /// </summary>
        public static GameObject InstantiateFromReference(string referenceName, GameObject parent = null,
            bool worldPositionStays = true)
        {
            // An unknown reference name throws KeyNotFoundException here.
            var go = Instantiate(Resources.Load<GameObject>(_paths[referenceName]));
            if (parent != null)
            {
                var goTransform = go.transform;
                // The local pose is captured before reparenting, because setting parent keeps the
                // world pose and rewrites the local values.
                var localPosition = goTransform.localPosition;
                var localRotation = goTransform.localRotation;
                var localScale = goTransform.localScale;
                goTransform.parent = parent.transform;
                // Example: a prefab at local (0,1,0) under an unrotated, unscaled parent at
                // (10,0,0). With worldPositionStays it stays at world (0,1,0), which is local
                // (-10,1,0). Without it, local (0,1,0) is restored, which is world (10,1,0).
                if (!worldPositionStays)
                {
                    goTransform.localPosition = localPosition;
                    goTransform.localRotation = localRotation;
                    goTransform.localScale = localScale;
                }
            }
            return go;
        }

        public static GameObject InstantiateFromReferenceGlobal(string referenceName, GameObject parent, Vector3 position,
            Vector3 scale, Quaternion rotation)
        {
            // Position and rotation are set in world space after parenting. Scale is still local
            // to the parent.
            var go = InstantiateFromReference(referenceName, parent);
            go.transform.position = position;
            go.transform.rotation = rotation;
            go.transform.localScale = scale;
            return go;
        }

        public static GameObject InstantiateFromReferenceLocal(string referenceName, GameObject parent, Vector3 position,
            Vector3 scale, Quaternion rotation)
        {
            // Every value is set relative to the parent, so the copy moves with it.
            var go = InstantiateFromReference(referenceName, parent);
            go.transform.localPosition = position;
            go.transform.localRotation = rotation;
            go.transform.localScale = scale;
            return go;
        }

        /// <summary>
        /// Placed at the parent's origin, keeping the prefab's scale.
        /// </summary>
        public static GameObject InstantiateFromReferenceScaleSaving(string referenceName, GameObject parent)
        {
            // The prefab is loaded again only to read its own localScale, so it keeps its authored
            // size at the parent's origin.
            return InstantiateFromReferenceLocal(referenceName, parent, Vector3.zero,
                Resources.Load<GameObject>(_paths[referenceName]).transform.localScale, Quaternion.identity);
        }

        public static GameObject AddChildFromReference(GameObject parent, string referenceName)
        {
            // Unlike the scale-saving helper, this resets the scale to one.
            return InstantiateFromReferenceLocal(referenceName, parent, Vector3.zero, Vector3.one, Quaternion.identity);
        }
    }
}
