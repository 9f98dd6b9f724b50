// Stand-in for the DOTween plug-in (DG.Tweening): sequences of transform tweens and callbacks
// that the engine's frame moves on. Every ease is linear.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Linear is the only ease this stub has, while DOTween's Ease holds many more.
    /// </summary>
    public enum Ease
    {
        Linear,
    }

    /// <summary>
    /// Moves one Vector3 of a transform to its end over the duration, with jumps where asked.
    /// A relative tween ends at where the value stands when the tween starts plus its end.
    /// </summary>
    public class Tweener
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 endValue;
        internal readonly float duration;
        readonly float jumpPower;
        readonly int numJumps;
        bool relative;
        bool started;
        Vector3 from;
        Vector3 to;

        internal Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration, float jumpPower = 0f, int numJumps = 0)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.jumpPower = jumpPower;
            this.numJumps = numJumps;
        }

        public Tweener SetRelative()
        {
            relative = true;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            // The ease is ignored here, so every tween moves at an even rate, while DOTween shapes
            // the motion by the given ease, or by OutQuad when none is set.
            return this;
        }

        internal void goTo(float time)
        {
            if (!started)
            {
                started = true;
                from = getter();
                to = relative ? from + endValue : endValue;
            }
            float progress = duration <= 0f ? 1f : Math.Min(1f, time / duration);
            var value = from + (to - from) * progress;
            value.y += jumpPower * (float)Math.Abs(Math.Sin(Math.PI * numJumps * progress));
            setter(value);
        }
    }

    /// <summary>
    /// Plays by itself once it is made, moved on by each frame: its steps run in order over their
    /// durations, callbacks when they are reached.
    /// </summary>
    public class Sequence
    {
        public float timeScale = 1f;

        class Step
        {
            public float at;
            public Tweener tweener;
            public Action callback;
            public bool done;
        }

        readonly List<Step> steps = new List<Step>();
        float duration;
        float lastStart;
        float elapsed;

        public Sequence Append(Tweener tweener)
        {
            lastStart = duration;
            return Join(tweener);
        }

        public Sequence Join(Tweener tweener)
        {
            steps.Add(new Step { at = lastStart, tweener = tweener });
            duration = Math.Max(duration, lastStart + tweener.duration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence PrependInterval(float interval)
        {
            foreach (var step in steps)
            {
                step.at += interval;
            }
            lastStart += interval;
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(Action callback)
        {
            steps.Add(new Step { at = duration, callback = callback });
            return this;
        }

        /// <summary>
        /// Stops the sequence where it stands.
        /// </summary>
        public void Kill()
        {
            DOTween.playing.Remove(this);
        }

        /// <summary>
        /// Moves the sequence on; true once it has played to its end.
        /// </summary>
        internal bool update(float deltaTime)
        {
            elapsed += deltaTime * timeScale;
            foreach (var step in steps.OrderBy(s => s.at).ToList())
            {
                if (elapsed < step.at)
                {
                    break;
                }
                if (step.done)
                {
                    continue;
                }
                if (step.callback != null)
                {
                    step.done = true;
                    step.callback();
                }
                else
                {
                    step.tweener.goTo(elapsed - step.at);
                    step.done = elapsed >= step.at + step.tweener.duration;
                }
            }
            return elapsed >= duration;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Sequence> playing = new List<Sequence>();

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            playing.Add(sequence);
            return sequence;
        }

        internal static void update(float deltaTime)
        {
            foreach (var sequence in playing.ToArray())
            {
                if (playing.Contains(sequence) && sequence.update(deltaTime))
                {
                    playing.Remove(sequence);
                }
            }
        }

        internal static void kill()
        {
            playing.Clear();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(() => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(() => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(() => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
        }

        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            return new Tweener(() => target.position, v => target.position = v, endValue, duration, jumpPower, numJumps);
        }

        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            return new Tweener(() => target.localPosition, v => target.localPosition = v, endValue, duration, jumpPower, numJumps);
        }
    }
}
