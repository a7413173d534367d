// Stand-in for Unity's Pro image effects (Vignetting and DepthOfField34), a renderer's part:
// components that hold the values the scripts set. Nothing is rendered.
using UnityEngine;

public class Vignetting : MonoBehaviour
{
    public float chromaticAberration;
    public float blur;
}

public class DepthOfField34 : MonoBehaviour
{
}
