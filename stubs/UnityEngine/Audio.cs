// Stand-in for UnityEngine's AudioSource (Unity engine): nothing is heard; a source remembers the
// names of the clips it played, and a clip played at a point is recorded ("sound <name>").
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        /// <summary>Names of the clips played through this source (Play and PlayOneShot), in order.</summary>
        [NonSerialized]
        public List<string> played = new List<string>();

        bool m_Playing;
        float m_StartedAt;

        /// <summary>From Play until Stop, or until a clip of known length ends (unscaled time) when not looping.</summary>
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || clip == null)
                    return false;
                if (loop || clip.length <= 0f)
                    return true;
                return Time.realtimeSinceStartup < m_StartedAt + clip.length;
            }
        }

        public void Play()
        {
            if (clip == null)
                return;
            m_Playing = true;
            m_StartedAt = Time.realtimeSinceStartup;
            played.Add(clip.name);
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null)
                played.Add(clip.name);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            if (clip != null)
                Host.Record("sound " + clip.name);
        }
    }
}
