/*
 * Drives dragging of hand cards: drag handlers registered here are followed from drag start to
 * drag stop. On each update, the pointer's height on screen decides whether the card has left or
 * re-entered the fan; while it is inside, the fan reorders around it. A playable card leaving the
 * fan is lifted and marked as the one that may be played. On release, subscribers decide whether
 * it is played: it then snaps to the last selected candidate, or dissolves and is removed from the
 * fan. Otherwise it returns to the fan. The fields draggedObject, draggedObjectReadyToBePlayed,
 * isDraggedCardInFan and lastSelectedCandidate carry this state between the event handlers.
 */
using UnityEngine;
using Common.Unity.Animation;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Rivals.DragInput;
using Rivals.GameLogic.Model;
using Rivals.Unity.Components;

namespace Rivals.Unity {
	public class RivalsCardFanDragAndPlay : MonoBehaviour {
		public delegate void DragEvent(RivalsGameCardComponent cardCompo);
		public event DragEvent OnDraggedCardPreparedToBePlayed;

		public delegate void OnDragPlayableEndEvent();
		public event OnDragPlayableEndEvent OnDragPlayableEnd;

		public delegate bool DragHandCardDelegate(DragAndDropHandler dragHandler);
		/// <summary>
		/// Returning true keeps the drag going: the stop is ignored and no state is reset. With
		/// several subscribers, only the last one's return value counts.
		/// </summary>
		public event DragHandCardDelegate OnDragHandCardStopEvent;
		
		public delegate void FanDragDelegate(DragAndDropHandler dragHandler);
		public event FanDragDelegate OnCardLeavesFanEvent;
		public event FanDragDelegate OnCardEntersFanEvent;

		public delegate bool CardCompoValidEvent(RivalsGameCardComponent cardCompo);
		public event CardCompoValidEvent OnTryToPlayHandCard;

		/// <summary>
		/// The card leaves the fan above 26% of screen height and re-enters only below 17%. Between
		/// the two, the state holds so it does not flicker. On a 1000 px screen: y 300 leaves, y
		/// 200 keeps the current state, y 150 enters.
		/// </summary>
		public const float dragCardExitsCardFanScreenHeightPercentage = 0.26f;
		public const float dragCardEnterCardFanScreenHeightPercentage = 0.17f;
		/// <summary>
		/// Target height for a card lifted to be played.
		/// </summary>
		private const float playableCardY = 0.02f;

		/// <summary>
		/// Only handlers in this set are followed; events from other handlers are ignored.
		/// </summary>
		private HashSet<DragAndDropHandler> dragInputCompos = new HashSet<DragAndDropHandler>();
		private DragAndDropHandler draggedObject;
		private bool draggedObjectReadyToBePlayed = false;
		/// <summary>
		/// Not cleared by ResetDraggedData, so it carries over to the next drag until a threshold
		/// is crossed.
		/// </summary>
		private bool isDraggedCardInFan = true;
		private RivalsCandidateComponent lastSelectedCandidate;
		
		private void Start() {
			RivalsDragInputManager.Instance.StartDraggingEvent -= CheckHandleDragStart;
			RivalsDragInputManager.Instance.StartDraggingEvent += CheckHandleDragStart;
			RivalsDragInputManager.Instance.StopDraggingEvent -= CheckHandleDragStop;
			RivalsDragInputManager.Instance.StopDraggingEvent += CheckHandleDragStop;
		}

		private void OnDestroy() {
			RivalsDragInputManager.Instance.StartDraggingEvent -= CheckHandleDragStart;
			RivalsDragInputManager.Instance.StopDraggingEvent -= CheckHandleDragStop;
		}
		
		/// <summary>
		/// Removing the handler before adding it stops a second update subscription on repeated
		/// drags.
		/// </summary>
		public void CheckHandleDragStart(DragAndDropHandler dragHandler) {
			if(!dragInputCompos.Contains(dragHandler)) {
				return;
			}
			dragHandler.OnDragUpdate -= OnDragUpdate;
			dragHandler.OnDragUpdate += OnDragUpdate;
		}

