// Stand-in for Unity's Transform: hierarchy, positions scaled by the parents (no rotation maths), Euler angles.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Vector3 local, scale = new Vector3(1, 1, 1), euler;
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return local; } set { local = value; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }

        /// <summary>
        /// Internal here, where Unity's lossyScale is public.
        /// </summary>
        internal Vector3 lossyScale { get { return parentT == null ? scale : Mul(parentT.lossyScale, scale); } }

        public Vector3 position
        {
            get { return parentT == null ? local : parentT.position + Mul(parentT.lossyScale, local); }
            set { local = parentT == null ? value : Div(value - parentT.position, parentT.lossyScale); }
        }

        public Vector3 eulerAngles
        {
            get { return euler; }
            set { euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            eulerAngles = euler + new Vector3(xAngle, yAngle, zAngle);
        }

        public Transform parent { get { return parentT; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform parent)
        {
            if (ReferenceEquals(parent, parentT)) return;
            Vector3 wp = position, ws = lossyScale;
            bool was = go.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(go);
            parentT = parent;
            if (parent != null) parent.children.Add(this); else if (!go.template) Engine.roots.Add(go);
            position = wp;
            scale = parent == null ? ws : Div(ws, parent.lossyScale);
            if (was != go.activeInHierarchy) go.Propagate(!was);
        }

        // AddComponent<RectTransform>() on a plain Transform: the new one takes its place, values and children.
        internal Transform Replace(Type type)
        {
            Transform t = (Transform)Activator.CreateInstance(type, true);
            t.go = go; t.awoken = awoken;
            t.local = local; t.scale = scale; t.euler = euler; t.parentT = parentT; t.children = children;
            foreach (Transform c in children) c.parentT = t;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = t;
            go.SetTransform(t);
            Engine.comps[Engine.comps.IndexOf(this)] = t;
            destroyed = true;
            return t;
        }

        static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }
        static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z)); }
        static float D(float a, float b) { return b == 0 ? a : a / b; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>
        /// This is simply localPosition's x and y here, where Unity measures anchoredPosition from
        /// the anchors.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>
        /// Always centred on the origin, as with Unity's default pivot of (0.5, 0.5); this stub has
        /// no pivot, so a changed pivot can't move the rect as it does in Unity.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }
}
