// Replacement for the GoKit tween library (stubs/GoKit): tweens of transforms and of named properties, flows and
// chains of tweens, eased. They advance with the frame loop (Go's hidden object's Update), complete and call
// their handlers.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GoEaseType
{
    Linear,
    SineInOut,
    QuadOut,
    QuadInOut,
    CubicOut,
    QuintOut,
    BackOut,
    BackInOut,
    ElasticOut,
    BounceOut,
}

internal enum GoTweenState
{
    Running,
    Paused,
    Complete,
    Destroyed,
}

/// <summary>Runs the tweens that were added, one step each frame.</summary>
public class Go : MonoBehaviour
{
    static Go instance;
    static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();

    static void EnsureInstance()
    {
        if (instance != null)
            return;
        var go = new GameObject("GoKit");
        go.hideFlags = HideFlags.HideAndDontSave;
        DontDestroyOnLoad(go);
        instance = go.AddComponent<Go>();
    }

    void Update()
    {
        foreach (var tween in tweens.ToArray())
        {
            if (tween.state == GoTweenState.Destroyed || !tween.HasLiveTarget())
            {
                tweens.Remove(tween);
                continue;
            }
            if (tween.state == GoTweenState.Running && tween.update(Time.deltaTime) && tween.autoRemoveOnComplete)
                tweens.Remove(tween);
        }
    }

    /// <summary>Makes a tween of the target, adds it and runs it.</summary>
    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        var tween = new GoTween(target, duration, config);
        addTween(tween);
        return tween;
    }

    public static void addTween(AbstractGoTween tween)
    {
        EnsureInstance();
        if (!tweens.Contains(tween))
            tweens.Add(tween);
    }

    public static bool removeTween(AbstractGoTween tween)
    {
        return tween != null && tweens.Remove(tween);
    }

    public static void killAllTweensWithTarget(object target)
    {
        foreach (var tween in tweens.ToArray())
            if (tween.HasTarget(target))
            {
                tween.destroy();
                tweens.Remove(tween);
            }
    }
}

/// <summary>A tween or a collection of tweens: its time, its state and its handlers.</summary>
public abstract class AbstractGoTween
{
    private protected Action<AbstractGoTween> onComplete;
    private protected Action<AbstractGoTween> onUpdate;
    internal bool inCollection;

    internal GoTweenState state { get; private protected set; }
    internal float duration { get; private protected set; }
    public float totalElapsedTime { get; protected set; }
    public bool autoRemoveOnComplete = true;

    public AbstractGoTween setOnCompleteHandler(Action<AbstractGoTween> handler)
    {
        onComplete = handler;
        return this;
    }

    /// <summary>Runs the tween (adding it to Go when it is not part of a flow or chain).</summary>
    public void play()
    {
        if (state == GoTweenState.Destroyed)
            return;
        if (state == GoTweenState.Complete)
            totalElapsedTime = 0f;
        state = GoTweenState.Running;
        if (!inCollection)
            Go.addTween(this);
    }

    /// <summary>
    /// skipDelay is ignored in this stub, which has no delays; in GoKit a false value makes the
    /// restarted tween wait out its delay again.
    /// </summary>
    public void restart(bool skipDelay = true)
    {
        totalElapsedTime = 0f;
        state = GoTweenState.Paused;
        play();
    }

    /// <summary>Jumps to the end, sets the end values and calls the complete handler.</summary>
    public void complete()
    {
        if (state == GoTweenState.Destroyed || state == GoTweenState.Complete)
            return;
        update(duration - totalElapsedTime);
    }

    public void destroy()
    {
        state = GoTweenState.Destroyed;
        Go.removeTween(this);
    }

    /// <summary>Advances the tween by deltaTime; tells whether it completed in this step.</summary>
    internal bool update(float deltaTime)
    {
        totalElapsedTime = Mathf.Min(totalElapsedTime + deltaTime, duration);
        Apply(totalElapsedTime);
        if (onUpdate != null)
            onUpdate(this);
        if (totalElapsedTime < duration || state == GoTweenState.Destroyed)
            return false;
        state = GoTweenState.Complete;
        if (onComplete != null)
            onComplete(this);
        return true;
    }

    private protected abstract void Apply(float time);
    internal abstract bool HasTarget(object target);
    internal abstract bool HasLiveTarget();
}

/// <summary>Tweens the properties of one target over its duration.</summary>
public class GoTween : AbstractGoTween
{
    readonly List<AbstractTweenProperty> properties;
    readonly Func<float, float, float, float, float> ease;
    bool prepared;

    internal object target { get; private set; }

