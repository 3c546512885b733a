using System;
using UnityEngine;

namespace Cyrevio.Unity.UI.Trade
{
  /// <summary>
  /// Sits beside an animator that shows and hides a panel; the events at the end of its show and hide
  /// animations call it, and it tells whether the panel is now shown.
  /// </summary>
  public class AnimationShowCallback : MonoBehaviour
  {
    public event Action<bool> OnAnimationFinished;

    public void ShowAnimationFinished()
    {
      SendAnimationFinished(true);
    }

    public void HideAnimationFinished()
    {
      SendAnimationFinished(false);
    }

    private void SendAnimationFinished(bool shown)
    {
      if (OnAnimationFinished != null)
      {
        OnAnimationFinished(shown);
      }
    }
  }
}
