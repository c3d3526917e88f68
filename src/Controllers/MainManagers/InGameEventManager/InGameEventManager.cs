/*
 * Holds the in-game events and advances each one every frame from Unity's Update. Events stays
 * null until Init, which Update tolerates, but StartEvent and StopAllEvents need Init to have run
 * first.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Base;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers.InGameEventManager
{
    public class InGameEventManager : MonoBehaviour, IInitializable
    {
        public List<InGameEventBase> Events;

        private void Update()
        {
            if (Events == null)
            {
                return;
            }
            for (var i = 0; i < Events.Count; i++)
            {
                Events[i].ManualUpdate();
            }
        }
        public void Init(GameManager gameManager)
        {
            // Each call replaces the list, dropping any events added before.
            Events = new List<InGameEventBase>();
        }

        public void StartEvent(InGameEvents eventType)
        {
            for (var i = 0; i < Events.Count; i++)
            {
                var ingameEvent = Events[i];
                // Every matching event that is Disabled gets started; ones already starting,
                // running or waiting are left alone.
                if (ingameEvent.EventType == eventType && ingameEvent.EventState ==EventState.Disabled)
                {
                    ingameEvent.StartEvent();
                }
            }
        }

        public void StopAllEvents()
        {
            for (var i = 0; i < Events.Count; i++)
            {
                Events[i].StopEvent();
            }
        }
    }
}
