/*
 * Manages the hand-card fan: it registers card view objects by hand index, keeps their draw order,
 * lays them out and animates them, selects a card on tap and shows highlights. Three maps share
 * the bookkeeping: index to object, object to index, and transform to view order. Registering,
 * replacing and removing must keep all three in step. Removal shifts every higher index down and
 * compacts the view order to 0..Count-1. Dragging changes only view order, and each re-layout
 * reads both maps to place every linked card.
 */
using UnityEngine;
using Common.Unity.Animation;
using System.Collections;
using System.Collections.Generic;
using UnityGameBase;
using UnityGameBase.Core.Input;
using System.Text;
using Common.Unity;

namespace Rivals.Unity {
	public partial class RivalsCardFanDisplayAndZoom : MonoBehaviour {
		#region event definitions
		// CardComponent, index of hand card as order
		public delegate void RivalsHandCardEvent(RivalsGameCardComponent cardCompo, int handCardIndex);
		public event RivalsHandCardEvent OnHandCardSelected;

		// tooltips
		public delegate void RivalsToolTipDisplayEvent();
		public event RivalsToolTipDisplayEvent OnToolTipShow;
		public event RivalsToolTipDisplayEvent OnToolTipHide;
		#endregion
		
		#region setup
		/// <summary>
		/// Used for sort, zoom and fan re-layout tweens, and also by the drag-and-play code for its
		/// snap and scale tweens.
		/// </summary>
		public const float cardSortAnimationDuration = 0.25f;
		public const float cardStackInteractionAnimationDuration = 0.5f;
		/// <summary>
		/// Added to the wait before an onFinish callback so it fires after card tweens of the same
		/// length have ended, for example 0.25 + 0.05 = 0.30 s.
		/// </summary>
		public const float onFinishTimeOffset = 0.05f;
		private const int cardParentNormalPositionAmount = 4;

		[SerializeField] private Camera uiCamera;

		[SerializeField, Header("Setup:")] private float xPadding = 0.8f;
		
		private Transform cardParent;
		#endregion

		private Dictionary<int, GameObject> cardViewObjects = new Dictionary<int, GameObject>();
		private Dictionary<GameObject, int> cardViewObjectsIndexMap = new Dictionary<GameObject, int>();
		/// <summary>
		/// View order is separate from the card index: dragging swaps order values while each card
		/// keeps its hand index.
		/// </summary>
		private Dictionary<Transform, int> orderIndexMap = new Dictionary<Transform, int>(); // is used for cards relationship

		/// <summary>
		/// -1 means no card is selected; UnselectCurrentCard and GetSelectedCardIndex rely on that.
		/// </summary>
		private int selectedCardIndex = -1;
		private List<int> indicesPossibleToBePlayed;
		/// <summary>
		/// Empty config for a tween that animates nothing; AnimateUpdateFanCardTransforms uses it
		/// only as a timer for onFinish.
		/// </summary>
		private GoTweenConfig dummyTweenConfig;

		//zoom settings
		private static Vector3 zoomLocalPosition = new Vector3(0f, 0f, 1.6f);
		private static Vector3 zoomLocalPositionMobile = new Vector3(0f, 0f, 1.75f);
		private static Vector3 zoomLocalScale = new Vector3(2.5f, 1f, 2.5f);
		private static Vector3 zoomLocalScaleMobile = new Vector3(3.7f, 1f, 3.7f);
		public static Vector3 defaultCardLocalScale = new Vector3(1f, 1f, 1f);
		
		
		/// <summary>
		/// Only the fan's own transform is cached; zoom positions are offsets from it.
		/// </summary>
		private void Awake() {
			cardParent = transform;
			dummyTweenConfig = new GoTweenConfig();
		}

		private void Start () {
			// Removing the handler before adding it keeps it from being registered twice on these
			// shared events.
			UGB.Input.TapEvent -= HandleTouchEnd;
			UGB.Input.TapEvent += HandleTouchEnd;

			RivalsOverlayController.OnOverlayChanged -= OnOverlayChanged;
			RivalsOverlayController.OnOverlayChanged += OnOverlayChanged;
		}

