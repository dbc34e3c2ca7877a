// Stand-in for Unity's GameObject: components, activation and Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, template, keep, dying;
        Transform tr;

        internal GameObject() { }

        public GameObject(string name)
        {
            this.name = name;
            Engine.roots.Add(this);
            AddComponent(typeof(Transform));
        }

        public Transform transform { get { return tr; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !dying && !destroyed && (ReferenceEquals(tr.parentT, null) ? !template : tr.parentT.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (tr != null && typeof(Transform).IsAssignableFrom(type)) return tr.GetType() == type ? tr : tr.Replace(type);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (tr == null) tr = (Transform)c;
            Engine.comps.Add(c);
        }

        internal void SetTransform(Transform t) { components[components.IndexOf(tr)] = t; tr = t; }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T) return (T)(object)c;
            return default(T);
        }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found)
        {
            found.AddRange(components.OfType<T>());
            foreach (Transform t in tr.children) if (t.gameObject.active) t.gameObject.Collect(found);
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Propagate(!was);
        }

        // Awake/OnEnable (on) or OnDisable (off) down the part of the hierarchy whose activeInHierarchy just changed.
        internal void Propagate(bool on)
        {
            foreach (Component c in components.ToArray())
            {
                if (activeInHierarchy != on) return;
                if (on) Engine.Wake(c); else Engine.Sleep(c, true);
            }
            foreach (Transform t in tr.children.ToArray())
                if (t.gameObject.active && t.gameObject.activeInHierarchy == on) t.gameObject.Propagate(on);
        }

        /// <summary>
        /// Matches the whole name only, whereas Unity reads a name containing '/' as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.roots.ToArray())
            {
                GameObject found = g.FindActive(name);
                if (found != null) return found;
            }
            return null;
        }

        GameObject FindActive(string name)
        {
            if (!active || destroyed) return null;
            if (this.name == name) return this;
            foreach (Transform t in tr.children)
            {
                GameObject found = t.gameObject.FindActive(name);
                if (found != null) return found;
            }
            return null;
        }
    }
}
