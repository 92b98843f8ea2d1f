// Stand-in for the ToolShed Android vibration plugin (calls are recorded).
using System.Collections.Generic;

namespace ToolShed.Android.OS
{
    public static class Vibrator
    {
        public static readonly List<(long Milliseconds, int Amplitude)> Vibrations = new List<(long, int)>();

        public static void Vibrate(long milliseconds, int amplitude)
        {
            Vibrations.Add((milliseconds, amplitude));
        }
    }
}
