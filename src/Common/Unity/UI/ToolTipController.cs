/*
 * Shows one tooltip at a time for ToolTipComponents through the "ToolTipWithHeadlineAndArrow"
 * screen. ShowToolTip stores the requesting component and its text only when the game options
 * allow tooltips; CheckShowToolTip then either starts a delayed coroutine that opens and fills the
 * screen or, when the text is empty, hides it. HideToolTip clears the request only if the caller
 * is the current component, so a late hide from another component cannot close a newer tooltip.
 * Hiding finishes in a callback that clears the screen reference and re-runs the check, so a
 * request made in the meantime is shown then. Scene changes hide the current tooltip, and the
 * screen's back button is forwarded as OnCloseToolTip.
 */
using System;
using System.Collections;
using Common.Unity.UI.ToolTips;
using Common.Screens;

using UnityEngine;
using UnityGameBase;
using UnityGameBase.Core;
using UnityGameBase.Core.XUI;
using ScreenManager = UnityGameBase.Core.XUI.ScreenManager;

namespace Common.Unity.UI
{
    public class ToolTipController : GameComponent<GameRoot>
    {
        /// <summary>
        /// Arrow color used whenever no headline is shown.
        /// </summary>
        public static Color defaultArrowColor = Color.white;

        //The delay time after which the Tooltip appears
        //An appearance delay is necessary to prevent that for instance opening a page gets barred by the Tooltip
        [SerializeField]
        private float tooltipDelay = 0.8f;//in seconds

        /// <summary>
        /// Assigned in Start; null before that.
        /// </summary>
        public static ToolTipController Instance { get; private set; }

        private ToolTipComponent currentComp;
        private string currentTooltipHeadline = string.Empty;
        private string currentTooltip = string.Empty;
        private Color currentTooltipColor = defaultArrowColor;
        private ToolTipScreen ttScreen;
        /// <summary>
        /// True while the delay coroutine is pending, so HideScreen knows to stop it.
        /// </summary>
        private bool waitForDelay;
        private bool useTooltipHeadline;

        public event Action OnCloseToolTip;

        #region MonoBehaviour methods

        void Start()
        {
            Instance = this;
            Game.sceneTransition.SceneHasChanged += OnSceneChange;
        }

        private void OnDestroy()
        {
            Game.sceneTransition.SceneHasChanged -= OnSceneChange;
        }

        private void OnSceneChange(NextScene scene)
        {
            this.HideToolTip(this.currentComp);
        }

        #endregion

        #region public methods

        /// <summary>
        /// Shows the tool tip.
        /// </summary>
        /// <param name="tooltip">The tooltip text.</param>
        /// <param name="comp">The component.</param>
        public void ShowToolTip(string tooltip, ToolTipComponent comp)
        {
            // Passes false for the headline flag, so the black color and empty headline given here
            // are replaced by the defaults in WaitForToolTip.
            this.ShowToolTip(tooltip, string.Empty, Color.black, comp, false);
        }

        /// <summary>
        /// Shows the tool tip.
        /// </summary>
        /// <param name="tooltip">The tooltip text.</param>
        /// <param name="tooltipHeadline">The tooltip headline text.</param>
        /// <param name="tooltipColor">The tooltip headline's and arrow's color.</param>
        /// <param name="comp">The component.</param>
        /// <param name="_useTooltipHeadline">if set to <c>true</c> [use arrow and tooltip headline].</param>
        public void ShowToolTip(string tooltip, string tooltipHeadline, Color tooltipColor, ToolTipComponent comp, bool _useTooltipHeadline = true)
        {
            var gameOptions = Game.gameOptions as CyrevioUniverseGameOptions;
            if (gameOptions.ShowTooltips)
            {
                this.currentComp = comp;
                this.currentTooltip = tooltip;
                this.currentTooltipHeadline = tooltipHeadline;
                this.currentTooltipColor = tooltipColor;
                this.useTooltipHeadline = _useTooltipHeadline;

                this.CheckShowToolTip();
            }
        }

        /// <summary>
        /// Hides the tool tip.
        /// </summary>
        /// <param name="comp">The component.</param>
        public void HideToolTip(ToolTipComponent comp)
        {
            // Only the component that owns the current tooltip can clear it.
            if (currentComp == comp)
            {
                this.currentComp = null;
                this.currentTooltip = null;

                this.CheckShowToolTip();
            }
        }
        #endregion

        #region private methods

        private void CheckShowToolTip()
        {
            // While the screen is still open or closing, a new request does nothing here; the Hide
            // callback in HideScreen re-runs this check and opens the screen for it.
            if (ttScreen == null && !string.IsNullOrEmpty(this.currentTooltip))
            {
                this.waitForDelay = true;
                StartCoroutine(WaitForToolTip());
            }
            else if (string.IsNullOrEmpty(this.currentTooltip))
            {
                this.HideScreen();
            }
        }

        private void HideScreen()
        {
            if (this.waitForDelay)
            {
                // Stops a pending delayed show so a tooltip whose request was already cleared
                // never appears; this stops every coroutine on this component.
                StopAllCoroutines();
                this.waitForDelay = false;
            }

            if (ttScreen != null)
            {
                this.ttScreen.OnBackClicked -= OnBackButton;

                // The reference stays set until the callback runs, so requests during the hide
                // wait for the callback's re-check.
                this.ttScreen.Hide(() => 
                {
                    this.ttScreen = null;
                    this.CheckShowToolTip();
                });
            }
        }

        private IEnumerator WaitForToolTip()
        {
            // On desktop the tooltip waits tooltipDelay seconds; elsewhere the wait is zero
            // seconds.
            yield return new WaitForSeconds(GameRoot.IsDesktop() ? this.tooltipDelay : 0);

            this.waitForDelay = false;
            if (ttScreen == null)
            {
                // The screen is fetched from ScreenManager each time it is opened, and the
                // back-click handler is attached after Show.
                ttScreen = ScreenManager.Instance.GetScreen<ToolTipScreen>("ToolTipWithHeadlineAndArrow");

                if (useTooltipHeadline)
                {

                    ttScreen.tooltipHeadline = this.currentTooltipHeadline;
                    ttScreen.tooltipColor = this.currentTooltipColor;
                }
                else
                {
                    ttScreen.tooltipHeadline = string.Empty;
                    ttScreen.tooltipColor = defaultArrowColor;
                }

                ttScreen.Show();
                ttScreen.OnBackClicked += OnBackButton;
            }

            // Setup runs whether the screen was just opened or already open, passing the current
            // mouse position and the latest text.
            if (useTooltipHeadline)
            {
                ttScreen.Setup(Input.mousePosition, currentTooltip, this.currentTooltipHeadline, currentTooltipColor);
            }
            else
            {
                ttScreen.Setup(Input.mousePosition, currentTooltip, string.Empty, defaultArrowColor);
            }
        }

        /// <summary>
        /// Forwards the screen's back click to OnCloseToolTip subscribers, which are the components
        /// that showed a tooltip.
        /// </summary>
        private void OnBackButton()
        {
            if (OnCloseToolTip != null)
            {
                OnCloseToolTip();
            }
        }

        #endregion
    }
}
