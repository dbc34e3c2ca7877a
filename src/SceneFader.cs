/*
 * Moves a full-screen Image's alpha toward 0 or 1 by fadeSpeed per second each frame. BeginFade
 * sets the direction and returns how long a full fade takes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneFader : MonoBehaviour {

    public float fadeSpeed = 0.8f;

    Image image;
    // The level starts covered and fades in; BeginFade(1) covers it again.
    float alpha = 1.0f;
    int fadeDir = -1;

    void Awake()
    {
        image = GetComponent<Image>();
    }

    void Update()
    {
        alpha += fadeDir * fadeSpeed * Time.deltaTime;
        if (alpha < 0)
        {
            alpha = 0;
        }
        else if (alpha > 1)
        {
            alpha = 1;
        }

        Color c = image.color;
        c.a = alpha;
        image.color = c;
    }

    public float BeginFade(int direction)
    {
        fadeDir = direction;
        // A fadeSpeed of 0.8 gives 1.25 seconds.
        return 1.0f / fadeSpeed;
    }
}
