// Stand-in for DOTween (DG.Tweening): tweens, their callbacks and the hidden driver that steps them.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode
    {
        FastBeyond360
    }

    // A value changed linearly over its duration in game time.
    public class Tween
    {
        internal UnityEngine.Object target;
        internal bool hasTarget;
        internal float duration;
        internal float elapsed;
        internal System.Action<float> apply;
        internal TweenCallback onComplete;
        internal bool active = true;

        // Stops it; with complete, sets the end value and runs OnComplete.
        public void Kill(bool complete = false)
        {
            if (!active)
            {
                return;
            }
            active = false;
            if (complete)
            {
                Finish();
            }
        }

        bool TargetGone
        {
            get { return hasTarget && target == null; }
        }

        void Finish()
        {
            if (!TargetGone && apply != null)
            {
                apply(1f);
            }
            if (onComplete != null)
            {
                onComplete();
            }
        }

        // One frame; a tween whose target was destroyed just ends.
        internal void Step(float dt)
        {
            if (TargetGone)
            {
                active = false;
                return;
            }
            elapsed += dt;
            if (elapsed >= duration - 1e-5f)
            {
                active = false;
                Finish();
            }
            else if (apply != null)
            {
                apply(elapsed / duration);
            }
        }
    }

    public class Tweener : Tween
    {
    }

    public static class TweenExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onComplete = action;
            }
            return t;
        }
    }

    // Hidden driver: steps every live tween each frame.
    internal class TweenDriver : MonoBehaviour
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static TweenDriver driver;

        internal static T Add<T>(T t, UnityEngine.Object target, float duration, System.Action<float> apply) where T : Tween
        {
            if (driver == null)
            {
                // First use, or the old scene was cleared: its tweens go with it.
                tweens.Clear();
                driver = new GameObject("TweenDriver").AddComponent<TweenDriver>();
            }
            t.target = target;
            t.hasTarget = target != null;
            t.duration = duration;
            t.apply = apply;
            tweens.Add(t);
            return t;
        }

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active)
                {
                    t.Step(Time.deltaTime);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        void OnDestroy()
        {
            tweens.Clear();
        }
    }
}