		private void OnDestroy() {
			UGB.Input.TapEvent -= HandleTouchEnd;
			RivalsOverlayController.OnOverlayChanged -= OnOverlayChanged;
		}

		/// <summary>
		/// Adds the local offset to the parent's world position without applying parent rotation or
		/// scale, e.g. parent at (0, 1, 0) on desktop gives (0, 1, 1.6).
		/// </summary>
		public Vector3 GetZoomWorldPosition() {
			return GetZoomLocalPosition() + cardParent.position;
		}

		private Vector3 GetZoomLocalPosition() {
			if(GameRoot.IsMobile()) {
				return zoomLocalPositionMobile;
			}
			return zoomLocalPosition;
		}

		public Vector3 GetZoomLocalScale() {
			if(GameRoot.IsMobile()) {
				return zoomLocalScaleMobile;
			}
			return zoomLocalScale;
		}

		public float GetZoomAnimationDuration() {
			return cardSortAnimationDuration;
		}

		/// <summary>
		/// An overlay opening clears every highlight and playable flag; closing it reapplies them
		/// from the stored playable indices.
		/// </summary>
		public void OnOverlayChanged(bool show) {
			if(show) {
				HideAllHightlights();
			} else {
				HighlightAndSetupPossibleCards();
			}
		}
		
		/// <summary>
		/// A new index is added to all three maps, with the view order equal to the card index. An
		/// index that is already used is replaced instead. The object must not already be
		/// registered under another index, because Dictionary.Add throws on a duplicate key.
		/// </summary>
		public void SetCardViewObjectAtIndex(int cardIndex, GameObject cardObject) {
			if (!cardViewObjects.ContainsKey(cardIndex)) {
				cardViewObjects.Add(cardIndex, cardObject);
				cardViewObjectsIndexMap.Add(cardObject, cardIndex);
				orderIndexMap.Add(cardObject.transform, cardIndex);
			} else {
				ReplaceCardViewObjectAtIndex(cardIndex, cardObject, true);
			}
		}

		/// <summary>
		/// Logs each map as a warning, keyed by instance ID, for checking that the three maps
		/// agree.
		/// </summary>
		private void TestDebugLogDictionaryData() {
			StringBuilder builder = new StringBuilder();
			builder.Append(">> cardViewObjects:");
			foreach(KeyValuePair<int, GameObject> entry in cardViewObjects) {
				builder.Append("\n");
				builder.Append(entry.Key);
				builder.Append(": ");
				builder.Append(entry.Value.GetInstanceID());
			}
			builder.Append("\n\n>> cardViewObjectsIndexMap:");
			foreach(KeyValuePair<GameObject, int> entry in cardViewObjectsIndexMap) {
				builder.Append("\n");
				builder.Append(entry.Key.GetInstanceID());
				builder.Append(": ");
				builder.Append(entry.Value);
			}
			builder.Append("\n\n>> orderIndexMap:");
			foreach(KeyValuePair<Transform, int> entry in orderIndexMap) {
				builder.Append("\n");
				builder.Append(entry.Key.gameObject.GetInstanceID());
				builder.Append(": ");
				builder.Append(entry.Value);
				builder.Append("   ");
				builder.Append(entry.Key.localPosition);
			}
			builder.Append("\n");
			Debug.LogWarning(builder.ToString());
		}

		/// <summary>
		/// The old object's entries are removed and it goes back to the pool before the new object
		/// is registered. The new object keeps the same index and view order. With
		/// inheritTransformValues, it takes the old local position and scale at once, without
		/// animation.
		/// </summary>
		private void ReplaceCardViewObjectAtIndex(int cardIndex, GameObject cardObject, bool inheritTransformValues) {
			GameObject replacedObj = cardViewObjects[cardIndex];
			Transform replacedTransform = replacedObj.transform;
			int replacedInOrderMap = orderIndexMap[replacedTransform];
			Vector3 originalPos = replacedTransform.localPosition;
			Vector3 originalScale = replacedTransform.localScale;

			cardViewObjectsIndexMap.Remove(replacedObj);
			orderIndexMap.Remove(replacedTransform);
			RivalsCardFanComponent.Instance.PushCardObjectToPool(replacedObj);

			cardViewObjects[cardIndex] = cardObject;
			cardViewObjectsIndexMap.Add(cardObject, cardIndex);
			orderIndexMap.Add(cardObject.transform, replacedInOrderMap);
			if(inheritTransformValues) {
				ChangeCardObjectPosition(cardIndex, originalPos, originalScale, false, false);
			}
		}

