// Stand-in for the Unity engine (UnityEngine): a plain host, not the engine. Only what the game and
// the example call: objects that equal null once destroyed, deferred Destroy, Instantiate as a
// deep copy, and the lookup of the scene's objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            if (b is null)
            {
                return a is null || a.destroyed;
            }
            if (a is null)
            {
                return b.destroyed;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            EngineHost.toDestroy.Add((GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
        }

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object
        {
            foreach (Component c in EngineHost.components)
            {
                if (c is T found && !c.destroyed && (includeInactive || c.gameObject.activeInHierarchy))
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Copies the GameObject (or the component's GameObject) with its children and components;
        /// references into the copied tree point into the copy. The copy keeps activeSelf.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = source.CloneTree(copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component from)
                {
                    Component.CopyFields(from, (Component)pair.Value, copies);
                }
            }
            copy.transform.SetParent(parent);
            return (T)copies[original];
        }
    }
}
