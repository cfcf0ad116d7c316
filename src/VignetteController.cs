using UnityEngine;

/// <summary>
/// Holds the vignette strength of the main camera, set at once or eased; no image effect reads it here.
/// </summary>
public class VignetteController : MonoBehaviour
{
    public float Vignette;

    private float easeFrom;
    private float easeTo;
    private float easeDuration;
    private float easeTime;
    private bool easing;

    public void SetVignette(float value)
    {
        easing = false;
        Vignette = value;
    }

    public void SetVignette(float value, float seconds)
    {
        if (seconds <= 0f)
        {
            SetVignette(value);
            return;
        }
        easeFrom = Vignette;
        easeTo = value;
        easeDuration = seconds;
        easeTime = 0f;
        easing = true;
    }

    void Update()
    {
        if (!easing)
            return;

        easeTime += Time.deltaTime;
        float t = Mathf.Clamp01(easeTime / easeDuration);
        // Smoothstep: starts and ends slowly.
        Vignette = Mathf.Lerp(easeFrom, easeTo, t * t * (3f - 2f * t));
        if (t >= 1f)
        {
            easing = false;
        }
    }
}
