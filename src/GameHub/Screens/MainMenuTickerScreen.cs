/*
 * Main-menu overlay that shows a header, sub-header, text and an optional image, with a confirm
 * button visible only while a confirm action is set. Both SetupOverlay overloads copy the setup
 * into fields and redraw at once if the screen is active; otherwise Show draws them after finding
 * the references. The confirm action runs at most once per setup, and the confirm and cancel
 * overrides both return false.
 */
using Common.Screens.Overlay;
using UnityEngine;
using UnityEngine.UI;
using System;
using Common.Screens;

namespace GameHub.Screens
{
    public class MainMenuTickerScreen : BaseOverlayScreen, IOverlayScreen
    {
        private BaseOverlayReferences refs;

        private string headlineText;
        private string notificationText;
        private string subHeadlineText;
        private Sprite contextImage;
        private Action confirmAction;

        public MainMenuTickerScreen() { }

        /// <summary>
        /// Takes the simple setup type and copies the same five values as the OverlaySetup overload
        /// below.
        /// </summary>
        public void SetupOverlay(OverlaySetupSimple setup)
        {
            notificationText = setup.Text;
            subHeadlineText = setup.SubHeader;
            headlineText = setup.Header;
            contextImage = setup.Sprite;
            confirmAction = setup.ConfirmAction;

            if (IsScreenActive)
            {
                UpdateScreen();
            }
        }

        public override void SetupOverlay(OverlaySetup setup)
        {
            notificationText = setup.Text;
            headlineText = setup.Header;
            subHeadlineText = setup.SubHeader;
            contextImage = setup.Sprite;
            confirmAction = setup.ConfirmAction;

            if (IsScreenActive)
            {
                UpdateScreen();
            }
        }

        public override bool InvokeConfirmButtonAction()
        {
            return false;
        }

        public override bool InvokeCancelButtonAction()
        {
            return false;
        }

        public override void Show(Action onDone = null)
        {
            base.Show (onDone);

            // The true argument includes inactive children in the search; the lookup runs after
            // base.Show.
            refs = screenInstance.GetComponentInChildren<BaseOverlayReferences>(true);

            UpdateScreen ();

            // Added on each Show and removed in Hide, so one subscription exists per visible
            // period.
            refs.confirmButton.onClick.AddListener (OnButtonClick);
        }

        private void UpdateScreen()
        {
            SetText(refs.header, headlineText);
            SetText(refs.subHeader, subHeadlineText);
            SetText(refs.notification, notificationText);

            if(refs.notificationWrapText != null)
                refs.notificationWrapText.Wrap();

            SetImage(refs.image, contextImage);

            // With no confirm action the button is hidden; after a click clears the action, the
            // next redraw hides it.
            refs.confirmButton.gameObject.SetActive(confirmAction != null);

            if (refs.imagePanel != null)
                refs.imagePanel.SetActive(contextImage != null);

            EnableScrollRectIfNeeded(refs.scrollrect);
        }

        public override void Hide(Action onDone = null)
        {
            refs.confirmButton.onClick.RemoveListener (OnButtonClick);

            base.Hide (onDone);
        }

        /// <summary>
        /// Clears the action after running it, so another click before a new setup does nothing.
        /// </summary>
        void OnButtonClick()
        {
            if (confirmAction != null)
            {
                confirmAction ();
                confirmAction = null;
            }
        }

    }

}
