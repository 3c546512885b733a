/*
 * Paged card picker for desktop. CreateAndSetupStackSearchElements instantiates one element per
 * card under selectionElementParent, which slides horizontally so one page of pagingCardsPerPage
 * cards is in view. Paging toggles and arrow buttons change the page, and only the visible page's
 * cards can be dragged. Drag events from RivalsDragInputManager reach CheckHandleDragStart and
 * CheckHandleDragStop, and dragHandlerElements limits them to this overlay's own cards. Subclasses
 * call BaseSetup, SetupPaging, CreateAndSetupStackSearchElements and
 * SetPagingIndexAndUpdateDisplay in that order, and Hide destroys the elements again.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using Rivals.Unity.Components;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.DragInput;
using UnityGameBase.Core.XUI;

namespace Rivals.Unity {
	public class RivalsStackSearchBaseUIDesktop : RivalsStackSearchBaseUI {
		#region Fields & Properties

		[SerializeField]
		[Header("Prefabs:")]
		protected GameObject selectionElementPrefab;

		[SerializeField]
		[Header("Components:")]
		protected RectTransform selectionElementParent;
		[SerializeField]
		protected Transform draggedCardParent;
		[SerializeField]
		protected List<RivalsStackSearchButton> buttonsToSetup;
		[SerializeField]
		protected List<Toggle> pagingToggles;

		/// <summary>
		/// atPage is the page shown, lastPage the page whose toggle is on, and maxPage the highest
		/// valid page index.
		/// </summary>
		protected int atPage						= 0;
		protected int lastPage						= 0;
		protected int maxPage						= 0;

		protected const float dragOffset			= 0.2f;
		protected const float pagingTweenDuration	= 0.5f;
		protected const float positionTweenDuration	= 0.25f;
		protected const int minPage					= 0;

		protected bool buttonSetupDone				= false;
		protected bool canBeCanceled				= false;

		protected RivalsStackSearchButton cancelButton;
		protected RivalsStackSearchButton confirmButton;
		protected RivalsStackSearchButton arrowLeftButton;
		protected RivalsStackSearchButton arrowRightButton;

		[Header("Setup:")]
		[SerializeField]
		protected float pagingCardWidth				= 270f;
		[SerializeField]
		protected int pagingCardsPerPage			= 3;

		/// <summary>
		/// An element's position in this list equals its card index, which UpdateDisplayToPage uses
		/// to decide draggability.
		/// </summary>
		protected List<RivalsStackSearchBaseElement> stackSearchElements	= new List<RivalsStackSearchBaseElement> ();
		protected Dictionary<DragAndDropHandler, RivalsStackSearchBaseElement> dragHandlerElements		= new Dictionary<DragAndDropHandler, RivalsStackSearchBaseElement> ();

		#endregion

		#region Override Start/OnDestroy

		protected override void Start () {
			base.Start ();

			// Toggle.ToggleClicked is static and fires for every toggle, so ToggleClicked filters
			// by pagingToggles. All three handlers are removed again in OnDestroy.
			RivalsDragInputManager.Instance.StartDraggingEvent								+= CheckHandleDragStart;
			RivalsDragInputManager.Instance.StopDraggingEvent									+= CheckHandleDragStop;
			Toggle.ToggleClicked															+= ToggleClicked;
		}

		protected override void OnDestroy () {
			base.OnDestroy ();

			RivalsDragInputManager.Instance.StartDraggingEvent								-= CheckHandleDragStart;
			RivalsDragInputManager.Instance.StopDraggingEvent								-= CheckHandleDragStop;
			Toggle.ToggleClicked															-= ToggleClicked;
		}

		#endregion

		#region Setup & Reset

		protected void BaseSetup () {
			// Buttons are wired once per component, while Reset clears the elements of any
			// previous showing.
			SetupButtonHandlers ();
			Reset ();
		}

		protected void CreateAndSetupStackSearchElements (List<RivalsGameCardState> cards) {
			// Each element gets the card's position in cards, which is later passed to the action
			// handler as the card index.
			int cardIndex				= 0;
			foreach (RivalsGameCardState card in cards) {
				GameObject newElement					= Instantiate<GameObject> (selectionElementPrefab);
				newElement.transform.SetParent (selectionElementParent, false);

				RivalsStackSearchBaseElement elementCompo	= newElement.GetComponent<RivalsStackSearchBaseElement> ();
				elementCompo.SetupElement (card, cardIndex);

				stackSearchElements.Add (elementCompo);
				dragHandlerElements.Add (elementCompo.dragHandler, elementCompo);

				cardIndex++;
			}
		}

		public override void Hide () {
			base.Hide ();
			Reset ();
		}

		protected virtual void Reset () {
			foreach (RivalsStackSearchBaseElement element in stackSearchElements) {
				Destroy (element.gameObject);
			}

			stackSearchElements.Clear ();
			atPage			= 0;
			lastPage		= 0;
		}

		protected void SetupPaging (int amountOfCards) {
			// Example with 3 cards per page: 7 cards give ceil(7/3) - 1 = 2, so pages 0 to 2, and
			// 3 cards give 0, a single page.
			maxPage				= Mathf.CeilToInt ((float)amountOfCards / (float)pagingCardsPerPage) - 1;

			for (int iToggle = 0; iToggle < pagingToggles.Count; iToggle++) {
				Toggle toggle	= pagingToggles[iToggle];
				// Toggle i is shown only if page i exists, and with a single page no toggle is
				// shown at all.
				bool showToggle	= maxPage >= iToggle;
				if (maxPage == 0) {
					showToggle	= false;
				}

				toggle.gameObject.SetActive (showToggle);
				toggle.SetToggleIsOn (false, true);
			}
		}

		protected void SetPagingIndexAndUpdateDisplay (int newIndex, bool tweenPaging = true) {
			// The index is clamped to 0..maxPage, so an arrow click past the last page stays
			// there: page 2 + 1 with maxPage 2 stays 2.
			atPage											= newIndex;
			if (atPage < 0) {
				atPage										= 0;
			}

			if (atPage > maxPage) {
				atPage										= maxPage;
			}

			// The previous page's toggle is turned off before the new one is turned on, and
			// lastPage then remembers the new page for the next switch.
			pagingToggles[lastPage].SetToggleIsOn (false, true);
			pagingToggles[atPage].SetToggleIsOn (true, true);
			lastPage										= atPage;

			UpdateDisplayToPage (tweenPaging);
		}

		protected virtual void UpdateDisplayToPage (bool tweenPaging = true) {
			Vector2 targetPos	= selectionElementParent.anchoredPosition;
			// With the default width 270 and 3 cards per page, page 1 moves the parent to x =
			// -810.
			targetPos.x			= -atPage * pagingCardWidth * pagingCardsPerPage;

			// Stops any running paging tween so quick page changes don't overlap.
			Go.killAllTweensWithTarget (selectionElementParent);

			if (tweenPaging) {
				GoTweenConfig config	= new GoTweenConfig ();
				AnchoredPositionTweenProperty property	= new AnchoredPositionTweenProperty (targetPos, false);
				config.addTweenProperty (property);

				config.setEaseType (GoEaseType.QuintOut);

				GoTween tween			= new GoTween (selectionElementParent, pagingTweenDuration, config);
				Go.addTween (tween);

				tween.play ();
			} else {
				selectionElementParent.anchoredPosition	= targetPos;
			}

			// Page 1 with 3 cards per page covers indices 3 to 5, and only these stay draggable.
			int minIndex		= pagingCardsPerPage * atPage;
			int maxIndex		= minIndex + pagingCardsPerPage - 1;

			for (int iStackSearchElement = 0; iStackSearchElement < stackSearchElements.Count; iStackSearchElement++) {
				bool draggable									= iStackSearchElement >= minIndex && iStackSearchElement <= maxIndex;
				stackSearchElements[iStackSearchElement].dragHandler.isDraggable				= draggable;
			}

			CheckShowArrowButtons ();
		}

		#endregion

		#region Card Logic

		/// <summary>
		/// Drags of cards this overlay doesn't own are ignored. The dragged card switches to its 3D
		/// view, moves under draggedCardParent keeping its world position, and is lifted by
		/// dragOffset.
		/// </summary>
		protected virtual void CheckHandleDragStart (DragAndDropHandler dragHandler) {
			if (!dragHandlerElements.ContainsKey (dragHandler)) {
				return;
			}

			dragHandlerElements[dragHandler].SwitchDisplayedCard (false);

			dragHandler.transform.SetParent (draggedCardParent, true);
			dragHandler.SetNewTargetY (dragHandler.transform.position.y + dragOffset);
		}

		protected virtual void CheckHandleDragStop (DragAndDropHandler dragHandler) {
		}

		/// <summary>
		/// Undoes a drag by returning the card to its UI view and scale, moving it back under its
		/// original parent, and restoring the saved local position. The reparent must come first
		/// because that local position is relative to the original parent.
		/// </summary>
		protected void ResetCardViaDragHandler (DragAndDropHandler dragHandler) {
			dragHandlerElements[dragHandler].SwitchDisplayedCard (true);

			dragHandlerElements[dragHandler].ReorderDraggedTransformToParent ();
			dragHandler.transform.localPosition						= dragHandlerElements[dragHandler].GetDragOrigin ();
		}

		/// <summary>
		/// UI raycast at the mouse position that returns the first hit on layer 25, or null when
		/// nothing on that layer is hit.
		/// </summary>
		public static GameObject RaycastFindFirstCardSlot () {
			List<UnityEngine.EventSystems.RaycastResult> hits	= new List<UnityEngine.EventSystems.RaycastResult> ();
			UnityEngine.EventSystems.PointerEventData click		= new UnityEngine.EventSystems.PointerEventData (null);
			click.position										= Input.mousePosition;

			UnityEngine.EventSystems.EventSystem.current.RaycastAll (click, hits);
			if (hits.Count > 0) {
				foreach (UnityEngine.EventSystems.RaycastResult hit in hits) {
					if (hit.gameObject.layer == 25) {
						return hit.gameObject;
					}
				}
			}
			return null;
		}

		#endregion

		#region Event Listener

		protected void ToggleClicked (Toggle toggle, int eventID, bool isToggled) {
			// The toggle's position in pagingToggles is its page index.
			int index		= pagingToggles.IndexOf (toggle);
			if (index<0) {	// none of the toggles in the list
				return;
			}

			SetPagingIndexAndUpdateDisplay (index, true);
		}

		#endregion

		#region Button Handling

		protected void SetupButtonHandlers () {
			if (buttonSetupDone) {
				return;
			}

			foreach (RivalsStackSearchButton buttonCompo in buttonsToSetup) {
				SetupButton (buttonCompo, -1);
			}

			buttonSetupDone		= true;
		}

		protected void SetupButton (RivalsStackSearchButton buttonCompo, int selectionIndex = -1) {
			// Each button gets the handler for its type, and the confirm, cancel and arrow buttons
			// are kept for later show and hide. The arrows pass -1 or +1 back as the scroll
			// amount, and a type with no case gets no handler.
			switch (buttonCompo.buttonType) {
			case RivalsStackSearchButton.ButtonType.ConfirmButton:
				buttonCompo.SetOnClickHandler (OnClickedConfirm);
				confirmButton						= buttonCompo;
				break;

			case RivalsStackSearchButton.ButtonType.CancelButton:
				buttonCompo.SetOnClickHandler (OnClickedCancel);
				cancelButton						= buttonCompo;
				break;

			case RivalsStackSearchButton.ButtonType.HideButton:
				buttonCompo.SetOnClickHandler (OnClickedHide);
				break;

			case RivalsStackSearchButton.ButtonType.ArrowLeftButton:
				buttonCompo.SetOnClickHandler (OnClickedScrollStack, -1);
				arrowLeftButton					= buttonCompo;
				break;

			case RivalsStackSearchButton.ButtonType.ArrowRightButton:
				buttonCompo.SetOnClickHandler (OnClickedScrollStack, +1);
				arrowRightButton				= buttonCompo;
				break;
			}
		}

		protected virtual void OnClickedCancel (int unused = -1) {
			Hide ();
		}

		protected virtual void OnClickedConfirm (int unused = -1) {
			Hide ();
		}

		protected void OnClickedHide (int unused = -1) {
			lastContentShownThroughButtonClick		= true;
			ToggleContent ();
		}

		/// <summary>
		/// The target page is fixed at click time as atPage plus the step, and clamping happens
		/// when the delayed call runs.
		/// </summary>
		protected void OnClickedScrollStack (int amountScrolled) {
			// we do that to make sure we never receive clicks while dragging
			StartCoroutine (SetPagingIndexAndUpdateDisplayDelayed (atPage + amountScrolled, true));
		}

		/// <summary>
		/// Waits until the end of the current frame before changing page.
		/// </summary>
		protected IEnumerator SetPagingIndexAndUpdateDisplayDelayed (int newIndex, bool tweenPaging = true) {
			yield return new WaitForEndOfFrame ();
			SetPagingIndexAndUpdateDisplay (newIndex, tweenPaging);
		}

		protected virtual void CheckShowConfirmButton () {
		}

		protected void CheckShowCancelButton () {
			if (cancelButton == null) {
				return;
			}

			cancelButton.gameObject.SetActive (canBeCanceled);
		}

		/// <summary>
		/// Arrows are left untouched until both exist. Example with maxPage 2: page 0 shows only
		/// the right arrow, page 1 shows both, and page 2 shows only the left.
		/// </summary>
		protected void CheckShowArrowButtons () {
			if (arrowLeftButton == null || arrowRightButton == null) {
				return;
			}

			// we can only see one page, never show arrows
			bool arrowLeftButtonActive			= true;
			bool arrowRightButtonActive			= true;

			if (maxPage == 0) {
				arrowLeftButtonActive			= false;
				arrowRightButtonActive			= false;
			}

			// if we are at the first/last page, hide the corresponding arrow button
			if (atPage == 0) {
				arrowLeftButtonActive			= false;
			}
			if (atPage == maxPage) {
				arrowRightButtonActive			= false;
			}

			arrowLeftButton.gameObject.SetActive (arrowLeftButtonActive);
			arrowRightButton.gameObject.SetActive (arrowRightButtonActive);
		}

		#endregion
	}
}
