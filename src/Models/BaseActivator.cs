using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Tools;
using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Активатор, устанавливает статус активации объектам BaseActivatedObject
    /// </summary>
    public class BaseActivator : MonoBehaviour, IInitializable
    {
        /// <summary>
        /// Активируемый объект
        /// </summary>
        public BaseActivatedObject LinkedObject;
        
        /// <summary>
        /// Кешированный трансформ
        /// </summary>
        protected Transform _cachedTransform;
        
        /// <summary>
        /// Статус активации
        /// </summary>
        protected bool _activatorState;

        /// <summary>
        /// Инициализация
        /// </summary>
        /// <param name="gameManager">Ссылка на игровой менеджер</param>
        public virtual void Init(GameManager gameManager)
        {
            _cachedTransform = transform;

            if (LinkedObject != null)
            {
                LinkedObject.OnStateChanged += OnLinkedObjectStateChanged;
                UpdateActivatorState(LinkedObject.ActivatedState);
            }
        }

        /// <summary>
        /// обновить статус активации
        /// </summary>
        /// <param name="state">Статус активации</param>
        protected virtual void UpdateActivatorState(bool state)
        {
            _activatorState = state;
        }
        
        /// <summary>
        /// Получает статус активации объекта
        /// </summary>
        /// <param name="state">Статус активации</param>
        private void OnLinkedObjectStateChanged(bool state)
        {
            UpdateActivatorState(state);
        }

        /// <summary>
        /// Событие уничтожения
        /// </summary>
        private void OnDestroy()
        {
            if (LinkedObject != null)
            {
                LinkedObject.OnStateChanged -= OnLinkedObjectStateChanged;
            }
        }
    }
}
