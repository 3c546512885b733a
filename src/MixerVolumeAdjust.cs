/*
 * Sets the exposed mixer parameter named parameterName from a UI value, converting it with
 * AudioUtils.FloatToVolume first.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class MixerVolumeAdjust : MonoBehaviour
{
    public AudioMixer mixer;
    public string parameterName;

    public void SetVolume(float value)
    {
        float mixableVolume = (float)AudioUtils.FloatToVolume(value);
        mixer.SetFloat(parameterName, mixableVolume);
    }
}
