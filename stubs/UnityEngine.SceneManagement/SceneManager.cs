// Stand-in for the Unity engine's SceneManager: scene loads are logged and recorded, nothing is loaded.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly List<string> LoadedScenes = new List<string>();

        public static void LoadScene(string sceneName)
        {
            LoadedScenes.Add(sceneName);
            Debug.Log("[Scene] LoadScene " + sceneName);
        }
    }
}
