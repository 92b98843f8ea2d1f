// Stand-in for the Unity engine's audio (AudioClip, AudioSource, AudioListener): plays are logged and recorded.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        /// <summary>
        /// The stream flag is ignored and no sample data is held.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public static readonly List<string> Played = new List<string>();

        [field: SerializeField]
        public AudioClip clip { get; set; }

        /// <summary>
        /// Stays true until Stop here, whereas Unity clears it when playback ends.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Record(clip);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            Record(clip);
        }

        private static void Record(AudioClip clip)
        {
            var clipName = clip is null ? "<none>" : clip.name;
            Played.Add(clipName);
            Debug.Log("[Audio] play " + clipName);
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
