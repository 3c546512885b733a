/*
 * Shows a help text and fades its canvas group in or out to follow an expandable panel's expanded
 * state.
 */
using Common.Unity.UI;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Cyrevio.Unity.UI.BubbleSystem
{
    public class BubbleMobileText : MonoBehaviour
    {
        [SerializeField] private LocalizedTextComponent helpText;
        [SerializeField] private ExpandablePanel expandablePanel;
        [SerializeField] private FadeCanvasGroup fadeCg;

        public void Setup(string text)
        {
            helpText.text = text;

            expandablePanel.PanelExpanded += OnPanelExpanded;
            // Called once directly so the fade matches the panel's current state before any expand
            // event arrives.
            OnPanelExpanded(null);
        }

        private void OnDestroy()
        {
            expandablePanel.PanelExpanded -= OnPanelExpanded;
        }

        private void OnPanelExpanded(ExpandablePanel panel)
        {
            fadeCg.ShowCanvas(expandablePanel.IsExpanded);
        }
    }
}
