/*
 * Wraps the Android vibrator service through JNI handles that static field initializers create
 * once, and offers one-shot, timed and patterned vibration plus cancel. The branch taken depends
 * on isAndroid, which returns true, so timed and patterned calls and Cancel go to the Java
 * vibrator, while the plain call and HasVibrator rely on Handheld.Vibrate and that true value.
 */
using UnityEngine;

namespace Common.Unity.Utilities
{
  public static class Vibration
  {
    /// <summary>
    /// The three handles are resolved in order, each from the one before it, when the class is
    /// first used.
    /// </summary>
    public static AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    public static AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    public static AndroidJavaObject vibrator = currentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");


    public static void Vibrate()
    {
      if (isAndroid())
        UnityVibrate();
      else
        UnityVibrate();
    }

    public static void Vibrate(long milliseconds)
    {
      if (isAndroid())
        vibrator.Call("vibrate", milliseconds);
      else
        UnityVibrate();
    }

    /// <summary>
    /// pattern and repeat are passed unchanged to the Java vibrate method.
    /// </summary>
    public static void Vibrate(long[] pattern, int repeat)
    {
      if (isAndroid())
        vibrator.Call("vibrate", pattern, repeat);
      else
        UnityVibrate();
    }

    static void UnityVibrate()
    {
      Handheld.Vibrate();
    }

    public static bool HasVibrator()
    {
      return isAndroid();
    }

    public static void Cancel()
    {
      if (isAndroid())
        vibrator.Call("cancel");
    }

    static bool isAndroid()
    {
      return true;
    }
  }
}
