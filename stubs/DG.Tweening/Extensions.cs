// Stand-in for DOTween's shortcut and settings extension methods, written for this project. It is
// not DOTween's code.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return DOTween.Create(target, duration,
                () => start = target.localScale,
                k => target.localScale = Lerp(start, endValue, k));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return DOTween.Create(target, duration,
                () => start = target.position,
                k => target.position = Lerp(start, endValue, k));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            float start = 0;
            return DOTween.Create(target, duration,
                () => start = target.position.y,
                k =>
                {
                    Vector3 p = target.position;
                    p.y = DOTween.Lerp(start, endValue, k);
                    target.position = p;
                });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return LocalMoveAxis(target, 0, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return LocalMoveAxis(target, 1, endValue, duration);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            return LocalMoveAxis(target, 2, endValue, duration);
        }

        // Fast turns each euler angle the short way; FastBeyond360 turns by the full difference,
        // so 0 to -1800 spins five times.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = Vector3.zero;
            Vector3 change = Vector3.zero;
            return DOTween.Create(target, duration,
                () =>
                {
                    start = target.eulerAngles;
                    change = endValue - start;
                    if (mode == RotateMode.Fast)
                    {
                        change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
                    }
                },
                k => target.eulerAngles = k == 1f ? endValue : start + change * k);
        }

        private static Tweener LocalMoveAxis(Transform target, int axis, float endValue, float duration)
        {
            float start = 0;
            return DOTween.Create(target, duration,
                () => start = Axis(target.localPosition, axis),
                k =>
                {
                    Vector3 p = target.localPosition;
                    float v = DOTween.Lerp(start, endValue, k);
                    if (axis == 0)
                    {
                        p.x = v;
                    }
                    else if (axis == 1)
                    {
                        p.y = v;
                    }
                    else
                    {
                        p.z = v;
                    }
                    target.localPosition = p;
                });
        }

        private static float Axis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }

        private static float Shortest(float degrees)
        {
            float d = degrees % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float k)
        {
            if (k == 1f)
            {
                return b;
            }
            return new Vector3(a.x + (b.x - a.x) * k, a.y + (b.y - a.y) * k, a.z + (b.z - a.z) * k);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            // Sequence.Render uses the raw time and never reads ease, so setting an ease on a
            // Sequence changes nothing in this stub, unlike DOTween, which eases the whole
            // sequence's timeline.
            t.ease = ease;
            return t;
        }

        // loops -1 repeats forever.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        // Tweens play from the moment they are made, so this only hands the tween back.
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }

        // Does nothing on a null or finished tween. Without complete, onComplete is not called.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed)
            {
                return;
            }
            if (complete)
            {
                t.Finish();
            }
            else
            {
                t.killed = true;
            }
        }
    }
}
