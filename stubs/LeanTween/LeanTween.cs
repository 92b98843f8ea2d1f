// Stand-in for the LeanTween tweening library: value and scale tweens advanced by EngineHost.Step.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only six ease types exist here, numbered 0 to 5, while LeanTween's own enum holds many more,
/// with other numbers.
/// </summary>
public enum LeanTweenType
{
    notUsed,
    linear,
    easeOutSine,
    easeInOutSine,
    easeOutBack,
    easeOutExpo
}

public static class LeanTween
{
    private static readonly List<LTDescr> Tweens = new List<LTDescr>();
    private static int _nextId;

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(new LTDescr(++_nextId, gameObject, time, false) { From = from, To = to });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr(++_nextId, gameObject, time, true) { FromScale = gameObject.transform.localScale, ToScale = to });
    }

    private static LTDescr Add(LTDescr tween)
    {
        Tweens.Add(tween);
        return tween;
    }

    public static void cancel(GameObject gameObject)
    {
        Tweens.RemoveAll(t => ReferenceEquals(t.Target, gameObject));
    }

    public static void cancel(int uniqueId)
    {
        Tweens.RemoveAll(t => t.id == uniqueId);
    }

    public static bool isTweening(int uniqueId)
    {
        return Tweens.Exists(t => t.id == uniqueId);
    }

    /// <summary>
    /// Tweens move only when this is called; LeanTween itself updates them every frame from its own
    /// component.
    /// </summary>
    internal static void Advance()
    {
        foreach (var tween in Tweens.ToArray())
        {
            if (!Tweens.Contains(tween))
            {
                continue;
            }
            if (tween.Target == null)
            {
                Tweens.Remove(tween);
                continue;
            }
            if (tween.CreatedFrame >= Time.frameCount)
            {
                continue;
            }
            if (tween.Step(tween.IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime))
            {
                Tweens.Remove(tween);
                tween.Complete?.Invoke();
            }
        }
    }

    internal static void Clear()
    {
        Tweens.Clear();
    }
}

public class LTDescr
{
    internal readonly GameObject Target;
    internal readonly int CreatedFrame = Time.frameCount;
    internal float From, To;
    internal Vector3 FromScale, ToScale;
    internal bool IgnoreTimeScale;
    internal Action Complete;
    private readonly float _time;
    private readonly bool _isScale;
    private LeanTweenType _ease = LeanTweenType.linear;
    private AnimationCurve _curve;
    private bool _pingPong;
    private Action<float> _onUpdate;
    private float _passed;
    private bool _reversed;

    internal LTDescr(int id, GameObject target, float time, bool isScale)
    {
        this.id = id;
        Target = target;
        _time = time;
        _isScale = isScale;
    }

    public int id { get; }

    public LTDescr setEase(LeanTweenType easeType)
    {
        _ease = easeType;
        _curve = null;
        return this;
    }

    public LTDescr setEase(AnimationCurve easeCurve)
    {
        _curve = easeCurve;
        return this;
    }

    public LTDescr setEaseOutExpo() => setEase(LeanTweenType.easeOutExpo);

    public LTDescr setLoopPingPong()
    {
        _pingPong = true;
        return this;
    }

    public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
    {
        IgnoreTimeScale = useUnScaledTime;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        _onUpdate = onUpdate;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        Complete = onComplete;
        return this;
    }

    internal bool Step(float delta)
    {
        _passed += delta;
        var finished = false;
        if (_passed >= _time)
        {
            if (_pingPong && _time > 0f)
            {
                _passed %= _time;
                _reversed = !_reversed;
            }
            else
            {
                _passed = _time;
                finished = true;
            }
        }
        var ratio = _time > 0f ? _passed / _time : 1f;
        if (_reversed)
        {
            ratio = 1f - ratio;
        }
        var eased = Ease(ratio);
        if (_isScale)
        {
            Target.transform.localScale = FromScale + (ToScale - FromScale) * eased;
        }
        else
        {
            _onUpdate?.Invoke(From + (To - From) * eased);
        }
        return finished;
    }

    private float Ease(float t)
    {
        if (_curve != null)
        {
            return _curve.Evaluate(t);
        }
        switch (_ease)
        {
            case LeanTweenType.easeOutSine: return MathF.Sin(t * MathF.PI / 2f);
            case LeanTweenType.easeInOutSine: return -(MathF.Cos(MathF.PI * t) - 1f) / 2f;
            case LeanTweenType.easeOutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
            case LeanTweenType.easeOutBack: return 1f + 2.70158f * MathF.Pow(t - 1f, 3f) + 1.70158f * MathF.Pow(t - 1f, 2f);
            default: return t;
        }
    }
}
