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
        public int fullPathHash => hash;
        public int shortNameHash => hash;
        public int nameHash => hash;
        public float normalizedTime => time;
        public float length => 0;
        public float speed => 1;
        public bool loop => false;
        public int tagHash => 0;
        public bool IsName(string name) => Animator.StringToHash(name) == hash;
        public bool IsTag(string tag) => false;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        int state;
        float stateTime;

        public static int StringToHash(string name) => name == null ? 0 : name.Aggregate(17, (h, c) => unchecked(h * 31 + c));
        public float speed { get; set; } = 1;
        public bool applyRootMotion { get; set; }
        public bool isInitialized => true;
        public int layerCount => 1;

        public bool keepAnimatorControllerStateOnDisable { get; set; }

        T Get<T>(int id) => parameters.TryGetValue(id, out var v) && v is T t ? t : default;
        public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value;
        public void SetBool(int id, bool value) => parameters[id] = value;
        public bool GetBool(string name) => Get<bool>(StringToHash(name));
        public bool GetBool(int id) => Get<bool>(id);
        public void SetFloat(string name, float value) => parameters[StringToHash(name)] = value;
        public void SetFloat(int id, float value) => parameters[id] = value;
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => SetFloat(name, value);
        public float GetFloat(string name) => Get<float>(StringToHash(name));
        public float GetFloat(int id) => Get<float>(id);
        public void SetInteger(string name, int value) => parameters[StringToHash(name)] = value;
        public void SetInteger(int id, int value) => parameters[id] = value;
        public int GetInteger(string name) => Get<int>(StringToHash(name));
        public int GetInteger(int id) => Get<int>(id);
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) { parameters[id] = true; Replay(); }
        public void ResetTrigger(string name) => parameters.Remove(StringToHash(name));
        public void ResetTrigger(int id) => parameters.Remove(id);

        public void Play(string stateName) => Play(StringToHash(stateName), -1, 0);
        public void Play(string stateName, int layer) => Play(StringToHash(stateName), layer, 0);
        public void Play(string stateName, int layer, float normalizedTime) => Play(StringToHash(stateName), layer, normalizedTime);
        public void Play(int stateNameHash) => Play(stateNameHash, -1, 0);
        public void Play(int stateNameHash, int layer) => Play(stateNameHash, layer, 0);
        public void Play(int stateNameHash, int layer, float normalizedTime) { state = stateNameHash; stateTime = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime; Replay(); }
        public void CrossFade(string stateName, float transitionDuration) => Play(stateName);
        public void CrossFade(string stateName, float transitionDuration, int layer) => Play(stateName, layer);
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) => Play(stateName, layer, normalizedTime);
        public void CrossFade(int stateHashName, float transitionDuration, int layer, float normalizedTime) => Play(stateHashName, layer, normalizedTime);
        public void CrossFadeInFixedTime(string stateName, float transitionDuration) => Play(stateName);
        public void Rebind() { parameters.Clear(); state = 0; }
        public void Update(float deltaTime) { }
        public void StopPlayback() { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { hash = state, time = stateTime };
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
        public bool IsInTransition(int layerIndex) => false;
        public bool HasState(int layerIndex, int stateID) => true;
        public float GetLayerWeight(int layerIndex) => 1;
        public void SetLayerWeight(int layerIndex, float weight) { }
        public int GetLayerIndex(string layerName) => 0;
        public string GetLayerName(int layerIndex) => "Base Layer";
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
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public float frameRate { get; set; } = 60;
        public bool legacy { get; set; }
        public void SampleAnimation(GameObject go, float time) { }
    }

    public sealed class ParticleSystem : Component
    {
        bool playing;
        public Color startColor { get; set; } = Color.white;
        public float playbackSpeed { get; set; } = 1;
        public bool isPlaying => playing;
        public bool isStopped => !playing;
        public bool isPaused => false;
        public bool isEmitting => playing;
        public int particleCount => 0;
        public float time { get; set; }
        public void Play() => playing = true;
        public void Play(bool withChildren) => playing = true;
        public void Stop() => playing = false;
        public void Stop(bool withChildren) => playing = false;
        public void Pause() => playing = false;
        public void Pause(bool withChildren) => playing = false;
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Emit(int count) { }
        public void Simulate(float t) { }
        public void Simulate(float t, bool withChildren, bool restart) { }
        public bool IsAlive() => playing;
        public bool IsAlive(bool withChildren) => playing;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get; set; }
        public int channels { get; set; } = 2;
        public int frequency { get; set; } = 44100;
        public bool LoadAudioData() => true;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
    }

    // keeps what is set; "playing" holds from Play until the clip's length has passed or Stop
    public sealed class AudioSource : Behaviour
    {
        float playEnd = -1;
        bool paused;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float panStereo { get; set; }
        public int priority { get; set; } = 128;
        public float time { get; set; }
        public bool ignoreListenerPause { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public float minDistance { get; set; } = 1;
        public float maxDistance { get; set; } = 500;
        public bool isPlaying => !paused && playEnd >= 0 && (loop || Time.time < playEnd);
        public void Play() { paused = false; playEnd = Time.time + (clip?.length ?? 0); }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { playEnd = -1; paused = false; }
        public void Pause() => paused = true;
        public void UnPause() => paused = false;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }
}

namespace UnityEngine.Audio
{

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; internal set; }
        public void TransitionTo(float timeToReach) { }
    }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
        public bool ClearFloat(string name) => values.Remove(name);
        public AudioMixerSnapshot FindSnapshot(string name) => new AudioMixerSnapshot { name = name, audioMixer = this };
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach) { }
    }
}
