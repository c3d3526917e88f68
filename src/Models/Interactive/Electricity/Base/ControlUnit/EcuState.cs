using Assets.Scripts.Controllers.World.Wheather;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit
{
    /// <summary>
    /// None is 0, the value of an unset state; Working is 3.
    /// </summary>
    public enum EcuState
    {
        None, 
        NotEnoughFuel, // ГЕНЕРАТОР НЕ ЗАВЕДЕТСЯ (без бензина)
        NotEnoughPower, // Мощность на выходе для всех потребителей равна 0 (не хватает микшин энержии)
        Working, // Все получают электричество.
    }
}
