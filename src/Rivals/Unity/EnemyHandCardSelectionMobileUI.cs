/*
 * Runs the mobile discard step for the enemy's hand: the player taps a card, then taps a draw
 * stack, and each pair is offered to RivalsHandleEventCardFraternalFeuds. SetupAndShow builds one
 * stack element per draw stack of the shared game state, wires each card element to
 * OnElementClicked, and clears the counter. The selected card decides which stacks are
 * highlighted. OnStackClicked records each accepted discard, and once the handler reports the
 * action filled it confirms and hides the overlay.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using System.Text;

namespace Rivals.Unity {
	public class EnemyHandCardSelectionMobileUI : RivalsStackSearchMobileUIBase {
		#region Fields & Properties

		[Header("Enemy Hand Card Selection Mobile:")]
		[SerializeField] private GameObject stackParent;
		[SerializeField] private GameObject stackElementPrefab;

		/// <summary>
		/// Built by InitStackElements and indexed by draw-stack position, so stackElements[i]
		/// mirrors DrawStacks[i].
		/// </summary>
		private List<RivalsStackSearchStackElement> stackElements		= new List<RivalsStackSearchStackElement> ();
		private RivalsHandleEventCardFraternalFeuds actionHandler		= null;
		private CommonGameState commonGameState							= null;

		private RivalsStackSearchSelectableElement lastClickedElement	= null;
		/// <summary>
		/// -1 means no card is selected; OnStackClicked and the stack highlight both treat it as
		/// that sentinel.
		/// </summary>
		private int lastClickedElementIndex								= -1;

		/// <summary>
		/// Cards accepted by the handler during this showing; it is the left half of the confirm
		/// label.
		/// </summary>
		private int cardsDiscarded										= 0;

		#endregion

		public override void SetupAndShow (List<RivalsGameCardState> cards, RivalsHandleEventCardFraternalFeuds _actionHandler, CommonGameState _commonGameState = null) {
			actionHandler			= _actionHandler;
			commonGameState			= _commonGameState;
			canBeCancelled			= false;

			cancelButton.gameObject.SetActive (canBeCancelled);

			// commonGameState must be set before these calls, since both dereference it. Counts
			// are refreshed on every showing because the stack elements are reused.
			InitStackElements ();
			UpdateStackElements ();

			Show ();

			SetupCardElements (cards);
			ResetLastClickedElement ();

			int index = 0;
			foreach (RivalsStackSearchBaseElement element in activeElementList) {
				RivalsStackSearchSelectableElement selectableElement	= element.GetComponent<RivalsStackSearchSelectableElement> ();
				if (selectableElement != null) {
					selectableElement.Select (false);
					// The index is the element's position in activeElementList, and OnStackClicked
					// later passes it to the handler as the card index.
					selectableElement.SetupElement (index, OnElementClicked);
				}

				index++;
			}

			cardsDiscarded = 0;
			UpdateConfirmButton ();
		}

		private void InitStackElements () {
			// Stack elements are reused across showings, so later calls keep the ones already
			// made.
			if (stackElements.Count>0) {
				return;
			}

			for (int iStack = 0; iStack < commonGameState.RivalsGameState.DrawStacks.Count; iStack++) {
				RivalsCardStack drawStack				= commonGameState.RivalsGameState.DrawStacks[iStack];
				GameObject element						= Instantiate (stackElementPrefab, stackParent.transform, false) as GameObject;

				RivalsStackSearchStackElement stackElement			= element.GetComponent<RivalsStackSearchStackElement> ();
				stackElement.InitStackElement (drawStack.ThemeSet, iStack, drawStack.Cards.Count);

				stackElement.onClick					= OnStackClicked;
				stackElements.Add (stackElement);
			}
		}

		private void ResetLastClickedElement () {
			if (lastClickedElement != null) {
				lastClickedElement.Select (false);
			}

			lastClickedElement			= null;
			lastClickedElementIndex		= -1;

			UpdateStackHighlightForLastSelectedElement ();
		}

		private void UpdateStackElements () {
			for (int iStack = 0; iStack < commonGameState.RivalsGameState.DrawStacks.Count; iStack++) {
				RivalsCardStack drawStack				= commonGameState.RivalsGameState.DrawStacks[iStack];
				stackElements[iStack].SetAmountOfCardsAndUpdate (drawStack.Cards.Count);
			}
		}

		/// <summary>
		/// Tapping the selected card again deselects it, and tapping another card moves the
		/// selection, so at most one card is selected at a time.
		/// </summary>
		private void OnElementClicked (RivalsStackSearchSelectableElement element, bool selected, int cardIndex) {
			RivalsStackSearchBaseElement baseElement	= element.GetComponent<RivalsStackSearchBaseElement> ();
			if (element == lastClickedElement) {
				ResetLastClickedElement ();
				return;
			}

			if (lastClickedElement != null) {
				lastClickedElement.Select (false);
			}

			lastClickedElement			= element;
			lastClickedElementIndex		= cardIndex;

			lastClickedElement.Select (true);

			UpdateStackHighlightForLastSelectedElement ();
		}

		private void HideLastClickedCardElement () {
			elementList[lastClickedElementIndex].gameObject.SetActive (false);
		}

		private void UpdateStackHighlightForLastSelectedElement () {
			if (lastClickedElementIndex < 0) {
				foreach (RivalsStackSearchStackElement element in stackElements) {
					element.ShowHighlight (false);
				}

				return;
			}

			RivalsThemeSetTypes themeSet		= elementList[lastClickedElementIndex].GetCardState ().CardData.ThemeCardDefinition.ThemeSet;
			foreach (RivalsStackSearchStackElement element in stackElements) {
				bool show	= element.GetThemeSet () == themeSet;
				element.ShowHighlight (show);
			}
		}

		/// <summary>
		/// Shows progress as discarded over target, e.g. 1 card discarded with a target of 2 gives
		/// "1/2".
		/// </summary>
		private void UpdateConfirmButton () {
			StringBuilder sb			= new StringBuilder ();
			sb.Append (cardsDiscarded);
			sb.Append ("/");
			sb.Append (actionHandler.GetTargetDiscardCardsAmount ());

			confirmButtonText.text		= sb.ToString ();
		}

		protected override void OnClickedCancel (int unused) {
			// cannot be cancelled
		}

		protected override void OnClickedConfirm (int unused) {
			// confirm is done through discarding the final card
		}

		/// <summary>
		/// Taps on a stack do nothing while no card is selected. The handler decides whether the
		/// card may go to that stack; if it refuses, nothing changes and the card stays selected.
		/// </summary>
		private void OnStackClicked (int stackIndex) {
			if (lastClickedElementIndex < 0) {
				return;
			}

			bool discard			= actionHandler.CheckAddCardAndStackSelection (lastClickedElementIndex, stackIndex);
			if (!discard) {
				return;
			}

			// On acceptance the stack count grows by one and the card is hidden before the
			// selection is cleared, because ResetLastClickedElement sets lastClickedElementIndex
			// to -1.
			stackElements[stackIndex].AddAmountsOfCardsAndUpdate (1);
			HideLastClickedCardElement ();
			ResetLastClickedElement ();

			cardsDiscarded++;
			UpdateConfirmButton ();

			// Completion is checked after every accepted discard, and the final one confirms the
			// action and closes the overlay.
			if (!actionHandler.IsActionFilledCorrectly ()) {
				return;
			}

			actionHandler.ConfirmFraternalFeudsPlayAction ();
			Hide ();
		}
	}
}
