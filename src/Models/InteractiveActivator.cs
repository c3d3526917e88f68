/*
 * A usable button that triggers its linked object. Use calls Activate on LinkedObject when one is
 * set, and UpdateActivatorState tints the button material at MaterialIndex after the base
 * handling. Init and the state itself come from BaseActivator.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class InteractiveActivator : BaseActivator, IBaseInteractive
    {
        public GameObject MainGameObject { get; set; }

        public Renderer ButtonRenderer;
        public Color EnabledButtonColor = Color.green;
        public Color DisabledButtonColor = Color.red;
        /// <summary>
        /// Index into ButtonRenderer.materials of the material that gets the state color.
        /// </summary>
        public int MaterialIndex;

        public int GlobalId { get; set; }

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);

            MainGameObject = gameObject;
        }

        public bool Use(PlayerViewController pvc = null)
        {
            if (LinkedObject != null)
            {
                LinkedObject.Activate();
            }

            return true;
        }

        public bool IsUsing()
        {
            return true;
        }

        protected override void UpdateActivatorState(bool state)
        {
            base.UpdateActivatorState(state);

            // The renderer is optional; without it the state changes with no visual.
            if (ButtonRenderer != null)
            {
                // Red or green by default, chosen from the state the base call has just handled.
                ButtonRenderer.materials[MaterialIndex].color = _activatorState == false ? DisabledButtonColor : EnabledButtonColor;
            }
        }
    }
}
