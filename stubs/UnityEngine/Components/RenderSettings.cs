// Stand-in for UnityEngine (the Unity engine): RenderSettings, FogMode, Gizmos, Light, LensFlare.
namespace UnityEngine
{
    public enum FogMode
    {
        Linear = 1,
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }

        public static Color fogColor { get; set; }

        public static FogMode fogMode { get; set; }

        public static float fogStartDistance { get; set; }

        public static float fogEndDistance { get; set; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        /// <summary>
        /// The body is empty, so nothing is drawn, unlike Unity, which draws the line in the Scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public class Light : Behaviour
    {
    }

    public class LensFlare : Behaviour
    {
    }
}