		/// <summary>
		/// Removes every index above lastCardIndex, working from the highest down. Each removal
		/// then has no higher keys left to shift, so the indices that are kept do not move.
		/// Example: keys 0..5 with lastCardIndex 3 removes 5, then 4.
		/// </summary>
		public void DestroyNoLongerUsedCardViewObjects(int lastCardIndex) {
			int highestCardIndex = -1;
			foreach(KeyValuePair<int, GameObject> entry in cardViewObjects) {
				if(entry.Key > highestCardIndex) {
					highestCardIndex = entry.Key;
				}
			}
			if(highestCardIndex > lastCardIndex) {
				for(int i = highestCardIndex; i > lastCardIndex; i --) {
					if(!cardViewObjects.ContainsKey(i)) {
						continue;
					}
					RemoveCardAtIndex(i);
				}
			}
		}

		/// <summary>
		/// A null or unknown index does nothing. Otherwise the card leaves all maps and returns to
		/// the pool. Higher keys are then moved down one in ascending order, so each target slot
		/// has already been freed. Example: keys 0, 2, 3 after removing 1 become 0, 1, 2.
		/// </summary>
		public void RemoveCardAtIndex(int? cardIndex) {
			if(cardIndex == null || !cardViewObjects.ContainsKey((int)cardIndex)) {
				return;
			}
			GameObject removedCardObj = cardViewObjects[(int)cardIndex];
			Transform removedCardTransform = removedCardObj.transform;
			cardViewObjects.Remove((int)cardIndex);
			cardViewObjectsIndexMap.Remove(removedCardObj);
			orderIndexMap.Remove(removedCardTransform);
			RivalsCardFanComponent.Instance.PushCardObjectToPool(removedCardObj);

			List<int> removeIndices = new List<int>(cardViewObjects.Keys);
			removeIndices.Sort();
			foreach(int key in removeIndices) {
				if(key < cardIndex) {
					continue; // order should be preserved
				}
				int changedKey = key - 1;
				GameObject movedObj = cardViewObjects[key];
				cardViewObjects.Remove(key);
				if(cardViewObjects.ContainsKey(changedKey)) {
					cardViewObjects[changedKey] = movedObj;
				} else {
					cardViewObjects.Add(changedKey, movedObj);
				}
				cardViewObjectsIndexMap[movedObj] = changedKey;
			}
			// The removed card leaves a gap in view order, which is closed here.
			NormalizeViewOrderIndices();
		}

		/// <summary>
		/// Subtracting 10000 puts every order value below all targets 0..Count-1, as long as the
		/// values are under 10000. Each pass then picks the lowest value not yet assigned. Example:
		/// {0, 2, 3} becomes {-10000, -9998, -9997}, then {0, 1, 2}.
		/// </summary>
		private void NormalizeViewOrderIndices() {
			List<Transform> toBeChangedOrderTransforms = new List<Transform>(orderIndexMap.Keys);
			foreach(Transform transf in toBeChangedOrderTransforms) {
				orderIndexMap[transf] -= 10000;
			}
			for(int i = 0; i < orderIndexMap.Count; i ++) {
				SetMinimumViewOrderIndexToValue(i);
			}
		}

		/// <summary>
		/// Only values below Count can be picked, so values already set to 0..indexValue-1 are
		/// never smaller than the shifted ones still waiting. An empty map does nothing.
		/// </summary>
		private void SetMinimumViewOrderIndexToValue(int indexValue) {
			Transform lowestTransf = null;
			int minimumIndex = orderIndexMap.Count;
			foreach(KeyValuePair<Transform, int> entry in orderIndexMap) {
				if(entry.Value < minimumIndex) {
					minimumIndex = entry.Value;
					lowestTransf = entry.Key;
				}
			}
			if(lowestTransf == null) {
				return;
			}
			orderIndexMap[lowestTransf] = indexValue;
		}

