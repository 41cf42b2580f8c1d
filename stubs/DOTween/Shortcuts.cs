// Stand-in for DOTween (DG.Tweening): DOVirtual and the shortcut extensions the scripts call.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOVirtual
    {
        // Runs callback once delay seconds of game time have passed.
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return TweenDriver.Add(new Tween(), null, delay, null).OnComplete(callback);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            float start = target.volume;
            return TweenDriver.Add(new Tweener(), target, duration,
                t => target.volume = Mathf.Lerp(start, endValue, t));
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            float start = target.GetFloat(property);
            return TweenDriver.Add(new Tweener(), target, duration,
                t => target.SetFloat(property, Mathf.Lerp(start, endValue, t)));
        }

        // Fast: slerp of localRotation; FastBeyond360: Euler angles lerped as they are;
        // the Add modes turn by endValue on top of the start.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 startEuler = target.localEulerAngles;
            Quaternion start = target.localRotation;
            Quaternion end = Quaternion.Euler(endValue);
            return TweenDriver.Add(new Tweener(), target, duration, t =>
            {
                switch (mode)
                {
                    case RotateMode.FastBeyond360:
                        target.localEulerAngles = startEuler + (endValue - startEuler) * t;
                        break;
                    case RotateMode.LocalAxisAdd:
                        target.localRotation = start * Quaternion.Euler(endValue * t);
                        break;
                    case RotateMode.WorldAxisAdd:
                        target.localRotation = Quaternion.Euler(endValue * t) * start;
                        break;
                    default:
                        target.localRotation = Quaternion.Slerp(start, end, t);
                        break;
                }
            });
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = target.localPosition.z;
            return TweenDriver.Add(new Tweener(), target, duration, t =>
            {
                Vector3 p = target.localPosition;
                p.z = Mathf.Lerp(start, endValue, t);
                if (snapping)
                {
                    p.z = (float)System.Math.Round(p.z);
                }
                target.localPosition = p;
            });
        }
    }
}
