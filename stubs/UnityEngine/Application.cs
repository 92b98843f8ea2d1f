// Stand-in for the Unity engine's Application (settable platform, language and data path; URLs are recorded).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public static class Application
    {
        public static readonly List<string> OpenedUrls = new List<string>();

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
