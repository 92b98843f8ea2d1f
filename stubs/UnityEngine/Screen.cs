// Stand-in for the Unity engine's Screen (a fixed, settable resolution).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1080;

        public static int height { get; set; } = 1920;
    }
}
