/*
 * Asks the player to confirm a purchase and reports the answer through a bool callback.
 * ShowAsOverlay stores the callback before showing. Show finds the references in the screen
 * instance and subscribes the handlers, and Hide unsubscribes each one, so showing again does not
 * stack handlers. Accept can be pressed only after the terms toggle is switched on.
 */
using System;
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Common.Shop
{
    public class ShopPurchaseOverlayScreen : UnityGameBase.Core.XUI.BaseScreen
    {
        private ShopPurchaseOverlayReferences refs;
        private Action<bool> callBack;

        public void ShowAsOverlay(Action<bool> onDone)
        {
            this.callBack = onDone;
            this.Show();
        }

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);

            this.refs = this.screenInstance.GetComponentInChildren<ShopPurchaseOverlayReferences>();
            this.refs.acceptToggle.onValueChanged.AddListener(this.OnToggleChanged);
            // Each show starts with the toggle off and accept disabled, so consent must be given
            // anew every time.
            this.refs.acceptToggle.SetToggleIsOn(false, true);
            this.refs.acceptButton.interactable = false;
            this.refs.acceptButton.onClick.AddListener(this.OnAcceptClicked);
            this.refs.cancelButton.onClick.AddListener(this.OnCancelClicked);
            this.refs.specialTermsButton.onClick.AddListener(this.OnSpecialTermsClicked);
            this.refs.cancellationButton.onClick.AddListener(this.OnCancellationClicked);
        }

        private void OnAcceptClicked()
        {
            // The callback gets true for accept and false for cancel, and it runs before the
            // overlay hides.
            if (this.callBack != null)
            {
                this.callBack(true);
            }

            this.Hide();
        }

        private void OnCancelClicked()
        {
            if (this.callBack != null)
            {
                this.callBack(false);
            }

            this.Hide();
        }

        private void OnSpecialTermsClicked()
        {
            // Opens the link text obtained from a localized string key.
            Application.OpenURL(new LString("shop_purchase_link_special_terms"));
        }

        private void OnCancellationClicked()
        {
            Application.OpenURL(new LString("shop_purchase_link_cancellation"));
        }

        private void OnToggleChanged(bool enable)
        {
            this.refs.acceptButton.interactable = enable;
        }

        public override void Hide(Action onDone = null)
        {
            this.refs.acceptToggle.onValueChanged.RemoveListener(this.OnToggleChanged);
            this.refs.acceptButton.onClick.RemoveListener(this.OnAcceptClicked);
            this.refs.cancelButton.onClick.RemoveListener(this.OnCancelClicked);
            this.refs.specialTermsButton.onClick.RemoveListener(this.OnSpecialTermsClicked);
            this.refs.cancellationButton.onClick.RemoveListener(this.OnCancellationClicked);

            base.Hide(onDone);
        }
    }
}
