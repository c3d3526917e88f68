/*
 * Lists animal kinds, with None at zero and the others numbered in declaration order.
 */
using Assets.Scripts.Controllers.Characters.Behaviours;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    public enum AnimalType
    {
        None,
        熊,
        公猪,
        鹿,
        兔子,
        狼,
        狐狸,
        僵尸
    }
}
