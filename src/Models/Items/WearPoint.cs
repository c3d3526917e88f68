/*
 * Names the places clothing is worn; None comes last, with value 4 rather than zero.
 */
using Assets.Scripts.Controllers.Data;
using Assets.Scripts.Models.PlayerItems;
using UnityEngine;

namespace Assets.Scripts.Models.Items
{
    public enum WearPoint
    {
        Head,
        Body,
        Legs,
        Feet,
        None
    }
}
