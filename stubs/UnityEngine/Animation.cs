// Stand-in for the Unity engine (stubs/UnityEngine): Animator, Animation, particles and audio as plain holders:
// parameters and states are kept as set, nothing is animated, emitted or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
    public enum PlayMode { StopSameLayer, StopAll }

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

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public int nameHash => Animator.StringToHash(name);
        public AnimatorControllerParameterType type { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();
        public AnimationClip this[string name] { get => overrides.TryGetValue(name, out var c) ? c : null; set => overrides[name] = value; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        int state;
        float stateTime;

        public static int StringToHash(string name) => name == null ? 0 : name.Aggregate(17, (h, c) => unchecked(h * 31 + c));
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1;
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public bool isInitialized => true;
        public bool hasBoundPlayables => runtimeAnimatorController != null;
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
        public void SetTrigger(string name) => parameters[StringToHash(name)] = true;
        public void SetTrigger(int id) => parameters[id] = true;
        public void ResetTrigger(string name) => parameters.Remove(StringToHash(name));
        public void ResetTrigger(int id) => parameters.Remove(id);

        public void Play(string stateName) => Play(StringToHash(stateName), -1, 0);
        public void Play(string stateName, int layer) => Play(StringToHash(stateName), layer, 0);
        public void Play(string stateName, int layer, float normalizedTime) => Play(StringToHash(stateName), layer, normalizedTime);
        public void Play(int stateNameHash) => Play(stateNameHash, -1, 0);
        public void Play(int stateNameHash, int layer) => Play(stateNameHash, layer, 0);
        public void Play(int stateNameHash, int layer, float normalizedTime) { state = stateNameHash; stateTime = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime; }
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
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];
        public bool IsInTransition(int layerIndex) => false;
        public bool HasState(int layerIndex, int stateID) => true;
        public float GetLayerWeight(int layerIndex) => 1;
        public void SetLayerWeight(int layerIndex, float weight) { }
        public int GetLayerIndex(string layerName) => 0;
        public string GetLayerName(int layerIndex) => "Base Layer";
        public T GetBehaviour<T>() where T : StateMachineBehaviour => behaviours.OfType<T>().FirstOrDefault();
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour => behaviours.OfType<T>().ToArray();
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
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        public bool isLooping => wrapMode == WrapMode.Loop;
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
        public void AddEvent(AnimationEvent evt) => events = events.Concat(new[] { evt }).ToArray();
        public void SampleAnimation(GameObject go, float time) { }
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public int intParameter { get; set; }
        public float floatParameter { get; set; }
        public string stringParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public sealed class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public float speed { get; set; } = 1;
        public float length => clip?.length ?? 0;
        public float weight { get; set; }
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool isPlaying => false;
        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : null;
        public void AddClip(AnimationClip c, string newName) => states[newName] = new AnimationState { clip = c, name = newName };
        public void RemoveClip(string clipName) => states.Remove(clipName);
        public int GetClipCount() => states.Count;
        public bool Play() { playing = clip?.name; return clip != null; }
        public bool Play(string animation) { playing = animation; return states.ContainsKey(animation); }
        public bool Play(PlayMode mode) => Play();
        public bool Play(string animation, PlayMode mode) => Play(animation);
        public void CrossFade(string animation) => Play(animation);
        public void CrossFade(string animation, float fadeLength) => Play(animation);
        public AnimationState PlayQueued(string animation) { Play(animation); return this[animation]; }
        public void Stop() => playing = null;
        public void Stop(string name) { if (playing == name) playing = null; }
        public void Rewind() { }
        public void Sample() { }
        public bool IsPlaying(string name) => false;
        public IEnumerator GetEnumerator() => states.Values.GetEnumerator();
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemSimulationSpace { Local, World, Custom }
    public enum ParticleSystemScalingMode { Hierarchy, Local, Shape }

    public struct ParticleSystemMinMaxCurve
    {
        public ParticleSystemMinMaxCurve(float constant) { this.constant = constant; }
        public float constant { get; set; }
        public static implicit operator ParticleSystemMinMaxCurve(float constant) => new ParticleSystemMinMaxCurve(constant);
    }

    public struct ParticleSystemMinMaxGradient
    {
        public ParticleSystemMinMaxGradient(Color color) { this.color = color; }
        public Color color { get; set; }
        public static implicit operator ParticleSystemMinMaxGradient(Color color) => new ParticleSystemMinMaxGradient(color);
    }

    public sealed class ParticleSystem : Component
    {
        bool playing;
        public struct Particle { public Vector3 position { get; set; } public Color32 startColor { get; set; } public float remainingLifetime { get; set; } }

        public sealed class MainModule
        {
            public ParticleSystemMinMaxGradient startColor { get; set; } = Color.white;
            public ParticleSystemMinMaxCurve startSize { get; set; } = 1;
            public ParticleSystemMinMaxCurve startSpeed { get; set; } = 5;
            public ParticleSystemMinMaxCurve startLifetime { get; set; } = 5;
            public ParticleSystemMinMaxCurve startDelay { get; set; }
            public float duration { get; set; } = 5;
            public bool loop { get; set; } = true;
            public bool playOnAwake { get; set; } = true;
            public float simulationSpeed { get; set; } = 1;
            public int maxParticles { get; set; } = 1000;
            public ParticleSystemSimulationSpace simulationSpace { get; set; }
            public ParticleSystemScalingMode scalingMode { get; set; }
        }
        public sealed class EmissionModule
        {
            public bool enabled { get; set; } = true;
            public ParticleSystemMinMaxCurve rateOverTime { get; set; } = 10;
        }
        public sealed class ShapeModule { public bool enabled { get; set; } public float radius { get; set; } = 1; public Vector3 scale { get; set; } = Vector3.one; }

        public MainModule main { get; } = new MainModule();
        public EmissionModule emission { get; } = new EmissionModule();
        public ShapeModule shape { get; } = new ShapeModule();
        public bool isPlaying => playing;
        public bool isStopped => !playing;
        public bool isPaused => false;
        public bool isEmitting => playing;
        public int particleCount => 0;
        public float time { get; set; }
        public Color startColor { get => main.startColor.color; set => main.startColor = value; }
        public float startSize { get => main.startSize.constant; set => main.startSize = value; }
        public float startLifetime { get => main.startLifetime.constant; set => main.startLifetime = value; }
        public float startSpeed { get => main.startSpeed.constant; set => main.startSpeed = value; }
        public float duration => main.duration;
        public bool loop { get => main.loop; set => main.loop = value; }
        public float playbackSpeed { get => main.simulationSpeed; set => main.simulationSpeed = value; }
        public float emissionRate { get => emission.rateOverTime.constant; set => emission.rateOverTime = value; }
        public void Play() => playing = true;
        public void Play(bool withChildren) => playing = true;
        public void Stop() => playing = false;
        public void Stop(bool withChildren) => playing = false;
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) => playing = false;
        public void Pause() => playing = false;
        public void Pause(bool withChildren) => playing = false;
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Emit(int count) { }
        public void Simulate(float t) { }
        public void Simulate(float t, bool withChildren, bool restart) { }
        public bool IsAlive() => playing;
        public bool IsAlive(bool withChildren) => playing;
        public int GetParticles(Particle[] particles) => 0;
        public void SetParticles(Particle[] particles, int size) { }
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

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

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
        public AudioRolloffMode rolloffMode { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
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
    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; internal set; }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; internal set; }
        public void TransitionTo(float timeToReach) { }
    }

    public enum AudioMixerUpdateMode { Normal, UnscaledTime }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public AudioMixerUpdateMode updateMode { get; set; }
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
        public bool ClearFloat(string name) => values.Remove(name);
        public AudioMixerSnapshot FindSnapshot(string name) => new AudioMixerSnapshot { name = name, audioMixer = this };
        public AudioMixerGroup[] FindMatchingGroups(string subPath) => new[] { new AudioMixerGroup { name = subPath, audioMixer = this } };
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach) { }
    }
}