		public void CheckHandleDragStop(DragAndDropHandler dragHandler) {
			if(!dragInputCompos.Contains(dragHandler)) {
				return;
			}
			if(OnDragHandCardStopEvent != null) {
				bool doRestoreDrag = OnDragHandCardStopEvent(dragHandler);
				if(doRestoreDrag) {
					return;
				}
			}
			dragHandler.OnDragUpdate -= OnDragUpdate;
			bool returnToOriginPosition = true;

			// Only the card prepared to be played can be played, and OnTryToPlayHandCard must
			// return true.
			if(dragHandler == draggedObject) {
				RivalsGameCardComponent cardCompo = dragHandler.GetComponent<RivalsGameCardComponent>();
				if(OnTryToPlayHandCard != null && cardCompo != null && OnTryToPlayHandCard(cardCompo)) {
					returnToOriginPosition = false;
					RivalsCardFanComponent.Instance.UnlinkCardFromCardFan(cardCompo);

					CyrevioGameCardAnimator animator = dragHandler.GetComponent<CyrevioGameCardAnimator>();
					// With a candidate, the card snaps just above it and keeps its drag data.
					// Without one, the card dissolves and is removed from the fan, shifting the
					// higher indices. It then returns early, skipping the enter event, the
					// candidate highlight hide and OnDragPlayableEnd.
					if(animator != null && lastSelectedCandidate != null) {
						Vector3 candidatePosition = lastSelectedCandidate.transform.position;
						candidatePosition.y += 0.01f;
						animator.AnimateTo(candidatePosition, null, RivalsCardFanDisplayAndZoom.cardSortAnimationDuration, false, null);
						RivalsHandleAudio.Instance.OnHandCardSnapToBuildPosition();
					} else {
						AnimationManager.Instance.PlayCardDissolve(cardCompo.transform, false, null);
						int removedCardIndex = RivalsCardFanComponent.Instance.displayAndZoom.GetIndexForCardViewOject(cardCompo.gameObject);
						RivalsCardFanComponent.Instance.displayAndZoom.RemoveCardAtIndex(removedCardIndex);
						RivalsHandleAudio.Instance.OnActionCardPlayed();
						return;
					}
				}
			}

			// Raised for every stop that gets here, including a card that snapped to a candidate.
			if(OnCardEntersFanEvent != null) {
				OnCardEntersFanEvent(dragHandler);
			}

			// A card that was not played clears the drag state and the whole fan re-lays out,
			// which brings this card back as well.
			if(returnToOriginPosition) {
				ResetDraggedData();
				RivalsCardFanComponent.Instance.displayAndZoom.AnimateUpdateFanCardTransforms();
				RivalsHandleAudio.Instance.OnCardNotPlayedReturnToOrigin();
			}
			RivalsPrincipalitysComponent.Instance.HideCandidateHighlights();
			if(OnDragPlayableEnd != null) {
				OnDragPlayableEnd();
			}
		}

		public void AddDragCompo(DragAndDropHandler dragHandler) {
			dragInputCompos.Add(dragHandler);
		}

		public void RemoveDragCompo(DragAndDropHandler dragHandler) {
			dragInputCompos.Remove(dragHandler);
		}

		// check behaviour for all draggers
		private void OnDragUpdate(DragAndDropHandler dragHandler, Transform draggedTransform, PointerEventData eventData) {
			CheckDragPositionForCardFan(dragHandler, eventData.position);
			if(isDraggedCardInFan) {
				RivalsCardFanComponent.Instance.displayAndZoom.CheckDraggedCardForOrdering(draggedTransform);
			}
		}

		// for non in-fan dragged cards, here can be used for drawn cards for example
		public void AddForeignDraggedCard(GameObject draggedCardObj) {
			draggedObject = draggedCardObj.GetComponent<DragAndDropHandler>();
			AddDragCompo(draggedObject);
			isDraggedCardInFan = false;
			CheckHandleDragStart(draggedObject);
			RestoreDraggedObject(draggedObject);
		}

