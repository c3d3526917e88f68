/*
 * Ranks elevator loot as Standart, Premium or Exclusive, numbered 0 to 2 in that order.
 */
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Loot;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.PlayerItems;
using System.Xml.Serialization;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Loot
{
    public enum ElevatorLootType
    {
        Standart,
        Premium,
        Exclusive
    }
}
