using System;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityGameBase.Core.Extensions;
using Common.GameLogic.Controllers;
using System.Collections.Generic;
using Cyrevio.GamePieceManagement;
using Common.Unity;
using GameHub.Misc.ScreenAnimation;
using Common.Net;


//Enables drag and click and drop action whne the playe reclicks a srtucture
//Removes fromthe animation elements
namespace Cyrevio.Unity.UI.DragAndDropBuild
{
	/// <summary>
	/// Shows the remaining count for one piece type and starts a drag-to-build for it while one of
	/// its actions is available.
	/// </summary>
	public class DragAndDropBuildButton : MonoBehaviour, IPointerDownHandler, IPointerExitHandler
	{
        //Retunrs the building type of teh building
		[SerializeField] GamePieceType gamePieceType;
		public GamePieceType GamePieceType { get { return gamePieceType; } }

		//Actions needed for each type
		[SerializeField] List<CyrevioGameActionId> actionIds;

		//Building to be removes if is needed
		[SerializeField] GamePieceType gamePieceToRemove;

		//The amount of buildings left
		[SerializeField] Text amountText;

		//The action which is current selected
		private CommonGameActionState currentAction;

		//The delayed state event
		private DelayedControllerEvent delayedEvent;

		//Drag and Drop script
		[SerializeField] DragAndDropGamePiece dragAndDrop;
		public DragAndDropGamePiece DragAndDrop { get { return dragAndDrop; } }
        //Player index number
		public int PlayerIndex { get { return CommonNetworking.Instance.LocalPlayer.Details.Index; } }

		//is te edge needed not playable from Cyrevio
		[SerializeField]
		bool isEdge;

		//Is the building menu active to be displayed
		public bool CanBuild { get { return button.interactable; } }

		//Animation callback
		public event Action<bool> OnCanBuild;

		//Editor animation options
		[SerializeField]
		ScreenElementsAnimationController animationController;

		Plane plane;

