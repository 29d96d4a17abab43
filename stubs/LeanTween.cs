// Stand-in for the LeanTween tween library: a small working replacement for the calls the game makes.
// Tweens act on the object's SpriteRenderer, else its TextMesh, or on its transform.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType
{
    linear,
    easeOutQuart,
    easeOutBack
}

public class LTDescr
{
    internal GameObject target;
    internal float time, delay, elapsed;
    internal LeanTweenType ease;
    internal Func<Action<float>> begin;
    internal Action<float> apply;
    internal Action onComplete;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setEase(LeanTweenType ease)
    {
        this.ease = ease;
        return this;
    }
}

public class LeanTween : MonoBehaviour
{
    static LeanTween _instance;
    readonly List<LTDescr> _tweens = new List<LTDescr>();

    public static int capacity { get; internal set; }

    public static void init(int maxTweens)
    {
        // capacity is only recorded and the tween list grows without limit, whereas LeanTween
        // itself caps simultaneous tweens at the number given to init.
        capacity = maxTweens;
        if (_instance == null)
        {
            _instance = new GameObject("~LeanTween").AddComponent<LeanTween>();
        }
    }

    public static LTDescr color(GameObject go, Color to, float time) => Add(go, time, () =>
    {
        Color from = GetColor(go);
        return t => SetColor(go, new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t));
    });

    public static LTDescr alpha(GameObject go, float to, float time) => Add(go, time, () =>
    {
        float from = GetColor(go).a;
        return t =>
        {
            Color color = GetColor(go);
            color.a = from + (to - from) * t;
            SetColor(go, color);
        };
    });

    public static LTDescr scale(GameObject go, Vector3 to, float time) => Add(go, time, () =>
    {
        Vector3 from = go.transform.localScale;
        return t => go.transform.localScale = from + (to - from) * t;
    });

    public static LTDescr moveLocal(GameObject go, Vector3 to, float time) => Add(go, time, () =>
    {
        Vector3 from = go.transform.localPosition;
        return t => go.transform.localPosition = from + (to - from) * t;
    });

    public static void cancel(GameObject go)
    {
        if (_instance)
        {
            _instance._tweens.RemoveAll(tween => tween.target == go);
        }
    }

    static LTDescr Add(GameObject go, float time, Func<Action<float>> begin)
    {
        init(capacity);
        LTDescr tween = new LTDescr { target = go, time = time, begin = begin };
        _instance._tweens.Add(tween);
        return tween;
    }

    static Color GetColor(GameObject go) =>
        go.GetComponent<SpriteRenderer>()?.color ?? go.GetComponent<TextMesh>()?.color ?? default;

    static void SetColor(GameObject go, Color color)
    {
        if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sprite)
        {
            sprite.color = color;
        }
        else if (go.GetComponent<TextMesh>() is TextMesh text)
        {
            text.color = color;
        }
    }

    static float Ease(LeanTweenType ease, float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutQuart:
                return 1 - (float)Math.Pow(1 - t, 4);
            case LeanTweenType.easeOutBack:
                t -= 1;
                return t * t * (2.70158f * t + 1.70158f) + 1;
            default:
                return t;
        }
    }

    // The start value is taken when the delay ends; a 0 s tween completes on the next frame.
    void Update()
    {
        foreach (LTDescr tween in _tweens.ToList())
        {
            if (!_tweens.Contains(tween))
            {
                continue;
            }
            if (tween.target == null)
            {
                _tweens.Remove(tween);
                continue;
            }
            tween.elapsed += Time.deltaTime;
            if (tween.elapsed < tween.delay)
            {
                continue;
            }
            tween.apply = tween.apply ?? tween.begin();
            float progress = tween.time > 0 ? Math.Min(1, (tween.elapsed - tween.delay) / tween.time) : 1;
            tween.apply(Ease(tween.ease, progress));
            if (progress >= 1)
            {
                _tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }
}
