// Stand-in for the DOTween plug-in (DG.Tweening): the shortcut tweens the game uses, run linearly
// in game time by the frame loop; a tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class Tweener
    {
        static readonly List<Tweener> running = new List<Tweener>();
        readonly Component target;
        readonly float duration;
        readonly Action<float> apply;
        Action onComplete;
        float elapsed;

        internal Tweener(Component target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            running.Add(this);
        }

        public Tweener OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        internal static void Step()
        {
            foreach (Tweener t in running.ToList())
            {
                if (!t.target)
                {
                    running.Remove(t);
                    continue;
                }
                t.elapsed += Time.deltaTime;
                float k = t.duration <= 0 ? 1 : Math.Min(1, t.elapsed / t.duration);
                t.apply(k);
                if (k < 1) continue;
                running.Remove(t);
                if (t.onComplete != null) PlayerLoop.Guard(t.onComplete);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 to, float duration)
        {
            Vector3 from = t.position;
            return new Tweener(t, duration, k => t.position = Vector3.Lerp(from, to, k));
        }

        public static Tweener DOScale(this Transform t, Vector3 to, float duration)
        {
            Vector3 from = t.localScale;
            return new Tweener(t, duration, k => t.localScale = Vector3.Lerp(from, to, k));
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 to, float duration)
        {
            Vector3 from = t.anchoredPosition;
            return new Tweener(t, duration, k => t.anchoredPosition = Vector3.Lerp(from, to, k));
        }

        public static Tweener DOAnchorPosX(this RectTransform t, float to, float duration)
        {
            float from = t.anchoredPosition.x;
            return new Tweener(t, duration, k => t.anchoredPosition = new Vector2(from + (to - from) * k, t.anchoredPosition.y));
        }

        public static Tweener DOAnchorPosY(this RectTransform t, float to, float duration)
        {
            float from = t.anchoredPosition.y;
            return new Tweener(t, duration, k => t.anchoredPosition = new Vector2(t.anchoredPosition.x, from + (to - from) * k));
        }

        public static Tweener DOOrthoSize(this Camera c, float to, float duration)
        {
            float from = c.orthographicSize;
            return new Tweener(c, duration, k => c.orthographicSize = from + (to - from) * k);
        }

        public static Tweener DOFade(this Text text, float to, float duration)
        {
            float from = text.color.a;
            return new Tweener(text, duration, k => text.color = new Color(text.color.r, text.color.g, text.color.b, from + (to - from) * k));
        }
    }
}
