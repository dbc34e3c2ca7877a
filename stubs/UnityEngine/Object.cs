// Stand-in for UnityEngine.Object: a name, destroyed-is-null comparisons, Instantiate, Destroy, DontDestroyOnLoad.
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal Object Duplicate() { return (Object)MemberwiseClone(); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The rotation is ignored here, while Unity applies it to the copy.
            return Cloner.Clone(original, position);
        }

        public static void Destroy(Object obj)
        {
            if (obj) Engine.doomed.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // For a child, this marks the root of its hierarchy as kept, whereas Unity's
            // DontDestroyOnLoad works only on root objects.
            GameObject g = target as GameObject ?? ((Component)target).gameObject;
            Transform t = g.transform;
            while (t.parentT != null) t = t.parentT;
            t.gameObject.keep = true;
        }
    }
}
