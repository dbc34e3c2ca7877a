/*
 * Scales the background up on screens wider than the 640 x 1136 reference.
 */
using UnityEngine;

public class BgSprite : MonoBehaviour {

    public float heightDelta;
    public float widthDelta;
    public float screenScale = 1.0f;

    void Awake()
    {
        // The reference screen is 640 x 1136 pixels, 6.4 x 11.36 world units.
        float width = Screen.width;
        float height = Screen.height;

        // Taller screens only record heightDelta. A 768 x 1024 screen is wider: widthDelta = 8.52
        // - 6.4 = 2.12, and the scale is 8.52 / 6.4, about 1.33.
        if (height * 640 > width * 1136)
        {
            heightDelta = 6.4f * height / width - 11.36f;
        }
        else if (height * 640 < width * 1136)
        {
            widthDelta = 11.36f * width / height - 6.4f;
            screenScale = (6.4f + widthDelta) / 6.4f;
        }

        Vector3 scale = transform.localScale;
        scale.x = screenScale;
        scale.y = screenScale;
        transform.localScale = scale;
    }
}
