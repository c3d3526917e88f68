/*
 * Names the kinds of target: the player, an enemy, or all.
 */
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.Behaviours
{
    public enum TargetType
    {
        Player,
        Enemy,
        All,
    }
}
