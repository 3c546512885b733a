/*
 * Switches a fixed set of camera image-effect components on this GameObject on or off together,
 * either on request through SetEffects or once in Awake, depending on the serialized awakeFunction
 * setting. Components that are not attached are skipped.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

using Antialiasing = UnityStandardAssets.ImageEffects.Antialiasing;
using Bloom = UnityStandardAssets.ImageEffects.Bloom;
using DepthOfField = UnityStandardAssets.ImageEffects.DepthOfField;
using ColorCorrectionCurves = UnityStandardAssets.ImageEffects.ColorCorrectionCurves;

public class CameraEffectsSwitcher : MonoBehaviour
{
    public enum AwakeFunction
    {
        DoNothing,
        TurnOffForMobile,
        TurnOnForMobile
    }

    [SerializeField]
    private AwakeFunction awakeFunction;


    private void Awake()
    {
        // Desktop builds keep the scene's own effect setup, and only non-desktop runs act on
        // awakeFunction.
        if (awakeFunction == AwakeFunction.DoNothing || GameRoot.IsDesktop())
        {
            return;
        }

        if (awakeFunction == AwakeFunction.TurnOffForMobile)
        {
            SetEffects(false);
        }
        else if (awakeFunction == AwakeFunction.TurnOnForMobile)
        {
            SetEffects(true);
        }
    }

    public void SetEffects(bool enabled)
    {
        SetEffect<DepthOfField>(enabled);
        SetEffect<Bloom>(enabled);
        SetEffect<Antialiasing>(enabled);
        SetEffect<ColorCorrectionCurves>(enabled);
        SetEffect<Vignette>(enabled);
        SetEffect<ImageEffectHandler>(enabled);
    }

    private void SetEffect<T>(bool enabled)
        where T : MonoBehaviour
    {
        // If the component is missing it is ignored, and enabled is written only when it differs
        // from the current state.
        T effect = GetComponent<T>();
        if (effect != null)
        {
            if (enabled != effect.enabled)
            {
                effect.enabled = enabled;
            }
        }
    }
}