    public GoTween(object target, float duration, GoTweenConfig config, Action<AbstractGoTween> onComplete = null)
    {
        this.target = target;
        this.duration = duration;
        config = config ?? new GoTweenConfig();
        properties = new List<AbstractTweenProperty>(config.tweenProperties);
        ease = GoTweenUtils.easeFunctionForType(config.easeType);
        onUpdate = config.onUpdateHandler;
        this.onComplete = onComplete;
    }

    private protected override void Apply(float time)
    {
        if (!prepared)
        {
            prepared = true;
            foreach (var property in properties)
                property.Prepare(target);
        }
        var factor = duration > 0f ? ease(time, 0f, 1f, duration) : 1f;
        foreach (var property in properties)
            property.Set(factor);
    }

    internal override bool HasTarget(object other)
    {
        return Equals(target, other);
    }

    internal override bool HasLiveTarget()
    {
        var unityObject = target as UnityEngine.Object;
        return ReferenceEquals(unityObject, null) || unityObject != null;
    }
}

public class GoTweenCollectionConfig
{
}

/// <summary>Tweens that run at given start times.</summary>
public class GoTweenFlow : AbstractGoTween
{
    readonly List<KeyValuePair<float, AbstractGoTween>> items = new List<KeyValuePair<float, AbstractGoTween>>();

    /// <summary>
    /// The config is ignored in this stub, where GoTweenCollectionConfig is empty; in GoKit it sets
    /// the collection's iterations and handlers.
    /// </summary>
    public GoTweenFlow(GoTweenCollectionConfig config = null)
    {
    }

    public GoTweenFlow insert(float startTime, AbstractGoTween tween)
    {
        Go.removeTween(tween);
        tween.inCollection = true;
        items.Add(new KeyValuePair<float, AbstractGoTween>(startTime, tween));
        duration = Mathf.Max(duration, startTime + tween.duration);
        return this;
    }

    private protected override void Apply(float time)
    {
        foreach (var item in items)
        {
            var tween = item.Value;
            if (time >= item.Key && tween.state != GoTweenState.Complete && tween.state != GoTweenState.Destroyed)
                tween.update(time - item.Key - tween.totalElapsedTime);
        }
    }

    internal override bool HasTarget(object target)
    {
        return items.Exists(i => i.Value.HasTarget(target));
    }

    internal override bool HasLiveTarget()
    {
        return items.TrueForAll(i => i.Value.HasLiveTarget());
    }
}

/// <summary>Tweens that run one after another.</summary>
public class GoTweenChain : AbstractGoTween
{
    readonly GoTweenFlow flow = new GoTweenFlow();

    /// <summary>
    /// As in GoTweenFlow, the config is ignored here, unlike in GoKit.
    /// </summary>
    public GoTweenChain(GoTweenCollectionConfig config = null)
    {
    }

    public GoTweenChain append(AbstractGoTween tween)
    {
        flow.insert(duration, tween);
        duration = flow.duration;
        return this;
    }

    private protected override void Apply(float time)
    {
        flow.update(time - flow.totalElapsedTime);
    }

    internal override bool HasTarget(object target)
    {
        return flow.HasTarget(target);
    }

    internal override bool HasLiveTarget()
    {
        return flow.HasLiveTarget();
    }
}

/// <summary>What a tween does: its properties, its ease and its update handler.</summary>
public class GoTweenConfig
{
    internal readonly List<AbstractTweenProperty> tweenProperties = new List<AbstractTweenProperty>();
    internal Action<AbstractGoTween> onUpdateHandler;

    public GoEaseType easeType = GoEaseType.Linear;

    public GoTweenConfig position(Vector3 endValue, bool isRelative = false)
    {
        return addTweenProperty(new PositionTweenProperty(endValue, isRelative));
    }

    public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false)
    {
        return addTweenProperty(new PositionTweenProperty(endValue, isRelative, true));
    }

    public GoTweenConfig anchoredPosition(Vector2 endValue, bool isRelative = false)
    {
        return addTweenProperty(new AnchoredPositionTweenProperty(endValue, isRelative));
    }

    public GoTweenConfig rotation(Quaternion endValue, bool isRelative = false)
    {
        return addTweenProperty(new RotationQuaternionTweenProperty(endValue, isRelative));
    }

    public GoTweenConfig localRotation(Quaternion endValue, bool isRelative = false)
    {
        return addTweenProperty(new RotationQuaternionTweenProperty(endValue, isRelative, true));
    }

    public GoTweenConfig scale(float endValue)
    {
        return scale(Vector3.one * endValue);
    }

    public GoTweenConfig scale(Vector3 endValue, bool isRelative = false)
    {
        return addTweenProperty(new ScaleTweenProperty(endValue, isRelative));
    }

    public GoTweenConfig colorProp(string propertyName, Color endValue, bool isRelative = false)
    {
        return addTweenProperty(new ColorTweenProperty(propertyName, endValue, isRelative));
    }

    public GoTweenConfig addTweenProperty(AbstractTweenProperty property)
    {
        tweenProperties.Add(property);
        return this;
    }

    public GoTweenConfig setEaseType(GoEaseType type)
    {
        easeType = type;
        return this;
    }

    public GoTweenConfig onUpdate(Action<AbstractGoTween> handler)
    {
        onUpdateHandler = handler;
        return this;
    }
}

