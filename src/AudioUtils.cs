using System;

/// <summary>
/// Conversions between a linear volume (0..1, as the volume sliders and the options keep it) and an audio mixer's decibels.
/// </summary>
public static class AudioUtils
{
    /// <summary>The mixer's silence, in decibels.</summary>
    public const double MinVolume = -80.0;

    /// <summary>A linear volume 0..1 as the decibels an AudioMixer parameter takes: 1 is 0 dB, 0 is silence.</summary>
    public static double FloatToVolume(float value)
    {
        // Log10 of 0 is negative infinity, so zero and below go straight to silence.
        if (value <= 0f)
            return MinVolume;
        // 0.5 gives about -6.02 dB; values above 1 are capped at 0 dB.
        return Math.Max(MinVolume, 20.0 * Math.Log10(Math.Min(value, 1f)));
    }
}
