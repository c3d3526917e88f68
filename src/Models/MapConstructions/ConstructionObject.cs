/*
 * A placed building piece that owns two kinds of attachment slots, both found among its child
 * objects. Part placers each hold at most one child ConstructionObject. Custom placers each hold a
 * list of ConstructionCustomObject. Init must run before anything else, because it builds both
 * slot maps and sets the id and full hp. Children are attached either fresh, through Place and
 * PlaceCustomObject, or from a save, through PlaceCustomObjects. GetSerializedObject writes that
 * state back out. Hits lower hp, and once hp drops below zero the piece tells its parent, destroys
 * its custom children, leaves the manager, drops its recipe ingredients and is destroyed.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    /// <summary>
    /// Implements IHitable, so the shared hit logic reaches it through Hit, GetMaterialType, GetHp,
    /// GetMaxHp and NeedShowDamage.
    /// </summary>
    public class ConstructionObject : MonoBehaviour, IHitable
    {
        /// <summary>
        /// Set by the parent's Place and left null for a free-standing piece. It decides the
        /// ParentId and ParentPlacerId that get saved, and which object is told about this one's
        /// destruction.
        /// </summary>
        public ConstructionObject Parent { get; set; }

        //для того чтобы сохранить placer
        private int IdInParent { get; set; }

        /// <summary>
        /// Has one key for every custom placer found in Init. Each value stays null until the first
        /// object is placed there, and after that it is a list that can hold several objects.
        /// </summary>
        public Dictionary<ConstructionCustomPartPlacer, List<ConstructionCustomObject>> CustomPlacedObjects { get; private set; }
        
        /// <summary>
        /// Maps each part placer to the single child placed on it, with null meaning the slot is
        /// free. While a slot is occupied, its placer's GameObject is hidden.
        /// </summary>
        private Dictionary<ConstructionPartPlacer, ConstructionObject> _placedObjects;
        /// <summary>
        /// Placer indexes come from this list's order, which is the GetComponentsInChildren
        /// hierarchy order. They are stored in IdInParent and read back by Place(int), so
        /// reordering the child placers in the prefab shifts what saved indexes point to.
        /// </summary>
        private List<ConstructionPartPlacer> _partPlacers;

        /// <summary>
        /// Works the same way for custom placers. A saved ParentPlacerId indexes this list after
        /// MapLegacyPlacerId has been applied.
        /// </summary>
        private List<ConstructionCustomPartPlacer> _customPartsPlacers;
        private ConstructionManager _manager;
        private ItemConstruction _item;
        private string _id;

        /// <summary>
        /// Starts as the item's MaxConditionPoints. _hp is the current value that Hit lowers.
        /// </summary>
        private float _maxHp;
        private float _hp;

        /// <summary>
        /// Must be called before any other member, because the maps and _item are unset until then.
        /// Passing an empty id means a new piece and generates a fresh id; a non-empty id restores
        /// a saved one.
        /// </summary>
        public void Init(ConstructionManager manager, ItemConstruction item, string id = "")
        {
            _manager = manager;
            _item = item;
            
            _placedObjects = new Dictionary<ConstructionPartPlacer, ConstructionObject>();
            _partPlacers = new List<ConstructionPartPlacer>(GetComponentsInChildren<ConstructionPartPlacer>());
            foreach (var partPlacer in _partPlacers)
            {
                // Every known placer is given a null entry now, so that the indexer reads in Place
                // and SetCustomObjectToPlacer find a key instead of throwing KeyNotFoundException.
                _placedObjects[partPlacer] = null;
            }
            
            CustomPlacedObjects = new Dictionary<ConstructionCustomPartPlacer, List<ConstructionCustomObject>>();
            _customPartsPlacers = new List<ConstructionCustomPartPlacer>(GetComponentsInChildren<ConstructionCustomPartPlacer>());
            foreach (var customPartPlacer in _customPartsPlacers)
            {
                CustomPlacedObjects[customPartPlacer] = null;
            }
            
            // Keeping the saved id lets children whose saved ParentId names this piece be matched
            // to it again.
            _id = string.IsNullOrEmpty(id) ? GenerateId() : id;
            _maxHp = _item.MaxConditionPoints;
            _hp = _maxHp;
        }

        public string GetCommonId()
        {
            return _id;
        }

        /// <summary>
        /// Returns the child on the first occupied placer whose ConnectableObjects includes the
        /// type, or null if no occupied slot accepts it.
        /// </summary>
        public ConstructionObject GetObjectInPlacerType(ConstructionObjectType placerType)
        {
            foreach (var objectPlacers in _placedObjects)
            {
                if (objectPlacers.Key.ConnectableObjects.Contains(placerType) && objectPlacers.Value != null)
                {
                    return objectPlacers.Value;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Does nothing if the slot is already taken, so a second placement on the same placer is
        /// silently dropped. A placer that does not belong to this piece throws
        /// KeyNotFoundException. The placer is hidden so the slot cannot be targeted again.
        /// </summary>
        public virtual void Place(ConstructionObject placingObject, ConstructionPartPlacer placer)
        {
            if (_placedObjects[placer] == null)
            {
                _placedObjects[placer] = placingObject;
                placingObject.Parent = this;
                placingObject.IdInParent = _partPlacers.IndexOf(placer);
                placer.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Used to restore a saved ParentPlacerId. An index outside _partPlacers throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public virtual void Place(ConstructionObject placingObject, int partPlacerId)
        {
            ConstructionPartPlacer placer = _partPlacers[partPlacerId];
            Place(placingObject, placer);
        }

        /// <summary>
        /// Creates the object under the placer and, when a hit point is given, moves that point
        /// into the placer's local space and sets z to 0 so the object lies on the placer's plane.
        /// For example, a local hit of (1.2, 0.5, 0.3) becomes the position (1.2, 0.5, 0).
        /// </summary>
        public virtual void PlaceCustomObject(ItemConstructionCustom customItem, ConstructionCustomPartPlacer placer, Vector3? hitPoint)
        {
            GameObject customObject = GameResourcesManager.InstantiateFromReferenceLocal(customItem.Prefab, placer.gameObject,
                Vector3.zero, Vector3.one, Quaternion.identity);
            
            if(hitPoint != null)
            {
                Vector3 localHitPoint = placer.transform.worldToLocalMatrix.MultiplyPoint3x4(hitPoint.Value);
                customObject.transform.localPosition = new Vector3(localHitPoint.x, localHitPoint.y, 0);
            }
            else
            {
                customObject.transform.localPosition = Vector3.zero;
            }

            
            var customConstructionObject = customObject.GetComponent<ConstructionCustomObject>();

            // Parent and IdInParent are set before Init so the object already knows its slot
            // during its own setup.
            customConstructionObject.Parent = this;
            customConstructionObject.IdInParent = _customPartsPlacers.IndexOf(placer);
            customConstructionObject.Init(_manager, customItem);
            
            SetCustomObjectToPlacer(placer, customConstructionObject);
            
            // Only items that declare an electric part type get one set up. Switches and control
            // units also get FirstInit on this fresh-placement path, whereas loaded parts go
            // through ElectricityManager.AddObjectToInit in PlaceCustomObjects.
            if (!string.IsNullOrEmpty(customItem.ElectricPartType))
            {
                ElectricitySystemPart electricSystemPart = customObject.GetComponent<ElectricitySystemPart>();
                electricSystemPart.SetPartTypeByItem(customItem);
                electricSystemPart.Init(_manager.GameManager, customItem);
                
                ElectricSwitchComponent electricSwitch = electricSystemPart as ElectricSwitchComponent;
                if (electricSwitch != null)
                {
                    electricSwitch.FirstInit();
                }
                
                ElectricalControlUnitInteractive controlUnit = electricSystemPart as ElectricalControlUnitInteractive;
                if (controlUnit != null)
                {
                    controlUnit.FirstInit();
                }
            }
            
            // Runs last, after the custom object and any electric part have been configured.
            customObject.Initialize(_manager.GameManager);
        }

        /// <summary>
        /// Creates the placer's list the first time something is placed on it, then appends, so one
        /// placer can hold many objects.
        /// </summary>
        private void SetCustomObjectToPlacer(ConstructionCustomPartPlacer placer, ConstructionCustomObject customObject)
        {
            List<ConstructionCustomObject> customObjectsOfPlacer = CustomPlacedObjects[placer];
            if(customObjectsOfPlacer == null)
            {
                customObjectsOfPlacer = new List<ConstructionCustomObject>();
            }
            
            customObjectsOfPlacer.Add(customObject);
            CustomPlacedObjects[placer] = customObjectsOfPlacer;
        }

        /// <summary>
        /// Rebuilds custom children from saved models. For each model it remaps the placer index,
        /// looks up the item by name and instantiates the prefab under the placer. It then sets
        /// position and rotation, restores hp, and either queues the electric part with the
        /// ElectricityManager or initializes the object at once.
        /// </summary>
        public virtual void PlaceCustomObjects(List<CustomConstructionObjectSaveModel> customConstructionSaveModels)
        {
            foreach(var customConstructionSaveModel in customConstructionSaveModels)
            {
                ConstructionCustomPartPlacer placer = _customPartsPlacers[MapLegacyPlacerId(customConstructionSaveModel.ParentPlacerId)];
                // The as cast yields null when the named item is not an ItemConstructionCustom.
                ItemConstructionCustom customItem = FactoryManager.ItemBasePool.GetItem(customConstructionSaveModel.BaseItemName) as ItemConstructionCustom;
                
                GameObject customResourceObject = GameResourcesManager.InstantiateFromReferenceLocal(customItem.Prefab,
                    placer.gameObject, Vector3.zero, Vector3.one, Quaternion.identity);

                if (SceneSaveModel.IsLegacy)
                {
                    // In legacy scenes, a piece named wood_wall takes its position from the legacy
                    // table, keyed by the raw saved ParentPlacerId and not the remapped one. Any
                    // other piece is placed at the placer's origin.
                    customResourceObject.transform.localPosition = _item.Names.Contains("wood_wall")
                                                       ? _legacyWoodWallCustomConstructionPositionsMap[customConstructionSaveModel.ParentPlacerId]
                                                       : Vector3.zero;
                }
                else
                {
                    // Only x and y are taken from the save, and z is forced to 0, matching how
                    // PlaceCustomObject positions objects.
                    customResourceObject.transform.localPosition = new Vector3(customConstructionSaveModel.LocalPosition.x, customConstructionSaveModel.LocalPosition.y,
                    0);
                }
                
                customResourceObject.transform.localEulerAngles = customConstructionSaveModel.Rotation;

                
                var customObject = customResourceObject.GetComponent<ConstructionCustomObject>();
                customObject.Parent = this;
                customObject.IdInParent = MapLegacyPlacerId(customConstructionSaveModel.ParentPlacerId);
                customObject.Init(_manager, customItem, customConstructionSaveModel.Id);
                // Restores the saved hp as the object's current hp.
                customObject.SetMaxHp(customConstructionSaveModel.Hp);
                
                SetCustomObjectToPlacer(placer, customObject);

                // Electric parts are handed to the ElectricityManager along with their save model
                // to be set up there. Only objects without one are initialized immediately.
                if (customConstructionSaveModel.ElectricPartSaveModel != null)
                {
                    _manager.GameManager.LevelManager.ElectricityManager.AddObjectToInit( new ElectriciPartInitStruct()
                    {
                        Item = customItem,
                        ElectricitySystemPartGo = customResourceObject.GetComponent<ElectricitySystemPart>(),
                        ComponentSaveModel = customConstructionSaveModel.ElectricPartSaveModel
                    });
                }
                else 
                {
                    customResourceObject.Initialize(_manager.GameManager);
                }
            }
        }

        /// <summary>
        /// Converts placer indexes from an older placer layout. Names.Contains is an exact match on
        /// list entries, so the window and door branches are reached only when the names do not
        /// include exactly "wood_wall". For example, wood_wall turns 5 into 0, wood_wall_window
        /// turns 3 into 5, and any unlisted id (such as 0 for a window) passes through unchanged.
        /// </summary>
        private int MapLegacyPlacerId(int parentPlacerId)
        {
            if (_item.Names.Contains("wood_wall"))
            {
                switch (parentPlacerId)
                {
                    case 0: case 4: case 5: case 6: 
                        return 0;
                    
                    case 1: case 2: case 3: case 7: 
                        return 1;
                }                
            }

            else if (_item.Names.Contains("wood_wall_window"))
            {
                switch (parentPlacerId)
                {
                    case 1: 
                        return 2;
                    
                    case 2: 
                        return 4;
                    
                    case 3: 
                        return 5;
                    
                    case 4: 
                        return 1;
                }
            }

            else if (_item.Names.Contains("wood_wall_door"))
            {
                switch (parentPlacerId)
                {
                    case 1: 
                        return 4;
                    
                    case 2: 
                        return 3;
                    
                    case 3: 
                        return 2;
                    
                    case 4: 
                        return 1;
                }
            }

            return parentPlacerId;
        }
        
        private string GenerateId()
        {
            // Joins the tick count and a random number from 0 to 999 as strings, so Ticks 5000
            // with a roll of 42 gives "500042".
            return DateTime.UtcNow.Ticks + UnityEngine.Random.Range(0, 1000).ToString();
        }
        
        
        /// <summary>
        /// Shows the placer that held the destroyed child again, so its slot becomes visible and
        /// usable.
        /// </summary>
        public void ChildWasDestroyed(ConstructionObject child)
        {
            if (_placedObjects.ContainsValue(child))
            {
                foreach (var objectPlacers in _placedObjects)
                {
                    if (objectPlacers.Value == child)
                    {
                        objectPlacers.Key.gameObject.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the child from whichever placer list contains it. The list itself stays, even if
        /// it is now empty.
        /// </summary>
        public void CustomChildWasDestroyed(ConstructionCustomObject child)
        {
            foreach (var customObjectsOfPlacer in CustomPlacedObjects.Values)
            {
                if (customObjectsOfPlacer != null && customObjectsOfPlacer.Contains(child))
                {
                    customObjectsOfPlacer.Remove(child);
                }
            }
        }

        /// <summary>
        /// Builds the save model from this piece's state. Position and rotation are in world space,
        /// the item is stored by its first name, and ParentPlacerId is 0 when there is no parent.
        /// The custom objects from all placers are flattened into a single list, with each one
        /// carrying its own placer id.
        /// </summary>
        public ConstructionObjectSaveModel GetSerializedObject()
        {
            var objectTransform = transform;
            var model = new ConstructionObjectSaveModel();

            model.Position = objectTransform.position;
            model.Rotation = objectTransform.eulerAngles;

            model.Id = _id;
            model.BaseItemName = _item.Names[0];
            //нам нужен родитель только чтобы знать что не стоит на фундаменте
            model.ParentId = Parent != null ? Parent.GetCommonId() : string.Empty;
            model.ParentPlacerId = Parent != null ? IdInParent : 0;
            model.Hp = GetHp();

            model.CustomObjects = new List<CustomConstructionObjectSaveModel>();

            foreach (var placer in CustomPlacedObjects)
            {
                List<ConstructionCustomObject> customObjects = placer.Value;
                if (customObjects != null)
                {
                    foreach (var customObject in customObjects)
                    {
                        model.CustomObjects.Add(customObject.GetSerializedObject());
                    }
                }
            }

            return model;
        }

        /// <summary>
        /// When enabling, only free placers are shown. When disabling, every placer is hidden.
        /// Custom placer colliders follow the flag so they can only be targeted in construction
        /// mode.
        /// </summary>
        public void EnableConstructionMode(bool enable)
        {
            foreach (var child in _placedObjects)
            {
                bool enableChildren = child.Value == null && enable;
                child.Key.gameObject.SetActive(enableChildren);
            }
            
            foreach (var customPlacedObject in CustomPlacedObjects)
            {
                customPlacedObject.Key.Collider.enabled = enable;
            }
        }

        /// <summary>
        /// The order matters. The parent is told first so it can reopen its slot, then the custom
        /// children are destroyed, then the piece leaves the manager, and ingredients spawn at its
        /// current position before the GameObject is destroyed.
        /// </summary>
        private void DestroyConstructionObject()
        {
            if (Parent != null)
            {
                Parent.ChildWasDestroyed(this);
            }
            
            DestroyCustomObjects();
            
            _manager.EraseObject(this);
            SpawnCraftIngredients();
            Destroy(gameObject);
        }

        private void SpawnCraftIngredients()
        {
            _manager.GameManager.LevelManager.Player.CreateWorldObjectFromRecipe(_item, transform.position);
        }

        private void DestroyCustomObjects()
        {
            foreach (var customObjectsOfPlacer in CustomPlacedObjects.Values)
            {
                if (customObjectsOfPlacer != null)
                {
                    // Loops over a copy so that removals from the list during the loop, as
                    // CustomChildWasDestroyed does, do not break enumeration.
                    foreach (var customObject in customObjectsOfPlacer.ToArray())
                    {
                        customObject.DestroyCustomObject();
                    }
                }
            }
        }
        
        /// <summary>
        /// Subtracts the item's DamagePoints, and a crowbar forces hp to -1. Destruction needs hp
        /// strictly below zero, so hp 100 hit for 100 leaves 0 and the piece survives until the
        /// next hit.
        /// </summary>
        public void Hit(ItemBase item, float damage)
        {
            _hp -= item.DamagePoints;
            
            if (item.Names.Contains("crowbar"))
            {
                _hp = -1;
            }
            if (_hp < 0)
            {
                DestroyConstructionObject();
            }
        }

        public MaterialType GetMaterialType()
        {
            // Checks whether the first name contains "wood" as a substring. Any other name counts
            // as stone.
            if (_item.Names[0].Contains("wood"))
            {
                return MaterialType.Wood;
            }

            return MaterialType.Stone;
        }

        /// <summary>
        /// Assigns the current hp only, leaving _maxHp at the item's value. It is used to restore
        /// saved hp.
        /// </summary>
        public void SetMaxHp(float hp)
        {
            _hp = hp;
        }

        public float GetHp()
        {
            return _hp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        public bool NeedShowDamage()
        {
            // Always true, so damage is always shown for construction pieces.
            return true;
        }
        /*
                                 obj id -> x y z
                                */
        private Dictionary<int,Vector3> _legacyWoodWallCustomConstructionPositionsMap = new Dictionary<int, Vector3>()
        {
            {0, new Vector3(0f, 0.7f)},
            {1, new Vector3(0f, -0.362f)},
            {2, new Vector3(-2.48f, -0.89f)},
            {3, new Vector3(2.47f, -0.89f)},
            {4, new Vector3(2.47f, -0.89f)},
            {5, new Vector3(-2.48f, -0.89f)},
            {6, new Vector3(0f, -0.362f)},
            {7, new Vector3(0f, -0.362f)}
        };
    }
}