/// <summary>One value a tween moves from its start to its end.</summary>
public abstract class AbstractTweenProperty
{
    private protected readonly bool isRelative;

    private protected AbstractTweenProperty(bool isRelative)
    {
        this.isRelative = isRelative;
    }

    /// <summary>Reads the start value from the target.</summary>
    internal abstract void Prepare(object target);

    /// <summary>Sets the value at factor (0: start, 1: end; eases may go beyond).</summary>
    internal abstract void Set(float factor);

    private protected static Transform TransformOf(object target)
    {
        var transform = target as Transform;
        if (transform != null)
            return transform;
        var gameObject = target as GameObject;
        if (gameObject != null)
            return gameObject.transform;
        var component = target as Component;
        return component != null ? component.transform : null;
    }
}

public class PositionTweenProperty : AbstractTweenProperty
{
    readonly Vector3 endValue;
    readonly bool useLocalPosition;
    Transform transform;
    Vector3 start, end;

    public PositionTweenProperty(Vector3 endValue, bool isRelative = false, bool useLocalPosition = false) : base(isRelative)
    {
        this.endValue = endValue;
        this.useLocalPosition = useLocalPosition;
    }

    internal override void Prepare(object target)
    {
        transform = TransformOf(target);
        start = useLocalPosition ? transform.localPosition : transform.position;
        end = isRelative ? start + endValue : endValue;
    }

    internal override void Set(float factor)
    {
        var value = Vector3.LerpUnclamped(start, end, factor);
        if (useLocalPosition)
            transform.localPosition = value;
        else
            transform.position = value;
    }
}

public class AnchoredPositionTweenProperty : AbstractTweenProperty
{
    readonly Vector2 endValue;
    RectTransform transform;
    Vector2 start, end;

    public AnchoredPositionTweenProperty(Vector2 endValue, bool isRelative = false) : base(isRelative)
    {
        this.endValue = endValue;
    }

    internal override void Prepare(object target)
    {
        transform = (RectTransform)TransformOf(target);
        start = transform.anchoredPosition;
        end = isRelative ? start + endValue : endValue;
    }

    internal override void Set(float factor)
    {
        transform.anchoredPosition = Vector2.LerpUnclamped(start, end, factor);
    }
}

public class ScaleTweenProperty : AbstractTweenProperty
{
    readonly Vector3 endValue;
    Transform transform;
    Vector3 start, end;

    public ScaleTweenProperty(Vector3 endValue, bool isRelative = false) : base(isRelative)
    {
        this.endValue = endValue;
    }

    internal override void Prepare(object target)
    {
        transform = TransformOf(target);
        start = transform.localScale;
        end = isRelative ? start + endValue : endValue;
    }

    internal override void Set(float factor)
    {
        transform.localScale = Vector3.LerpUnclamped(start, end, factor);
    }
}

public class RotationQuaternionTweenProperty : AbstractTweenProperty
{
    readonly Quaternion endValue;
    readonly bool isLocal;
    Transform transform;
    Quaternion start, end;

    public RotationQuaternionTweenProperty(Quaternion endValue, bool isRelative = false, bool isLocal = false) : base(isRelative)
    {
        this.endValue = endValue;
        this.isLocal = isLocal;
    }

    internal override void Prepare(object target)
    {
        transform = TransformOf(target);
        start = isLocal ? transform.localRotation : transform.rotation;
        end = isRelative ? start * endValue : endValue;
    }

    internal override void Set(float factor)
    {
        var value = Quaternion.SlerpUnclamped(start, end, factor);
        if (isLocal)
            transform.localRotation = value;
        else
            transform.rotation = value;
    }
}

/// <summary>A tween of a named property or field of the target, of type T.</summary>
public abstract class NamedTweenProperty<T> : AbstractTweenProperty
{
    readonly string propertyName;
    private protected readonly T endValue;
    object target;
    System.Reflection.PropertyInfo property;
    System.Reflection.FieldInfo field;
    private protected T start, end;

