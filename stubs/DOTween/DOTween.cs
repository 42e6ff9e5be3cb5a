// Replacement for DOTween (DG.Tweening): a small working tween engine, only what the game calls.
// Values move frame by frame on scaled time; a tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public delegate void TweenCallback();

    public class Tweener
    {
        private Object target;
        private Func<Action<float>> begin;
        private Action<float> apply;
        private float duration;
        private float delay;
        private float elapsed;
        private int loops = 1;
        private LoopType loopType;
        private Ease ease = Ease.OutQuad;
        private TweenCallback onComplete;
        internal bool killed;

        /// <summary>
        /// begin reads the start value when the tween starts (after its delay) and returns the
        /// setter for a progress from 0 to 1.
        /// </summary>
        internal Tweener(Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            TweenRunner.Add(this);
        }

        public Tweener SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            this.onComplete = action;
            return this;
        }

        /// <summary>
        /// Takes no complete flag, unlike DOTween's Kill(bool complete = false). The tween is
        /// dropped at the runner's next Update.
        /// </summary>
        public void Kill()
        {
            killed = true;
        }

        internal void Tick(float dt)
        {
            if (target == null)
            {
                Kill();
                return;
            }
            elapsed += dt;
            if (elapsed < delay)
            {
                return;
            }
            if (apply == null)
            {
                apply = begin();
            }
            float t = (elapsed - delay) / duration;
            int cycle = (int)t;
            bool done = loops >= 0 && cycle >= loops;
            float p = done ? 1f : t - cycle;
            if (loopType == LoopType.Yoyo && (done ? loops % 2 == 0 : cycle % 2 == 1))
            {
                p = 1f - p;
            }
            apply(ease == Ease.OutQuad ? 1f - (1f - p) * (1f - p) : p);
            if (done)
            {
                Kill();
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }
    }

    /// <summary>
    /// Advances every tween once a frame, on a GameObject of its own made when the first tween is.
    /// </summary>
    public class TweenRunner : MonoBehaviour
    {
        private static TweenRunner runner;
        private List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            if (runner == null)
            {
                runner = new GameObject("DOTween").AddComponent<TweenRunner>();
            }
            runner.tweens.Add(tween);
        }

        private void Update()
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                if (!tween.killed)
                {
                    tween.Tick(Time.deltaTime);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    public static class ShortcutExtensions
    {
        private static float Lerp(float a, float b, float p)
        {
            return a + (b - a) * p;
        }

        public static Tweener DOMove(this Rigidbody2D body, Vector2 endValue, float duration)
        {
            return new Tweener(body, duration, () =>
            {
                Vector3 from = body.position;
                return p => body.position = from + ((Vector3)endValue - from) * p;
            });
        }

        public static Tweener DOFade(this SpriteRenderer sr, float endValue, float duration)
        {
            return new Tweener(sr, duration, () =>
            {
                float from = sr.color.a;
                return p => sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, Lerp(from, endValue, p));
            });
        }

        public static Tweener DOFade(this Graphic graphic, float endValue, float duration)
        {
            return new Tweener(graphic, duration, () =>
            {
                float from = graphic.color.a;
                return p => graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, Lerp(from, endValue, p));
            });
        }

        public static Tweener DOLocalMoveY(this Transform tf, float endValue, float duration)
        {
            return new Tweener(tf, duration, () =>
            {
                float from = tf.localPosition.y;
                return p => tf.localPosition = new Vector3(tf.localPosition.x, Lerp(from, endValue, p), tf.localPosition.z);
            });
        }

        /// <summary>
        /// Shakes the scale by punch, vibrato times, dying out, and ends back at the start scale.
        /// </summary>
        public static Tweener DOPunchScale(this Transform tf, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return new Tweener(tf, duration, () =>
            {
                Vector3 from = tf.localScale;
                // Unlike DOTween, elasticity here only scales the amplitude, so 0 leaves the scale
                // still. The shape is a fixed damped sine of vibrato half-waves. In DOTween,
                // elasticity sets how far the punch bounces back past the start.
                return p => tf.localScale = from + punch * (float)(Math.Sin(p * Math.PI * vibrato) * (1f - p) * elasticity);
            }).SetEase(Ease.Linear);
        }
    }
}
