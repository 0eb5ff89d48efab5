// Stand-in for TweenEngine, a C# port of the Universal Tween Engine: a small working engine with
// only the members the game calls. A tween moves one to two values of its target (a TweenAccessor)
// from where they are when it starts to its target values, shaped by an ease; it ends exactly on
// them. Timelines run tweens one after another (sequence) or together (parallel).
using System;
using System.Collections.Generic;

namespace TweenEngine
{
    /// <summary>An object whose values a tween can read and write; tweenType says which values.</summary>
    public interface TweenAccessor
    {
        int getValues(int tweenType, float[] returnValues);
        void setValues(int tweenType, float[] newValues);
    }

    public interface TweenCallback
    {
        const int COMPLETE = 8;
        void onEvent(int type, BaseTween source);
    }

    public sealed class TweenEquation
    {
        readonly Func<float, float> compute;
        internal TweenEquation(Func<float, float> compute)
        {
            this.compute = compute;
        }
        /// <summary>Eased progress for t running from 0 to 1.</summary>
        public float Compute(float t)
        {
            return compute(t);
        }
    }

    public static class TweenEquations
    {
        const float BackOvershoot = 1.70158f;

        public static readonly TweenEquation easeNone = new TweenEquation(t => t);
        public static readonly TweenEquation easeInBack = new TweenEquation(t => t * t * ((BackOvershoot + 1) * t - BackOvershoot));
        public static readonly TweenEquation easeOutBack = new TweenEquation(t =>
        {
            t -= 1;
            return t * t * ((BackOvershoot + 1) * t + BackOvershoot) + 1;
        });
        public static readonly TweenEquation easeOutElastic = new TweenEquation(t =>
        {
            if (t <= 0 || t >= 1)
            {
                return t <= 0 ? 0 : 1;
            }
            const float p = 0.3f;
            return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - p / 4) * (2 * Math.PI) / p) + 1);
        });
        public static readonly TweenEquation easeInOutElastic = new TweenEquation(t =>
        {
            if (t <= 0 || t >= 1)
            {
                return t <= 0 ? 0 : 1;
            }
            const float p = 0.45f;
            t = t * 2 - 1;
            double wave = Math.Sin((t - p / 4) * (2 * Math.PI) / p);
            if (t < 0)
            {
                return (float)(-0.5 * Math.Pow(2, 10 * t) * wave);
            }
            return (float)(0.5 * Math.Pow(2, -10 * t) * wave + 1);
        });
    }

    public abstract class BaseTween
    {
        private protected float delay;
        private protected TweenCallback callback;

        /// <summary>Runs the tween for delta seconds: the time left over once it ended, or -1 while it runs.</summary>
        internal float Step(float delta)
        {
            if (delay > 0)
            {
                float wait = Math.Min(delay, delta);
                delay -= wait;
                delta -= wait;
                if (delay > 0)
                {
                    return -1;
                }
            }
            float left = Advance(delta);
            if (left >= 0)
            {
                callback?.onEvent(TweenCallback.COMPLETE, this);
            }
            return left;
        }

        protected abstract float Advance(float delta);

        internal abstract bool Targets(object target);
    }

    /// <summary>The fluent calls that tweens and timelines share, each returning the tween or timeline itself.</summary>
    public abstract class BaseTween<T> : BaseTween where T : BaseTween<T>
    {
        public T Delay(float seconds)
        {
            delay += seconds;
            return (T)this;
        }

        public T setCallback(TweenCallback callback)
        {
            this.callback = callback;
            return (T)this;
        }

        public T start(TweenManager manager)
        {
            manager.add(this);
            return (T)this;
        }
    }

    public sealed class Tween : BaseTween<Tween>
    {
        readonly TweenAccessor targetObject;
        readonly int tweenType;
        readonly float duration;
        /// <summary>
        /// Room for two start values only, so a tween given three target values fails here when it
        /// starts, whereas the Universal Tween Engine takes up to three values per tween by
        /// default.
        /// </summary>
        readonly float[] startValues = new float[2];
        float[] targetValues = new float[0];
        TweenEquation equation = TweenEquations.easeNone;
        bool started;
        float time;

        Tween(TweenAccessor target, int tweenType, float duration)
        {
            targetObject = target;
            this.tweenType = tweenType;
            this.duration = duration;
        }

        public static Tween to(TweenAccessor target, int tweenType, float duration)
        {
            return new Tween(target, tweenType, duration);
        }

        public Tween target(params float[] values)
        {
            targetValues = values;
            return this;
        }

        public Tween ease(TweenEquation equation)
        {
            this.equation = equation;
            return this;
        }

        protected override float Advance(float delta)
        {
            if (!started)
            {
                started = true;
                targetObject.getValues(tweenType, startValues);
            }
            time += delta;
            float[] values = (float[])targetValues.Clone();
            if (time < duration)
            {
                float progress = equation.Compute(time / duration);
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = startValues[i] + (targetValues[i] - startValues[i]) * progress;
                }
            }
            targetObject.setValues(tweenType, values);
            return time < duration ? -1 : time - duration;
        }

        internal override bool Targets(object target)
        {
            return ReferenceEquals(targetObject, target);
        }
    }

    public sealed class Timeline : BaseTween<Timeline>
    {
        readonly bool isSequence;
        readonly List<BaseTween> children = new List<BaseTween>();
        readonly List<BaseTween> running = new List<BaseTween>();
        readonly Timeline parent;
        Timeline current;
        int next;
        bool started;

        Timeline(bool isSequence, Timeline parent)
        {
            this.isSequence = isSequence;
            this.parent = parent;
            current = this;
        }

        public static Timeline createSequence()
        {
            return new Timeline(true, null);
        }

        public static Timeline createParallel()
        {
            return new Timeline(false, null);
        }

        public Timeline beginSequence()
        {
            return Begin(true);
        }

        public Timeline beginParallel()
        {
            return Begin(false);
        }

        Timeline Begin(bool sequence)
        {
            Timeline child = new Timeline(sequence, current);
            current.children.Add(child);
            current = child;
            return this;
        }

        /// <summary>
        /// This stub accepts a push after the timeline has started, unlike the Universal Tween
        /// Engine, which throws once a timeline is built.
        /// </summary>
        public Timeline push(Tween tween)
        {
            current.children.Add(tween);
            return this;
        }

        /// <summary>
        /// Called at the root, end leaves the timeline unchanged in this stub, whereas the
        /// Universal Tween Engine throws because there is nothing to end.
        /// </summary>
        public Timeline end()
        {
            current = current.parent ?? this;
            return this;
        }

        protected override float Advance(float delta)
        {
            if (isSequence)
            {
                while (next < children.Count)
                {
                    float left = children[next].Step(delta);
                    if (left < 0)
                    {
                        return -1;
                    }
                    next++;
                    delta = left;
                }
                return delta;
            }
            if (!started)
            {
                started = true;
                running.AddRange(children);
            }
            float leftOver = delta;
            for (int i = 0; i < running.Count; i++)
            {
                float left = running[i].Step(delta);
                if (left < 0)
                {
                    leftOver = -1;
                }
                else
                {
                    running.RemoveAt(i);
                    i--;
                    if (leftOver >= 0)
                    {
                        leftOver = Math.Min(leftOver, left);
                    }
                }
            }
            return running.Count == 0 ? leftOver : -1;
        }

        internal override bool Targets(object target)
        {
            return children.Exists(child => child.Targets(target));
        }
    }

    public sealed class TweenManager
    {
        readonly List<BaseTween> tweens = new List<BaseTween>();

        public void add(BaseTween tween)
        {
            tweens.Add(tween);
        }

        /// <summary>Runs every tween and timeline for delta seconds; those that end are dropped.</summary>
        public void update(float delta)
        {
            foreach (BaseTween tween in tweens.ToArray())
            {
                if (tweens.Contains(tween) && tween.Step(delta) >= 0)
                {
                    tweens.Remove(tween);
                }
            }
        }

        /// <summary>Stops every tween and timeline that moves the target.</summary>
        public void killTarget(object target)
        {
            tweens.RemoveAll(tween => tween.Targets(target));
        }
    }
}
