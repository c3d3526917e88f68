/*
 * Tags a scene object with the PlayerPart role it has for the player.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerPartMarker : MonoBehaviour
    {
        public PlayerPart PlayerPart;
    }
}
