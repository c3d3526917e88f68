using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Базовый класс активируемых объектов, работает в паре с BaseActivator
    /// </summary>
    public abstract class BaseActivatedObject : MonoBehaviour, IInitializable
    {
        /// <summary>
        /// Делегат статуса активирования
        /// </summary>
        /// <param name="state">Активировано/Деактивировано</param>
        public delegate void OnActivatedObjectStateChanged(bool state);
        
        /// <summary>
        /// Событие срабатывающее после изменения статуса активации
        /// </summary>
        public event OnActivatedObjectStateChanged OnStateChanged;
        
        /// <summary>
        /// Статус активации объекта
        /// </summary>
        public bool ActivatedState { get; protected set; }
        
        /// <summary>
        /// Кешированный трансформ
        /// </summary>
        protected Transform _cachedTransform;

        /// <summary>
        /// Ссылка на игровой менеджер
        /// </summary>
        protected GameManager _gameManager;
        
        /// <summary>
        /// Метод инициализации
        /// </summary>
        /// <param name="gameManager">Ссылка на игровой менеджер</param>
        public void Init(GameManager gameManager)
        {
            ActivatedState = false;
            
            _cachedTransform = transform;
            _gameManager = gameManager;
            OnInit();
        }

        /// <summary>
        /// Метод активации/деактивации
        /// </summary>
        public void Activate()
        {
            ActivatedState = !ActivatedState;
            
            if (OnStateChanged != null)
            {
                OnStateChanged.Invoke(ActivatedState);
            }
            
            OnActivate();
        }

        /// <summary>
        /// Задать статус активации объекта
        /// </summary>
        /// <param name="activateState">Статус активации объекта</param>
        public void SetState(bool activateState)
        {
            ActivatedState = activateState;
            
            if (OnStateChanged != null)
            {
                OnStateChanged.Invoke(ActivatedState);
            }
            
            OnActivate();
        }

        /// <summary>
        /// Метод инициализации
        /// </summary>
        protected virtual void OnInit()
        {
            
        }

        /// <summary>
        /// Событие срабатывающее при активации объекта
        /// </summary>
        protected abstract void OnActivate();
    }
}
