/*
 * Collects every active BaseActivatedObject, BaseActivator and BaseConsole in the loaded scenes
 * and initializes each one with the shared GameManager. It initializes all activated objects
 * first, then activators, then consoles.
 */
using System.Collections.Generic;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class ActivatedObjectsManager : MonoBehaviour
    {
        private List<BaseActivatedObject> _activatedObjectsList;
        private List<BaseActivator> _activatorsList;
        private List<BaseConsole> _consoleList;

        public void Init(GameManager gameManager)
        {
            // FindObjectsOfType returns only active objects, so any object that is disabled when
            // Init runs is never initialized here.
            _activatedObjectsList = new List<BaseActivatedObject>(FindObjectsOfType<BaseActivatedObject>());
            _activatorsList = new List<BaseActivator>(FindObjectsOfType<BaseActivator>());
            _consoleList = new List<BaseConsole>(FindObjectsOfType<BaseConsole>());

            for (int i = 0; i < _activatedObjectsList.Count; i++)
            {
                var item = _activatedObjectsList[i];
                item.Init(gameManager);
            }

            for (int i = 0; i < _activatorsList.Count; i++)
            {
                var item = _activatorsList[i];
                item.Init(gameManager);
            }

            for (int i = 0; i < _consoleList.Count; i++)
            {
                var item = _consoleList[i];
                item.Init(gameManager);
            }
        }
    }
}
