/*
 * Turns left clicks on a card into two gestures. A single click is acted on only after
 * maxDoubleClickTime passes with no second click, and it then reparents the card into
 * showContainer with a centered pivot. A second click inside that window cancels the wait and
 * plays the card if the panel controller allows it; otherwise the card is returned. While
 * centered, Update sends the card back when the mouse is released outside it.
 */
using System.Collections;
using Common.Unity;
using Common.Unity.UI;
using Common.Unity.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Cyrevio.Unity.UI.Cards
{
    public class TapCard : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private MoveTo moveTo;
        [SerializeField] private RectTransform originalContainer;
        [SerializeField] private RectTransform showContainer;
        /// <summary>
        /// Length of the wait in seconds. At 0.2, two clicks 0.15 s apart play the card. Clicks
        /// 0.25 s apart center it first, and the second click then starts a new wait.
        /// </summary>
        [SerializeField] private float maxDoubleClickTime = .2f;
        [SerializeField] private CardBase card;

        private RectTransform rectTx;
        private bool isWaitingFor2ndClick;
        
        private bool isCentered;
        private Vector2 originalPivot;

        private void Awake()
        {

            rectTx = GetComponent<RectTransform>();
            // Saved once so BackToNormalPos can restore the pivot after Center forces it to 0.5,
            // 0.5.
            originalPivot = rectTx.pivot;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (DragCard.IsDragging || eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            // Clicks where the pointer moved 20 units or more between press and release are
            // ignored, so a short drag is not taken as a tap.
            if ((eventData.pressPosition-eventData.position).magnitude<20 && eventData.clickCount>0)
            {
                if (isWaitingFor2ndClick)
                {
                    // Stopping the coroutine keeps the pending single click from centering a card
                    // that was just played or returned.
                    StopAllCoroutines();
                    isWaitingFor2ndClick = false;
                    if (card.PanelController.IsCardPlayable(card.GameCard))
                    {
                        card.PanelController.PlayCard(card.GameCard);
                    }
                    else
                    {
                        BackToNormalPos();
                    }

                }
                else
                {
                    StartCoroutine(WaitFor2ndClick());
                }
            }
        }

        private void Update()
        {
            if (DragCard.IsDragging||!isCentered)
            {
                return;
            }
            // The card's rect is tested in screen space, so releasing the button over the card
            // itself keeps it centered.
            if (Input.GetMouseButtonUp(0)&&!RectTransformUtility.RectangleContainsScreenPoint(rectTx, Input.mousePosition))
            {
                BackToNormalPos();
            }
        }

        private void BackToNormalPos()
        {
            isCentered = false;
            rectTx.SetParent(originalContainer);
            Utilities.SetPivot(rectTx, originalPivot);
            moveTo.Move(Vector2.zero);
        }

        private void Center()
        {
            isCentered = true;
            rectTx.SetParent(showContainer);
            Utilities.SetPivot(rectTx, new Vector2(.5f, .5f));
            moveTo.Move(Vector2.zero);

        }

        private IEnumerator WaitFor2ndClick()
        {
            isWaitingFor2ndClick = true;
            yield return new WaitForSeconds(maxDoubleClickTime);
            isWaitingFor2ndClick = false;
            Center();
        }

        private Vector2 GetUiPos(PointerEventData eventData)
        {
            Vector2 pos;
            var canvas = GetComponentInParent<Canvas>();

            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, eventData.position, canvas.worldCamera, out pos);
            return pos;
        }

    }
}
