// A plain stand-in for the Unity engine: an AudioSource makes no sound; it records what it was told
// to play.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        /// <summary>True from Play (with a clip) until Stop or Pause; clips never end by themselves.</summary>
        public bool isPlaying { get; private set; }

        static readonly ConditionalWeakTable<AudioSource, List<AudioClip>> logs = new ConditionalWeakTable<AudioSource, List<AudioClip>>();

        /// <summary>Every clip started by Play or PlayOneShot, oldest first; a copy made by Instantiate starts empty (not in Unity).</summary>
        public List<AudioClip> played => logs.GetOrCreateValue(this);

        public void Play()
        {
            isPlaying = clip != null;
            if (clip != null) played.Add(clip);
        }

        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) played.Add(clip);
        }
    }
}
