/*
 * Base for overlay panels whose content can be collapsed with a hide button while the panel stays
 * active. Show and Hide switch the panel and the global overlay. ShowContent and HideContent set
 * isContentShown and then sync the overlay, the hide-button sprite and two object lists. A card
 * tooltip collapses expanded content, and hiding the tooltip reopens it only if the tooltip
 * collapsed it; lastContentShownThroughButtonClick records which.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Globalization;
using Rivals.GameLogic.Model;
using Image = UnityGameBase.Core.XUI.Image;

namespace Rivals.Unity
{
    public class RivalsOverlayComponent : MonoBehaviour
    {
        [Header("Setup:")]
        [SerializeField]
        protected Sprite hideButtonActiveSprite;
        [SerializeField]
        protected Sprite hideButtonInactiveSprite;
        [SerializeField]
        protected Image hideButtonImage;
        [SerializeField]
        protected Animator hideButtonAnimator;
        /// <summary>
        /// True while the content is expanded. It picks the hide-button sprite and decides which of
        /// the two object lists is active.
        /// </summary>
        protected bool isContentShown;

        [Header("Components:")]
        [SerializeField]
        protected List<GameObject> onShowContentShowObjects = new List<GameObject>();
        [SerializeField]
        protected List<GameObject> onShowContentHideObjects = new List<GameObject>();
        /// <summary>
        /// False only after a tooltip has collapsed the content, which lets OnToolTipHide reopen
        /// it. True blocks that automatic reopening.
        /// </summary>
        protected bool lastContentShownThroughButtonClick = true;

        // Use this for initialization
        protected virtual void Start()
        {
            // Both tooltip sources feed the same handlers, so a tooltip from either one collapses
            // the content.
            RivalsHandleCardToolTip.Instance.OnToolTipShow += OnToolTipShow;
            RivalsHandleCardToolTip.Instance.OnToolTipHide += OnToolTipHide;
            RivalsCardFanComponent.Instance.displayAndZoom.OnToolTipShow += OnToolTipShow;
            RivalsCardFanComponent.Instance.displayAndZoom.OnToolTipHide += OnToolTipHide;
        }

        /// <summary>
        /// Unsubscribing here stops the tooltip sources from calling this component after it is
        /// destroyed.
        /// </summary>
        protected virtual void OnDestroy()
        {
            RivalsHandleCardToolTip.Instance.OnToolTipShow -= OnToolTipShow;
            RivalsHandleCardToolTip.Instance.OnToolTipHide -= OnToolTipHide;
            RivalsCardFanComponent.Instance.displayAndZoom.OnToolTipShow -= OnToolTipShow;
            RivalsCardFanComponent.Instance.displayAndZoom.OnToolTipHide -= OnToolTipHide;
        }

        public virtual void Show()
        {
            RivalsOverlayController.Instance.SetOverlayActive(true);
            this.gameObject.SetActive(true);
            // Showing resets the flag, so a tooltip hide won't toggle content until a tooltip show
            // has collapsed it again.
            lastContentShownThroughButtonClick = true;
            this.ShowContent();
        }

        public virtual void Hide()
        {
            RivalsOverlayController.Instance.SetOverlayActive(false);
            this.gameObject.SetActive(false);

            // Leaves isContentShown false and the overlay hidden while the panel is inactive.
            this.HideContent();
        }

        protected virtual void ToggleContent()
        {
            if (isContentShown)
            {
                this.HideContent();
            }
            else
            {
                this.ShowContent();
            }
        }

        protected void ShowContent()
        {
            this.isContentShown = true;

            this._HelperContentDisplay();
        }

        protected void HideContent()
        {
            this.isContentShown = false;

            this._HelperContentDisplay();
        }

        private void _HelperContentDisplay()
        {
            // True hides the overlay, which happens when the content is collapsed.
            RivalsOverlayController.Instance.HideOverlay(!this.isContentShown);
            if(isContentShown)
            {
                hideButtonImage.sprite = hideButtonActiveSprite;
            }
            else
            {
                hideButtonImage.sprite = hideButtonInactiveSprite;
            }

            foreach (var obj in onShowContentShowObjects)
            {
                obj.SetActive(isContentShown);
            }
            foreach (var obj in onShowContentHideObjects)
            {
                obj.SetActive(!isContentShown);
            }
        }

        protected void OnToolTipShow()
        {
            // Only expanded content on an active panel is collapsed.
            if(!this.gameObject.activeSelf  || !this.isContentShown)
            {
                return;
            }

            // Plays a short press on the hide button so the automatic collapse looks like a click.
            // The coroutine returns the button to Normal after 0.2 seconds.
            hideButtonAnimator.Play("Pressed");
            this.StartCoroutine(RestoreButtonColorAfterWait());
            this.ToggleContent();
            // Set after the toggle to mark the collapse as tooltip-driven, which enables the
            // reopening in OnToolTipHide.
            lastContentShownThroughButtonClick = false;
        }

        protected void OnToolTipHide()
        {
            // Example: if the user closed the content with the hide button (flag true), a tooltip
            // showing and hiding changes nothing. If a tooltip collapsed it (flag false), hiding
            // the tooltip reopens it.
            if(!this.gameObject.activeSelf || this.isContentShown || lastContentShownThroughButtonClick)
            {
                return;
            }

            hideButtonAnimator.Play("Pressed");
            this.StartCoroutine(RestoreButtonColorAfterWait());
            this.ToggleContent();
            // Stays false after reopening, so a later tooltip show and hide cycle collapses and
            // restores the content again.
            lastContentShownThroughButtonClick = false;
        }

        private IEnumerator RestoreButtonColorAfterWait()
        {
            yield return new WaitForSeconds(0.2f);
            hideButtonAnimator.Play("Normal");
        }

    }
}