        //MouseUp build event when is apply the building
		public event Action<HexGridPosition> OnMouseUpOverPosition;

		
		Button button;
		private void Start()
		{
			// The button's interactable flag is the CanBuild state.
			button = gameObject.AddComponentIfNotExists<Button>();

			button.interactable = false; //Disable button
			animationController.Hide();

			// With no event yet, the count reads "0/0".
			SetupText(); 

            //Go over ach build option
			foreach (CyrevioGameActionId id in actionIds)
			{
				UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(id), this, OnGamePieceBuildable);
				UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsCyrevioId(id), this, OnGamePieceNotBuildable);
				// Playing any of these actions refreshes the count.
				UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(id), this, OnSetupPlayerInventory);
			}

			UnityPlayerController.Instance.WhenGameStarted(this, OnGameStarted); 
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_SetupPlayerInventory), this, OnSetupPlayerInventory);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_SetupPlayerInventory), this, OnSetupPlayerInventory);
		}


		//On build event
		void OnBuilt(HexGridPosition position)
		{
			ResetUi();

			// The drop position is written into the candidates before the action is played.
			currentAction.CyrevioGameActionState.AsCandidates.SelectedPosition = position;
			UnityPlayerController.Instance.PlayAction(currentAction);

			ResetCurrentActionButton();

			// These handlers are added again on every OnPointerDown, so they must be removed here
			// to avoid duplicates.
			dragAndDrop.OnBuildCancelled -= OnBuildCancelled;
			dragAndDrop.OnBuilt -= OnBuilt;
			dragAndDrop.OnMouseUpOverPosition -= OnMouseUpOverPosition;
		}

	    private void ResetCurrentActionButton()
	    {
	        currentAction = null;
	        button.interactable = false;

	        // Cancels any earlier pending hide so only one hide runs.
	        StopAllCoroutines(); // If we start building an action will be removed
            // is game decativted we also hide it
	        if (gameObject.activeInHierarchy)
	        {
	            // When the object is inactive, no hide animation runs and OnCanBuild(false) is not
	            // raised.
	            StartCoroutine(HideButtonOnNextFrame());
	        }
	    }

	    private System.Collections.IEnumerator HideButtonOnNextFrame()
	    {
	        yield return new WaitForEndOfFrame();

	        // OnCanBuild(false) is raised only after the hide animation completes.
	        animationController.Hide(() =>
	        {
	            if (OnCanBuild != null)
	            {
	                OnCanBuild(false);
	            }
	        });
	    }

	    //Cancels the current build option
		void OnBuildCancelled()
		{
			ResetUi();

			dragAndDrop.OnBuildCancelled -= OnBuildCancelled;
			dragAndDrop.OnBuilt -= OnBuilt;
			dragAndDrop.OnMouseUpOverPosition -= OnMouseUpOverPosition;
		}

		void OnGameStarted(DelayedControllerEvent delayed)
		{
			SetupText(delayed);
		}

		void OnSetupPlayerInventory(CommonGameActionState state, DelayedControllerEvent delayed)
		{
			SetupText(delayed);
		}
		//If the option is not buildable
		void OnGamePieceNotBuildable(CommonGameActionState state, DelayedControllerEvent delayed)
		{
			SetupText(delayed);
            ResetCurrentActionButton();
		}

        //If the building can be setup
		void OnGamePieceBuildable(CommonGameActionState state, DelayedControllerEvent delayed)
		{
			SetupText(delayed);
			button.interactable = true;

			// Stops a hide queued by an earlier reset so it cannot hide the button that just
			// became buildable.
			StopAllCoroutines();

			animationController.Show();
			currentAction = state;
			delayedEvent = delayed;

			if (OnCanBuild != null)
			{
				OnCanBuild(true);
			}
		}

        //Gets the button amount of elements
        void SetupText(DelayedControllerEvent delayed = null, bool minusOne = false)
        {
            // Every call replaces the stored event, including with null. ResetUi passes the stored
            // one back in.
            delayedEvent = delayed;

            if (delayedEvent == null)
            {
                SetAmountText("0/0");
	            return;
            }
            
            // Get Player Inventory
            var playerInventory = delayed.GameState.CyrevioGameState.Player[PlayerIndex].Inventory;
            
            // Avaible buildings
            int buildingsInInventory = playerInventory.GamePieces.FindAll(x => x.Piece.Type == gamePieceType).Count;

            // Initial player inventory count every building on it
            var initialPlayerInventorty = delayed.CyrevioGameState.StaticState.InitialPlayerInventory;
            // The total comes from the starting inventory. For example, 3 of 5 left shows "3/5",
            // and "2/5" while a piece is dragged out.
            int totalAmountOfBuildings = initialPlayerInventorty.GamePieces.FindAll(x => x.Piece.Type == gamePieceType).Count;
            
            if (minusOne)
            {
                buildingsInInventory--;
            }

	        string text = buildingsInInventory + "/" + totalAmountOfBuildings;
            SetAmountText(text);
        }

        //Sets the setup text
        void SetAmountText(string text)
        {
            if (amountText != null)
                amountText.text = text;
        }

        //Sets the building quantity
        void ResetUi()
        {
            SetupText(delayedEvent, false);
        }

        //Shows one building less while a piece is dragged out of the button
        public void OnPointerExit(PointerEventData eventData)
        {
            // Only during a drag; ResetUi restores the real count after the build or cancel.
            if (dragAndDrop.IsDragging)
            {
                SetupText(delayedEvent, true);
            }
        }

		public void OnPointerDown(PointerEventData eventData)
		{
		    // Presses are ignored while a build menu element is selected or the quick build menu
		    // is open.
		    bool isBuildMenuOpen = BuildMenuGenerator.Instance.GetLocalPlayerMenu().IsElementSelected || QuickBuildMenu.Instance.IsMenuActive;
			bool mouseButtonDown = eventData.button == PointerEventData.InputButton.Left;

            // If menu is not on, dragging is off, action is being played and is left click
			if (!isBuildMenuOpen && !dragAndDrop.IsDragging && currentAction != null && mouseButtonDown)
			{
				// Removed again in OnBuilt or OnBuildCancelled. The IsDragging check keeps one set
				// of handlers per drag.
				dragAndDrop.OnBuildCancelled += OnBuildCancelled;
				dragAndDrop.OnBuilt += OnBuilt;
				dragAndDrop.OnMouseUpOverPosition += OnMouseUpOverPosition;
				
				dragAndDrop.StartDraggin(gamePieceType, isEdge, gamePieceToRemove);
			}
		}
	}
}
