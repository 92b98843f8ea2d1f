// Stand-in for the Unity engine's Input (mouse buttons held by EngineHost.Press).
namespace UnityEngine
{
    public static class Input
    {
        internal static readonly bool[] Held = new bool[3];

        public static bool GetMouseButton(int button)
        {
            return button >= 0 && button < Held.Length && Held[button];
        }

        internal static void Reset()
        {
            Held[0] = Held[1] = Held[2] = false;
        }
    }
}
