/*
 * Scene component for a custom construction piece that can be hit, destroyed and saved. Init binds
 * it to its manager and item definition, assigns an id and starts it at full condition. Hit lowers
 * the condition, and at zero or below DestroyCustomObject tells the parent construction, drops the
 * recipe ingredients at the piece's position and removes the GameObject. GetSerializedObject
 * captures the id, item name, local transform, parent link, condition and any electricity state.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Tools.WorkWithFiles;
using Assets.Scripts.UI;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Models.MapConstructions
{
	public class ConstructionCustomObject : MonoBehaviour, IHitable
    {

        private ConstructionManager _manager;

        public ConstructionObject Parent { get; set; }

        public int IdInParent { get; set; }

        private ItemConstructionCustom _item;

        private string _id;

        private float _maxHp;
        private float _hp;

        public void Init(ConstructionManager manager, ItemConstructionCustom item, string id = "")
        {
            _manager = manager;
            _item = item;
            // A null or empty id is replaced with a freshly generated one, and any other id is
            // kept unchanged.
            _id = string.IsNullOrEmpty(id) ? GenerateId() : id;
            _maxHp = _item.MaxConditionPoints;
            _hp = _maxHp;
        }

        public string GetCommonId()
        {
            return _id;
        }

        public ItemConstructionCustom GetItem()
        {
            return _item;
        }

	    private string GenerateId()
        {
            // The tick count and a random number from 0 to 999 are joined as text, not added
            // together.
            return DateTime.UtcNow.Ticks + UnityEngine.Random.Range(0, 1000).ToString();
        }

        public CustomConstructionObjectSaveModel GetSerializedObject()
        {
            var model = new CustomConstructionObjectSaveModel();
            model.Id = _id;
            // Only the first entry of the item's Names is stored.
            model.BaseItemName = _item.Names[0];
            model.LocalPosition = transform.localPosition;
            model.Rotation = transform.localEulerAngles;
            model.ParentId = Parent != null ? Parent.GetCommonId() : string.Empty;
            // Without a parent, the placer index is saved as 0 and the parent id as an empty
            // string.
            model.ParentPlacerId = Parent != null ? IdInParent : 0;
            model.Hp = GetHp();
            
            ElectricitySystemPart electricPart = GetComponent<ElectricitySystemPart>();
            if (electricPart != null)
                model.ElectricPartSaveModel = electricPart.GetModel();

            return model;
        }

        public void DestroyCustomObject()
        {
           
            if (Parent != null)
            {
                Parent.CustomChildWasDestroyed(this);
            }
            SpawnCraftIngredients();
            Object.Destroy(gameObject);
        }

        private void SpawnCraftIngredients()
        {
            _manager.GameManager.LevelManager.Player.CreateWorldObjectFromRecipe(_item, transform.position);
        }
	    
	    
        public void Hit(ItemBase item, float damage)
        {
            _hp -= item.DamagePoints;
            // A hit from any item whose Names contain crowbar drops the condition to -1, which
            // destroys the piece at once.
            if (item.Names.Contains("crowbar"))
            {
                _hp = -1f;
            }


            // For example, a piece with 30 points hit by an item with 12 damage points drops to
            // 18, then 6, and is destroyed on the third hit at -6.
            if (_hp <= 0)
            {
                DestroyCustomObject();
            }
        }

	    public MaterialType GetMaterialType()
	    {
	        return MaterialType.Wood;
	    }

	    public void SetMaxHp(float hp)
        {
            _hp = hp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        public float GetHp()
        {
            return _hp;
        }

	    public bool NeedShowDamage()
	    {
	        return true;
	    }
	}

}
