/*
 * Stores the GameManager given to Initialize, then calls the OnInitialize hook that subclasses
 * override; Enable and Disable switch Root on and off.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    /// <summary>
    /// A part of a screen; Enable and Disable switch its Root.
    /// </summary>
    public class UiBaseWidget : MonoBehaviour
    {
        public GameObject Root;

        public GameManager GameManager { get; private set; }

        public void Initialize(GameManager gameManager)
        {
            GameManager = gameManager;
            // Comes after the assignment so overrides can already read GameManager.
            OnInitialize();
        }

        protected virtual void OnInitialize()
        {
        }

        public void Enable()
        {
            Root.SetActive(true);
        }

        public void Disable()
        {
            Root.SetActive(false);
        }
    }
}
