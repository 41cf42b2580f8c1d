// Stand-in for DOTween (DG.Tweening): DOVirtual and the shortcut extensions the scripts call.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOVirtual
    {
        // Runs callback once delay seconds of game time have passed.
        public static Tween DelayedCall(float delay, TweenCallback callback)
        {
            // This stub counts scaled game time, unlike DOTween, whose DelayedCall ignores time
            // scale by default.
            return TweenDriver.Add(new Tween(), null, delay, null).OnComplete(callback);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Each shortcut here changes its value linearly, whereas DOTween applies its default
        /// OutQuad ease.
        /// </summary>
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

        // FastBeyond360: the Euler angles are lerped as they are.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 start = target.localEulerAngles;
            return TweenDriver.Add(new Tweener(), target, duration,
                t => target.localEulerAngles = start + (endValue - start) * t);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            float start = target.localPosition.z;
            return TweenDriver.Add(new Tweener(), target, duration, t =>
            {
                Vector3 p = target.localPosition;
                p.z = Mathf.Lerp(start, endValue, t);
                target.localPosition = p;
            });
        }
    }
}
