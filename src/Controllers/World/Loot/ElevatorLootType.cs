using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Loot;
using Assets.Scripts.Design;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.CraftingRecipes;
using Assets.Scripts.Models.PlayerItems;
using Assets.Scripts.Models.PlayerItems.Base;
using Assets.Scripts.Models.References.SubModels;
using Assets.Scripts.Models.References.SubModels.Items;
using Assets.Scripts.Models.References.SubModels.PlayerInitialData;
using System.Xml.Serialization;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Loot
{
    /// <summary>
    /// XmlSerializer, imported here, writes enums by name, so renaming a member would break such
    /// stored data; reordering shifts the numbers.
    /// </summary>
    public enum ElevatorLootType
    {
        Standart,
        Premium,
        Exclusive
    }
}
