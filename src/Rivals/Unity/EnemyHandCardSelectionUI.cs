/*
 * Desktop counterpart of the enemy-hand discard step, where cards are dragged from the paged
 * selection onto draw stacks instead of tapped. SetupAndShow runs the base setup steps in order,
 * hides confirm and cancel, builds the paged elements and pans the camera to the draw stacks. Drag
 * start highlights stacks of the card's theme set. Drag stop checks the drop with the handler and
 * either snaps the card back or animates it onto the stack, confirming once the handler reports
 * the action filled.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.Unity.Components;

using Rivals.DragInput;

namespace Rivals.Unity {
	public class EnemyHandCardSelectionUI : RivalsStackSearchBaseUIDesktop {
		#region Fields & Properties

		[Header("Enemy Hand Card Setup:")]
		[SerializeField] private Vector3 zoomedCardStackPosition;

		private RivalsHandleEventCardFraternalFeuds actionHandler	= null;

		#endregion

		public override void SetupAndShow (List<RivalsGameCardState> cards, RivalsHandleEventCardFraternalFeuds _actionHandler, CommonGameState _commonGameState = null) {
			BaseSetup ();

			actionHandler			= _actionHandler;

			// No cancel for this step; CheckShowCancelButton reads this flag.
			canBeCanceled			= false;

			CheckShowConfirmButton ();
			CheckShowCancelButton ();

			SetupPaging (cards.Count);

			CreateAndSetupStackSearchElements (cards);
			SetPagingIndexAndUpdateDisplay (0, true);

			Show ();

			PanCameraToFocusDrawStacks ();
		}

		/// <summary>
		/// Confirm stays hidden because the action completes through the final accepted drop.
		/// </summary>
		protected override void CheckShowConfirmButton () {
			if (confirmButton == null) {
				return;
			}

			confirmButton.gameObject.SetActive (false);
		}

		private void PanCameraToFocusDrawStacks () {
			RivalsCameraController.Instance.PanTo (zoomedCardStackPosition);
		}

		protected override void CheckHandleDragStart (DragAndDropHandler dragHandler) {
			if (!dragHandlerElements.ContainsKey (dragHandler)) {
				return;
			}

			// highlight Stacks
			RivalsGameCardComponent component	= dragHandler.GetComponent<RivalsGameCardComponent> ();
			RivalsThemeSetTypes themeSet		= component.currentState.CardData.ThemeCardDefinition.ThemeSet;
			
			RivalsPrincipalitysComponent.Instance.HighlightStacksOfType (StackType.DrawStack, RivalsHighlightType.EnemyHandCardDiscard, themeSet);

			base.CheckHandleDragStart (dragHandler);
		}

		protected override void CheckHandleDragStop (DragAndDropHandler dragHandler) {
			if (!dragHandlerElements.ContainsKey (dragHandler)) {
				return;
			}

			RivalsPrincipalitysComponent.Instance.HideAllHighlights ();

			// y position for targeted stack
			dragHandler.SetNewTargetY (0f);

			// check stack touched
			RivalsGameStackComponent touchedStack				= RivalsCardClick.Instance.GetTouchedDrawStack (true, true);

			RivalsGameCardComponent component					= dragHandler.GetComponent<RivalsGameCardComponent> ();
			RivalsThemeSetTypes themeSet						= component.currentState.CardData.ThemeCardDefinition.ThemeSet;

			// A drop counts only on a draw stack whose theme set equals the dragged card's.
			// Anything else, including a drop on no stack, returns the card to its slot.
			if (touchedStack == null || touchedStack.themeSet != themeSet) {
				ResetDraggedCard (dragHandler);
				return;
			}

			// invalid calls (because confirm already done) still have to get caught like this
			if (!dragHandlerElements.ContainsKey (dragHandler)) {
				ResetDraggedCard (dragHandler);
				return;
			}

			// send move to game logic
			int cardIndex										= dragHandlerElements[dragHandler].GetCardIndex ();
			int stackIndex										= touchedStack.GetDrawStackIndex ();
			bool discard										= actionHandler.CheckAddCardAndStackSelection (cardIndex, stackIndex);
			if (!discard) {
				ResetDraggedCard (dragHandler);
				return;
			}

			// setup correct state
			dragHandler.isDraggable								= false;

			// Dragging is turned off before the animation starts. Hide runs Reset, which nulls
			// actionHandler, so a callback that finishes after the overlay closed skips
			// confirming.
			RivalsGameStackComponent.AnimateDropCardObjectToStack (dragHandler.gameObject, touchedStack.transform, (AbstractGoTween tween) => {
				// hide card after animation
				dragHandler.gameObject.SetActive (false);

				if (actionHandler != null && actionHandler.IsActionFilledCorrectly ()) {
					actionHandler.ConfirmFraternalFeudsPlayAction ();
					Hide ();
				}
			});
		}

		/// <summary>
		/// Drops the handler reference before base.Reset destroys the card elements.
		/// </summary>
		protected override void Reset () {
			actionHandler			= null;

			base.Reset ();
		}

		/// <summary>
		/// Re-pans to the draw stacks whenever the content is shown again.
		/// </summary>
		protected override void ToggleContent () {
			base.ToggleContent ();

			if (isContentShown) {
				PanCameraToFocusDrawStacks ();
			}
		}

		private void ResetDraggedCard (DragAndDropHandler dragHandler) {
			ResetCardViaDragHandler (dragHandler);
		}
	}
}
