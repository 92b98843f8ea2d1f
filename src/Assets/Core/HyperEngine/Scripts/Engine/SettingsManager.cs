/*
 * Shared BooleanPlayerPrefField for sounds, built with the name Sounds and true.
 */
using Assets.Core.JellyTools.External_Utils.PlayerPrefs;

namespace Assets.Core.HyperEngine.Scripts.Engine
{
    public static class SettingsManager
    { 
        public static BooleanPlayerPrefField Sounds = new BooleanPlayerPrefField("Sounds", true);
    }
}
