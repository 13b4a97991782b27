// Stand-in for DOTween: each tween moves its value linearly over its duration as the host's frames
// pass (a shake moves at random around its start and ends there), then calls OnComplete. A tween
// made on a target is killed once that target is destroyed, as DOTween's safe mode does.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class Tween
    {
        internal float m_Duration;
        internal float m_Elapsed;
        internal bool m_Killed;
        internal bool m_Started;
        internal UnityEngine.Object m_Target;
        internal Action<float> m_Apply = _ => { };
        internal Action m_OnStart = () => { };
        private Action m_OnUpdate;
        private Action m_OnComplete;

        internal bool IsDone => m_Killed || m_Elapsed >= m_Duration;

        /// <summary>
        /// Stops the tween where it is; the scripts only kill without completing.
        /// </summary>
        public void Kill(bool complete = false)
        {
            // complete is ignored in this stub: the tween stops where it is and no OnComplete is
            // called. In DOTween, Kill(true) first moves the tween to its end and calls
            // OnComplete.
            m_Killed = true;
        }

        internal void SetOnUpdate(Action a) => m_OnUpdate = a;
        internal void SetOnComplete(Action a) => m_OnComplete = a;

        /// <summary>
        /// Advances by dt and returns the time left over once it has completed.
        /// </summary>
        internal virtual float Advance(float dt)
        {
            if (!m_Started)
            {
                m_Started = true;
                m_OnStart();
            }
            m_Elapsed += dt;
            var left = m_Elapsed - m_Duration;
            // The progress k is passed on unchanged, which is a linear ease, while DOTween's
            // default ease is OutQuad.
            m_Apply(m_Duration <= 0 ? 1 : Math.Min(1, m_Elapsed / m_Duration));
            m_OnUpdate?.Invoke();
            if (m_Elapsed >= m_Duration)
            {
                m_Killed = true;
                m_OnComplete?.Invoke();
            }
            return Math.Max(0, left);
        }
    }

    public class Tweener : Tween
    {
    }

    public class Sequence : Tween
    {
        private readonly List<Tween> m_Tweens = new List<Tween>();

        public Sequence Append(Tween t)
        {
            DOTween.s_Active.Remove(t);
            m_Tweens.Add(t);
            m_Duration += t.m_Duration;
            return this;
        }

        internal override float Advance(float dt)
        {
            var total = dt;
            while (dt > 0 && m_Tweens.Count > 0)
            {
                dt = m_Tweens[0].Advance(dt);
                if (m_Tweens[0].IsDone)
                {
                    m_Tweens.RemoveAt(0);
                }
            }
            return base.Advance(total);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Active = new List<Tween>();

        public static Sequence Sequence()
        {
            var s = new Sequence();
            s_Active.Add(s);
            return s;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            s_Active.Add(t);
            return t;
        }

        internal static void Step(float dt)
        {
            foreach (var t in s_Active.ToArray())
            {
                if (t.m_Target is UnityEngine.Object target && !target)
                {
                    t.m_Killed = true;
                }
                if (!t.m_Killed)
                {
                    t.Advance(dt);
                }
            }
            s_Active.RemoveAll(t => t.IsDone);
        }

        internal static void Clear() => s_Active.Clear();
    }

    public static class TweenSettingsExtensions
    {
        public static T OnUpdate<T>(this T t, Action a) where T : Tween
        {
            t.SetOnUpdate(a);
            return t;
        }

        public static T OnComplete<T>(this T t, Action a) where T : Tween
        {
            t.SetOnComplete(a);
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// A tween of duration seconds from the value read when it starts to the end value.
        /// </summary>
        private static Tweener To(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float end)
        {
            var t = new Tweener { m_Duration = duration, m_Target = target };
            var from = 0f;
            t.m_OnStart = () => from = get();
            t.m_Apply = k => set(from + (end - from) * k);
            return DOTween.Add(t);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => To(target, duration, () => target.alpha, v => target.alpha = v, endValue);

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => To(target, duration, () => target.color.a, v => target.color = new Color(target.color.r, target.color.g, target.color.b, v), endValue);

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
            => To(target, duration, () => target.fillAmount, v => target.fillAmount = v, endValue);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            // snapping is ignored in this stub; DOTween rounds each value to a whole number when
            // it is true.
            var t = new Tweener { m_Duration = duration, m_Target = target };
            var from = Vector3.zero;
            t.m_OnStart = () => from = target.position;
            t.m_Apply = k => target.position = from + (endValue - from) * k;
            return DOTween.Add(t);
        }

        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength, int vibrato = 10)
            => DOShakeAnchorPos(target, duration, new Vector2(strength, strength), vibrato);

        /// <summary>
        /// Moves to a new random offset within strength vibrato times a second, shrinking toward the
        /// end when fadeOut, and returns to the start when it completes.
        /// </summary>
        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, Vector2 strength, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            var t = new Tweener { m_Duration = duration, m_Target = target };
            var from = Vector2.zero;
            var step = -1;
            t.m_OnStart = () => from = target.anchoredPosition;
            // randomness and snapping are ignored in this stub; DOTween turns each shake's
            // direction by up to randomness degrees, and with snapping it rounds to whole values.
            t.m_Apply = k =>
            {
                var s = (int)(k * duration * vibrato);
                if (k >= 1)
                {
                    target.anchoredPosition = from;
                }
                else if (s != step)
                {
                    step = s;
                    var f = fadeOut ? 1 - k : 1;
                    target.anchoredPosition = from + new Vector2(strength.x * UnityEngine.Random.Range(-1f, 1f), strength.y * UnityEngine.Random.Range(-1f, 1f)) * f;
                }
            };
            return DOTween.Add(t);
        }
    }
}
