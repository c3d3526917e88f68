/*
 * Lists car parts, covering fluids, belts, spark plugs, each of the four wheels and the body,
 * numbered from zero in the order shown.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.PlayerItems;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics
{
    public enum CarPartType
    {
        Oil,
        Belts,
        SparkPlugs,
        Gasoline,
        FrontLeftWheel,
        FrontRightWheel,
        RearLeftWheel,
        RearRightWheel,
        Body
    }

}