    private protected NamedTweenProperty(string propertyName, T endValue, bool isRelative) : base(isRelative)
    {
        this.propertyName = propertyName;
        this.endValue = endValue;
    }

    internal override void Prepare(object target)
    {
        this.target = target;
        const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
        property = target.GetType().GetProperty(propertyName, flags);
        if (property == null)
            field = target.GetType().GetField(propertyName, flags);
        if (property == null && field == null)
            throw new ArgumentException("GoKit: " + target.GetType().Name + " has no property " + propertyName);
        start = (T)(property != null ? property.GetValue(target, null) : field.GetValue(target));
        end = isRelative ? Add(start, endValue) : endValue;
    }

    internal override void Set(float factor)
    {
        var value = Lerp(factor);
        if (property != null)
            property.SetValue(target, value, null);
        else
            field.SetValue(target, value);
    }

    private protected abstract T Add(T a, T b);
    private protected abstract T Lerp(float factor);
}

public class FloatTweenProperty : NamedTweenProperty<float>
{
    public FloatTweenProperty(string propertyName, float endValue, bool isRelative = false) : base(propertyName, endValue, isRelative) { }
    private protected override float Add(float a, float b) { return a + b; }
    private protected override float Lerp(float factor) { return Mathf.LerpUnclamped(start, end, factor); }
}

public class Vector3TweenProperty : NamedTweenProperty<Vector3>
{
    public Vector3TweenProperty(string propertyName, Vector3 endValue, bool isRelative = false) : base(propertyName, endValue, isRelative) { }
    private protected override Vector3 Add(Vector3 a, Vector3 b) { return a + b; }
    private protected override Vector3 Lerp(float factor) { return Vector3.LerpUnclamped(start, end, factor); }
}

public class ColorTweenProperty : NamedTweenProperty<Color>
{
    public ColorTweenProperty(string propertyName, Color endValue, bool isRelative = false) : base(propertyName, endValue, isRelative) { }
    private protected override Color Add(Color a, Color b) { return a + b; }
    private protected override Color Lerp(float factor) { return Color.LerpUnclamped(start, end, factor); }
}

/// <summary>The ease functions: f(time, start, change, duration).</summary>
public static class GoTweenUtils
{
    public static Func<float, float, float, float, float> easeFunctionForType(GoEaseType type)
    {
        switch (type)
        {
            case GoEaseType.SineInOut: return (t, b, c, d) => -c / 2f * (Mathf.Cos(Mathf.PI * t / d) - 1f) + b;
            case GoEaseType.QuadOut: return (t, b, c, d) => { t /= d; return -c * t * (t - 2f) + b; };
            case GoEaseType.QuadInOut: return (t, b, c, d) =>
            {
                t /= d / 2f;
                if (t < 1f) return c / 2f * t * t + b;
                t--;
                return -c / 2f * (t * (t - 2f) - 1f) + b;
            };
            case GoEaseType.CubicOut: return (t, b, c, d) => { t = t / d - 1f; return c * (t * t * t + 1f) + b; };
            case GoEaseType.QuintOut: return (t, b, c, d) => { t = t / d - 1f; return c * (t * t * t * t * t + 1f) + b; };
            case GoEaseType.BackOut: return (t, b, c, d) => { const float s = 1.70158f; t = t / d - 1f; return c * (t * t * ((s + 1f) * t + s) + 1f) + b; };
            case GoEaseType.BackInOut: return (t, b, c, d) =>
            {
                const float s = 1.70158f * 1.525f;
                t /= d / 2f;
                if (t < 1f) return c / 2f * (t * t * ((s + 1f) * t - s)) + b;
                t -= 2f;
                return c / 2f * (t * t * ((s + 1f) * t + s) + 2f) + b;
            };
            case GoEaseType.ElasticOut: return (t, b, c, d) =>
            {
                if (t <= 0f) return b;
                if ((t /= d) >= 1f) return b + c;
                float p = d * 0.3f, s = p / 4f;
                return c * Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * d - s) * (2f * Mathf.PI) / p) + c + b;
            };
            case GoEaseType.BounceOut: return BounceOut;
            default: return (t, b, c, d) => c * t / d + b;
        }
    }

    static float BounceOut(float t, float b, float c, float d)
    {
        if ((t /= d) < 1f / 2.75f) return c * (7.5625f * t * t) + b;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return c * (7.5625f * t * t + 0.75f) + b; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return c * (7.5625f * t * t + 0.9375f) + b; }
        t -= 2.625f / 2.75f;
        return c * (7.5625f * t * t + 0.984375f) + b;
    }
}
