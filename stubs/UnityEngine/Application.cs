// Stand-in for the Unity engine's Application (settable platform, language and data path; URLs are recorded).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Chinese = 6, English = 10, French = 14, ChineseSimplified = 40, ChineseTraditional = 41
    }

    public static class Application
    {
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>
        /// Defaults to a folder under the system temp directory here, not Unity's per-application
        /// data folder.
        /// </summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "UnityStandIn", "persistent");

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Debug.Log("[Application] OpenURL " + url);
        }
    }
}
