// Stand-in for the Unity engine: VideoPlayer. It plays from enable for a length that the host
// sets, and raises loopPointReached at the end. Nothing is shown.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;

        /// <summary>Seconds the video lasts (set by the host).</summary>
        public double length = 1;
        [System.NonSerialized] double time;
        [System.NonSerialized] bool playing;

        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; time = 0; }
        public void Stop() { playing = false; }

        internal override void OnEngineEnable() { Play(); }

        internal override void Tick(float deltaTime)
        {
            if (!playing || !enabled) return;
            time += deltaTime;
            if (time + 1e-4 >= length)
            {
                playing = false;
                if (loopPointReached != null) loopPointReached(this);
            }
        }
    }
}
