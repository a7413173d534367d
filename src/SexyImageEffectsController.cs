/*
 * Eases a vignette and an audio low-pass filter toward a strong effect while on is set, and back
 * toward neutral otherwise, moving a step each frame scaled by speed. Each component is switched
 * off once it rests exactly at its neutral value.
 */
using System;
using UnityEngine;

[Serializable]
public class SexyImageEffectsController : MonoBehaviour
{
    public Vignetting vignetting;
    public AudioLowPassFilter lowPassFilter;
    public float speed;
    public float explodeBloomSpeed;
    public bool on;

    private Color orange;
    private Color black;

    public virtual void Start()
    {
        black = new Color(0, 0, 0, 0);
    }

    public virtual void Update()
    {
        if (on)
        {
            // While on, aberration rises to 16, blur rises to 1.56 at a third of the rate, and the
            // cutoff falls to 250 Hz. A clamp applies only on the frame after a limit is crossed,
            // e.g. 15.9 + 0.5 gives 16.4, which is then held at 16.
            vignetting.chromaticAberration = vignetting.chromaticAberration >= 16f ? 16f : vignetting.chromaticAberration + Time.deltaTime * speed;
            vignetting.blur = vignetting.blur >= 1.56f ? 1.56f : vignetting.blur + Time.deltaTime * speed / 3;

            lowPassFilter.cutoffFrequency = lowPassFilter.cutoffFrequency <= 250 ? 250 : lowPassFilter.cutoffFrequency - Time.deltaTime * speed;
        }
        else
        {
            // While off, values return to 0 and 500 Hz, with the cutoff rising five times as fast.
            // They may step past the limit for one frame before the clamp writes the exact value.
            vignetting.chromaticAberration = vignetting.chromaticAberration <= 0 ? 0 : vignetting.chromaticAberration - Time.deltaTime * speed;
            vignetting.blur = vignetting.blur <= 0 ? 0 : vignetting.blur - Time.deltaTime * speed / 3;

            lowPassFilter.cutoffFrequency = lowPassFilter.cutoffFrequency >= 500 ? 500 : lowPassFilter.cutoffFrequency + Time.deltaTime * speed * 5;
        }

        // Exact equality works because the clamp branches write exactly 0 and exactly 500.
        if (vignetting.blur == 0 && vignetting.chromaticAberration == 0)
        {
            vignetting.enabled = false;
        }
        else
        {
            vignetting.enabled = true;
        }

        if (lowPassFilter.cutoffFrequency == 500)
        {
            lowPassFilter.enabled = false;
        }
        else
        {
            lowPassFilter.enabled = true;
        }
    }

    public virtual void Explode()
    {
    }
}
