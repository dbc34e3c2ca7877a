// Stand-in for Unity's Time, Screen and Input, all driven by the host (Engine).
namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float timeScale = 1f;

        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)now; } }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 640;
        public static int height { get; private set; } = 1136;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Input
    {
        internal static bool down, up;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Any button but 0 gives false here, unlike Unity, which also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
    }
}
