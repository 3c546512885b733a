/*
 * Shared behaviour for social log panels: showing the panel, scrolling to the newest content and
 * the new-message indicators. The indicators depend on the log screen's state: with the log
 * closed, both inner and outer show. With this panel open, neither shows. With another panel open,
 * only the inner one shows.
 */
using Common.Unity.UI.SocialLog;
using Common.Unity.Utilities;
using System;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.Screens.SocialLog
{
    public abstract class BaseLogPanel : MonoBehaviour
    {
        [SerializeField] protected Image[] outerAlertIndicators;
        [SerializeField] protected Image[] innerAlertIndicators;
        [SerializeField] protected GameObject panel;
        [SerializeField] protected Common.Unity.UI.ScrollRectHelper scrollRectHelper;
        [SerializeField] protected GameObject entriesContainer;
        /// <summary>
        /// Compared with the log screen's CurrentSocialLogState to decide whether this panel is the
        /// one on screen.
        /// </summary>
        public abstract SocialLogState ScreenState { get; }
        protected IAnimateIncomingMessages logScreen;
        protected bool isSetup = false;

        public event Action<bool> OnMessageButtonClickedEvent;

        public abstract void Clear();

        /// <summary>
        /// Does nothing while the object is inactive, and then onDone is never called.
        /// </summary>
        protected void GotoScrollRectBottom(Action onDone = null)
        {
            if (gameObject.activeSelf)
                scrollRectHelper.AnimateToNormalizedPosition(new Vector2(0f, 0f), onDone);
        }

        /// <summary>
        /// Runs only once. Later calls are ignored even if they pass a different screen.
        /// EnableMessageIndicator uses logScreen, so subclasses that call it need Setup to have
        /// received a screen.
        /// </summary>
        public virtual void Setup(IAnimateIncomingMessages socialLogScreen = null)
        {
            if (!isSetup)
            {
                isSetup = true;

                if (socialLogScreen != null)
                {
                    logScreen = socialLogScreen;
                    logScreen.OnPanelVisible += HandleOnPanelVisible;
                }

                DeactivateNewMessageIndicator();
            }
        }

        private void HandleOnPanelVisible(bool visible)
        {
            // Indicators clear only when the log becomes visible on this panel's own state.
            if (visible && logScreen.CurrentSocialLogState == ScreenState)
            {
                DeactivateNewMessageIndicator();
            }
        }

        public void DeactivateNewMessageIndicator()
        {
            SetOuterIndicator(false);
            SetInnerIndicator(false);
        }

        private void SetOuterIndicator(bool show)
        {
            foreach (var i in outerAlertIndicators)
            {
                i.enabled = show;
            }
        }

        private void SetInnerIndicator(bool show)
        {
            foreach (var i in innerAlertIndicators)
            {
                i.enabled = show;
            }
        }

        /// <summary>
        /// Asks the log screen to animate its social button, then sets the indicators from the
        /// current state. For example, with the chat panel open, a new game-log message lights only
        /// the inner indicator.
        /// </summary>
        protected void EnableMessageIndicator()
        {
            logScreen.AnimateSocialButton();
            if (logScreen.CurrentSocialLogState == SocialLogState.CLOSED)
            {
                SetOuterIndicator(true);
                SetInnerIndicator(true);
            }
            else if (logScreen.CurrentSocialLogState == ScreenState)
            {
                DeactivateNewMessageIndicator();
            }
            else // other socialLog screen open
            {
                SetOuterIndicator(false);
                SetInnerIndicator(true);
            }
        }

        /// <summary>
        /// Enabling scrolls to the bottom and clears indicators; disabling leaves the indicators as
        /// they are.
        /// </summary>
        public virtual void SetPanelEnabled(bool enabled)
        {
            panel.SetActive(enabled);

            if (enabled)
            {
                GotoScrollRectBottom(null);
                DeactivateNewMessageIndicator();
            }
        }

        protected virtual void OnMessageButtonClicked(bool selected)
        {
            if (OnMessageButtonClickedEvent != null)
                OnMessageButtonClickedEvent(selected);
        }
    }
}
