using UnityEngine;

namespace Assets.Scripts.Controllers.Characters
{
    /// <summary>
    /// Marks the child collider of an animal that holds its loot after death.
    /// </summary>
    public class AnimalColliderLink : MonoBehaviour
    {
    }
}
