// Stand-in for Unity's audio: AudioSource, AudioClip and UnityEngine.Audio's AudioMixer. Plain
// state only: nothing is heard, but a source plays for its clip's length in unscaled time.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        AudioClip m_Playing;
        float m_PlayedAt;

        public bool isPlaying => m_Playing != null && (loop && m_Playing == clip || Time.unscaledTime < m_PlayedAt + m_Playing.length);

        public void Play() => PlayOneShot(clip);
        public void Stop() => m_Playing = null;

        public void PlayOneShot(AudioClip clip)
        {
            m_Playing = clip;
            m_PlayedAt = Time.unscaledTime;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        /// <summary>
        /// The exposed parameters in dB, as the mixer asset holds them.
        /// </summary>
        public readonly Dictionary<string, float> exposedParameters = new Dictionary<string, float>();

        public bool GetFloat(string name, out float value) => exposedParameters.TryGetValue(name, out value);

        public bool SetFloat(string name, float value)
        {
            if (!exposedParameters.ContainsKey(name))
            {
                return false;
            }
            exposedParameters[name] = value;
            return true;
        }
    }
}
