// Stand-in for the Unity engine (UnityEngine): the stand-in's own entry, not an engine API. The host
// (the example, the tests) resets the scene and advances frames; what would be heard, felt or logged
// is told to Listener.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<GameObject> toDestroy = new List<GameObject>();
        internal static List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        private static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        private static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static Action<string> Listener = delegate { };

        /// <summary>
        /// Drops the whole scene without messages, sets the clocks to zero and reads the preferences
        /// from prefsFile (none: empty, kept in memory only).
        /// </summary>
        public static void Reset(string prefsFile)
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
            }
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            objects.Clear();
            components.Clear();
            toDestroy.Clear();
            invokes.Clear();
            loaded.Clear();
            contacts.Clear();
            Time.time = 0f;
            Time.unscaledTime = 0f;
            Time.timeScale = 1f;
            PlayerPrefs.Open(prefsFile);
        }

        /// <summary>
        /// One frame: clocks, Start, FixedUpdate, triggers, Update, due Invokes, animation events,
        /// then the deferred destroys.
        /// </summary>
        public static void Step(float dt)
        {
            Time.unscaledTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> scripts = components.OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour mb in scripts.Where(mb => !mb.started && Live(mb)))
            {
                mb.started = true;
                Send(mb, "Start");
            }
            foreach (MonoBehaviour mb in scripts.Where(Live))
            {
                // FixedUpdate runs exactly once per Step here. Unity runs it on a fixed timestep,
                // zero or several times per frame.
                Send(mb, "FixedUpdate");
            }
            Triggers();
            foreach (MonoBehaviour mb in scripts.Where(mb => mb.started && Live(mb)))
            {
                Send(mb, "Update");
            }
            foreach (var due in invokes.Where(p => p.at <= Time.time).OrderBy(p => p.at).ToList())
            {
                invokes.Remove(due);
                Send(due.target, due.method);
            }
            foreach (Animator animator in components.OfType<Animator>().Where(Live).ToList())
            {
                animator.Advance(Time.deltaTime);
            }
            while (toDestroy.Count > 0)
            {
                GameObject go = toDestroy[0];
                toDestroy.RemoveAt(0);
                go.DestroyNow();
            }
            objects.RemoveAll(go => go.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        private static bool Live(Component c)
        {
            return !c.destroyed && c.gameObject.live;
        }

        private static void Triggers()
        {
            List<BoxCollider2D> boxes = components.OfType<BoxCollider2D>().Where(Live).ToList();
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    // Any two live boxes that overlap get trigger messages here. Unity also needs
                    // a Rigidbody2D on one of them and a collider set as trigger.
                    if (boxes[i].Overlaps(boxes[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                    }
                }
            }
            HashSet<(BoxCollider2D, BoxCollider2D)> before = contacts;
            contacts = now;
            foreach (var pair in before.Where(p => !now.Contains(p)))
            {
                Contact(pair.Item1, pair.Item2, "OnTriggerExit2D");
            }
            foreach (var pair in now.Where(p => !before.Contains(p)))
            {
                Contact(pair.Item1, pair.Item2, "OnTriggerEnter2D");
            }
        }

        private static void Contact(BoxCollider2D a, BoxCollider2D b, string message)
        {
            SendAll(a.gameObject, message, b);
            SendAll(b.gameObject, message, a);
        }

        internal static void SendAll(GameObject go, string method, params object[] args)
        {
            foreach (MonoBehaviour mb in go.comps.OfType<MonoBehaviour>().ToList())
            {
                Send(mb, method, args);
            }
        }

        /// <summary>
        /// Calls the script's method of that name, private or public; a subclass's own method hides
        /// the base's.
        /// </summary>
        internal static void Send(MonoBehaviour target, string method, params object[] args)
        {
            Type type = target.GetType();
            if (!messages.TryGetValue((type, method), out MethodInfo found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
                }
                messages[(type, method)] = found;
            }
            if (found == null || target.destroyed)
            {
                return;
            }
            try
            {
                found.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // An exception from a message propagates out of Step and ends the frame, unlike
                // Unity, which logs it and goes on with the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void Tell(string what)
        {
            Listener(what);
        }

        /// <summary>
        /// A prefab of that name: a tree under an inactive holder, which no message reaches.
        /// </summary>
        internal static GameObject Prefab(string name)
        {
            GameObject holder = new GameObject("Prefabs");
            holder.SetActive(false);
            GameObject prefab = new GameObject(name);
            prefab.transform.SetParent(holder.transform);
            return prefab;
        }
    }
}
