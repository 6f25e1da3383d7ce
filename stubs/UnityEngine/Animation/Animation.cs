// Stand-in for Unity's legacy Animation, AnimationClip and AnimationState: clips kept by name, the one played is
// "playing" until stopped; no curves are sampled.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
    }

    public class AnimationState
    {
        internal AnimationState(string name, AnimationClip clip)
        {
            this.name = name;
            this.clip = clip;
        }

        public string name { get; set; }
        public AnimationClip clip { get; }
        public bool enabled { get; set; }
        public float weight { get; set; } = 1f;
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float normalizedTime { get => length > 0f ? time / length : 0f; set => time = value * length; }
        public float length => clip != null ? clip.length : 0f;
        public WrapMode wrapMode { get; set; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationState playing;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool isPlaying => playing != null && playing.enabled;

        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : null;

        public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState(newName, clip);
        public void RemoveClip(string clipName) => states.Remove(clipName);
        public AnimationClip GetClip(string name) => states.TryGetValue(name, out var s) ? s.clip : null;
        public int GetClipCount() => states.Count;

        public bool Play() => clip != null ? Play(clip.name) : false;
        public bool Play(PlayMode mode) => Play();
        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            if (!states.TryGetValue(animation, out var s))
            {
                if (clip == null || clip.name != animation) return false;
                states[animation] = s = new AnimationState(animation, clip);
            }

            if (playing != null && playing != s) playing.enabled = false;
            playing = s;
            s.enabled = true;
            return true;
        }

        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) => Play(animation, mode);
        public AnimationState PlayQueued(string animation) { Play(animation); return this[animation]; }
        public bool IsPlaying(string name) => playing != null && playing.enabled && playing.name == name;

        public void Stop()
        {
            foreach (var s in states.Values) { s.enabled = false; s.time = 0f; }
            playing = null;
        }

        public void Stop(string name)
        {
            if (states.TryGetValue(name, out var s)) { s.enabled = false; s.time = 0f; }
            if (playing != null && playing.name == name) playing = null;
        }

        public void Rewind()
        {
            foreach (var s in states.Values) s.time = 0f;
        }

        public void Rewind(string name)
        {
            if (states.TryGetValue(name, out var s)) s.time = 0f;
        }

        public void Sample()
        {
        }

        public IEnumerator GetEnumerator() => states.Values.GetEnumerator();
    }
}
