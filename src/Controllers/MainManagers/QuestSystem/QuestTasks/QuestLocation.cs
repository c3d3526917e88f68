/*
 * Describes a quest location by name, scene, world position and a radius around that position.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks
{
    public struct QuestLocation
    {
        public string Name;
        public string SceneName;
        public Vector3 Position;
        public float Radius;
    }
}