		public int GetAmountOfCardViewObjects() {
			return cardViewObjects.Count;
		}

		/// <summary>
		/// Returns null for an unknown index rather than throwing.
		/// </summary>
		public GameObject GetCardViewOjectAtIndex(int cardIndex) {
			if(!cardViewObjects.ContainsKey(cardIndex)) {
				return null;
			}
			return cardViewObjects[cardIndex];
		}

		/// <summary>
		/// Returns -1 for an object that is not registered.
		/// </summary>
		public int GetIndexForCardViewOject(GameObject cardViewObject) {
			if(!cardViewObjectsIndexMap.ContainsKey(cardViewObject)) {
				return -1;
			}
			return cardViewObjectsIndexMap[cardViewObject];
		}

		/// <summary>
		/// An unknown index does nothing.
		/// </summary>
		private void ChangeCardObjectPosition(int cardIndex, Vector3 newPosition, Vector3? newScale = null, bool isWorldPosition = true, bool doAnimate = true, System.Action onFinish = null) {
			if(!cardViewObjects.ContainsKey(cardIndex)) {
				return;
			}

			// Animated moves need an animator; without one the card does not move and onFinish is
			// never called. The local-space flag passed to it is the inverse of isWorldPosition.
			if(doAnimate) {
				CyrevioGameCardAnimator animator = cardViewObjects[cardIndex].GetComponent<CyrevioGameCardAnimator>();
				if(animator != null) {
					animator.AnimateTo(newPosition, newScale, cardSortAnimationDuration, !isWorldPosition, (tween) => {
						if(onFinish != null) {
							onFinish();
						}
					});
				}
			} else {
				// An immediate move sets the position right away and changes the scale only if one
				// is given; onFinish is not called on this path.
				Transform cardTransform = cardViewObjects[cardIndex].transform;
				if(isWorldPosition) {
					cardTransform.position = newPosition;
				} else {
					cardTransform.localPosition = newPosition;
				}

				if(newScale != null) {
					cardTransform.localScale = (Vector3)newScale;
				}
			}

		}

		/// <summary>
		/// Each linked card except excludedObject gets its target from GetTransformForIndex, using
		/// its hand index and its view order (-1 if it has none). The card then tweens there in
		/// local space. Unlinked cards keep their current place.
		/// </summary>
		public void AnimateUpdateFanCardTransforms(GameObject excludedObject = null, bool longDuration = false, System.Action<AbstractGoTween> onFinish = null) {
			Vector3 newPosition;
			newPosition = new Vector3();
			Vector3 newScale;
			newScale = new Vector3();
			float animationDuration = longDuration ? cardStackInteractionAnimationDuration : cardSortAnimationDuration;

			foreach(KeyValuePair<int, GameObject> entry in cardViewObjects) {
				GameObject cardObj = entry.Value;
				if(excludedObject == cardObj) {
					continue;
				}

				RivalsGameCardComponent cardCompo = cardObj.GetComponent<RivalsGameCardComponent>();
				if(RivalsCardFanComponent.Instance.IsCardUnlinked(cardCompo)) {
					continue;
				}
				
				int cardIndex = entry.Key;
				int viewOrderIndex = -1;
				if(orderIndexMap.ContainsKey(entry.Value.transform)) {
					viewOrderIndex = orderIndexMap[entry.Value.transform];
				}

				CyrevioGameCardAnimator animator = cardObj.GetComponent<CyrevioGameCardAnimator>();
				if(animator != null) {
					GetTransformForIndex(ref newPosition, ref newScale, cardIndex, false, viewOrderIndex);
					animator.AnimateTo(newPosition, newScale, animationDuration, true, null);
				}
			}

			// onFinish runs after a timer tween lasting the animation time plus the offset, e.g.
			// 0.55 s with longDuration. It runs even if no card was animated.
			if(onFinish != null) {
				GoTween tween = new GoTween(transform, animationDuration + onFinishTimeOffset, dummyTweenConfig, onFinish);
				Go.addTween(tween);
				tween.play();
			}
		}

