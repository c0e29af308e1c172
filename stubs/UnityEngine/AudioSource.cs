// A plain stand-in for the Unity engine: an AudioSource makes no sound; it records what it was told to play.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        static readonly ConditionalWeakTable<AudioSource, List<AudioClip>> logs = new ConditionalWeakTable<AudioSource, List<AudioClip>>();

        // Not in Unity; a copy made by Instantiate starts empty.
        public List<AudioClip> played => logs.GetOrCreateValue(this);

        public void Play()
        {
            if (clip != null) played.Add(clip);
        }

        public void Stop() { }
        public void Pause() { }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) played.Add(clip);
        }
    }
}
