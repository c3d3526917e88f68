using System.Globalization;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The start: does the engine's part and no more. Makes the first scene's object carrying
    /// GameManager, then runs frames at a fixed step for the seconds given (default 10) and quits
    /// as the engine does; the game's log is printed by the engine stand-in's Debug.
    /// </summary>
    public static class Program
    {
        private const float Step = 0.05f;

        public static void Main(string[] args)
        {
            var seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
            new GameObject("GameManager").AddComponent<GameManager>();
            for (var time = 0f; time < seconds; time += Step)
            {
                Frames.Step(Step);
            }
            Frames.Quit();
        }
    }
}
