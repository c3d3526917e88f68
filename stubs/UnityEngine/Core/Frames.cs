// Stand-in only (not a Unity API): advances the engine stand-in by one frame; the host and the tests drive the game with it.
using System;

namespace UnityEngine
{
    public static class Frames
    {
        public static event Action Ticked;

        public static event Action ResetDone;

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.smoothDeltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            SceneManagement.SceneManager.FinishLoad();
            var behaviours = Array.FindAll(Object.FindObjectsOfType<Behaviour>(), b => b.enabled);
            foreach (var b in behaviours)
            {
                if (!b._started && b.isActiveAndEnabled)
                {
                    b._started = true;
                    Engine.Send(b, "Start");
                }
            }
            Physics.StepBodies(deltaTime);
            SendToStarted(behaviours, "Update");
            RunCoroutines(false);
            SendToStarted(behaviours, "LateUpdate");
            Ticked?.Invoke();
            RunCoroutines(true);
            Physics.CheckTriggers();
            Engine.FlushDestroys();
        }

        /// <summary>
        /// Sends what the engine sends to the scripts when the player leaves the game (true) or comes back (false).
        /// </summary>
        public static void Pause(bool paused)
        {
            SendToActive("OnApplicationPause", paused);
        }

        /// <summary>
        /// Sends what the engine sends to the scripts before it quits.
        /// </summary>
        public static void Quit()
        {
            SendToActive("OnApplicationQuit");
        }

        public static void Reset()
        {
            Engine.Clear();
            Time.deltaTime = 0f;
            Time.smoothDeltaTime = 0f;
            Time.time = 0f;
            Time.frameCount = 0;
            SceneManagement.SceneManager.Clear();
            PlayerPrefs.Clear();
            Resources.Clear();
            Physics.Clear();
            Application.Clear();
            ResetDone?.Invoke();
        }

        private static void SendToStarted(Behaviour[] behaviours, string message)
        {
            foreach (var b in behaviours)
            {
                if (b._started && b.isActiveAndEnabled && !b._destroyed)
                {
                    Engine.Send(b, message);
                }
            }
        }

        private static void SendToActive(string message, params object[] args)
        {
            foreach (var b in Object.FindObjectsOfType<Behaviour>())
            {
                if (b.isActiveAndEnabled)
                {
                    Engine.Send(b, message, args);
                }
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            var ready = Engine.Coroutines.FindAll(c => c.Ready(endOfFrame));
            foreach (var coroutine in ready)
            {
                coroutine.Advance();
            }
            Engine.Coroutines.RemoveAll(c => c._done);
        }
    }
}
