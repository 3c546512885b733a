using System;
using UnityEngine;

namespace Cyrevio.Unity.UI.Trade
{
  /// <summary>
  /// Sits beside an animator that shows and hides a panel and tells whether the panel is now shown, as the
  /// animations' own events (art, not shipped) tell it.
  /// </summary>
  public class AnimationShowCallback : MonoBehaviour
  {
    /// <summary>
    /// Null until something subscribes. The payload is true for shown and false for hidden.
    /// </summary>
    public event Action<bool> OnAnimationFinished;
  }
}
