// Stand-in for Unity's Renderer, SpriteRenderer, MeshRenderer and TextMesh (no drawing).
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder;
        Material shared;
        [NonSerialized] Material own;

        // Reading it gives this renderer its own copy, as Unity does.
        public Material material
        {
            get { return own ?? (own = shared == null ? new Material() : new Material(shared)); }
            set { shared = value; own = null; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}
