using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Пересылщик анимационных кадров
    /// </summary>
    public class AnimationEventResender : MonoBehaviour
    {
        /// <summary>
        /// Контроллер предстваелния игромка
        /// </summary>
        public PlayerViewController Pvc;

        /// <summary>
        /// Событие конца перезарядки
        /// </summary>
        public void OnReloadFinished()
        {
        }
    }
}
