// Stand-in for Unity's UnityEvent and UnityAction (runtime listeners only).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        public void RemoveAllListeners() { calls.Clear(); }

        // A copy whose listeners on objects of a cloned hierarchy call the clones instead.
        internal UnityEventBase Rebind(Dictionary<Object, Object> map)
        {
            // Runtime listeners carry over to the copy and are pointed at the clones, whereas
            // Unity's Instantiate keeps only persistent listeners and drops those added with
            // AddListener.
            UnityEventBase e = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in calls)
            {
                Object target = d.Target as Object, clone;
                e.calls.Add(!ReferenceEquals(target, null) && map.TryGetValue(target, out clone) ? Delegate.CreateDelegate(d.GetType(), clone, d.Method) : d);
            }
            return e;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            foreach (Delegate d in calls.ToArray()) ((UnityAction)d)();
        }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in calls.ToArray()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
