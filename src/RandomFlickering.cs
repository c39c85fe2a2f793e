/*
 * Varies the sprite's alpha between minAlpha and maxAlpha using Perlin noise, but only while the
 * renderer is visible to a camera.
 */
using UnityEngine;

public class RandomFlickering : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    private bool _animateHologram { get; set; }

    [Range(0f, 1f)] public float minAlpha = 0.4f;
    [Range(0f, 1f)] public float maxAlpha = 1f;

    [Range(1, 10)] public int Speed = 5;

    void OnBecameVisible()
    {
        _animateHologram = true;
    }

    void OnBecameInvisible()
    {
        if (_animateHologram) _animateHologram = false;
    }

    void FixedUpdate()
    {
        if (_animateHologram)
        {
            Color c = spriteRenderer.color;
            // Speed scales how fast the noise is sampled: at time 2 with Speed 5, the sample is
            // taken at x = 10.
            c.a = Mathf.Lerp(minAlpha, maxAlpha, Mathf.PerlinNoise((Time.time*Speed), 0.5F));
            spriteRenderer.color = c;
        }
    }
}
