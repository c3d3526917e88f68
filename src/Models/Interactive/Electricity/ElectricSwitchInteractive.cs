/*
 * Player-facing side of a switch: a tap toggles the ElectricSwitchComponent on the same object, a
 * long tap opens its dialog, and the renderer colour follows the component's State.
 */
namespace Assets.Scripts.Models.Interactive.Electricity
{
    using Assets.Scripts.Controllers;
    using Assets.Scripts.Controllers.Characters.PlayerControllers;
    using Assets.Scripts.Controllers.MainManagers.DisplayManagers;
    using Assets.Scripts.Controllers.World.Base;
    using Assets.Scripts.Models.Interactive.Electricity.Base;
    using Assets.Scripts.Models.Interactive.Interfaces;
    using Assets.Scripts.Models.Items;
    using Assets.Scripts.UI.GameUi.Electricity;
    using UnityEngine;

    [RequireComponent(typeof(ElectricSwitchComponent))]
    public class ElectricSwitchInteractive : MonoBehaviour, IInitializable, IBaseInteractive, ILongTapInteractive
    {
        public MeshRenderer SwitchRenderer;

        public GameObject MainGameObject { get; set; }

        /// <summary>
        /// Id, который присваивается объекту при создании
        /// </summary>
        public int GlobalId { get; set; }

        private GameManager _gameManager;
        private ElectricSwitchComponent _switchComponent;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            MainGameObject = gameObject;
            _switchComponent = GetComponent<ElectricSwitchComponent>();
            // Subscribing and then calling the handler once paints the current state at start.
            // Later colour changes happen only when the component raises OnSwitchStateChanged.
            _switchComponent.OnSwitchStateChanged += OnSwitchStateChanged;
            OnSwitchStateChanged(_switchComponent);
        }

        public bool Use(PlayerViewController pvc = null)
        {
            // Calls the toggle overload, which changes nothing while the switch has no ECU; Use
            // still returns true.
            _switchComponent.Switch();
            return true;
        }

        public void ByLongTapUse()
        {
            var panel = _gameManager.DisplayManager.ShowDialogView("ElectricSwitchDialogView") as ElectricSwitchDialogView;
            if (panel != null)
            {
                panel.SetDataContext(_switchComponent);
            }
        }

        private void OnSwitchStateChanged(ElectricSwitchComponent electricSwitchComponent)
        {
             // Reads the component's State rather than the argument: green when on, red when off.
             // In Unity, reading .material gives this renderer its own material instance.
             SwitchRenderer.material.color = _switchComponent.State ? Color.green : Color.red;
        }
    }
}
