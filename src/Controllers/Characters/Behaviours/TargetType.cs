using Assets.Scripts.Controllers.Characters.Animations.BearAnimationsControllers;
using Assets.Scripts.Controllers.Characters.Behaviours.Actions;
using Assets.Scripts.Controllers.Characters.Behaviours.Conditions;
using Assets.Scripts.Controllers.Characters.EventWrappers;
using Assets.Scripts.Controllers.Characters.Stats;
using Assets.Scripts.Models.Characters.Stats;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.Behaviours
{
    /// <summary>
    /// All is its own value, 2, not a flag combination of Player and Enemy.
    /// </summary>
    public enum TargetType
    {
        Player,
        Enemy,
        All,
    }
}
