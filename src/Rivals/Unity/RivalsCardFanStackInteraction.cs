/*
 * Animates a hand card from the card fan onto a stack, chiefly for swaps. A swap is prepared in
 * steps: the drop and draw stacks are set, and StoreSelectedCardForSwapAndUnselect saves the
 * selected fan index and deselects the card. SwapCardsAnimateDropSelectedCard then plays the drop
 * while holding the delayed controller event, and ResetStoredDataForSwap clears the stored index
 * and both stacks.
 */
using Rivals.GameLogic.Model;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.XUI;
using Rivals.Unity.Components;
using Common.GameLogic.Model;
using Common.GameLogic.Controllers;
using Common.GameLogic.Unity;
using Common.Net;
using Common.Unity;
using UnityEngine.Events;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core;
using Rivals.DragInput;
using Common.Unity.UI;
using Rivals.Unity;

namespace Rivals.Unity
{
    public class RivalsCardFanStackInteraction : MonoBehaviour
    {
        public const float cardToStackSizeMatching = 0.95f;
        public const float stackInteractionAnimationDuration = 0.7f;

        private GameObject dropStackObject;
        private GameObject drawStackObject;
        /// <summary>
        /// -1 means no card is stored, and SwapCardsAnimateDropSelectedCard then skips the
        /// animation.
        /// </summary>
        private int swapCardAtIndex = -1;

        public void SetDrawStackObject(GameObject stack)
        {
            this.drawStackObject = stack;
        }

        public GameObject GetDrawStackObject()
        {
            return this.drawStackObject;
        }

        public void SetDropStackObject(GameObject stack)
        {
            this.dropStackObject = stack;
        }

        public void AnimateDropCardToStack(int handCardIndex, UnityEngine.Transform stackTransform, Action<AbstractGoTween> onFinish = null)
        {
            GameObject cardObject = RivalsCardFanComponent.Instance.displayAndZoom.GetCardViewOjectAtIndex(handCardIndex);
            RivalsGameStackComponent.AnimateDropCardObjectToStack(cardObject, stackTransform, onFinish);
        }

        public void StoreSelectedCardForSwapAndUnselect()
        {
            // The index has to be read before UnselectCurrentCard runs on the next line.
            swapCardAtIndex = RivalsCardFanComponent.Instance.displayAndZoom.GetSelectedCardIndex();

            RivalsCardFanComponent.Instance.displayAndZoom.UnselectCurrentCard(true, true);
        }

        public void ResetStoredDataForSwap()
        {
            this.swapCardAtIndex = -1;
            this.dropStackObject = null;
            this.drawStackObject = null;
        }

        public void SwapCardsAnimateDropSelectedCard(DelayedControllerEvent delayedEvent, Action onFinish = null)
        {
            // With no stored card or no drop stack, onFinish still runs at once, so callers
            // continue without a Wait and Release pair.
            if (this.swapCardAtIndex < 0 || this.dropStackObject == null)
            {
                if (onFinish != null)
                {
                    onFinish();
                }
                return;
            }

            // Holds the event until the drop tween ends; the Release in the callback pairs with
            // this Wait.
            delayedEvent.Wait(this);

            int handCardIndex = this.swapCardAtIndex;
            UnityEngine.Transform stackTransform = this.dropStackObject.transform;
            // Updates the fan card transforms, passing the card that is about to leave, before the
            // drop tween starts.
            RivalsCardFanComponent.Instance.displayAndZoom.AnimateUpdateFanCardTransforms(
                RivalsCardFanComponent.Instance.displayAndZoom.GetCardViewOjectAtIndex(this.swapCardAtIndex));
            AnimateDropCardToStack(handCardIndex, stackTransform, (tween) => {
                delayedEvent.Release(this);
                if (onFinish != null)
                {
                    onFinish();
                }
            });
        }
    }
}