		/// <summary>
		/// Looks for a card whose order is on one side of the dragged card while its x position is
		/// on the other side, using the first match the map yields. Example: dragged order 1 at x
		/// 0.9 and a card with order 2 at x 0.8 swap, so the dragged card gets order 2. The card's
		/// own entry has equal order and is skipped.
		/// </summary>
		public void CheckDraggedCardForOrdering(Transform draggedTransform) {
			if(!orderIndexMap.ContainsKey(draggedTransform)) {
				return;
			}
			int draggedOrder = orderIndexMap[draggedTransform];
			Transform potentialSortTransform = null;
			foreach(KeyValuePair<Transform, int> entry in orderIndexMap) {
				if(draggedOrder < entry.Value) {
					if(draggedTransform.localPosition.x < entry.Key.localPosition.x) {
						continue;
					} else {
						potentialSortTransform = entry.Key;
						break;
					}
				} else if(draggedOrder > entry.Value) {
					if(draggedTransform.localPosition.x > entry.Key.localPosition.x) {
						continue;
					} else {
						potentialSortTransform = entry.Key;
						break;
					}
				}
			}

			if(potentialSortTransform == null) {
				return;
			}
			RivalsGameCardComponent cardCompo = potentialSortTransform.GetComponent<RivalsGameCardComponent>();
			// Unlinked cards are not reordered against.
			if(RivalsCardFanComponent.Instance.IsCardUnlinked(cardCompo)) {
				return;
			}
			SwapOrderingPositions(draggedTransform, potentialSortTransform);
		}

		private void SwapOrderingPositions(Transform draggedCardTransform, Transform fanCardTransform) {
			int orderIndex = orderIndexMap[draggedCardTransform];
			orderIndexMap[draggedCardTransform] = orderIndexMap[fanCardTransform];
			orderIndexMap[fanCardTransform] = orderIndex;

			// The dragged card is left out so its position stays under the pointer while the
			// others slide into the new order.
			AnimateUpdateFanCardTransforms(excludedObject: draggedCardTransform.gameObject);
		}

		/// <summary>
		/// Every tap, wherever it lands, goes through SelectCard; a tap that hits no card
		/// unselects.
		/// </summary>
		void HandleTouchEnd(TouchInformation touchInfo) {
			RivalsGameCardComponent cardCompo = GetTouchedCardFromUI();
			SelectCard(cardCompo);
		}

		private RivalsGameCardComponent GetTouchedCardFromUI() {
			// When the pointer is over another object, null is returned, which SelectCard treats
			// like a tap on empty space.
			if(Common.Unity.Utilities.Utilities.IsPointerOverGameObject()) {
				return null;
			}
			List<GameObject> hitObjects = CameraController.Instance.RaycastObjectsFromMousePosition(CameraController.UserLayers.RivalsCardFan, uiCamera);
			if(hitObjects == null) {
				return null;
			}
			RivalsGameCardComponent cardCompo = null;
			// The first hit carrying a card component wins.
			foreach(GameObject hitObj in hitObjects) {
				cardCompo = hitObj.GetComponent<RivalsGameCardComponent>();
				if(cardCompo != null) {
					break;
				}
			}
			return cardCompo;
		}
		
		private bool IsCardZoomAllowed() {
			return true;
		}

		public int GetSelectedCardIndex() {
			return selectedCardIndex;
		}

