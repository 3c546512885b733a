// Stand-in for the Unity engine (stubs/UnityEngine): Animator, Animation, particles and audio as plain holders:
// parameters and states are kept as set, nothing is animated, emitted or played (a blank animator enters its state, see Animator).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{

    public struct AnimatorStateInfo
    {
        internal int hash;
        internal float time;
        /// <summary>
        /// Always 1 in this stub, unlike Unity, which reports the state's speed.
        /// </summary>
        public float speed => 1;
        public bool IsName(string name) => Animator.StringToHash(name) == hash;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        int state;
        float stateTime;

        internal static int StringToHash(string name) => name == null ? 0 : name.Aggregate(17, (h, c) => unchecked(h * 31 + c));
        public float speed { get; set; } = 1;
        public bool isInitialized => true;

        T Get<T>(int id) => parameters.TryGetValue(id, out var v) && v is T t ? t : default;
        public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value;
        public bool GetBool(string name) => Get<bool>(StringToHash(name));
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        internal void SetTrigger(int id) { parameters[id] = true; Replay(); }

        public void Play(string stateName) => Play(StringToHash(stateName), -1, 0);
        public void Play(string stateName, int layer, float normalizedTime) => Play(StringToHash(stateName), layer, normalizedTime);
        public void Play(int stateNameHash, int layer, float normalizedTime) { state = stateNameHash; stateTime = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime; Replay(); }
        /// <summary>
        /// Switches at once in this stub, ignoring transitionDuration, unlike Unity, which blends
        /// into the state over that time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) => Play(stateName);
        public void Update(float deltaTime) { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { hash = state, time = stateTime };
        public void SetLayerWeight(int layerIndex, float weight) { }
        /// <summary>
        /// Always 0 in this stub, unlike Unity, which gives the named layer's index or -1 when
        /// there is none.
        /// </summary>
        public int GetLayerIndex(string layerName) => 0;
        public T GetBehaviour<T>() where T : StateMachineBehaviour => GetBehaviours<T>().FirstOrDefault();
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            if (owner != null && owner.blank && !behaviours.OfType<T>().Any() && !typeof(T).IsAbstract) behaviours.Add(ScriptableObject.CreateInstance<T>());
            return behaviours.OfType<T>().ToArray();
        }

        // a blank animator (its controller is art that is not shipped) holds, blank, the behaviours its code asks for,
        // and plays its blank animation to its end: on the frame after it is enabled or played, it enters its state
        bool entering;
        internal override void Enabled() => Replay();
        void Replay()
        {
            if (owner == null || !owner.blank) return;
            entering = true;
            StandIn.Animate(this);
        }
        internal bool EnterState()
        {
            if (!entering || !isActiveAndEnabled) return true;
            entering = false;
            var info = GetCurrentAnimatorStateInfo(0);
            foreach (var b in behaviours.ToArray()) b.OnStateEnter(this, info, 0);
            return true;
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public sealed class AnimationClip : Object
    {
    }

    public sealed class ParticleSystem : Component
    {
        bool playing;
        public Color startColor { get; set; } = Color.white;
        public float playbackSpeed { get; set; } = 1;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public sealed class AudioClip : Object
    {
        internal float length { get; set; }
    }

    // keeps what is set; "playing" holds from Play until the clip's length has passed or Stop
    public sealed class AudioSource : Behaviour
    {
        float playEnd = -1;
        bool paused;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying => !paused && playEnd >= 0 && (loop || Time.time < playEnd);
        public void Play() { paused = false; playEnd = Time.time + (clip?.length ?? 0); }
        /// <summary>
        /// Plays nothing in this stub, unlike Unity, which plays the clip once at volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { playEnd = -1; paused = false; }
    }
}

namespace UnityEngine.Audio
{

    public class AudioMixerSnapshot : Object
    {
    }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Always true in this stub, unlike Unity, which returns false for a name the mixer does
        /// not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach) { }
    }
}
