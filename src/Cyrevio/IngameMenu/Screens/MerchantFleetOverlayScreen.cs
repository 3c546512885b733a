/*
 * Runs the merchant fleet overlay, where the player picks one resource and confirms. Show finds
 * the references component under the screen instance, hooks each of the eight toggles to its
 * handler and disables confirm; Hide unhooks them before the base hides the screen. A toggle
 * switched on builds a bundle holding one card of its resource, enables confirm and passes the
 * bundle to onSelectedResource, while the confirm button calls onConfirm. Hide relies on the
 * references that Show looked up, so Show has to run first.
 */
using Common.GameLogic.Model;
using Cyrevio.Unity;
using Common.Net;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.XUI;
using Cyrevio.GameLogic.Model;
using Button = UnityGameBase.Core.XUI.Button;

namespace Cyrevio.IngameMenu.Screens
{
    public class MerchantFleetOverlayScreen : BaseScreen
    {
        /// <summary>
        /// Looked up in Show; null until then.
        /// </summary>
        private MerchantFleetOverlayReferences refs;

        /// <summary>
        /// Gets a one-card bundle each time a resource toggle turns on; while unset, picks are not
        /// reported and confirm stays disabled.
        /// </summary>
        public Action<CardBundleModel> onSelectedResource; 
        public Action onConfirm; 

        public override void Show(Action onDone)
        {
            base.Show(onDone);

            refs = screenInstance.GetComponentInChildren<MerchantFleetOverlayReferences>();

            SetupCardSelectionAction();
            refs.confirmButton.onClick.AddListener(OnConfirmClicked);

            // Confirm stays off until a resource is picked while onSelectedResource is set.
            refs.confirmButton.interactable = false; 
        }


        public override void Hide(Action onDone)
        {
            // Removes the same method-group listeners that Show added, so a later Show does not
            // stack a second set.
            DisconnectCardSelectionAction();
            refs.confirmButton.onClick.RemoveListener(OnConfirmClicked);

            base.Hide(onDone);
        }

        private void OnConfirmClicked()
        {
            onConfirm?.Invoke();
        }

        // Card Selection 

        public void SetupCardSelectionAction()
        {
            // Toggle order is fixed: indexes 0 to 4 are the base resources and 5 to 7 the extra
            // ones, so the resourceButtons array needs at least eight entries in this order.
            refs.resourceButtons[0].onValueChanged.AddListener(LumberSelected);
            refs.resourceButtons[1].onValueChanged.AddListener(BrickSelected);
            refs.resourceButtons[2].onValueChanged.AddListener(WoolSelected);
            refs.resourceButtons[3].onValueChanged.AddListener(GrainSelected);
            refs.resourceButtons[4].onValueChanged.AddListener(OreSelected);

            refs.resourceButtons[5].onValueChanged.AddListener(ClothSelected);
            refs.resourceButtons[6].onValueChanged.AddListener(CoinSelected);
            refs.resourceButtons[7].onValueChanged.AddListener(PaperSelected);
        }

        public void DisconnectCardSelectionAction()
        {
            
            refs.resourceButtons[0].onValueChanged.RemoveListener(LumberSelected);
            refs.resourceButtons[1].onValueChanged.RemoveListener(BrickSelected);
            refs.resourceButtons[2].onValueChanged.RemoveListener(WoolSelected);
            refs.resourceButtons[3].onValueChanged.RemoveListener(GrainSelected);
            refs.resourceButtons[4].onValueChanged.RemoveListener(OreSelected);

            refs.resourceButtons[5].onValueChanged.RemoveListener(ClothSelected);
            refs.resourceButtons[6].onValueChanged.RemoveListener(CoinSelected);
            refs.resourceButtons[7].onValueChanged.RemoveListener(PaperSelected);
        }


        /// <summary>
        /// Only a toggle switching on has an effect; switching off sends nothing and leaves confirm
        /// as it is. Example: turning on the toggle at index 2 sends a bundle with one wool.
        /// </summary>
        private void BaseResourceSelected(bool toggled, BaseResourceType resourceType)
        {
            if (toggled)
            {
                CardBundleModel cardBundle = CardBundleModel.CreateEmpty();

                cardBundle.SetAmount(resourceType, 1);

                if (onSelectedResource != null)
                {
                    refs.confirmButton.interactable = true;
                    onSelectedResource(cardBundle);
                }
            }

        }

        private void LumberSelected(bool toggled)
        {
            BaseResourceSelected(toggled, BaseResourceType.Lumber);
        }

        private void BrickSelected(bool toggled)
        {
            BaseResourceSelected(toggled, BaseResourceType.Brick);
        }

        private void WoolSelected(bool toggled)
        {
            BaseResourceSelected(toggled, BaseResourceType.Wool);
        }

        private void GrainSelected(bool toggled)
        {
            BaseResourceSelected(toggled, BaseResourceType.Grain);
        }

        private void OreSelected(bool toggled)
        {
            BaseResourceSelected(toggled, BaseResourceType.Ore);
        }

        /// <summary>
        /// Same flow as BaseResourceSelected, for the extra resource enum through the AddAmount
        /// overload.
        /// </summary>
        private void CakResourceSelected(bool toggled, CakResourceType resourceType)
        {
            if (toggled)
            {
                CardBundleModel cardBundle = CardBundleModel.CreateEmpty();

                cardBundle.AddAmount(resourceType, 1);

                if (onSelectedResource != null)
                {
                    refs.confirmButton.interactable = true;
                    onSelectedResource(cardBundle);
                }
            }

        }


        private void ClothSelected(bool toggled)
        {
            CakResourceSelected(toggled, CakResourceType.Cloth);
        }

        private void CoinSelected(bool toggled)
        {
            CakResourceSelected(toggled, CakResourceType.Coin);
        }

        private void PaperSelected(bool toggled)
        {
            CakResourceSelected(toggled, CakResourceType.Paper);
        }
    }
}
