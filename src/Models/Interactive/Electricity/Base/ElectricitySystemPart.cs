/*
 * Base for electricity scene objects: it holds the part's type and an order value, maps an item's
 * ElectricPartType string to the enum, and offers an empty virtual Init that the switch and fuel
 * tank override.
 */
namespace Assets.Scripts.Models.Interactive.Electricity.Base
{
    using Assets.Scripts.Controllers;
    using Assets.Scripts.Controllers.World.Base;
    using Assets.Scripts.Controllers.World.Technics;
    using Assets.Scripts.Models.Items;
    using Assets.Scripts.Models.SaveModels.NewSaveSystem;

    public class ElectricitySystemPart : BaseSceneObject
    {
        public ElectricPartType ElectricPartType { get; protected set; }

        public int order = 0;

        /// <summary>
        /// Checks substrings in a fixed order and stops at the first match, so a string containing
        /// both "ecu" and "switch" becomes Ecu. If nothing matches, the type keeps its previous
        /// value.
        /// </summary>
        public void SetPartTypeByItem(ItemBase item)
        {
            if (item.ElectricPartType.Contains("ecu"))
            {
                ElectricPartType = ElectricPartType.Ecu;
            }
            else if (item.ElectricPartType.Contains("consumer"))
            {
                ElectricPartType = ElectricPartType.Consumer;
            }
            else if (item.ElectricPartType.Contains("fuel_tank"))
            {
                ElectricPartType = ElectricPartType.FuelTank;
            }
            else if (item.ElectricPartType.Contains("switch"))
            {
                ElectricPartType = ElectricPartType.Switch;
            }
            else if (item.ElectricPartType.Contains("generator"))
            {
                ElectricPartType = ElectricPartType.Generator;
            }
        }
        
        public virtual void Init(GameManager gameManager, ItemBase item)
        {
            
        }
    }
}
