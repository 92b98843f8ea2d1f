/*
 * Contract ViewAudioManager implements: play a named clip on a group, or stop a group.
 */
namespace Infra.AudioManager
{
    public interface IViewAudioManager
    {
        void PlaySound(string sound, string group = ViewAudioManager.DefaultGroup, PlayType playType = PlayType.OneShot);
        void StopSounds(string group);
    }
}
