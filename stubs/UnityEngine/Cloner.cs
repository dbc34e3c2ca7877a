// Stand-in for Unity's instantiation: copies a hierarchy and its serialized fields, pointing references inside it at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal class Cloner
    {
        readonly Dictionary<Object, Object> map = new Dictionary<Object, Object>();

        internal static Object Clone(Object original, Vector3 position)
        {
            Component comp = original as Component;
            GameObject src = comp != null ? comp.gameObject : original as GameObject;
            if (src == null)
            {
                // A shallow member-by-member copy, so reference fields such as a Material's float
                // table stay shared with the original, whereas Unity gives the copy its own
                // properties.
                Object copy = original.Duplicate();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Cloner c = new Cloner();
            GameObject g = c.Make(src, null);
            foreach (KeyValuePair<Object, Object> p in c.map.ToArray())
                if (p.Key is Component) c.CopyFields(p.Key, p.Value, p.Key.GetType());
            g.name = src.name + "(Clone)";
            g.transform.localPosition = position;
            Engine.roots.Add(g);
            if (g.active) g.Propagate(true);
            return comp != null ? c.map[comp] : g;
        }

        GameObject Make(GameObject s, Transform parent)
        {
            GameObject g = new GameObject();
            g.name = s.name;
            g.active = s.active;
            map[s] = g;
            foreach (Component sc in s.components)
            {
                Component nc = (Component)Activator.CreateInstance(sc.GetType(), true);
                g.Attach(nc);
                map[sc] = nc;
            }
            g.transform.parentT = parent;
            if (parent != null) parent.children.Add(g.transform);
            foreach (Transform t in s.transform.children) Make(t.gameObject, g.transform);
            return g;
        }

        // Engine types copy every field not marked [NonSerialized]; the game's types their public and [SerializeField] ones.
        void CopyFields(object s, object d, Type type)
        {
            for (Type t = type; t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!engine && (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serialized(f.FieldType))) continue;
                    f.SetValue(d, Copy(f.GetValue(s)));
                }
            }
        }

        static bool Serialized(Type t)
        {
            if (t.IsArray) return Serialized(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)
                || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t));
        }

        object Copy(object v)
        {
            // A null stays null here, whereas Unity's serializer gives a null field of a
            // Serializable class type a new default instance in the copy.
            if (v == null) return null;
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            UnityEventBase e = v as UnityEventBase;
            if (e != null) return e.Rebind(map);
            Type t = v.GetType();
            if (t.IsArray)
            {
                Array a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Copy(a.GetValue(i)), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) l.Add(Copy(x));
                return l;
            }
            if (t.IsClass && t.Assembly != typeof(object).Assembly && Serialized(t))
            {
                object c = Activator.CreateInstance(t, true);
                CopyFields(v, c, t);
                return c;
            }
            return v;
        }
    }
}
