// Stand-in for the Unity engine (UnityEngine): GameObject, Component, MonoBehaviour and Transform,
// with the messages the engine sends on activation (Awake once, OnEnable, OnDisable) and OnDestroy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Builds object trees and sends Awake, OnEnable, OnDisable and OnDestroy as activation
    /// changes; unlike Unity, transforms here have no rotation.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        /// <summary>
        /// Whether the scripts have been told OnEnable (and not OnDisable since).
        /// </summary>
        internal bool live;

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform())
        {
            this.live = true;
            foreach (Type t in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(t);
            }
        }

        private GameObject(string name, Transform tf)
        {
            this.name = name;
            this.transform = tf;
            Attach(tf);
            EngineHost.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parentTf is null || transform.parentTf.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Refresh();
        }

        internal void Refresh()
        {
            bool on = activeInHierarchy;
            if (on == live || destroyed)
            {
                return;
            }
            live = on;
            foreach (MonoBehaviour mb in comps.OfType<MonoBehaviour>().ToList())
            {
                mb.Activate(on);
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Refresh();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        private Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (live && c is MonoBehaviour mb)
            {
                mb.Activate(true);
            }
            return c;
        }

        private void Attach(Component c)
        {
            c.gameObject = this;
            comps.Add(c);
            EngineHost.components.Add(c);
        }

        public T GetComponent<T>()
        {
            return comps.OfType<T>().FirstOrDefault();
        }

        internal void Collect<T>(List<T> found, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                found.AddRange(comps.OfType<T>());
                foreach (Transform child in transform.children)
                {
                    child.gameObject.Collect(found, includeInactive);
                }
            }
        }

        internal GameObject CloneTree(Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(this.name, (Transform)Activator.CreateInstance(this.transform.GetType()));
            copy.activeSelf = this.activeSelf;
            copies[this] = copy;
            copies[this.transform] = copy.transform;
            foreach (Component c in comps.Where(c => c != this.transform))
            {
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(made);
                copies[c] = made;
            }
            foreach (Transform child in transform.children)
            {
                Transform childCopy = child.gameObject.CloneTree(copies).transform;
                childCopy.parentTf = copy.transform;
                copy.transform.children.Add(childCopy);
            }
            return copy;
        }

        internal void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            activeSelf = false;
            Refresh();
            Kill();
            if (transform.parentTf is object)
            {
                transform.parentTf.children.Remove(transform);
            }
        }

        private void Kill()
        {
            foreach (Component c in comps)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    EngineHost.Send(mb, "OnDestroy");
                }
                c.destroyed = true;
            }
            destroyed = true;
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Kill();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            gameObject.Collect(found, includeInactive);
            return found.ToArray();
        }

        /// <summary>
        /// As the engine's serialisation: public fields of the game's scripts and every field of the
        /// engine's own components; references into the copied tree are pointed into the copy.
        /// </summary>
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> copies)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || t.Namespace != null))
                    {
                        f.SetValue(to, Remap(f.GetValue(from), copies));
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object o && copies.TryGetValue(o, out Object copy))
            {
                return copy;
            }
            if (value is Object[] items)
            {
                Array mapped = (Array)items.Clone();
                for (int i = 0; i < items.Length; i++)
                {
                    mapped.SetValue(Remap(items[i], copies), i);
                }
                return mapped;
            }
            // Any other value, such as a List of objects, an array of non-Object items or an
            // instance of a plain serializable class, is shared with the original, unlike Unity,
            // which serializes such fields so the copy gets its own instances with references
            // remapped.
            return value;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        internal void Activate(bool on)
        {
            if (on && !awoken)
            {
                awoken = true;
                EngineHost.Send(this, "Awake");
            }
            EngineHost.Send(this, on ? "OnEnable" : "OnDisable");
        }

        /// <summary>
        /// Calls the method after that much scaled time.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            EngineHost.invokes.Add((this, methodName, Time.time + time));
        }

        public void CancelInvoke()
        {
            EngineHost.invokes.RemoveAll(p => p.target == this);
        }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTf;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTf; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        /// <summary>
        /// Adds the parents' positions with no scaling, unlike Unity, where a parent's scale also
        /// scales the child's localPosition: a child at local x 1 under a parent at x 5 with scale
        /// 2 sits at 6 here and at 7 in Unity.
        /// </summary>
        public Vector3 position
        {
            get { return parentTf is null ? localPosition : parentTf.position + localPosition; }
            set { localPosition = parentTf is null ? value : value - parentTf.position; }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 up = parentTf is null ? Vector3.one : parentTf.lossyScale;
                return new Vector3(up.x * localScale.x, up.y * localScale.y, up.z * localScale.z);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Matches direct children by exact name only, unlike Unity, where the name may be a path
        /// through children separated by '/'.
        /// </summary>
        public Transform Find(string childName)
        {
            return children.Find(c => c.name == childName);
        }

        /// <summary>
        /// Keeps localPosition, so the world position moves with the new parent, unlike Unity's
        /// one-argument SetParent, which keeps the world position.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            if (parentTf is object)
            {
                parentTf.children.Remove(this);
            }
            parentTf = newParent;
            if (newParent is object)
            {
                newParent.children.Add(this);
            }
            gameObject.Refresh();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
