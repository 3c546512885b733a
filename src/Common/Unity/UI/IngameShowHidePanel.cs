/*
 * Marks an ExpandablePanel as the in-game panel that the mobile HUD shows and hides. While this
 * component is enabled it registers itself as the static CurrentPanel, and it clears that slot on
 * disable.
 */
using UnityEngine;

namespace Common.Unity.UI
{
  [RequireComponent(typeof(ExpandablePanel))]
  public class IngameShowHidePanel : MonoBehaviour
  {
    private ExpandablePanel expandablePanel;

    public bool IsPanelOpened { get { return expandablePanel.IsExpanded; } }

    private void Awake()
    {
      expandablePanel = GetComponent<ExpandablePanel>();
    }

    public void Show(bool show)
    {
      // Calls through only when the requested state differs from the current one, so repeated
      // requests do not restart the panel's animation.
      if (expandablePanel != null && expandablePanel.IsExpanded != show)
      {
        expandablePanel.Show(show);
      }
    }

    private void OnEnable()
    {
      // The last panel enabled wins. Disabling any panel clears the slot, even if another panel
      // had registered after it.
      IngameHudControllerMobile.CurrentPanel = this;
    }

    private void OnDisable()
    {
      IngameHudControllerMobile.CurrentPanel = null;
    }
  }
}
