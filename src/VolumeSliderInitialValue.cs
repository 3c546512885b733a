/*
 * Initializes a Slider with the stored music or sound volume from the game options when the
 * component starts.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityGameBase;

/// <summary>
/// RequireComponent guarantees that the Slider fetched in Start exists.
/// </summary>
[RequireComponent(typeof(Slider))]
public class VolumeSliderInitialValue : GameComponent<GameRoot>
{
    public enum VolumeType
    {
        Music,
        Sound
    }

    public VolumeType type;

    private Slider slider;
    private CyrevioUniverseGameOptions gameOptions;

    void Start()
    {
        slider = GetComponent<Slider>();

        // If no Game is running, or its options are of another type, the slider keeps its own
        // value.
        if (UnityGameBase.Game.Instance == null)
        {
            return;
        }

        gameOptions = UnityGameBase.Game.Instance.gameOptions as CyrevioUniverseGameOptions;
        if (gameOptions == null)
        {
            return;
        }

        if (type == VolumeType.Music)
        {
            slider.value = gameOptions.CurrentMusicVolume;
        }
        else
        {
            slider.value = gameOptions.CurrentSoundVolume;
        }
    }

    /// <summary>
    /// Writes a slider value back to the volume that type selects, with the same early returns as
    /// Start.
    /// </summary>
    void AdjustVolume(float value)
    {
        if (UnityGameBase.Game.Instance == null)
        {
            return;
        }

        gameOptions = UnityGameBase.Game.Instance.gameOptions as CyrevioUniverseGameOptions;
        if (gameOptions == null)
        {
            return;
        }

        if (type == VolumeType.Music)
        {
            gameOptions.CurrentMusicVolume = value;
        }
        else
        {
            gameOptions.CurrentSoundVolume = value;
        }
    }
}
