/*
 * Static access point that loads the HyperEngineConfig asset from Resources and caches its
 * BaseGameConfiguration. Loading is started by both the static constructor and Unity's
 * runtime-init hook; once a config is cached, later calls return early. If the asset is missing,
 * an error is logged and callers receive null.
 */
using UnityEngine;

namespace Assets.Core.HyperEngine.Scripts.Engine.Config
{
    public static class ConfigManager
    {
        private static BaseGameConfiguration _loadedConfig;

        static ConfigManager()
        {
            LoadConfig();
        }
        
        [RuntimeInitializeOnLoadMethod]
        private static void LoadConfig()
        {
            if (_loadedConfig != null)
            {
                return;
            }
            
            var configFile = Resources.Load<HyperEngineConfig>(HyperEngineConfig.Filename);
            
            if (configFile == null)
            {
                Debug.LogError("[HyperEngine] Failed to find engine config file!");
                return;
            }

            _loadedConfig = configFile.Configuration;
        }

        public static BaseGameConfiguration GetLoadedBaseConfig()
        {
            return _loadedConfig;
        }

        public static T GetLoadedConfig<T>() where T : BaseGameConfiguration
        {
            // Gives null, not an exception, when the cached config is not a T.
            return _loadedConfig as T; 
        }
    }
}
