/*
 * Keeps the shared list of targets. Every add or remove raises OnTargetListChange with the list,
 * so listeners can refresh what they track. Init must run first, because it creates the list.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.Behaviours;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers
{
    /// <summary>
    /// Registry of the targets that turrets and other watchers can see; tells them when it changes.
    /// </summary>
    public class TargetManager : MonoBehaviour
    {
        public List<ImTarget> Targets { get; private set; }
        public event Action<List<ImTarget>> OnTargetListChange;

        public void Init(GameManager gameManager)
        {
            Targets = new List<ImTarget>();
        }

        public void AddTarget(ImTarget target)
        {
            // Duplicates are allowed: a target added twice is listed twice.
            Targets.Add(target);
            ListChanged();
        }

        public void RemoveTarget(ImTarget target)
        {
            // Only the first matching entry is removed, and listeners are told even when the
            // target was not in the list.
            Targets.Remove(target);
            ListChanged();
        }

        private void ListChanged()
        {
            if (OnTargetListChange != null)
            {
                // Handlers get the live list, not a copy, so any change they make to it changes
                // the registry.
                OnTargetListChange(Targets);
            }
        }
    }
}