		// mix between in/out
		private void CheckDragPositionForCardFan(DragAndDropHandler dragHandler, Vector2 mousePosition) {
			// Screen y is measured from the bottom, so the ratio grows as the pointer moves up.
			float relativeYPosition = mousePosition.y / Screen.height;
			if(relativeYPosition >= dragCardExitsCardFanScreenHeightPercentage && isDraggedCardInFan) {
				DraggedCardLeavesFan(dragHandler);
			} else if(relativeYPosition <= dragCardEnterCardFanScreenHeightPercentage && !isDraggedCardInFan) {
				DraggedCardEntersFan(dragHandler);
			}
		}
		
		/// <summary>
		/// Raises the enter event every time. The card is moved back to fan height only if it had
		/// been prepared to be played.
		/// </summary>
		private void DraggedCardEntersFan(DragAndDropHandler dragHandler) {
			if(!dragInputCompos.Contains(dragHandler)) {
				return;
			}
			isDraggedCardInFan = true;
			ThrowCardEntersFanEvent(dragHandler);
			if(!draggedObjectReadyToBePlayed) {
				return;
			}
			RestoreDraggedObject(dragHandler);
		}
		
		private void DraggedCardLeavesFan(DragAndDropHandler dragHandler) {
			if(!dragInputCompos.Contains(dragHandler)) {
				return;
			}
			isDraggedCardInFan = false;
			ThrowCardLeavesFanEvent(dragHandler);
			
			
			// only for in-fan cards...
			if(RivalsCardFanComponent.Instance.displayAndZoom.GetSelectedCardIndex() >= 0) {
				RivalsCardFanComponent.Instance.displayAndZoom.UnselectCurrentCard(animateFan: false, enableCameraControl: false);
				CyrevioGameCardAnimator animator = dragHandler.GetComponent<CyrevioGameCardAnimator>();
				if(animator != null) {
					animator.AnimateScale(RivalsCardFanDisplayAndZoom.defaultCardLocalScale,
					RivalsCardFanDisplayAndZoom.cardSortAnimationDuration, null);
				} else {
					dragHandler.transform.localScale = RivalsCardFanDisplayAndZoom.defaultCardLocalScale;
				}
			}

			// might be eligible once the card is unlocked above min-height
			if(draggedObjectReadyToBePlayed) {
				return;
			}
			RivalsGameCardComponent compo = dragHandler.GetComponent<RivalsGameCardComponent>();
			if(compo != null && compo.isCardPlayable) {
				draggedObject = dragHandler;
				PrepareDraggedObjectToBePlayed(dragHandler);
			}
		}
		
		/// <summary>
		/// Lifts the card to playableCardY and tells subscribers that it can now be played.
		/// </summary>
		private void PrepareDraggedObjectToBePlayed(DragAndDropHandler dragHandler) {
			dragHandler.SetNewTargetY(playableCardY);
			draggedObjectReadyToBePlayed = true;

			RivalsGameCardComponent cardCompo = dragHandler.GetComponent<RivalsGameCardComponent>();
			if(OnDraggedCardPreparedToBePlayed != null && cardCompo != null) {
				OnDraggedCardPreparedToBePlayed(cardCompo);
			}
		}

		private void RestoreDraggedObject(DragAndDropHandler dragHandler) {
			// Target height is 0.01 above the parent's world y.
			float yToRestore = 0.01f + dragHandler.transform.parent.position.y;
			dragHandler.SetNewTargetY(yToRestore);
			ResetDraggedData();
			if(OnDragPlayableEnd != null) {
				OnDragPlayableEnd();
			}
		}

		private void ResetDraggedData() {
			draggedObject = null;
			draggedObjectReadyToBePlayed = false;
			lastSelectedCandidate = null;
		}

		/// <summary>
		/// Set from outside while the card is dragged over a candidate; CheckHandleDragStop snaps a
		/// played card to it.
		/// </summary>
		public void SetLastSelectedCandidate(RivalsCandidateComponent candidate) {
			lastSelectedCandidate = candidate;
		}

		private void ThrowCardLeavesFanEvent(DragAndDropHandler dragHandler) {
			if(OnCardLeavesFanEvent != null) {
				OnCardLeavesFanEvent(dragHandler);
			}
		}

		private void ThrowCardEntersFanEvent(DragAndDropHandler dragHandler) {
			if(OnCardEntersFanEvent != null) {
				OnCardEntersFanEvent(dragHandler);
			}
		}
	}
}
