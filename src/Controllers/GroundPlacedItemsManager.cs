/*
 * Keeps a registry of objects placed on the ground, keyed by their scene GameObject with the item
 * name as value, and converts it to save models and back. Initialize must run first: it creates
 * the parent object for restored items and stores the GameManager that restored objects are
 * initialized with. ItemPlaced records an object and, when it carries an IBaseInteractive, also
 * hands it to WorldObjectsPool. GetItemsToSerialize reads position, rotation, hp, inventories,
 * electric-part model and custom model from each object that still exists, and PlaceSavedItems
 * instantiates prefabs from those models and pushes the same data back into the components.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.Models.SaveModels;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    using static Assets.Scripts.Models.FactoryManager;
    /// <summary>
    /// Класс, основное поведение - управляет всеми размещеннми на земле предметами.
    /// Сохраняет их и размещает при загрузке.
    /// Также меняет родителя объекта.
    /// </summary>
    public class GroundPlacedItemsManager : MonoBehaviour
    {
        /// <summary>
        /// Parent for every object restored by PlaceSavedItems; it sits at the world origin with
        /// unit scale and no rotation, so children keep the world position they are given.
        /// </summary>
        private GameObject _groundItemsRoot;
        private GameManager _gameManager;

        /// <summary>
        /// The value is the item's first name, which GetItemsToSerialize saves as BaseItemName and
        /// PlaceSavedItems passes back to the factory. Dictionary.Add throws if the same GameObject
        /// is registered twice; destroyed objects stay as keys and are skipped when saving.
        /// </summary>
        public Dictionary<GameObject, string> PlacedItems = new Dictionary<GameObject, string>();

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            // Each call creates another root object, and later restores go under the most recent
            // one.
            _groundItemsRoot = new GameObject("GroundItemsRoot");
            _groundItemsRoot.transform.position = Vector3.zero;
            _groundItemsRoot.transform.localScale = Vector3.one;
            _groundItemsRoot.transform.rotation = Quaternion.identity;
        }

        /// <summary>
        /// Records an object built from an ItemBase under that item's first name; the overload
        /// below does the same from a name given directly.
        /// </summary>
        public void ItemPlaced(ItemBase item, GameObject go)
        {
            PlacedItems.Add(go, item.Names[0]);
            IBaseInteractive interactive = go.GetComponent<IBaseInteractive>();
            if (interactive != null)
                WorldObjectsPool.AddGroundPlacedItem(interactive, -1);
        }

        public void ItemPlaced(GameObject go, string itemName)
        {
            PlacedItems.Add(go, itemName);
            IBaseInteractive interactive = go.GetComponent<IBaseInteractive>();
            if (interactive != null)
                WorldObjectsPool.AddGroundPlacedItem(interactive, -1);
        }

        /// <summary>
        /// На сцене создаются предметы, которые игрок ранее положил на землю.
        /// Устанавливаются их Hp, инвентарь и кастомная модель. Она нужна для задания состояния предмета.
        /// Например, для двери - открыт ли замок.
        /// </summary>
        /// <param name="items">Ранее сохраненные объекты добавленные игроком</param>
        /// <param name="gameManager">Главный класс</param>
        public void PlaceSavedItems(List<GroundItemSaveModel> items, GameManager gameManager)
        {
            // Each model is handled on its own: one whose ItemGroundPlaced has no prefab reference
            // is skipped and produces no object.
            foreach (GroundItemSaveModel saveItem in items)
            {
                // The amount of 1 only serves to obtain a holder; only its item definition is
                // used.
                ItemGroundPlaced itemGroundPlaced = ItemHolderFactory.GetItem(saveItem.BaseItemName, 1).Item as ItemGroundPlaced;
                if (!string.IsNullOrEmpty(itemGroundPlaced.Prefab))
                {
                    // Created under the shared root, then placed in world space from the saved
                    // position and rotation.
                    GameObject item = GameResourcesManager.InstantiateFromReference(itemGroundPlaced.Prefab, _groundItemsRoot, false);
                    item.transform.position = saveItem.Position;
                    // Rotation was saved as Euler angles, so it is turned back into a quaternion
                    // here.
                    item.transform.rotation = Quaternion.Euler(saveItem.Rotation);
                    ItemPlaced(item, itemGroundPlaced.Names[0]);

                    // Initialization runs after registration and placement but before hp,
                    // inventory and custom state are restored, so those restored values are
                    // applied afterwards and take precedence over whatever initialization sets.
                    item.Initialize(_gameManager);

                    // Hp 0 is what GetItemsToSerialize writes for objects without IHitable, so it
                    // means nothing to restore; a positive value is applied through SetMaxHp.
                    if (saveItem.Hp > 0)
                    {
                        IHitable hitable = item.GetComponent<IHitable>();
                        if (hitable != null)
                            hitable.SetMaxHp(saveItem.Hp);
                    }

                    IInventoryThing inventoryThing = item.GetComponent<IInventoryThing>();
                    if (saveItem.InventoryList != null && inventoryThing != null)
                    {
                        // Each saved inventory is rebuilt in its saved order, and the whole list
                        // replaces the component's inventories in one call.
                        List<Inventory> inventoryList = new List<Inventory>();
                        foreach (InventorySaveModel inventory in saveItem.InventoryList.InventoryList)
                        {
                            inventoryList.Add(inventory.BuildInventoryBase());
                        }

                        inventoryThing.SetInventoryList(inventoryList);
                    }

                    IHaveCustomSaveModel customSaveModel = item.GetComponent<IHaveCustomSaveModel>();
                    if (saveItem.CustomSaveModel != null && customSaveModel != null)
                    {
                        customSaveModel.SetCustomModel(saveItem.CustomSaveModel);
                    }

                    // Если восстановленный обьект - деталь электроисточника - то устанавливаем его модель, после инициализации электросистемы
                    if (saveItem.ElectricPartSaveModel != null)
                    {
                        // The queued struct carries the item definition, the object's
                        // ElectricitySystemPart (null from GetComponent if the prefab has none)
                        // and the saved model.
                        _gameManager.LevelManager.ElectricityManager.AddObjectToInit(new ElectriciPartInitStruct()
                        {
                            Item = itemGroundPlaced,
                            ElectricitySystemPartGo = item.GetComponent<ElectricitySystemPart>(),
                            ComponentSaveModel = saveItem.ElectricPartSaveModel
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Builds one save model per registered object that still exists, in dictionary order.
        /// </summary>
        public List<GroundItemSaveModel> GetItemsToSerialize()
        {
            List<GroundItemSaveModel> list = new List<GroundItemSaveModel>();
            foreach (KeyValuePair<GameObject, string> placedItem in PlacedItems)
            {
                // Unity's overloaded comparison reports destroyed GameObjects as null, so objects
                // removed from the scene are left out of the save while staying in PlacedItems.
                if (placedItem.Key == null)
                    continue;

                var groundItemSaveModel = new GroundItemSaveModel();
                groundItemSaveModel.BaseItemName = placedItem.Value;
                IHitable hitable = placedItem.Key.GetComponent<IHitable>();
                // Objects without IHitable get 0, which PlaceSavedItems reads as no hp to restore.
                groundItemSaveModel.Hp = hitable != null ? hitable.GetHp() : 0;
                Transform t = placedItem.Key.transform;
                groundItemSaveModel.Position = t.transform.position;
                groundItemSaveModel.Rotation = t.transform.rotation.eulerAngles;
                // Stays null for objects without IInventoryThing; PlaceSavedItems checks for null
                // before rebuilding.
                groundItemSaveModel.InventoryList = null;

                IInventoryThing inventoryThing = placedItem.Key.GetComponent<IInventoryThing>();
                if (inventoryThing != null)
                {
                    groundItemSaveModel.InventoryList = new InventoryBaseListSaveModel(inventoryThing.GetInventoryList());
                }

                // Electric and custom models are left unset when the component is missing, and
                // PlaceSavedItems skips null models.
                ElectricitySystemPart electricitySystemPart = placedItem.Key.GetComponent<ElectricitySystemPart>();
                if (electricitySystemPart != null)
                {
                    groundItemSaveModel.ElectricPartSaveModel = electricitySystemPart.GetModel();
                }

                IHaveCustomSaveModel customSaveModel = placedItem.Key.GetComponent<IHaveCustomSaveModel>();
                if (customSaveModel != null)
                {
                    groundItemSaveModel.CustomSaveModel = customSaveModel.GetCustomModel();
                }

                list.Add(groundItemSaveModel);
            }

            return list;
        }
    }
}
