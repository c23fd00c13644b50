// A small working replacement for DOTween (DG.Tweening), with only what the game calls: tweens
// advanced each frame on game time, Linear unless SetEase says otherwise, OnComplete, SetId and Kill
// by id, sequences that play appended tweens one after another, DOVirtual.Float and DOLocalMove.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening;

public enum Ease { Linear, InOutBounce, OutCubic }

public static class DOTween
{
    internal static readonly List<Tween> playing = new();

    public static Sequence Sequence() => new Sequence();

    public static void Kill(object targetOrId) { playing.RemoveAll(t => Equals(t.id, targetOrId)); }

    internal static void Tick(float deltaTime)
    {
        foreach (Tween t in playing.ToArray())
            if (playing.Contains(t) && t.Advance(deltaTime) >= 0) playing.Remove(t);
    }
}

public class Tween
{
    internal object id;
    protected Action complete;
    private Ease ease;
    private readonly float duration;
    private readonly Func<Action<float>> start;
    private Action<float> apply;
    private float elapsed;

    /// <summary>start runs when the tween first moves, takes the values it moves from and returns what applies an eased 0..1.</summary>
    internal Tween(float duration, Func<Action<float>> start)
    {
        this.duration = duration;
        this.start = start;
        DOTween.playing.Add(this);
    }

    public Tween SetEase(Ease ease) { this.ease = ease; return this; }
    public Tween SetId(object id) { this.id = id; return this; }
    public Tween OnComplete(Action action) { complete = action; return this; }

    /// <summary>Moves on by deltaTime; returns the time left over once complete, or -1 while it runs.</summary>
    internal virtual float Advance(float deltaTime)
    {
        apply ??= start();
        elapsed += deltaTime;
        float p = Math.Min(elapsed / duration, 1);
        apply(Evaluate(p));
        if (p < 1) return -1;
        complete?.Invoke();
        return elapsed - duration;
    }

    private float Evaluate(float p) => ease switch
    {
        Ease.OutCubic => 1 - (1 - p) * (1 - p) * (1 - p),
        Ease.InOutBounce => p < 0.5f ? (1 - OutBounce(1 - 2 * p)) / 2 : (1 + OutBounce(2 * p - 1)) / 2,
        _ => p,
    };

    // Penner's bounce: four parabolic arcs, each lower than the one before.
    private static float OutBounce(float p)
    {
        const float n = 7.5625f, d = 2.75f;
        if (p < 1 / d) return n * p * p;
        if (p < 2 / d) return n * (p -= 1.5f / d) * p + 0.75f;
        if (p < 2.5f / d) return n * (p -= 2.25f / d) * p + 0.9375f;
        return n * (p -= 2.625f / d) * p + 0.984375f;
    }
}

public class Sequence : Tween
{
    private readonly Queue<Tween> parts = new();

    internal Sequence() : base(0, null) { }

    public Sequence Append(Tween tween)
    {
        DOTween.playing.Remove(tween);
        parts.Enqueue(tween);
        return this;
    }

    internal override float Advance(float deltaTime)
    {
        for (; parts.Count > 0; parts.Dequeue())
            if ((deltaTime = parts.Peek().Advance(deltaTime)) < 0) return -1;
        complete?.Invoke();
        return deltaTime;
    }
}

public static class DOVirtual
{
    public static Tween Float(float from, float to, float duration, Action<float> onVirtualUpdate) =>
        new Tween(duration, () => p => onVirtualUpdate(from + (to - from) * p));
}

public static class ShortcutExtensions
{
    public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
        new Tween(duration, () =>
        {
            Vector3 from = target.localPosition;
            return p => target.localPosition = from + (endValue - from) * p;
        });
}
