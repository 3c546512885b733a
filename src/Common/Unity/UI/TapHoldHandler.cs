/*
 * Raises OnHolding(true) when a pointer presses this UI element and OnHolding(false) when it is
 * released or leaves the element. Only pointer id 0 or the left mouse button counts. The isHolding
 * flag makes the release event fire once per press even when both an up and an exit event arrive.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Common.Unity.UI
{
    public class TapHoldHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        private bool isHolding;
        public event Action<bool> OnHolding;

        public void OnPointerDown(PointerEventData eventData)
        {
            // Pointer id 0 is the first touch, so a first-finger touch or a left click starts a
            // hold; other buttons and further fingers are ignored.
            if (eventData.pointerId == 0 || eventData.button == PointerEventData.InputButton.Left)
            {
                this.isHolding = true;

                if (OnHolding != null)
                {
                    OnHolding(this.isHolding);
                }
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            SendExitEvent(eventData);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            this.SendExitEvent(eventData);
        }

        private void SendExitEvent(PointerEventData eventData)
        {
            // Whichever of up or exit comes second finds isHolding already false and sends
            // nothing.
            if (this.isHolding)
            {
                if (eventData.pointerId == 0 || eventData.button == PointerEventData.InputButton.Left)
                {
                    this.isHolding = false;

                    if (OnHolding != null)
                    {
                        OnHolding(this.isHolding);
                    }
                }
            }
        }
    }
}
