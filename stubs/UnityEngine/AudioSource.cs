// Stand-in for Unity's AudioSource: playing writes "audio: CLIP" to the log unless muted.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        [NonSerialized] bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            if (!isActiveAndEnabled) return;
            playing = true;
            Sound(clip);
        }

        public void Stop() { playing = false; }

        /// <summary>
        /// volumeScale is ignored here, while Unity scales the shot's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (isActiveAndEnabled) Sound(clip);
        }

        void Sound(AudioClip c)
        {
            if (c != null && !mute) Engine.Log("audio: " + c.name);
        }

        internal override void Enabled(bool on)
        {
            if (!on) playing = false;
        }
    }
}