		/// <summary>
		/// A null card unselects. Cards on the board, unregistered objects and unlinked cards are
		/// ignored, and the current selection stays.
		/// </summary>
		public void SelectCard(RivalsGameCardComponent cardCompo) {
			if(cardCompo == null) {
				UnselectCurrentCard();
				return;
			}
			
			if(cardCompo.IsOnBoard
				|| !cardViewObjectsIndexMap.ContainsKey(cardCompo.gameObject)
				|| RivalsCardFanComponent.Instance.IsCardUnlinked(cardCompo)) {
				return;
			}

			int lastSelectedCardIndex = selectedCardIndex;
			selectedCardIndex = cardViewObjectsIndexMap[cardCompo.gameObject];
			
			// If a subscriber exists, it takes over handling completely: the fan does not toggle,
			// re-layout or change camera control.
			if(OnHandCardSelected != null) {
				OnHandCardSelected.Invoke(cardCompo, selectedCardIndex);
			} else {
				// Camera control stays off while a card is selected; UnselectCurrentCard turns it
				// back on.
				CameraController.Instance.EnableUserControlling = false;
				// Tapping the selected card again unselects it; any other card re-lays out the fan
				// and shows its tooltip.
				bool unselectByClickOnSame = lastSelectedCardIndex == selectedCardIndex;
				if(unselectByClickOnSame) {
					UnselectCurrentCard();
				} else {
					AnimateUpdateFanCardTransforms();
					if(OnToolTipShow != null) {
						OnToolTipShow();
					}
				}
			}
		}

		/// <summary>
		/// Camera control is restored even when nothing is selected. The fan animation and tooltip
		/// hide only happen when a selection existed.
		/// </summary>
		public void UnselectCurrentCard(bool animateFan = true, bool enableCameraControl = true) {
			if(enableCameraControl) {
				CameraController.Instance.EnableUserControlling = true;
			}
			if(selectedCardIndex < 0) {
				return;
			}
			selectedCardIndex = -1;
			
			if(animateFan) {
				AnimateUpdateFanCardTransforms();
			}
			if(OnToolTipHide != null) {
				OnToolTipHide();
			}
		}

		public void HighlightAllCards(RivalsHighlightType colorType) {
			foreach(KeyValuePair<int, GameObject> entry in cardViewObjects) {
				RivalsGameCardComponent cardCompo = entry.Value.GetComponent<RivalsGameCardComponent>();
				if(cardCompo != null) {
					cardCompo.ShowHighlight(colorType);
				}
			}
		}

		/// <summary>
		/// Waits one frame before highlighting, by yielding null in a coroutine.
		/// </summary>
		public void HighlightAllCardsNextFrame(RivalsHighlightType colorType) {
			StartCoroutine(DelayedHighlightHighlightAllCards(colorType));
		}

		private IEnumerator DelayedHighlightHighlightAllCards(RivalsHighlightType colorType) {
			yield return null;
			HighlightAllCards(colorType);
		}

		/// <summary>
		/// Stores the caller's list itself, not a copy, so later changes to that list affect
		/// highlighting.
		/// </summary>
		public void SetPossibleCardIndices(List<int> newPossibleIndices) {
			indicesPossibleToBePlayed = newPossibleIndices;
		}

		/// <summary>
		/// A null or empty list changes nothing, and cards not in the list keep their current
		/// state. Listed cards are highlighted and flagged playable, which the drag code checks.
		/// </summary>
		public void HighlightAndSetupPossibleCards() {
			if(indicesPossibleToBePlayed == null || indicesPossibleToBePlayed.Count <= 0) {
				return;
			}
			foreach(KeyValuePair<int, GameObject> entry in cardViewObjects) {
				RivalsGameCardComponent cardCompo = entry.Value.GetComponent<RivalsGameCardComponent>();
				if(cardCompo != null && indicesPossibleToBePlayed.Contains(entry.Key)) {
					cardCompo.ShowHighlight(RivalsHighlightType.CardPossibleToPlay);
					cardCompo.isCardPlayable = true;
				}
			}
		}

		/// <summary>
		/// Clearing isCardPlayable stops the drag code from preparing these cards to be played.
		/// </summary>
		public void HideAllHightlights() {
			foreach(KeyValuePair<int, GameObject> entry in cardViewObjects) {
				RivalsGameCardComponent cardCompo = entry.Value.GetComponent<RivalsGameCardComponent>();
				if(cardCompo != null) {
					cardCompo.HideHighlight();
					cardCompo.isCardPlayable = false;
				}
			}
		}
	}
}
