// Replacement for Unity's Standard Assets image effects (stubs/ImageEffects): plain camera components that a
// renderer would run. Nothing is drawn here; they are switched on and off like the real ones.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>
    /// No settings fields, unlike the Standard Assets effects.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class Antialiasing : MonoBehaviour { }

    [RequireComponent(typeof(Camera))]
    public class Bloom : MonoBehaviour { }

    [RequireComponent(typeof(Camera))]
    public class DepthOfField : MonoBehaviour { }

    [RequireComponent(typeof(Camera))]
    public class ColorCorrectionCurves : MonoBehaviour { }

    [RequireComponent(typeof(Camera))]
    public class Vignette : MonoBehaviour { }
}
