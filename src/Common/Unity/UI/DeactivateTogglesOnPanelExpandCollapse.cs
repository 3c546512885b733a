/*
 * Switches every assigned toggle off once on start, and again whenever the panel raises
 * PanelExpandStarted, which Show raises for collapsing as well as expanding. It then clears the
 * event system's selection.
 */
using Toggle = UnityGameBase.Core.XUI.Toggle;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Common.Unity.UI
{
	public class DeactivateTogglesOnPanelExpandCollapse : MonoBehaviour
	{
		[SerializeField]
		private ExpandablePanel expandablePanel;
		[SerializeField]
		private Toggle[] toggles;

		private void Start()
		{
			expandablePanel.PanelExpandStarted += OnPanelExpanded;
			OnPanelExpanded(expandablePanel);
		}

		private void OnPanelExpanded(ExpandablePanel panel)
		{
			foreach (var toggle in toggles)
			{
				if (toggle != null)
				{
					toggle.SetToggleIsOn(false);
				}
			}
			//NOTES: fix ux bug: button hover effect remains after expansion
		    EventSystem.current.SetSelectedGameObject(null);
		}
	}
}
