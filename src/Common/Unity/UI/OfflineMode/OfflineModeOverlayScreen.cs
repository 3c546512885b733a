/*
 * Holds the button reference found in the offline-mode overlay's instance, and a screen that wires
 * that button up while shown. Show sets IsShowing and adds the click listener once the base show
 * completes. Hide clears IsShowing and removes the listener. Clicks are re-raised through
 * OnButtonClick.
 */
using System;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.Unity.UI.OfflineMode
{
  public class OfflineModeOverlayReferences : MonoBehaviour
  {
    public Button button;
  }

  public class OfflineModeOverlayScreen : BaseScreen
  {
    public event Action OnButtonClick;

    public bool IsShowing { get; private set; }

    private OfflineModeOverlayReferences refs;

    public override void Show(Action onDone = null)
    {
      IsShowing = true;

      base.Show(() =>
        {
          // The listener is added in the completion callback and reads refs, which is assigned
          // just after base.Show returns.
          refs.button.onClick.AddListener(OnButtonClicked);

          if (onDone != null)
          {
            onDone();
          }
        });

      refs = screenInstance.GetComponentInChildren<OfflineModeOverlayReferences>();
    }

    public override void Hide(Action onDone = null)
    {
      IsShowing = false;

      base.Hide(onDone);

      refs.button.onClick.RemoveListener(OnButtonClicked);
    }

    private void OnButtonClicked()
    {
      if (OnButtonClick != null)
      {
        OnButtonClick();
      }
    }
  }
}
