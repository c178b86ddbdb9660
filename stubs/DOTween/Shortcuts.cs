// Part of the stand-in for the DOTween tween library (see DOTween.cs): the shortcut extension methods
// the game scripts call, each tweening one property of its target from the value it has when the
// tween starts. The target may be null (the extension gets a null `this`): the tween then does nothing.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenShortcuts
    {
        // Fades change only the alpha.
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration,
                () => from = target.color.a,
                p => { Color c = target.color; c.a = Lerp(from, endValue, p); target.color = c; });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration,
                () => from = target.color.a,
                p => { Color c = target.color; c.a = Lerp(from, endValue, p); target.color = c; });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration,
                () => from = target.alpha,
                p => target.alpha = Lerp(from, endValue, p));
        }

        // Fades the volume.
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration,
                () => from = target.volume,
                p => target.volume = Lerp(from, endValue, p));
        }

        // Colour tweens change r, g, b and a to the end colour.
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            Color from = default(Color);
            return new Tweener(target, duration,
                () => from = target.color,
                p => target.color = Lerp(from, endValue, p));
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = default(Color);
            return new Tweener(target, duration,
                () => from = target.color,
                p => target.color = Lerp(from, endValue, p));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration,
                () => from = target.fillAmount,
                p => target.fillAmount = Lerp(from, endValue, p));
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 from = default(Vector2);
            return new Tweener(target, duration,
                () => from = target.sizeDelta,
                p => target.sizeDelta = new Vector2(Lerp(from.x, endValue.x, p), Lerp(from.y, endValue.y, p)));
        }

        // World position.
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default(Vector3);
            return new Tweener(target, duration,
                () => from = target.position,
                p => target.position = Lerp(from, endValue, p, false));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration,
                () => from = target.position.x,
                p => { Vector3 v = target.position; v.x = Lerp(from, endValue, p); target.position = v; });
        }

        // Local position; snapping rounds the values to whole numbers.
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = default(Vector3);
            return new Tweener(target, duration,
                () => from = target.localPosition,
                p => target.localPosition = Lerp(from, endValue, p, snapping));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(target, duration,
                () => from = target.localPosition.x,
                p => { Vector3 v = target.localPosition; v.x = Snap(Lerp(from, endValue, p), snapping); target.localPosition = v; });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(target, duration,
                () => from = target.localPosition.y,
                p => { Vector3 v = target.localPosition; v.y = Snap(Lerp(from, endValue, p), snapping); target.localPosition = v; });
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration,
                () => from = target.localScale.y,
                p => { Vector3 v = target.localScale; v.y = Lerp(from, endValue, p); target.localScale = v; });
        }

        // Shakes the world position around where it starts, in the direction of punch, vibrato times
        // back and forth, dying away; it ends where it started. elasticity (0..1) is how far each swing
        // goes to the opposite side of the start.
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato,
            float elasticity = 1f, bool snapping = false)
        {
            Vector3 from = default(Vector3);
            return new Tweener(target, duration,
                () => from = target.position,
                p =>
                {
                    float swing = Mathf.Sin(p * vibrato * Mathf.PI) * (1f - p);
                    if (swing < 0f)
                    {
                        swing *= elasticity;
                    }
                    if (p >= 1f)
                    {
                        swing = 0f;
                    }
                    target.position = Lerp(from, from + punch, swing, snapping);
                });
        }

        // Moves the world position from where it starts through the points in turn, along straight
        // lines at an even speed. The path mode, resolution and gizmo colour change nothing here.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType,
            PathMode pathMode, int resolution, Color? gizmoColor = null)
        {
            var points = new Vector3[path.Length + 1];
            return new Tweener(target, duration,
                () =>
                {
                    points[0] = target.position;
                    path.CopyTo(points, 1);
                },
                p => target.position = PointAlong(points, p));
        }

        // DOKill on any component: stops its tweens without completing them.
        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }

        private static Vector3 PointAlong(Vector3[] points, float p)
        {
            float total = 0f;
            for (int i = 1; i < points.Length; i++)
            {
                total += Distance(points[i - 1], points[i]);
            }
            if (total <= 0f || p >= 1f)
            {
                return points[points.Length - 1];
            }
            float left = p * total;
            for (int i = 1; i < points.Length; i++)
            {
                float length = Distance(points[i - 1], points[i]);
                if (left <= length && length > 0f)
                {
                    return Lerp(points[i - 1], points[i], left / length, false);
                }
                left -= length;
            }
            return points[points.Length - 1];
        }

        private static float Distance(Vector3 a, Vector3 b)
        {
            float x = b.x - a.x, y = b.y - a.y, z = b.z - a.z;
            return (float)System.Math.Sqrt(x * x + y * y + z * z);
        }

        // Unclamped, so eases that overshoot (OutBack) go past the end value.
        private static float Lerp(float a, float b, float p)
        {
            return a + (b - a) * p;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float p, bool snapping)
        {
            return new Vector3(Snap(Lerp(a.x, b.x, p), snapping), Snap(Lerp(a.y, b.y, p), snapping),
                Snap(Lerp(a.z, b.z, p), snapping));
        }

        private static Color Lerp(Color a, Color b, float p)
        {
            return new Color(Lerp(a.r, b.r, p), Lerp(a.g, b.g, p), Lerp(a.b, b.b, p), Lerp(a.a, b.a, p));
        }

        private static float Snap(float value, bool snapping)
        {
            return snapping ? (float)System.Math.Round(value) : value;
        }
    }
}
