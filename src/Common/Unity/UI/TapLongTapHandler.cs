/*
 * Tells a short tap from a long press on a UI element. A press by pointer 0 or the left button
 * starts a timer of waitForContextMenu seconds. If the timer runs out first, OnLongTap fires and
 * the waiting flag is cleared, so the later release sends nothing. Releasing earlier fires
 * OnShortTap and stops the timer.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Common.Unity.UI
{
    public class TapLongTapHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        private float waitForContextMenu = 0.3f;

        private bool isWaitingForLongTap;

        public event Action OnLongTap;
        public event Action OnShortTap;

        public void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.pointerId == 0 || eventData.button == PointerEventData.InputButton.Left)
            {
                this.isWaitingForLongTap = true;
                StartCoroutine(WaitForContextMenu());
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.pointerId == 0 || eventData.button == PointerEventData.InputButton.Left)
            {
                if (this.isWaitingForLongTap && OnShortTap != null)
                {
                    OnShortTap();
                }

                this.isWaitingForLongTap = false;
                // Stopping the pending timer keeps a quick tap from also producing a long tap;
                // this stops every coroutine running on this component.
                StopAllCoroutines();
            }
        }

        private IEnumerator WaitForContextMenu()
        {
            yield return new WaitForSeconds(this.waitForContextMenu);

            this.isWaitingForLongTap = false;

            if (OnLongTap != null)
            {
                OnLongTap();
            }
        }
    }
}
