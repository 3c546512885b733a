/*
 * Toggles the enabled flag of each listed Image whenever the Button on this object is clicked,
 * adding the listener while enabled and removing it when disabled.
 */
using UnityEngine;

using UnityGameBase.Core.XUI;

namespace Common.Unity.Utilities
{
  public class UISwitchVisibility : MonoBehaviour
  {
    [SerializeField]
    Image[] widgetsToSwitch;

    public void SwitchVisibility()
    {
      foreach(var widget in widgetsToSwitch)
      {
        // Each widget is flipped on its own, so widgets that start in different states stay
        // opposite.
        widget.enabled = !widget.enabled;
      }
    }

    private void OnEnable()
    {
      GetComponent<Button>().onClick.AddListener(SwitchVisibility);
    }

    private void OnDisable()
    {
      GetComponent<Button>().onClick.RemoveListener(SwitchVisibility);
    }
  }
}
