/*
 * Clip names for ViewAudioManager.PlaySound, which matches them against the clips' asset names.
 */
namespace Infra.AudioManager
{
    public static class ClassicAudioNames
    {
        public const string ButtonClicked = "ButtonClicked";
    }
}
