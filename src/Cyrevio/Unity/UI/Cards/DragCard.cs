/*
 * Lets the player press a card, drag it, and then either play it or send it back to its slot.
 * OnPointerDown takes the card out of its slot: it moves it under dragContainer, shifts the pivot,
 * turns off ScaleCardToParent, enlarges it, locks the camera and sets the static IsDragging flag.
 * OnDrag feeds canvas-local pointer positions to followPosition and switches pivot, scale and the
 * will-play flag depending on whether the pointer is inside the panel's docking bounds.
 * OnPointerUp undoes the drag state, then plays, shrinks, fades and destroys the card, or calls
 * ResetToSlot. OnDragEvent reports the start and end of a drag to listeners.
 */
using System;
using Cyrevio.Unity.UI.PlayerView;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.ViewControllers;
using Common.Tutorials;
using Common.Unity;
using Common.Unity.Audio;
using Common.Unity.UI;
using Common.Unity.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Cyrevio.Unity.UI.Cards
{
    public class DragCard : MonoBehaviour, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
    {

        /// <summary>
        /// Scale applied when the press starts and while the pointer stays inside the docking
        /// bounds.
        /// </summary>
        [SerializeField] private float scaleToShow = 2f;
        /// <summary>
        /// Scale applied while the pointer is outside the docking bounds over a card that can be
        /// played.
        /// </summary>
        [SerializeField] private float scaleToPlay = 0.9f;
        /// <summary>
        /// Scale the card shrinks to once it is played, while its canvas group fades out.
        /// </summary>
        [SerializeField] private float scaleOnPlayed = 0.2f;
        [SerializeField] private Transform dragContainer;
        [SerializeField] private MoveTo moveTo;
        [SerializeField] private FollowPosition followPosition;
        [SerializeField] private CardBase card;
        [SerializeField] private ScaleCardToParent scaleCardToParent;
        [SerializeField] private ScaleTo scaleTo;
        [SerializeField] private WobbleCard wobbleCard;
        [SerializeField] private FadeCanvasGroup fadeCg;

        /// <summary>
        /// Pivot from Awake, restored by ResetToSlot after the drag pivots have replaced it.
        /// </summary>
        private Vector2 originalPivot;
        private Vector2 lastPosition;
        private RectTransform rectTx;
        
        /// <summary>
        /// Marks the one card whose press was accepted, so a release or destroy on any other card
        /// leaves the shared IsDragging flag and camera lock alone.
        /// </summary>
        private bool isDraggingThisInstance;
        /// <summary>
        /// Raised with true when a press is accepted and with false after a release that was
        /// preceded by one.
        /// </summary>
        public static event Action<bool> OnDragEvent;
        /// <summary>
        /// Static, so one flag is shared by every DragCard.
        /// </summary>
        public static bool IsDragging { get; private set; }
        private Canvas ParentCanvas
        {
            get
            {
                // Looked up on first use; Unity's overloaded null check also makes it look again
                // if the cached canvas was destroyed.
                if (parentCanvas== null)
                {
                    parentCanvas = GetComponentInParent<Canvas>();
                }
                return parentCanvas;
            }
        }
        private Canvas parentCanvas;

        private void Awake()
        {

            rectTx = GetComponent<RectTransform>();
            // Read before any drag changes the pivot.
            originalPivot = rectTx.pivot;
        }

        private void OnDestroy()
        {
            // Without this, destroying a card mid-drag would leave IsDragging true and camera
            // input disabled.
            if (isDraggingThisInstance)
            {
                IsDragging = false;
                CameraController.Instance.EnableUserControlling = true;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            // While a tutorial runs, a press is only accepted if the Devcard_Play quest is
            // enabled. Outside a tutorial, every left-button press is accepted.
            if (MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTutorialRunning && !MonoBehaviourSingleton<IngameTutorialController>.Instance.IsQuestEnabled(TutorialQuestType.Devcard_Play))
            {
                return;
            }

            card.PanelController.OnSelectCard(card.GameCard);
            
            isDraggingThisInstance = true;
            IsDragging = true;
            CameraController.Instance.EnableUserControlling = false;
            // A y pivot of -0.1 lies a tenth of the card's height below its bottom edge, so the
            // card is anchored above the point it follows.
            Utilities.SetPivot(rectTx, new Vector2(.5f, -.1f));
            // Passing true keeps the card's world position, so it doesn't jump when it is moved
            // under the drag container.
            transform.SetParent(dragContainer, true);
            // Seeds lastPosition so the first OnDrag delta is measured from the press point.
            lastPosition = GetUiPos(eventData);

            followPosition.SetTarget(lastPosition);
            // Turned off so its per-frame rescaling doesn't override the drag scales set through
            // scaleTo.
            scaleCardToParent.enabled = false;
            scaleTo.Scale(scaleToShow);
            if (OnDragEvent != null)
            {
                OnDragEvent.Invoke(true);
            }
        }
        public void OnDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            if (MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTutorialRunning && !MonoBehaviourSingleton<IngameTutorialController>.Instance.IsQuestEnabled(TutorialQuestType.Devcard_Play))
            {
                return;
            }

            // uiPos is in canvas-local space, while the docking test below uses the raw screen
            // position.
            Vector2 uiPos = GetUiPos(eventData);
            followPosition.SetTarget(uiPos);
            if (card.PanelController.IsWithinDockingBounds(eventData.position))
            {
                Utilities.SetPivot(rectTx, new Vector2(.5f, -.1f));
                card.SetWillPlay(false);
                // The panel is re-sorted only when the pointer has actually moved since the last
                // drag event.
                if (uiPos!=lastPosition)
                {
                    card.PanelController.Sort(card);
                }
                scaleTo.Scale(scaleToShow);
            }
            else
            {
                // Outside the docking bounds the pivot moves to the card's center. Will-play and
                // scale change only when the card is playable.
                Utilities.SetPivot(rectTx, new Vector2(.5f, .5f));
                if (card.PanelController.IsCardPlayable(card.GameCard))
                {
                    card.SetWillPlay(true);
                    
                    scaleTo.Scale(scaleToPlay);
                }
            }
            // Example: lastPosition (100, 50) and uiPos (130, 50) give a delta of (30, 0), which
            // WobbleCard turns into a tilt.
            Vector2 delta = uiPos - lastPosition;
            lastPosition = uiPos;
            wobbleCard.SetCurrentDelta(delta);
        }
        public void OnEndDrag(PointerEventData eventData)
        {
            // A zero delta lets WobbleCard's target go back to an upright card.
            wobbleCard.SetCurrentDelta(Vector2.zero);
         }
        public void OnPointerUp(PointerEventData eventData)
        {
            // The isDraggingThisInstance check ignores releases whose press was rejected, such as
            // by the tutorial check.
            if (eventData.button != PointerEventData.InputButton.Left||!isDraggingThisInstance)
            {
                return;
            }

            isDraggingThisInstance = false;
            IsDragging = false;
            CameraController.Instance.EnableUserControlling = true;

            wobbleCard.SetCurrentDelta(Vector2.zero);

            // Uses the same docking and playability tests as OnDrag, applied to the release
            // position.
            if (!card.PanelController.IsWithinDockingBounds(eventData.position) && card.PanelController.IsCardPlayable(card.GameCard))
            {
                card.PanelController.PlayCard(card.GameCard);
                scaleTo.Scale(scaleOnPlayed);
                // The card's GameObject is destroyed only in the fade's completion callback, after
                // it has faded out.
                fadeCg.ShowCanvas(false, () => { Destroy(card.gameObject); });
            }
            else
            {
                ResetToSlot();
            }
            if (OnDragEvent != null)
            {
                OnDragEvent.Invoke(false);
            }

        }

        /// <summary>
        /// Undoes OnPointerDown: puts the card back under its slot, restores the pivot, stops
        /// following, moves it to Vector2.zero, re-enables parent scaling and clears will-play.
        /// </summary>
        private void ResetToSlot()
        {
            transform.SetParent(card.Slot.transform, true);
            Utilities.SetPivot(rectTx, originalPivot);
            followPosition.Stop();
            moveTo.Move(Vector2.zero);
            scaleCardToParent.enabled = true;
            card.SetWillPlay(false);
        }

        /// <summary>
        /// Converts the pointer's screen position into the parent canvas's local coordinates, using
        /// that canvas's world camera.
        /// </summary>
        private Vector2 GetUiPos(PointerEventData eventData)
        {
            Vector2 pos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(ParentCanvas.transform as RectTransform, eventData.position, ParentCanvas.worldCamera, out pos);
            return pos;
        }

    }
}
