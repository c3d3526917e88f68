// Stand-in for UnityEngine (the Unity engine): Screen and QualitySettings.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            // Fixed here; Unity reports the actual width.
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }

    public static class QualitySettings
    {
        internal static int _level;

        public static void SetQualityLevel(int index)
        {
            _level = index;
        }
    }
}
