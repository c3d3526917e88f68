/*
 * Tracks placed construction objects in a list and an id lookup, parents rebuilt ones under one
 * root object, and converts them to and from save models. Init must run first, since it creates
 * the list and the root. Rebuilding runs in two passes: every saved object is instantiated and
 * registered first, and only then are parent links and custom objects applied, so a child listed
 * before its parent still finds it. Afterwards construction mode is turned off for all of them.
 */
using System.Collections.Generic;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MapConstructions;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class ConstructionManager : MonoBehaviour
    {
        public List<ConstructionObject> Constructions { get; private set; }
        private GameObject _constructionsRoot;

		public GameManager GameManager;

        /// <summary>
        /// Keyed by GetCommonId; placing a second object with the same id replaces the lookup entry
        /// while both stay in Constructions.
        /// </summary>
        private Dictionary<string, ConstructionObject> _constructionsIds = new Dictionary<string, ConstructionObject>();

        public void Init(GameManager gameManager)
        {
            GameManager = gameManager;
            Constructions = new List<ConstructionObject>();
            CreateConstructionsRoot();
        }

        public GameObject GetConstructionsRoot()
        {
            return _constructionsRoot;
        }

        private void CreateConstructionsRoot()
        {
            // The root sits at the world origin with identity rotation and unit scale, so local
            // and world transforms of its children match.
            _constructionsRoot = new GameObject("ConstructionsRoot");
            var cachedTransform = _constructionsRoot.transform;
            cachedTransform.position = Vector3.zero;
            cachedTransform.localRotation = Quaternion.identity;
            cachedTransform.localScale = Vector3.one;
        }

        public void PlaceObject(ConstructionObject constructionObject)
        {
            Constructions.Add(constructionObject);
            _constructionsIds[constructionObject.GetCommonId()] = constructionObject;
        }

        public void EraseObject(ConstructionObject constructionObject)
        {
            Constructions.Remove(constructionObject);
            _constructionsIds.Remove(constructionObject.GetCommonId());
        }

        public void SetConstructionMode(bool enable)
        {
            foreach (var constructionsObject in Constructions)
            {
                constructionsObject.EnableConstructionMode(enable);
            }
        }

        public List<ConstructionObjectSaveModel> GetSerializedConstructionObjects()
        {
            List<ConstructionObjectSaveModel> result = new List<ConstructionObjectSaveModel>();

            foreach (var construction in Constructions)
            {
                result.Add(construction.GetSerializedObject());
            }

            return result;
        }
        
        /// <summary>
        /// Position and Rotation are read as three-element x, y, z arrays, with rotation as Euler
        /// angles. Each object is initialized with its saved id and gets its saved Hp through
        /// SetMaxHp before being registered.
        /// </summary>
        public void RebuildMapConstructions(List<ConstructionObjectSaveModel> savedConstructions)
        {
            foreach (var savedConstruction in savedConstructions)
            {
                var baseItem = FactoryManager.ItemBasePool.GetItem(savedConstruction.BaseItemName) as ItemConstruction;
                var position = new Vector3(savedConstruction.Position[0],
                    savedConstruction.Position[1],
                    savedConstruction.Position[2]);
                var rotation = new Vector3(savedConstruction.Rotation[0],
                    savedConstruction.Rotation[1],
                    savedConstruction.Rotation[2]);
                var instantiatedObject = GameResourcesManager.InstantiateFromReferenceGlobal(baseItem.Prefab,
                                          _constructionsRoot, position, Vector3.one, Quaternion.Euler(rotation));
                var constructionController = instantiatedObject.GetComponent<ConstructionObject>();
                constructionController.Init(this, baseItem, savedConstruction.Id);
                constructionController.SetMaxHp(savedConstruction.Hp);
                PlaceObject(constructionController);
            }

            foreach (var savedConstruction in savedConstructions)
            {
                if (!string.IsNullOrEmpty(savedConstruction.ParentId))
                {
                    // The indexer requires both ids to be registered, either from this save or
                    // placed earlier; a missing one throws KeyNotFoundException.
                    var child = _constructionsIds[savedConstruction.Id];
                    _constructionsIds[savedConstruction.ParentId].Place(child, savedConstruction.ParentPlacerId);
                }

                if (savedConstruction.CustomObjects.Count > 0)
                {
                    var mainConstructionObject = _constructionsIds[savedConstruction.Id];
                    mainConstructionObject.PlaceCustomObjects(savedConstruction.CustomObjects);
                }
            }

            // Every registered construction, not only the rebuilt ones, leaves construction mode.
            SetConstructionMode(false);
        }
    }
}
