// Stand-in for Unity's Pro image effects (Vignetting and DepthOfField34), a renderer's part:
// components that hold the values the scripts set. Nothing is rendered.
using UnityEngine;

public class Vignetting : MonoBehaviour
{
    public float intensity = 0.375f;
    public float chromaticAberration = 0.2f;
    public float blur = 0.1f;
    public float blurSpread = 1.5f;
}

public class DepthOfField34 : MonoBehaviour
{
    public float focalPoint = 1f;
    public float smoothness = 0.5f;
}
