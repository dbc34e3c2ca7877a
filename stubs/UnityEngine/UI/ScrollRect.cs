// Stand-in for Unity UI's ScrollRect: vertical, clamped; its content is anchored at this view's top edge; a drag scrolls it.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        float dragY = float.NaN;

        void Update()
        {
            Vector2 p = content.anchoredPosition;
            if (Input.GetMouseButtonDown(0)) dragY = Input.mousePosition.y;
            if (!float.IsNaN(dragY))
            {
                p.y += (Input.mousePosition.y - dragY) * 2 * Camera.main.orthographicSize / Screen.height / transform.lossyScale.y;
                dragY = Input.GetMouseButtonUp(0) ? float.NaN : Input.mousePosition.y;
            }
            float top = -content.sizeDelta.y / 2;
            p.y = Math.Max(top, Math.Min(p.y, Math.Max(top, -top - ((RectTransform)transform).sizeDelta.y)));
            content.anchoredPosition = p;
        }
    }
}
