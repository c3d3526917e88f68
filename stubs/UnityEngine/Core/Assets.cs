// Stand-in for UnityEngine (the Unity engine): TextAsset and AsyncOperation.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string _text;

        internal TextAsset(string text)
        {
            _text = text;
        }

        public string text
        {
            get { return _text; }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress
        {
            // Progress jumps from 0 to 1 here; Unity reports values in between.
            get { return isDone ? 1f : 0f; }
        }

        internal override bool KeepWaiting => !isDone;
    }
}
