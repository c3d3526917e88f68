/*
 * Shows or hides a lamp's light to follow the on/off state of the ElectricConsumerComponent on the
 * same object, and opens the consumer dialog when used.
 */
namespace Assets.Scripts.Models.Interactive.Electricity
{
    using Assets.Scripts.Controllers;
    using Assets.Scripts.Controllers.Characters.PlayerControllers;
    using Assets.Scripts.Controllers.MainManagers.DisplayManagers;
    using Assets.Scripts.Controllers.World.Base;
    using Assets.Scripts.Models.Interactive.Electricity.Base;
    using Assets.Scripts.Models.Interactive.Interfaces;
    using Assets.Scripts.UI.GameUi.Electricity;
    using UnityEngine;

    [RequireComponent(typeof(ElectricConsumerComponent))]
    public class ElectricLampInteractive : MonoBehaviour, IInitializable, IBaseInteractive
    {
        public Light LightObject;
        
        public GameObject MainGameObject { get; set; }

        /// <summary>
        /// Id, который присваивается объекту при создании
        /// </summary>
        public int GlobalId { get; set; }

        private GameManager _gameManager;
        private ElectricConsumerComponent _electricConsumerComponent;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _electricConsumerComponent = GetComponent<ElectricConsumerComponent>();

            // The light is forced off first. The handler is then subscribed and run once with the
            // current state, so the lamp matches the consumer right after Init without waiting for
            // a change event.
            if (LightObject.gameObject.activeSelf)
            {
                LightObject.gameObject.SetActive(false);
            }

            _electricConsumerComponent.OnStateChanged += OnStateChanged;
            OnStateChanged(_electricConsumerComponent.State);
        }

        /// <summary>
        /// True shows the light object and false hides it; LightOn and LightOff only set the
        /// GameObject's active flag.
        /// </summary>
        private void OnStateChanged(bool state)
        {
            if (state)
            {
                LightOn();
            }else{
                LightOff();
            }
        }

        public void LightOn()
        {
            LightObject.gameObject.SetActive(true);
        }

        public void LightOff()
        {
            LightObject.gameObject.SetActive(false);
        }

        public bool Use(PlayerViewController pvc = null)
        {
            // The dialog is bound to the consumer component, not to the lamp. If the view cannot
            // be cast, no data is set but the call still returns true.
            var panel = _gameManager.DisplayManager.ShowDialogView("ElectricConsumerDialogView") as ElectricConsumerDialogView;
            if (panel != null)
            {
                panel.SetDataContext(_electricConsumerComponent);
            }
            return true;
        }
    }
}
