/*
 * Declares the widget references shared by match-setup screens: expansion and scenario dropdowns
 * with their filter entries and containers, the start button, and a scroll view for mobile.
 */
using Common.Net;
using GameHub.Misc;
using Common.GameLogic;
using Common.GameLogic.Model;
using Common.Screens.Overlay;
using Common.Tutorials;
using Common.Unity.UI;
using UnityGameBase.Core.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.XUI;
using Button = UnityGameBase.Core.XUI.Button;

namespace GameHub.Screens
{
    public class BaseMatchReferences : BaseMainMenuReferences, IWidget
    {
        public ExpandablePanel expansionDropdownPanel;
        public GameObject expansionFilterEntry;
        public LocalizedTextComponent expansionFilterText;
        public Transform expansionsContainer;
        public ExpandablePanel scenarioDropdownPanel;
        public GameObject scenarioFilterEntry;
        public LocalizedTextComponent scenarioFilterText;
        public Transform scenariosContainer;
        /// <summary>
        /// The customizable match screen sets this button's interactable state and checks whether
        /// it is active before it shows the mobile tooltip.
        /// </summary>
        public Button startButton;
        [Tooltip("On mobile, we have to scroll to specific points of the UI.")]
        public ScrollRect mobileScrollRect;
    }
}
