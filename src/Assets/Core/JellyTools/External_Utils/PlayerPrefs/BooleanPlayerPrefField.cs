namespace Assets.Core.JellyTools.External_Utils.PlayerPrefs
{
    /// <summary>
    /// A bool setting named by its PlayerPrefs key and default.
    /// </summary>
    public class BooleanPlayerPrefField
    {
        public BooleanPlayerPrefField(string key, bool defaultValue)
        {
        }
    }
}
