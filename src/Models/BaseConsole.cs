using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Network;
using Assets.Scripts.UI.Dialog;
using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Базвоый класс консолей, обрабатывает активации BaseActivatedObject
    /// </summary>
    public class BaseConsole : MonoBehaviour, Controllers.World.Base.IInitializable,
        IBaseInteractive
    {
        /// <summary>
        /// Ссылка на активируемые объекты
        /// </summary>
        public BaseActivatedObject [] LinkedObjects;
        
        /// <summary>
        /// Ссылка на игровой менеджер
        /// </summary>
        private GameManager _gameManager;

        public GameObject MainGameObject { get; set; }
        
        public int GlobalId { get; set; }
        
        public bool OneTimeUse { get; set; }

        /// <summary>
        /// Инициализация
        /// </summary>
        /// <param name="gameManager">Ссылка на игровой менеджер</param>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        /// <summary>
        /// Метод подстройки консоли
        /// </summary>
        public bool Use(Controllers.Characters.PlayerControllers.PlayerViewController pvc = null)
        {
            ConsolePlayScreenView consoleView = _gameManager.DisplayManager.ShowDialogView("ConsoleDialog", null) as ConsolePlayScreenView;
            consoleView.Refresh(this);
            return true;
        }

        /// <summary>
        /// Проверка, используется ли консоль в данный момент
        /// </summary>
        /// <returns>True если используется</returns>
        public bool IsUsing()
        {
            return false;
        }

        /// <summary>
        /// Изменить статус актиацции данного активируемого объекта
        /// </summary>
        /// <param name="index">Номер объекта</param>
        public void SwitchActivatedObjectState(int index)
        {
            if (LinkedObjects.Length > index)
            {
                LinkedObjects[index].Activate();
            }
        }
    }
}
