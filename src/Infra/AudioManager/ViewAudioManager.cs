/*
 * Looks clips up by asset name in the serialized list; an unknown name logs an error and plays
 * nothing. Each group's AudioSource is created as a child GameObject named after the group the
 * first time that group is used, then reused. The hand-off to requesters happens only in Awake and
 * reaches requesters on inactive objects too, but none created afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Infra.AudioManager
{
    /// <summary>
    /// Plays the named clips, one audio source per sound group, and hands itself to every view that
    /// asks for it; the saved sound setting applies from the start, before settings is ever opened.
    /// </summary>
    public class ViewAudioManager : MonoBehaviour, IViewAudioManager
    {
        public const string DefaultGroup = "UI";

        [SerializeField] private List<AudioClip> _clips;

        private readonly Dictionary<string, AudioSource> _groupSources = new Dictionary<string, AudioSource>();

        private void Awake()
        {
            // The saved int is used as the volume as it is: an unset key gives 1, full volume, and
            // 0 mutes everything.
            AudioListener.volume = PlayerPrefs.GetInt("SoundSettings", 1);
            foreach (var requester in FindObjectsOfType<MonoBehaviour>(true).OfType<IViewAudioRequester>())
            {
                requester.ViewAudioManager = this;
            }
        }

        public void PlaySound(string sound, string group = DefaultGroup, PlayType playType = PlayType.OneShot)
        {
            var clip = _clips.FirstOrDefault(audioClip => audioClip.name == sound);
            if (clip == null)
            {
                Debug.LogError($"Sound {sound} is missing");
                return;
            }

            var source = GetSource(group);
            if (playType == PlayType.AudioClip)
            {
                source.clip = clip;
                source.Play();
            }
            else
            {
                source.PlayOneShot(clip);
            }
        }

        public void StopSounds(string group)
        {
            GetSource(group).Stop();
        }

        private AudioSource GetSource(string group)
        {
            // StopSounds on a group never used also creates its source, only to stop it.
            if (!_groupSources.TryGetValue(group, out var source))
            {
                source = new GameObject(group).AddComponent<AudioSource>();
                source.transform.SetParent(transform);
                _groupSources.Add(group, source);
            }

            return source;
        }
    }
}
