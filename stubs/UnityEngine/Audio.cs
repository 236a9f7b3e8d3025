// Stand-in for the Unity engine: audio clips, sources and the mixer with its snapshots. Nothing is
// heard; a source keeps the clip's play time so that a clip that does not loop stops at its end.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = lengthSamples / (float)frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1;
        public float volume = 1;
        [System.NonSerialized] bool playing, paused;
        [System.NonSerialized] float time;
        [System.NonSerialized] internal AudioClip lastOneShot;

        public bool isPlaying { get { return playing && !paused; } }

        public void Play() { if (!isActiveAndEnabled) return; playing = clip != null; paused = false; time = 0; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }
        public void PlayOneShot(AudioClip clip) { if (isActiveAndEnabled) lastOneShot = clip; }

        internal override void OnEngineDisable() { Stop(); }

        internal override void Tick(float deltaTime)
        {
            if (!isPlaying || !enabled) return;
            time += deltaTime * System.Math.Abs(pitch);
            if (clip != null && time >= clip.length)
            {
                if (loop) time -= clip.length;
                else playing = false;
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        internal readonly Dictionary<string, float> exposed = new Dictionary<string, float>();
        internal AudioMixerSnapshot snapshot;

        public bool SetFloat(string name, float value) { exposed[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return exposed.TryGetValue(name, out value); }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; private set; }

        /// <summary>For the host, which builds the mixer in code.</summary>
        public AudioMixerSnapshot(AudioMixer mixer, string name) { audioMixer = mixer; this.name = name; }

        /// <summary>The mixer remembers its snapshot.</summary>
        public void TransitionTo(float timeToReach) { audioMixer.snapshot = this; }
    }
}
