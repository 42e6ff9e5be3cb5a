// Stand-in for the Unity engine (UnityEngine): sprites, bodies, box triggers, animator clips with
// animation events, and audio that tells the host what plays.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;

        public Bounds bounds
        {
            get { return new Bounds(transform.position, new Vector3(size.x * transform.lossyScale.x, size.y * transform.lossyScale.y, 0f)); }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }
    }

    public class Collider2D : Component
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 a = transform.position;
            Vector3 b = other.transform.position;
            Vector3 sa = transform.lossyScale;
            Vector3 sb = other.transform.lossyScale;
            return Math.Abs(a.x - b.x) * 2f < size.x * sa.x + other.size.x * sb.x
                && Math.Abs(a.y - b.y) * 2f < size.y * sa.y + other.size.y * sb.y;
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    /// <summary>
    /// Plays one clip at a time on scaled time; each animation event calls its method on the
    /// scripts of this GameObject.
    /// </summary>
    public class Animator : Component
    {
        public AnimationClip[] clips = new AnimationClip[0];
        private AnimationClip playing;
        private float playTime;

        public void Play(string stateName)
        {
            // An unknown state name sets playing to null, so its events stop. Unity instead warns
            // and keeps the current state.
            playing = clips.FirstOrDefault(c => c.name == stateName);
            playTime = 0f;
        }

        internal void Advance(float dt)
        {
            AnimationClip clip = playing;
            float from = playTime;
            playTime += dt;
            foreach (AnimationEvent e in clip == null ? new AnimationEvent[0] : clip.events)
            {
                if (e.time >= from && e.time < playTime && playing == clip)
                {
                    EngineHost.SendAll(gameObject, e.functionName);
                }
            }
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying never returns to false in this stub, unlike Unity, where it turns false
            // once the clip ends or is stopped.
            isPlaying = true;
            EngineHost.Tell("play: " + clip.name + (loop ? " (loop)" : ""));
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            EngineHost.Tell("play: " + oneShot.name);
        }
    }
}
