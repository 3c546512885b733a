/*
 * Shows and resolves placement candidates on the hex board. When the player controller reports a
 * selectable action, the code spawns a tappable marker for each valid position: a candidate prefab
 * with an aurora, a preview board piece and the pieces already standing there. When another player
 * or the auto bot plays an action, it builds one preselected candidate at the chosen position and
 * animates it into place. Taps go through HandleTouchEnd, which selects a candidate and points the
 * confirm button at CandidateConfirmed. Placement and removal flows hold a DelayedControllerEvent
 * with Wait; ConnectPieceToBoard, RemovPieceFromBoard and the swap callbacks release it, and Reset
 * destroys the group. CandidateControllerIsActive and queueForActions serialise the requests
 * routed through QueueAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrevio;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.GamePieceManagement;
using Cyrevio.GameLogic.Rules;
using Cyrevio.Unity;
using Cyrevio.Unity.BoardPieces;
using Cyrevio.Unity.UI.Buttons;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu;
using Common.IngameMenu.ViewControllers;
using Common.Net;
using Common.Tutorials;
using Common.Unity;
using Common.Unity.UI;
using Common.Unity.Utilities;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase;
using UnityGameBase.Core.Input;

namespace Cyrevio.Unity.Components
{
    /// <summary>
    /// Derives from GameComponentSingleton, so a single shared component owns the one
    /// CandidateGroup and all the flow state below.
    /// </summary>
    public class CyrevioCandidateControllerComponent : GameComponentSingleton<CyrevioCandidateControllerComponent>
    {
        /// <summary>
        /// Raised from HandleTouchEnd with the hex position of a newly selected candidate; a repeat
        /// tap on the already selected candidate does not raise it.
        /// </summary>
        public event Action<HexGridPosition> OnCandidateClicked;
		/// <summary>
		/// Raised by CreateMoveShipCandidatesFromAction with the ship being moved, before the
		/// tutorial check, so it fires even when no candidates end up being built.
		/// </summary>
		public event Action<HexGridPosition> OnMoveShipClicked;
		/// <summary>
		/// Invoked in CandidateConfirmed after the place or remove animation is started and before
		/// the action is handed to UnityPlayerController.PlayAction.
		/// </summary>
		public event Action executeAfterCandidateClick;
		/// <summary>
		/// Invoked at the end of CreateCandidatesFromAction once every valid position has a
		/// candidate; the creators that build candidates themselves do not raise it.
		/// </summary>
		public event Action executeAfterCandidatesShown;
		/// <summary>
		/// Invoked by BuildCanceled after the candidates are torn down and the cancel button is
		/// hidden.
		/// </summary>
		public event Action executeAfterBuildCanceled;
		/// <summary>
		/// Raised only through the public OnMoveCancelled.
		/// </summary>
		public event Action executeAfterMoveCancelled;

        /// <summary>
        /// Root prefab of every candidate; the code reads CyrevioCandidateComponent,
        /// GamePieceComponent, BoxCollider, Animator and CandidateAnimationController from it, so
        /// those must be present.
        /// </summary>
        [SerializeField] private GameObject CanditatePrefab;
        /// <summary>
        /// Glow instantiated once per candidate and handed to AttachAurora; its x and y scale come
        /// from the aurora scale argument while z stays 1.
        /// </summary>
        [SerializeField] private GameObject AuroraPrefab;
	    /// <summary>
	    /// Spawned at the candidate's position by ConnectPieceToBoard after a piece is connected to
	    /// the board.
	    /// </summary>
	    [SerializeField] private GameObject cloudParticlePrefab;

        /// <summary>
        /// Parent of the current candidate set; null while nothing is shown, which
        /// IsSelectionActive, GetCandidates and HandleTouchEnd test.
        /// </summary>
        private GameObject CandidateGroup;
        /// <summary>
        /// Candidate chosen by a tap or built for a replayed action; Reset clears it, and
        /// SetupSelectedCandidateFromRemoteAction builds a new one only while it is null.
        /// </summary>
        private GameObject SelectedCandidate;
        /// <summary>
        /// Hold the two value chip candidates of an Inventor swap; each connect callback nulls its
        /// own field, and whichever finishes second resets and releases the event.
        /// </summary>
        private GameObject SwapCandidateA;
        private GameObject SwapCandidateB;
        /// <summary>
        /// Deferred candidate requests from QueueAction, run oldest first by NextActionInQueue
        /// while CandidateControllerIsActive is set.
        /// </summary>
        private List<System.Action> queueForActions = new List<System.Action>();

	    /// <summary>
	    /// Lets a tap reach candidates even when the pointer is over a UI element.
	    /// </summary>
	    public bool IgnoreUiOnClick { get; set; }

	    /// <summary>
	    /// Event the current flow holds with Wait. It is released when a piece is connected or
	    /// removed, or when the Smith cancel button is pressed. Reset does not clear it, so it
	    /// outlives the candidate group.
	    /// </summary>
	    private DelayedControllerEvent DelayedEvent;
	    /// <summary>
	    /// Aurora scales: 2.0 for value chips, 1.7 for cities, metropolises, walls and barbarian
	    /// losses, and 1.5 for knights and for pieces offered for removal.
	    /// </summary>
	    private float valueChipAuroraScale = 2.0f;
	    private float selectCityScale = 1.7f;
	    private float selectKnightScale = 1.5f;
	    /// <summary>
	    /// Window in seconds within which a second tap on the same candidate confirms it;
	    /// doubleClickTime records when the current window started.
	    /// </summary>
	    [SerializeField] private float doubleClickMaxTime = 0.25f;
	    private float doubleClickTime = 0f;
	    /// <summary>
	    /// When set, confirming removes the selected piece instead of placing one; the removal
	    /// creators set it and Reset clears it.
	    /// </summary>
	    private bool removeSelectedGamePiece = false;
	    /// <summary>
	    /// Set by ChooseCandidatesFromAutoBot so the next played action is replayed even for the
	    /// local player; PlaceGamePiece clears it again.
	    /// </summary>
	    private bool autoBotRollOut = false;

		/// <summary>
		/// True while a candidate flow runs; QueueAction queues instead of starting while it is
		/// set, and NextActionInQueue clears it once the queue is empty.
		/// </summary>
		public bool CandidateControllerIsActive { get; private set; }

        /// <summary>
        /// Registers all handlers, tied to this component so OnDestroy can drop them.
        /// Action-available handlers build candidates for the player who must choose. Action-played
        /// handlers replay the chosen result when it came from another player or the auto bot.
        /// </summary>
        void Start()
        {
	        // Every touch end arrives here; HandleTouchEnd filters it down to taps that hit a
	        // candidate.
	        UGB.Input.TouchEnd += HandleTouchEnd;
            // Clears candidates left over from an earlier game when a game starts.
            UnityPlayerController.Instance.WhenGameStarted(this, OnStartGame);

            // Action-available subscriptions. Most build candidates of the piece type the action
            // asks for; Cak_Cancel_Smith instead arms the cancel button.
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartPhase_BuildSettlement), this, CreateSettlementCandidates);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartPhase_BuildRoad), this, CreateRoadCandidates);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuildFreeRoad), this, CreateRoadCandidates);
	        UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartPhase_BuildFreeRoad), this, CreateRoadCandidates);
	        UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_Robber_Move), this, CreateRobberCandidates);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Merchant), this, CreateMerchantCandidates);
	        UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Engineer), this, CreateWallCandidates);
	        UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Smith), this, CreateUpgradeKnightCandidates);
	        UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Cancel_Smith), this, ShowCancelButton);
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Inventor), this, CreateValueChipCandidates);
	        UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Bishop), this, CreateRobberCandidates);
		    // Intrigue, deserter knight selection and both Diplomat variants share
		    // CreateCandidatesToRemove, which offers existing pieces for removal instead of new
		    // ones.
		    UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Intrigue), this, CreateCandidatesToRemove);
		    UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_StartPhase_BuildSettlement), this, CreateSettlementCandidates);
		    UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_StartPhase_BuildCity), this, CreateCityCandidates);
		    UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_StartPhase_BuildRoad), this, CreateRoadCandidates);
	        UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BuildMetropol), this, CreateMetropolCandidates);
	        UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_LoseMetropol), this, CreateLoseMetropolCandidates);
	        UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BarbariansLoseCity), this, CreateLoseCityCandidates);
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_ReplaceKnight), this, CreateReplaceKnightCandidates);
		    UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Deserter_SelectKnight), this, CreateCandidatesToRemove);
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Deserter_BuildKnight), this, CreateDeserterBuildKnightCandidates);
	        UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Diplomat), this, CreateCandidatesToRemove);
	        UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Diplomat_PlaceRoad), this, CreateRoadCandidates);
            // The seafarer start-phase road builds road and ship candidates together, directly and
            // without the queue.
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_StartPhase_BuildRoadShip), this, CreateRoadShipCandidates);
	        UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_StartPhase_BuildSettlement), this, CreateSettlementCandidates);
		    UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_RobberPirat_Move), this, CreatePiratCandidates);
		    UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.CakSf_StartPhase_BuildSettlement), this, CreateSettlementCandidates);
		    UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.CakSf_StartPhase_BuildCity), this, CreateCityCandidates);
		    UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.CakSf_PlayProgressCard_Diplomat), this, CreateCandidatesToRemove);
		    UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Medicine_BuildCity), this, CreateCityCandidates);

			// Action-played subscriptions. Several ids share one handler when they result in the
			// same kind of piece, for example every settlement variant uses OnPlaceSettlement.
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartPhase_BuildSettlement), this, OnPlaceSettlement);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuildSettlement), this, OnPlaceSettlement);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartPhase_BuildRoad), this, OnPlaceRoad);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuildRoad), this, OnPlaceRoad);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuildFreeRoad), this, OnPlaceRoad);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartPhase_BuildFreeRoad), this, OnPlaceRoad);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuildCity), this, OnPlaceCity);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BuildCity), this, OnPlaceCity);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_Robber_Move), this, OnPlaceRobber);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Merchant), this, OnPlaceMerchant);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Engineer), this, OnPlaceWall);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Smith), this, OnPlaySmithCard);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Inventor), this, OnSwapValuChips);
		    // The Bishop card reuses the robber replay.
		    UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Bishop), this, OnPlaceRobber);
		    UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Intrigue), this, OnRemoveSelectedPiece);
		    UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Deserter_SelectKnight), this, OnRemoveSelectedPiece);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Deserter_BuildKnight), this, OnDeserterPlaceKnight);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Medicine_BuildCity), this, OnPlaceCity);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Diplomat), this, OnRemoveRoad);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Diplomat_PlaceRoad), this, OnPlaceRoad);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_StartPhase_BuildSettlement), this, OnPlaceSettlement);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_StartPhase_BuildCity), this, OnPlaceCity);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_StartPhase_BuildRoad), this, OnPlaceRoad);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BuildMetropol), this, OnPlaceMetropol);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_LoseMetropol), this, OnLoseMetropol);
		    // Building a wall outside the Engineer card replays through the same handler as the
		    // Engineer card.
		    UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BuildWall), this, OnPlaceWall);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BarbariansLoseCity), this, OnPlaceLoseCity);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BuildKnight), this, OnPlaceKnight);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_MoveKnight), this, OnMoveKnight);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_UpgradeKnight), this, OnUpgradeKnight);
		    UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_BuildSettlement), this, OnPlaceSettlement);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_StartPhase_BuildRoadShip), this, OnPlaceRoadShip);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_StartPhase_BuildSettlement), this, OnPlaceSettlement);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_RobberPirat_Move), this, OnPlaceRobberPirat);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_BuildFreeRoad), this, OnPlaceRoadShip);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_StartPhase_BuildFreeRoad), this, OnPlaceRoadShip);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_BuildShip), this, OnPlaceShip);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_MoveShip), this, OnMoveShip);
	        // A resource reduction removes a value chip rather than placing one.
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_ReductionInResources), this, OnRemoveValueChip);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.CakSf_StartPhase_BuildSettlement), this, OnPlaceSettlement);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.CakSf_StartPhase_BuildCity), this, OnPlaceCity);
	        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.CakSf_PlayProgressCard_Diplomat), this, OnRemoveRoad);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.CakSf_PlayProgressCard_Diplomat_PlaceRoad), this, OnPlaceRoadShip);

			// These two played actions and the four available actions below go through
			// QueueAction, so they wait for a running candidate flow instead of replacing its
			// group.
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_Check_Treasure), this,QueueAction);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_ReplaceKnight), this,QueueAction);

			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_BuildFreeRoad), this, QueueAction);
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_StartPhase_BuildFreeRoad), this, QueueAction);
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_ReductionInResources), this, QueueAction);
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.CakSf_PlayProgressCard_Diplomat_PlaceRoad), this, QueueAction);
		}

		/// <summary>
		/// Called when a flow ends. It runs the oldest queued request and keeps
		/// CandidateControllerIsActive true, or clears the flag when nothing waits. The item is
		/// removed before it runs, so a request that finishes at once and calls back here sees the
		/// shortened queue.
		/// </summary>
		private void NextActionInQueue()
		{
			if (queueForActions.Count > 0)
			{
				var nextAction = queueForActions[0];
				queueForActions.RemoveAt(0);
				nextAction();
			}
			else
			{
				CandidateControllerIsActive = false;
			}
		}

		/// <summary>
		/// Wraps the action in a closure for its handler, then starts it at once or queues it.
		/// Example: a free road request that arrives while a treasure reveal is animating goes into
		/// queueForActions. NextActionInQueue runs it after RemovPieceFromBoard ends the reveal.
		/// </summary>
		private void QueueAction(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			Action candidateAction = null;
			switch (action.CommonActionId.CyrevioActionId.Value)
			{
				case CyrevioGameActionId.Seafarer_Check_Treasure:
					candidateAction = () => { OnRevealTreasure(action, delayedEvent); };
					break;
				case CyrevioGameActionId.Seafarer_StartPhase_BuildFreeRoad:
				case CyrevioGameActionId.Seafarer_BuildFreeRoad:
					candidateAction = () => { CreateRoadShipCandidates(action, delayedEvent); };
					break;
				case CyrevioGameActionId.Seafarer_ReductionInResources:
					candidateAction = () => { RemoveValueChipCandidates(action, delayedEvent); };
					break;
				// A Diplomat road placement on a seafarer map builds road or ship candidates
				// depending on the piece type already chosen in the action.
				case CyrevioGameActionId.CakSf_PlayProgressCard_Diplomat_PlaceRoad:
					candidateAction = () =>
					{
						if (action.CyrevioGameActionState.AsCandidates.SelectedType == GamePieceType.Road)
						{
							CreateRoadCandidates(action, delayedEvent);
						}
						else
						{
							CreateShipCandidates(action,delayedEvent);
						}
						
					};
					break;
				case CyrevioGameActionId.Cak_ReplaceKnight:
					candidateAction = () => { OnReplacedKnight(action, delayedEvent); };
					break;
			}

			// Only requests routed through this method are gated; handlers registered directly in
			// Start run regardless of the flag.
			if (CandidateControllerIsActive)
			{
				queueForActions.Add(candidateAction);
			}
			else
			{
				// The flag is raised before the closure runs, so a request arriving during it is
				// queued.
				CandidateControllerIsActive = true;
				candidateAction();
			}
			
		}
		
		/// <summary>
		/// Undoes the touch subscription and every controller subscription tied to this object; the
		/// player controller may already be gone during teardown, hence the null check.
		/// </summary>
		void OnDestroy()
        {
            UGB.Input.TouchEnd -= HandleTouchEnd;
            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(gameObject);
            }
        }

        /// <summary>
        /// Discards any candidates from a previous game through Reset.
        /// </summary>
        private void OnStartGame(DelayedControllerEvent delayedEvent)
        {
            Reset();
        }

		/// <summary>
		/// Shows the confirm build button only while the current tutorial quest counts as
		/// fulfilled.
		/// </summary>
		public void UpdateTutorialState(string hintKey, Action onDone)
		{
			CyrevioConfirmBuildButton.Instance.gameObject.SetActive(MonoBehaviourSingleton<IngameTutorialController>.Instance.IsQuestFulfilled());
		}

        /// <summary>
        /// Common creator shape: store and hold the delayed event, then let
        /// CreateCandidatesFromAction replace the group with one candidate per valid position.
        /// Reset inside that call leaves DelayedEvent untouched, so the hold survives.
        /// </summary>
        private void CreateSettlementCandidates(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            DelayedEvent = delayedEvent;
            DelayedEvent.Wait(this);

            CreateCandidatesFromAction(GamePieceType.Settlement, action);
        }

        private void CreateRoadCandidates(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            DelayedEvent = delayedEvent;
            DelayedEvent.Wait(this);

            CreateCandidatesFromAction(GamePieceType.Road, action);
        }

        private void CreateCityCandidates(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            DelayedEvent = delayedEvent;
            DelayedEvent.Wait(this);

            CreateCandidatesFromAction(GamePieceType.City, action);
        }

		/// <summary>
		/// Shared by the robber move and the Bishop card; robber candidates attach no existing
		/// pieces because FindPrevBoardPieces returns nothing for robbers.
		/// </summary>
		private void CreateRobberCandidates(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			DelayedEvent = delayedEvent;
			DelayedEvent.Wait(this);

			CreateCandidatesFromAction(GamePieceType.Robber, action);
		}

	    private void CreateMerchantCandidates(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
		    DelayedEvent = delayedEvent;
		    DelayedEvent.Wait(this);

		    CreateCandidatesFromAction(GamePieceType.Merchant, action);
	    }

	    /// <summary>
	    /// Metropolis candidates take the city at each corner but not its wall, because
	    /// FilterPrevPiecesFromType drops walls for metropolis and city types.
	    /// </summary>
	    private void CreateMetropolCandidates(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
		    DelayedEvent = delayedEvent;
		    DelayedEvent.Wait(this);

		    CreateCandidatesFromAction(GamePieceType.Metropol, action, selectCityScale);
	    }

	    /// <summary>
	    /// Losing a metropolis previews a City at each valid position, at the city aurora scale.
	    /// </summary>
	    private void CreateLoseMetropolCandidates(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
		    DelayedEvent = delayedEvent;
		    DelayedEvent.Wait(this);

		    CreateCandidatesFromAction(GamePieceType.City, action, selectCityScale);
	    }

	    /// <summary>
	    /// Wall candidates attach no existing pieces, since FilterPrevPiecesFromType returns an
	    /// empty list for walls.
	    /// </summary>
	    private void CreateWallCandidates(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
		    DelayedEvent = delayedEvent;
		    DelayedEvent.Wait(this);

		    CreateCandidatesFromAction(GamePieceType.Wall, action, selectCityScale);
	    }

	    /// <summary>
	    /// The preview type is the action's NewSettlementType, so each candidate shows the piece
	    /// that remains after the barbarian loss.
	    /// </summary>
	    private void CreateLoseCityCandidates(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    { 
		    DelayedEvent = delayedEvent;
            DelayedEvent.Wait(this);

		    var candidateType = action.CyrevioGameActionState.AsLoseCityFromBarbarians.NewSettlementType;
		    CreateCandidatesFromAction(candidateType, action, selectCityScale);
	    }

	    /// <summary>
	    /// Reached only from the Diplomat road branch of QueueAction.
	    /// </summary>
	    private void CreateShipCandidates(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			DelayedEvent = delayedEvent;
		    DelayedEvent.Wait(this);

		    CreateCandidatesFromAction(GamePieceType.Ship, action);
		}

	    /// <summary>
	    /// Builds road candidates on land edges and ship candidates on water edges in one group.
	    /// Unlike CreateCandidatesFromAction it neither sets CandidateControllerIsActive nor raises
	    /// executeAfterCandidatesShown. Reset runs before Wait here, which is harmless because
	    /// Reset leaves DelayedEvent alone.
	    /// </summary>
	    private void CreateRoadShipCandidates(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
			Reset();
			CreateGroupObject();
			DelayedEvent = delayedEvent;
			DelayedEvent.Wait(this);

			var landPositions = action.CyrevioGameActionState.AsSelectPositionOnTile.LandPositions;
		    var waterPositions = action.CyrevioGameActionState.AsSelectPositionOnTile.WaterPositions;

		    // One copy per piece type: every road candidate shares the first copy and every ship
		    // candidate the second.
		    CreateAndCheckForTwoCandidates(landPositions, waterPositions, GamePieceType.Road, action.Copy());
		    CreateAndCheckForTwoCandidates(waterPositions, landPositions, GamePieceType.Ship, action.Copy());
	    }

	    /// <summary>
	    /// Creates createType candidates at the createList positions. A position also found in
	    /// checkList is an edge that can take either piece, so its candidate shrinks to 0.6. It is
	    /// also nudged toward the tile it belongs to, keeping the road and ship candidates on that
	    /// edge apart.
	    /// </summary>
	    private void CreateAndCheckForTwoCandidates(List<HexGridPosition> createList, List<HexGridPosition> checkList,GamePieceType createType, CommonGameActionState action)
	    {
		    foreach (var position in createList)
		    {
				float scaling = 1.0f;
				if (checkList.Contains(position))
				{
					scaling = 0.6f;
				}
				var boardPiece = CreateBoardPieceForCandidate(createType, position);
				var candidate = SetupCandidateBones(createType, action, position, new List<GameObject>(), boardPiece, scaling);

				if (checkList.Contains(position))
				{
					// check is the edge centre; where becomes the centre of the water tile for a
					// ship or the land tile for a road, taking tileA when it matches and tileB
					// otherwise.
					var check = HexGridWorldSpace.GetWorldPosition(position.AsEdgePos);
					Vector3 where;

					var tileA = BoardQuery.GetTileAt(position.AsEdgePos.FaceA, DelayedEvent.CyrevioGameState);
					var tileB = BoardQuery.GetTileAt(position.AsEdgePos.FaceB, DelayedEvent.CyrevioGameState);

					if (createType == GamePieceType.Ship)
					{
						if (tileA.Piece.AsTile.Type == TileTypes.Water)
						{
							where = HexGridWorldSpace.GetWorldPosition(tileA.Position.AsFacePos);
						}
						else
						{
							where = HexGridWorldSpace.GetWorldPosition(tileB.Position.AsFacePos);
						}
					}
					else
					{
						if (tileA.Piece.AsTile.Type != TileTypes.Water)
						{
							where = HexGridWorldSpace.GetWorldPosition(tileA.Position.AsFacePos);
						}
						else
						{
							where = HexGridWorldSpace.GetWorldPosition(tileB.Position.AsFacePos);
						}
					}

					// Subtracting 0.2 times (edge minus tile centre) pulls the candidate a fifth
					// of that distance toward the tile. Example: edge at x = 1 and water tile
					// centre at x = 0 give an offset of 1, so the ship candidate shifts by −0.2
					// along x, while the road candidate shifts toward the land tile.
					var offset = check - where;

					candidate.transform.position -= offset * 0.2f;
				}
		    }
	    }

	    /// <summary>
	    /// Land positions get robber candidates and water positions pirate candidates.
	    /// MovedGamePiece is overwritten on the shared action just before each Copy, so each
	    /// candidate's action names the robber or pirate tile that will move.
	    /// </summary>
	    private void CreatePiratCandidates(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
		    DelayedEvent = delayedEvent;
            DelayedEvent.Wait(this);

			Reset();
            CreateGroupObject();

			foreach(var position in action.CyrevioGameActionState.AsSelectPositionOnTile.LandPositions)
			{
				action.CyrevioGameActionState.AsCandidates.MovedGamePiece = BoardQuery.GetRobberTile(delayedEvent.CyrevioGameState);
				var candidateObject = CreateBoardPieceForCandidate(GamePieceType.Robber, position);
				SetupCandidateBones(GamePieceType.Robber, action.Copy(), position, new List<GameObject>(), candidateObject);
			}

			foreach (var position in action.CyrevioGameActionState.AsSelectPositionOnTile.WaterPositions)
			{
				action.CyrevioGameActionState.AsCandidates.MovedGamePiece = BoardQuery.GetPiratTile(delayedEvent.CyrevioGameState);
				var candidateObject = CreateBoardPieceForCandidate(GamePieceType.Pirat, position);
				SetupCandidateBones(GamePieceType.Pirat, action.Copy(), position, new List<GameObject>(), candidateObject);
			}
	    }

	    /// <summary>
	    /// For each knight the Smith may upgrade, the preview piece is the next type from
	    /// CakKnightUpgradeRule while the candidate keeps the current type. The preview copies the
	    /// knight's active state, with a missing value counted as inactive. All these candidates
	    /// share the one action object.
	    /// </summary>
	    private void CreateUpgradeKnightCandidates(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			DelayedEvent = delayedEvent;
			DelayedEvent.Wait(this);

			Reset();
			CreateGroupObject();

			foreach (var position in action.CyrevioGameActionState.AsUsingKnight.PossibleKnights)
			{
				var knight = BoardQuery.GetUnitAtPosition(delayedEvent.CyrevioGameState, position);
				var upgradeKnightType = CakKnightUpgradeRule.GetNextKnightType(knight.Piece.Type);
				// Existing pieces are looked up with the current knight type, so the knight being
				// upgraded is attached to its candidate.
				var prevBoardPeices = FindPrevBoardPieces(knight.Piece.Type, position);
				var boardPiece = CreateBoardPieceForCandidate(upgradeKnightType, position);
				SetupCandidateBones(knight.Piece.Type, action, position, prevBoardPeices, boardPiece, selectKnightScale);
				boardPiece.GetComponent<CyrevioKnightBasicBoardPiece>().IsActive = knight.Piece.IsActive.GetValueOrDefault(false);
			}
		}

	    /// <summary>
	    /// With no valid positions it returns before Wait, so the event is not held and nothing is
	    /// shown. Otherwise the moved knight's type and active state are previewed at each
	    /// position.
	    /// </summary>
	    public void CreateReplaceKnightCandidates(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
		    if (action.CyrevioGameActionState.AsCandidates.ValidPositions.Count == 0)
		    {
			    return;
		    }
			DelayedEvent = delayedEvent;
			DelayedEvent.Wait(this);

			Reset();
			CreateGroupObject();

			var movedKnight = action.CyrevioGameActionState.AsCandidates.MovedGamePiece;

		    foreach (var position in action.CyrevioGameActionState.AsCandidates.ValidPositions)
		    {
			    var boardPiece = CreateBoardPieceForCandidate(movedKnight.Piece.Type, position);
			    SetupCandidateBones(movedKnight.Piece.Type, action, position, new List<GameObject>(), boardPiece);
				boardPiece.GetComponent<CyrevioKnightBasicBoardPiece>().IsActive = movedKnight.Piece.IsActive.GetValueOrDefault(false);
			}
	    }

	    /// <summary>
	    /// Also returns early, without holding the event, when MovedGamePiece is null; the preview
	    /// keeps the deserted knight's own type and active state.
	    /// </summary>
	    public void CreateDeserterBuildKnightCandidates(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
			if (action.CyrevioGameActionState.AsCandidates.ValidPositions.Count == 0 || action.CyrevioGameActionState.AsCandidates.MovedGamePiece == null)
			{
				return;
			}
		    DelayedEvent = delayedEvent;
		    DelayedEvent.Wait(this);

		    Reset();
		    CreateGroupObject();

		    var movedKnight = action.CyrevioGameActionState.AsCandidates.MovedGamePiece;

		    foreach (var position in action.CyrevioGameActionState.AsCandidates.ValidPositions)
		    {
			    var upgradeKnightType = movedKnight.Piece.Type; 
			    var boardPiece = CreateBoardPieceForCandidate(upgradeKnightType, position);
			    SetupCandidateBones(upgradeKnightType, action, position, new List<GameObject>(), boardPiece);
				boardPiece.GetComponent<CyrevioKnightBasicBoardPiece>().IsActive = movedKnight.Piece.IsActive.GetValueOrDefault(false);
		    }
	    }

	    /// <summary>
	    /// Only the player named in the action sees removal candidates. No preview piece is
	    /// created. The candidate type is the BoardPieceType of the first existing piece there, so
	    /// each valid position must hold at least one piece that FindPrevBoardPieces keeps.
	    /// </summary>
	    private void CreateCandidatesToRemove(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
			if (CommonNetworking.Instance.LocalPlayer.Details.Index == action.PlayerId.GetValueOrDefault(-1))
			{
				DelayedEvent = delayedEvent;
				DelayedEvent.Wait(this);

				Reset();

				CreateGroupObject();

				removeSelectedGamePiece = true;
				foreach (var position in action.CyrevioGameActionState.AsCandidates.ValidPositions)
				{
					// Undefined goes through the general filter, collecting every piece there
					// except tiles, merchants, value chips, harbors, robbers and pirates.
					var prevBoardPeices = FindPrevBoardPieces(GamePieceType.Undefined, position);
					var pieceColor = prevBoardPeices[0].GetComponent<BoardPiece>().BoardPieceType;
					SetupCandidateBones(pieceColor, action, position, prevBoardPeices, null, selectKnightScale);
				}
			}
		}

	    /// <summary>
	    /// Inventor card: one value chip candidate per valid face. Each candidate's own action copy
	    /// gets SelectedGamePiece set to the chip now lying on that face. When
	    /// FirstSelectedValueChip is already set, every preview chip is drawn with that chip's
	    /// value.
	    /// </summary>
	    private void CreateValueChipCandidates(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
		    DelayedEvent = delayedEvent;
		    DelayedEvent.Wait(this);

		    Reset();
		    CreateGroupObject();

		    var pieceColor = delayedEvent.CyrevioGameState.IntermediateState.FirstSelectedValueChip;

		    foreach (var position in action.CyrevioGameActionState.AsCandidates.ValidPositions)
		    {
			    var boardPiece = CreateBoardPieceForCandidate(GamePieceType.ValueChip, position);
			    var prevBoardPeices = FindPrevBoardPieces(GamePieceType.ValueChip, position);
			    var candidate = SetupCandidateBones(GamePieceType.ValueChip, action.Copy(), position, prevBoardPeices, boardPiece, valueChipAuroraScale);
			    var valueChip = BoardQuery.GetValueChipAt(delayedEvent.CyrevioGameState, position.AsFacePos);
			    var candidateComponent = candidate.GetComponent<CyrevioCandidateComponent>();
			    candidateComponent.AssignedGameAction.CyrevioGameActionState.AsCandidates.SelectedGamePiece = valueChip;

		        if (pieceColor != null)
		        {
		            var valueChipComp = boardPiece.GetComponent<CyrevioValueChipGameComponent>();
		            valueChipComp.ChipValue = pieceColor.Piece.AsValueChip.Value;
		            valueChipComp.UpdateTexture();
		        }
		    }
	    }

	    /// <summary>
	    /// Resource reduction in removal mode, with no preview piece. Each candidate's action copy
	    /// records the chip, its position and its number, so confirming a candidate sends exactly
	    /// which chip is removed.
	    /// </summary>
	    private void RemoveValueChipCandidates(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
		    DelayedEvent = delayedEvent;
		    DelayedEvent.Wait(this);

		    Reset();
		    CreateGroupObject();

		    removeSelectedGamePiece = true;
		    foreach (var position in action.CyrevioGameActionState.AsReductionInResources.PossibleValueChips)
		    {
			    var prevBoardPeices = FindPrevBoardPieces(GamePieceType.ValueChip, position);
			    var candidate = SetupCandidateBones(GamePieceType.ValueChip, action.Copy(), position, prevBoardPeices, null, valueChipAuroraScale);
			    var valueChip = BoardQuery.GetValueChipAt(delayedEvent.CyrevioGameState, position.AsFacePos);
			    var candidateComponent = candidate.GetComponent<CyrevioCandidateComponent>();
			    candidateComponent.AssignedGameAction.CyrevioGameActionState.AsCandidates.SelectedGamePiece = valueChip;
			    candidateComponent.AssignedGameAction.CyrevioGameActionState.AsReductionInResources.SelectedValueChip = valueChip.Position;
			    candidateComponent.AssignedGameAction.CyrevioGameActionState.AsReductionInResources.ValueChipNumber = valueChip.Piece.AsValueChip.Value;
		    }
	    }

        /// <summary>
        /// Builds bare aurora markers under a new object named candidateAuroras rather than
        /// CandidateGroup, so Reset and DestroyGroupObject do not remove it; the caller owns the
        /// returned object.
        /// </summary>
        public GameObject CreateAurorasFromPositions(GamePieceType candidateType, List<HexGridPosition> positions, float auroraScale = 1.0f)
        {
            var tx = new GameObject("candidateAuroras");

            foreach (var pos in positions)
            {
                var candidate = SetupCandidateAuroraOnly(tx, candidateType, pos, auroraScale);
            }

            return tx;
        }

        /// <summary>
        /// A reduced SetupCandidateBones: no preview or existing pieces, no action, layer or
        /// colour, and the marker is parented to parentTx.
        /// </summary>
        private GameObject SetupCandidateAuroraOnly(GameObject parentTx, GamePieceType candidateType, HexGridPosition candidatePosition, float auroraScale = 1.0f)
        {
            var candidate = UnityEngine.Object.Instantiate(CanditatePrefab);
            candidate.transform.SetParent(parentTx.transform);

            var aurora = UnityEngine.Object.Instantiate(AuroraPrefab);
            aurora.transform.localScale = new Vector3(auroraScale, auroraScale, 1.0f);

            var candidateComponent = candidate.GetComponent<CyrevioCandidateComponent>();
            candidateComponent.PieceType = candidateType;
            candidateComponent.SetBoardPieceActive(false);
            candidateComponent.AttachAurora(aurora);

            var gamePieceComponent = candidate.GetComponent<GamePieceComponent>();
            gamePieceComponent.BoardPosition = new BoardPosition(candidatePosition);
            gamePieceComponent.SnapWorldSpacePosition(true);

            return candidate;
        }

        /// <summary>
        /// Assembles one candidate: aurora, filtered existing pieces, optional preview piece,
        /// parent CandidateGroup, board position, and the action that confirming it will play.
        /// CandidateGroup must already exist, so callers run CreateGroupObject first. A null
        /// boardPiece gives a removal or reveal marker with nothing new to show.
        /// </summary>
        private GameObject SetupCandidateBones(GamePieceType candidateType, CommonGameActionState action, HexGridPosition candidatePosition, List<GameObject> previousBoardPieces, GameObject boardPiece, float auroraScale = 1.0f)
        {
            var candidate = UnityEngine.Object.Instantiate(CanditatePrefab);

            var aurora = UnityEngine.Object.Instantiate(AuroraPrefab);
            aurora.transform.localScale = new Vector3(auroraScale, auroraScale, 1.0f);

            var candidateComponent = candidate.GetComponent<CyrevioCandidateComponent>();
            candidateComponent.PieceType = candidateType;
            candidateComponent.SetBoardPieceActive(false);
            candidateComponent.AttachAurora(aurora);
            candidateComponent.AttachPrevBoardPieces(FilterPrevPiecesFromType(candidateType, previousBoardPieces));
            candidateComponent.AttachBoardPiece(boardPiece);

            candidate.transform.SetParent(CandidateGroup.transform);
            candidate.layer = 8;

            var gamePieceComponent = candidate.GetComponent<GamePieceComponent>();
            gamePieceComponent.BoardPosition = new BoardPosition(candidatePosition);
            gamePieceComponent.SnapWorldSpacePosition(true);

            // HandleTouchEnd later gives this action to the confirm button, and
            // ConnectPieceToBoard reads its SelectedPosition and PlayerId.
            candidateComponent.AssignedGameAction = action;

            // Robbers, pirates and value chips are not tinted; any other preview piece takes the
            // acting player's slot colour, which needs action.PlayerId to have a value.
            if (candidateType != GamePieceType.Robber 
                && candidateType != GamePieceType.ValueChip 
                && boardPiece != null 
                && candidateType != GamePieceType.Pirat)
            {
                boardPiece.GetComponent<CyrevioColoredBoardPieceGameComponent>().PieceColor = ColorHelper.GetGameColorBySlotId(action.PlayerId.Value);
            }

            return candidate;
        }

	    /// <summary>
	    /// Chooses which existing pieces a candidate takes over: walls take none, cities and
	    /// metropolises take all except walls, and every other type takes the list unchanged.
	    /// Example: a corner with a city and a wall gives [] for Wall, [city] for Metropol and
	    /// [city, wall] for Undefined.
	    /// </summary>
	    private List<GameObject> FilterPrevPiecesFromType(GamePieceType candidateType, List<GameObject> previousBoardPieces)
	    {
		    // Works on a new list, so dropping walls never changes the caller's list.
		    var newPieces = new List<GameObject>(previousBoardPieces);

		    if (candidateType == GamePieceType.Wall)
		    {
			    return new List<GameObject>();
		    }

		    if (candidateType == GamePieceType.Metropol || candidateType == GamePieceType.City)
		    {
			    foreach (var boardPiece in previousBoardPieces)
			    {
				    if (boardPiece.GetComponent<BoardPiece>().BoardPieceType == GamePieceType.Wall)
				    {
					    newPieces.Remove(boardPiece);
				    }
			    }
		    }

		    return newPieces;
	    }

        /// <summary>
        /// Hides the preview piece of a candidate that loses the selection.
        /// </summary>
        private void ResetCandidate(GameObject candidate)
        {
            var candidateComponent = candidate.GetComponent<CyrevioCandidateComponent>();
            candidateComponent.SetBoardPieceActive(false);
        }

        /// <summary>
        /// Creates the preview piece through GamePieceManager and records it in candidateComps, so
        /// DestroyGroupObject can hand unplaced previews back to the manager.
        /// </summary>
        private GameObject CreateBoardPieceForCandidate(GamePieceType candidateType, HexGridPosition position)
	    {
		    var tempPiece = GamePieceManager.Instance.CreateGamePiece(candidateType, null);
		    candidateComps.Add(tempPiece);
		    return tempPiece.gameObject;
        }

		/// <summary>
		/// Common builder: clears the previous set, marks the controller active, adds one candidate
		/// per ValidPositions entry and raises executeAfterCandidatesShown. All these candidates
		/// share the same action object. An empty ValidPositions still leaves an empty group, the
		/// flag set and the event raised.
		/// </summary>
		public void CreateCandidatesFromAction(GamePieceType candidateType, CommonGameActionState action, float auroraScale = 1.0f)
        {
			Reset();
            CreateGroupObject();

            CandidateControllerIsActive = true;
			foreach (var candidatePosition in action.CyrevioGameActionState.AsCandidates.ValidPositions)
			{
				CreateCandidate(candidateType, action, auroraScale, candidatePosition);
			}
			if (executeAfterCandidatesShown != null)
			{
				executeAfterCandidatesShown();
			}
        }

	    /// <summary>
	    /// The same candidateType drives the existing-piece lookup, the preview piece and the
	    /// candidate itself.
	    /// </summary>
	    private void CreateCandidate(GamePieceType candidateType, CommonGameActionState action, float auroraScale, HexGridPosition candidatePosition)
	    {
		    var prevBoardPieces = FindPrevBoardPieces(candidateType, candidatePosition);
		    var boardPieceType = candidateType;
		    var boardPiece = CreateBoardPieceForCandidate(boardPieceType, candidatePosition);
		    SetupCandidateBones(candidateType, action, candidatePosition, prevBoardPieces, boardPiece, auroraScale);
	    }

	    /// <summary>
	    /// Knight move candidates at the knight aurora scale; the event is stored but Wait is not
	    /// called here.
	    /// </summary>
	    public void CreateMoveKnightCandidatesFromAction(GamePieceType candidateType, CommonGameActionState action, DelayedControllerEvent delayed)
	    {
		    DelayedEvent = delayed;
			CreateCandidatesFromAction(candidateType, action, selectKnightScale);
		}

		/// <summary>
		/// Move-ship flow: it reports the moved ship, then shows nothing while a tutorial quest is
		/// unfulfilled. CreateCandidatesFromAction's Reset removes BuildCanceled from the cancel
		/// button before it is added again, so the handler is registered once.
		/// </summary>
		public void CreateMoveShipCandidatesFromAction(CommonGameActionState action, DelayedControllerEvent delayed)
		{
			if (OnMoveShipClicked != null)
			{
				OnMoveShipClicked(action.CyrevioGameActionState.AsMoveShip.MovedShip);
			}
			if (!MonoBehaviourSingleton<IngameTutorialController>.Instance.IsQuestFulfilled())
			{
				return;
			}
			DelayedEvent = delayed;
			CreateCandidatesFromAction(GamePieceType.Ship, action);
			CyrevioCancelBuildButton.Instance.OnButtonClicked += BuildCanceled;
			CyrevioCancelBuildButton.Instance.ShowButton();
		}

        /// <summary>
        /// Returns the direct children of CandidateGroup, or an empty list when nothing is shown.
        /// </summary>
        public List<GameObject> GetCandidates()
        {
            var allCandidates = new List<GameObject>();
            if (CandidateGroup != null)
            {
                foreach (Transform candidate in CandidateGroup.transform)
                {
                    allCandidates.Add(candidate.gameObject);
                }
            }

            return allCandidates;
        }

        /// <summary>
        /// Tutorial helper: shows the tutorial aurora on candidates at gridPosition and makes the
        /// others non-interactive. Corners and faces match by position alone. Edges also require
        /// pieceType, because a road and a ship candidate can share an edge. When several match,
        /// the last one found is returned; null when none does.
        /// </summary>
        public GameObject SetCandidateActive(HexGridPosition gridPosition, GamePieceType pieceType)
        {
            GameObject rightCandidate = null;

            if (CandidateGroup != null)
            {
                foreach (Transform candidate in CandidateGroup.transform)
                {
                    var candidateComponent = candidate.GetComponent<CyrevioCandidateComponent>();
                    if (candidateComponent != null)
                    {
                        var IsRightSetting = false;
                        if (gridPosition.PosType == HexGridPositionType.Corner)
                        {
                            IsRightSetting = candidateComponent.BoardPosition.HexPosition.HasSameCornerPosition(gridPosition);
                        }
                        else if(gridPosition.PosType == HexGridPositionType.Edge)
                        {
							if(candidateComponent.PieceType == pieceType) { 
	                            IsRightSetting = candidateComponent.BoardPosition.HexPosition.HasSameEdgePosition(gridPosition);
							}
                        }
                        else
                        {
                            IsRightSetting = candidateComponent.BoardPosition.HexPosition.HasSameFacePosition(gridPosition);
                        }

                        if (IsRightSetting)
                        {
                            rightCandidate = candidateComponent.gameObject;
							var aurora = rightCandidate.GetComponentInChildren<CandidateAurora>();
							aurora.ShowTutorialAurora(true);
		                }
		                else
		                {
			                candidateComponent.SetInteractable(false);
		                }
                    }
                }
            }

            return rightCandidate;
        }

	    /// <summary>
	    /// Replaces the current set with one marker at candidatePosition at aurora scale 1.2,
	    /// showing the tutorial aurora; it gets no preview piece, piece type or action.
	    /// </summary>
	    public GameObject CreateCandidateAtPostition(HexGridPosition candidatePosition)
	    {
		    var auroraScale = 1.2f;

			Reset();

		    CreateGroupObject();

			var candidate = UnityEngine.Object.Instantiate(CanditatePrefab);
		    candidate.transform.SetParent(CandidateGroup.transform);
		    candidate.layer = 8;

		    var aurora = UnityEngine.Object.Instantiate(AuroraPrefab);
		    aurora.transform.localScale = new Vector3(auroraScale, auroraScale, 1.0f);

		    var candidateComponent = candidate.GetComponent<CyrevioCandidateComponent>();
		    candidateComponent.SetBoardPieceActive(false);
		    candidateComponent.AttachAurora(aurora);

		    var gamePieceComponent = candidate.GetComponent<GamePieceComponent>();
		    gamePieceComponent.BoardPosition = new BoardPosition(candidatePosition);
		    gamePieceComponent.SnapWorldSpacePosition(true);

			var tutorialAurora = candidate.GetComponentInChildren<CandidateAurora>();
			tutorialAurora.ShowTutorialAurora(true);
		    return candidate;
	    }
	
	    /// <summary>
	    /// Uses the road or ship type already chosen in the action; the event is stored without
	    /// Wait.
	    /// </summary>
	    public void CreateRoadShipCandidatesFromAction(CommonGameActionState action, DelayedControllerEvent delayed)
	    {
			DelayedEvent = delayed;
			CreateCandidatesFromAction(action.CyrevioGameActionState.AsCandidates.SelectedType, action);
	    }

		/// <summary>
		/// Collects the pieces a candidate covers. Robber and pirate candidates collect nothing.
		/// Value chips are collected only for value chip candidates. Other pieces are collected for
		/// any remaining type unless they are tiles, merchants, value chips, harbors, robbers or
		/// pirates. Example: a face holding a tile and a value chip gives [chip] for ValueChip and
		/// [] for Settlement.
		/// </summary>
		public List<GameObject> FindPrevBoardPieces(GamePieceType candidateType, HexGridPosition candidatePosition)
        {
            var list = new List<GameObject>();

            if (candidateType != GamePieceType.Robber && candidateType != GamePieceType.Pirat)
            {
                var gamePieces = GamePieceManager.Instance.GetGamePieces(candidatePosition);

                foreach (var gamePiece in gamePieces)
                {
                    if (candidateType == GamePieceType.ValueChip && gamePiece.BoardPieceType == GamePieceType.ValueChip)
                    {
                        list.Add(gamePiece.gameObject);
                    }

                    else if (gamePiece.BoardPieceType != GamePieceType.Tile 
                        && gamePiece.BoardPieceType != GamePieceType.Merchant
                        && gamePiece.BoardPieceType != GamePieceType.ValueChip
                        && gamePiece.BoardPieceType != GamePieceType.Harbor
                        && gamePiece.BoardPieceType != GamePieceType.Robber
                        && gamePiece.BoardPieceType != GamePieceType.Pirat)
                    {
                        list.Add(gamePiece.gameObject);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Gives the preview piece its final board position and, when it has a colour component,
        /// the player's colour. Reparenting it to this component first keeps it out of
        /// CandidateGroup, which Reset destroys next.
        /// </summary>
        private void ConnectBoardPieceToBoard(HexGridPosition position, GameColor color, CyrevioCandidateComponent candidateComponent)
        {
            candidateComponent.BoardPiece.transform.SetParent(this.transform);
            var gamePieceComponent = candidateComponent.BoardPiece.GetComponent<GamePieceComponent>();
            gamePieceComponent.BoardPosition = new BoardPosition(position);
            gamePieceComponent.SnapWorldSpacePosition(true);
            var coloredTile = candidateComponent.BoardPiece.GetComponent<CyrevioColoredBoardPieceGameComponent>();
            if (coloredTile != null)
            {
                coloredTile.PieceColor = color;
            }	
        }

        /// <summary>
        /// Turns a tap into a selection or a double-tap confirmation.
        /// </summary>
        private void HandleTouchEnd(TouchInformation touchInfo)
        {
	        var tutorialRunning = MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTutorialRunning;

            // During a tutorial a tap counts only while the tutorial makes the build button
            // available.
            if (touchInfo.IsTap && CandidateGroup != null && (!tutorialRunning || (tutorialRunning && MonoBehaviourSingleton<IngameTutorialController>.Instance.IsButtonAvailable(TutorialUiReferences.UiElement.BUILD))))
            {
                if (!Common.Unity.Utilities.Utilities.IsPointerOverGameObject() || IgnoreUiOnClick)
                {
                    // Only objects on the candidates layer are hit; anything without a
                    // CyrevioCandidateComponent is ignored.
                    var targetCandidate = CameraController.Instance.RaycastObjectFromMousePosition(CameraController.UserLayers.Candidates);

                    var candidateComponent = targetCandidate != null ? targetCandidate.GetComponent<CyrevioCandidateComponent>() : null;

                    if (candidateComponent != null)
                    {
                        // A different candidate: deselect the old one, select this one and point
                        // the confirm button at CandidateConfirmed with this candidate's action.
                        if (SelectedCandidate != targetCandidate)
                        {
                            AnimateSelectedToDeselected();

                            SelectedCandidate = targetCandidate;
                            // RemoveGamePiece replaces this callback with RemovPieceFromBoard when
                            // a removal is confirmed.
                            candidateComponent.OnPlaceBoardPiece = ConnectPieceToBoard;

                            AnimateToSelected(SelectedCandidate);
                            if (OnCandidateClicked != null)
                            {
                                OnCandidateClicked(candidateComponent.BoardPosition.HexPosition);
                            }
                            CyrevioConfirmBuildButton.Instance.SetAction(candidateComponent.AssignedGameAction, CandidateConfirmed);
                            doubleClickTime = Time.time;
                        }
                        else if(Time.time - doubleClickTime < doubleClickMaxTime)
                        {
                            CyrevioConfirmBuildButton.Instance.InvokeButtonAction();
                        }
                        else
                        {
                            doubleClickTime = Time.time;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs when the confirm button fires for the selected candidate; it plays the piece
        /// animation locally before sending the action.
        /// </summary>
        private void CandidateConfirmed(CommonGameActionState action)
        {
	        var isTutorial = MonoBehaviourSingleton<IngameTutorialController>.Instance.IsQuestEnabled(TutorialQuestType.Build);
	        var importantTutorial = isTutorial && MonoBehaviourSingleton<IngameTutorialController>.Instance.IsQuestFulfilled();

			// Inside a running tutorial the confirmation is ignored unless the Candidate quest is
			// enabled, or the Build quest is enabled and fulfilled.
			if (MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTutorialRunning && !MonoBehaviourSingleton<IngameTutorialController>.Instance.IsQuestEnabled(TutorialQuestType.Candidate) && !importantTutorial)
			{
				return;
			}
			if (SelectedCandidate != null)
            {
				// Confirming a barbarian city loss also switches the menu back to the in-game
				// state.
				if (action.CommonActionId.Equals(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BarbariansLoseCity)))
				{
					Game.SetActiveMenuState(CyrevioMenuStates.CyrevioIngame.ToString());
				}

                AnimateNonSelectedToDestroyed();

                // The candidate list is emptied before PlayAction, so the played action carries no
                // ValidPositions.
                action.CyrevioGameActionState.AsCandidates.ValidPositions.Clear();

                // Turning off the collider stops further taps from reselecting the piece while it
                // animates.
                SelectedCandidate.GetComponent<BoxCollider>().enabled = false;

                if (removeSelectedGamePiece)
                {
                    RemoveGamePiece(SelectedCandidate);
                }
                else
                {
                    PlaceGamePiece(SelectedCandidate);
                }

				if (executeAfterCandidateClick != null)
				{
					executeAfterCandidateClick();
				}

                // Sent last, after the local animation has started, so the choosing client does
                // not wait for its own action to come back.
                UnityPlayerController.Instance.PlayAction(action);
            }

			// The cancel button is hidden even when nothing was selected.
			CyrevioCancelBuildButton.Instance.HideButton();
        }

        /// <summary>
        /// Reveals the preview and plays the selected animation; a candidate with no
        /// CandidateAnimationController in its hierarchy is left unchanged.
        /// </summary>
        private void AnimateToSelected(GameObject candidate)
        {
            if (candidate != null)
            {
                var animationController = candidate.GetComponentInChildren<CandidateAnimationController>();
                if (animationController != null)
                {
					candidate.GetComponent<CyrevioCandidateComponent>().SetBoardPieceActive(true);
                    animationController.AnimateSelected();
                }
            }
        }

        private void AnimateSelectedToDeselected()
        {
            if (SelectedCandidate != null)
            {
                var animationController = SelectedCandidate.GetComponentInChildren<CandidateAnimationController>();
                if (animationController != null)
                {
                    ResetCandidate(SelectedCandidate);
                    animationController.AnimateDeselected();
                }
            }
        }

        /// <summary>
        /// Looks for the controller on the candidate root only; the flow ends when the callback
        /// stored in OnPlaceBoardPiece runs.
        /// </summary>
        private void AnimateToPlaced(GameObject candidate)
        {
            if (candidate != null)
            {
                var animationController = candidate.GetComponent<CandidateAnimationController>();
                if (animationController != null)
                {
                    animationController.AnimateToPlace();
                }
            }
        }

        /// <summary>
        /// Disables every collider, the selected one included. Non-selected candidates return their
        /// existing pieces to this component at unit scale and then disappear. Assumes
        /// CandidateGroup exists and every child carries the candidate and animation components.
        /// </summary>
        private void AnimateNonSelectedToDestroyed()
        {
            foreach (Transform candidate in CandidateGroup.transform)
            {
                var candidateToCollider = candidate.GetComponent<BoxCollider>();
                candidateToCollider.enabled = false;

                var animationController = candidate.gameObject.GetComponent<CandidateAnimationController>();
                if (animationController.gameObject != SelectedCandidate)
                {
                    var prevBoardPieces = candidate.gameObject.GetComponent<CyrevioCandidateComponent>().PrevBoardPieces;
                    foreach (var candiatePieceToResset in prevBoardPieces)
                    {
                        candiatePieceToResset.transform.SetParent(this.transform);
                        candiatePieceToResset.transform.localScale = Vector3.one;
                    }

                    animationController.AnimateDisappear();
                }
            }
        }

        /// <summary>
        /// Same for every candidate, then Reset destroys the group and clears the selection.
        /// </summary>
        private void AnimateAllToDestroyed()
        {
            if (CandidateGroup != null)
            {
                foreach (Transform candidate in CandidateGroup.transform)
                {
                    var prevBoardPieces = candidate.gameObject.GetComponent<CyrevioCandidateComponent>().PrevBoardPieces;
                    foreach (var candiatePieceToResset in prevBoardPieces)
                    {
                        var transform = candiatePieceToResset.transform;
                        transform.SetParent(this.transform);
                        transform.localScale = Vector3.one;
                    }

                    var animationController = candidate.gameObject.GetComponent<CandidateAnimationController>();
                    animationController.AnimateDisappear();
                }
            }

            Reset();
        }

        /// <summary>
        /// Leaves a fresh, empty CandidateGroup, destroying any existing one together with its
        /// unplaced previews. Unlike Reset it keeps SelectedCandidate and the confirm button
        /// action.
        /// </summary>
        private void CreateGroupObject()
        {
            if (CandidateGroup != null)
            {
                DestroyGroupObject();
            }

            CandidateGroup = new GameObject("candidates");
            CandidateGroup.transform.SetParent(this.gameObject.transform);
        }

	    /// <summary>
	    /// Preview pieces created for the current group; emptied whenever the group is destroyed.
	    /// </summary>
	    private readonly List<GamePieceComponent> candidateComps = new List<GamePieceComponent>();

        private void DestroyGroupObject()
        {
            if (CandidateGroup != null)
            {
                // Remove all candidate objects if they are not part of the final build.
	            foreach (var temp in candidateComps)
	            {
		            if (temp.BoardPosition.CurrentArea == BoardArea.NOT_POSITIONED)
		            {
			            GamePieceManager.Instance.RemoveGamePiece(temp);
					}
	            }
	            // The list is emptied either way, so pieces that stayed on the board are no longer
	            // tracked here.
	            candidateComps.Clear();

                // Unity defers Destroy to the end of the frame, so the group and its children stay
                // readable for the rest of the current call.
                UnityEngine.GameObject.Destroy(CandidateGroup);
            }

            CandidateGroup = null;
        }

        /// <summary>
        /// Returns to no selection: clears the selected candidate, destroys the group, detaches the
        /// confirm and cancel actions and leaves removal mode. DelayedEvent, the queue,
        /// CandidateControllerIsActive and autoBotRollOut are untouched, so callers handle those.
        /// </summary>
        private void Reset()
        {
            SelectedCandidate = null;

            DestroyGroupObject();

            CyrevioConfirmBuildButton.Instance.SetAction(null, null);
            if (CyrevioCancelBuildButton.Instance != null)
            {
                CyrevioCancelBuildButton.Instance.OnButtonClicked -= BuildCanceled;
            }

	        removeSelectedGamePiece = false;
        }

	    /// <summary>
	    /// Public teardown, also used by BuildCanceled. Clearing the flag lets the next QueueAction
	    /// start at once; requests already queued stay queued.
	    /// </summary>
	    public void DestroyCandidates()
	    {
		    CyrevioConfirmBuildButton.Instance.SetAction(null, null);
		    CandidateControllerIsActive = false;
		    AnimateAllToDestroyed();
	    }

	    /// <summary>
	    /// Replay shape shared by the OnPlace handlers. The choosing client already animated its
	    /// piece in CandidateConfirmed, so only other clients, or this one under the auto bot,
	    /// rebuild the selected candidate from the action and animate it.
	    /// </summary>
	    private void OnPlaceSettlement(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // A missing PlayerId is compared as -1.
            if (CommonNetworking.Instance.LocalPlayer.Details.Index != action.PlayerId.GetValueOrDefault(-1) || autoBotRollOut)
            {
                DelayedEvent = delayedEvent;
                DelayedEvent.Wait(this);

                SetupSelectedCandidateFromRemoteAction(GamePieceType.Settlement, action);

                PlaceGamePiece(SelectedCandidate);
            }
        }

        private void OnPlaceRoad(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if (CommonNetworking.Instance.LocalPlayer.Details.Index != action.PlayerId.GetValueOrDefault(-1) || autoBotRollOut)
            {
                DelayedEvent = delayedEvent;
                DelayedEvent.Wait(this);

                SetupSelectedCandidateFromRemoteAction(GamePieceType.Road, action);

                PlaceGamePiece(SelectedCandidate);
            }
        }

	    private void OnPlaceShip(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
		    if (CommonNetworking.Instance.LocalPlayer.Details.Index != action.PlayerId.GetValueOrDefault(-1) || autoBotRollOut)
		    {
			    DelayedEvent = delayedEvent;
			    DelayedEvent.Wait(this);

			    SetupSelectedCandidateFromRemoteAction(GamePieceType.Ship, action);

			    PlaceGamePiece(SelectedCandidate);
		    }
	    }

	    /// <summary>
	    /// Dispatches on the chosen road or ship type; the called handlers repeat the player check.
	    /// </summary>
	    private void OnPlaceRoadShip(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
		    if (CommonNetworking.Instance.LocalPlayer.Details.Index != action.PlayerId.GetValueOrDefault(-1) || autoBotRollOut)
		    {
			    if (action.CyrevioGameActionState.AsCandidates.SelectedType == GamePieceType.Road)
			    {
				    OnPlaceRoad(action, delayedEvent);
			    }
			    else
			    {
				    OnPlaceShip(action, delayedEvent);
			    }
		    }
	    }

		private void OnPlaceCity(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
			if (CommonNetworking.Instance.LocalPlayer.Details.Index != action.PlayerId.GetValueOrDefault(-1) || autoBotRollOut)
            {
                DelayedEvent = delayedEvent;
                DelayedEvent.Wait(this);

                SetupSelectedCandidateFromRemoteAction(GamePieceType.City, action);

                PlaceGamePiece(SelectedCandidate);
            }
        }

	    private void OnPlaceRobberPirat(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
		    if (CommonNetworking.Instance.LocalPlayer.Details.Index != action.PlayerId.GetValueOrDefault(-1) || autoBotRollOut)
		    {
			    DelayedEvent = delayedEvent;
			    DelayedEvent.Wait(this);

			    SetupSelectedCandidateFromRemoteAction(action.CyrevioGameActionState.AsCandidates.SelectedType, action);

			    PlaceGamePiece(SelectedCandidate);
		    }
	    }

		private void OnPlaceRobber(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
		    if (CommonNetworking.Instance.LocalPlayer.Details.Index != action.PlayerId.GetValueOrDefault(-1) || autoBotRollOut)
		    {
			    DelayedEvent = delayedEvent;
			    DelayedEvent.Wait(this);

			    SetupSelectedCandidateFromRemoteAction(GamePieceType.Robber, action);
			    
			    PlaceGamePiece(SelectedCandidate);
		    }
	    }

	    /// <summary>
	    /// Besides the usual replay, the preview's BoardPosition is set to the selected position
	    /// before placement.
	    /// </summary>
	    private void OnPlaceMerchant(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if (CommonNetworking.Instance.LocalPlayer.Details.Index != action.PlayerId.GetValueOrDefault(-1) || autoBotRollOut)
            {
                DelayedEvent = delayedEvent;
                DelayedEvent.Wait(this);

                var candidate = SetupSelectedCandidateFromRemoteAction(GamePieceType.Merchant, action);

				var candidateComponent = candidate.GetComponent<CyrevioCandidateComponent>();
				candidateComponent.BoardPiece.GetComponent<BoardPiece>().BoardPosition = new BoardPosition(action.CyrevioGameActionState.AsCandidates.SelectedPosition);

                PlaceGamePiece(SelectedCandidate);
            }
        }

		private void OnPlaceMetropol(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			if (CommonNetworking.Instance.LocalPlayer.Details.Index != action.PlayerId.GetValueOrDefault(-1) || autoBotRollOut)
			{
				DelayedEvent = delayedEvent;
				DelayedEvent.Wait(this);

				SetupSelectedCandidateFromRemoteAction(GamePieceType.Metropol, action);

				PlaceGamePiece(SelectedCandidate);
			}
		}

		private void OnLoseMetropol(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			if (CommonNetworking.Instance.LocalPlayer.Details.Index != action.PlayerId.GetValueOrDefault(-1) || autoBotRollOut)
			{
				DelayedEvent = delayedEvent;
				DelayedEvent.Wait(this);

				SetupSelectedCandidateFromRemoteAction(GamePieceType.City, action);

				PlaceGamePiece(SelectedCandidate);
			}
		}

		private void OnPlaceWall(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
		    if (CommonNetworking.Instance.LocalPlayer.Details.Index != action.PlayerId.GetValueOrDefault(-1) || autoBotRollOut)
		    {
			    DelayedEvent = delayedEvent;
			    DelayedEvent.Wait(this);

			    SetupSelectedCandidateFromRemoteAction(GamePieceType.Wall, action);

			    PlaceGamePiece(SelectedCandidate);
		    }
	    }

	    /// <summary>
	    /// Replays a knight move on other clients. The first weak, strong or mighty knight at
	    /// SelectedKnight plays its destroy animation and is removed from GamePieceManager in that
	    /// animation's callback. OnPlaceKnight then shows the knight at its target. On the mover's
	    /// own client only the event is stored.
	    /// </summary>
	    private void OnMoveKnight(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			if (CommonNetworking.Instance.LocalPlayer.Details.Index != action.PlayerId.GetValueOrDefault(-1) || autoBotRollOut)
			{

				var allKnights = GamePieceManager.Instance.GetGamePieces(new[] {GamePieceType.Knight_Weak, GamePieceType.Knight_Mighty, GamePieceType.Knight_Strong});
				foreach (var knightComponent in allKnights)
				{
					if (knightComponent.BoardPosition.HexPosition.Equals(action.CyrevioGameActionState.AsUsingKnight.SelectedKnight))
					{
						var animationController = knightComponent.GetComponentInChildren<BoardPieceAnimationController>();
						animationController.AnimateDestroy(() =>
						{
							GamePieceManager.Instance.RemoveGamePiece(knightComponent);
						});
						break;
					}
				}

				OnPlaceKnight(action, delayedEvent);
			}
			else
			{
				DelayedEvent = delayedEvent;
			}
		}

	    /// <summary>
	    /// Replays a ship move as a ship placement at the selected position.
	    /// </summary>
	    private void OnMoveShip(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
		    if (CommonNetworking.Instance.LocalPlayer.Details.Index != action.PlayerId.GetValueOrDefault(-1) || autoBotRollOut)
		    {
			    OnPlaceShip(action, delayedEvent);
		    }
	    }

	    /// <summary>
	    /// Replays an Inventor swap once ReadyToSwap holds; otherwise it returns without holding
	    /// the event. Candidate A stands at the selected chip's position showing the moved chip's
	    /// value, and B does the reverse. Example: moved chip 6 at face P and selected chip 9 at
	    /// face Q give A at Q showing 6 and B at P showing 9.
	    /// </summary>
	    private void OnSwapValuChips(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
		    if (CommonNetworking.Instance.LocalPlayer.Details.Index != action.PlayerId.GetValueOrDefault(-1) || autoBotRollOut)
		    {
			    if (CakProgressCardInventorRule.ReadyToSwap(delayedEvent.CyrevioGameState, action.CyrevioGameActionState) == false)
				{
					return;
				}

				// Only the group is recreated; SelectedCandidate is left as it is.
				CreateGroupObject();
				DelayedEvent = delayedEvent;
				DelayedEvent.Wait(this);
			    var valueChipA = action.CyrevioGameActionState.AsCandidates.MovedGamePiece;
			    var posA = action.CyrevioGameActionState.AsCandidates.SelectedGamePiece.Position;
				var candidateA = CreateCandidateFromRemoteAction(GamePieceType.ValueChip, action, posA, valueChipAuroraScale);

				var valueChipAComponent = candidateA.GetComponent<CyrevioCandidateComponent>().BoardPiece.GetComponent<CyrevioValueChipGameComponent>();
				valueChipAComponent.ChipValue = valueChipA.Piece.AsValueChip.Value;
                valueChipAComponent.UpdateTexture();
                
                var valueChipB = action.CyrevioGameActionState.AsCandidates.SelectedGamePiece;
			    var posB = action.CyrevioGameActionState.AsCandidates.MovedGamePiece.Position;
				var candidateB = CreateCandidateFromRemoteAction(GamePieceType.ValueChip, action, posB, valueChipAuroraScale);

				var valueChipBComponent = candidateB.GetComponent<CyrevioCandidateComponent>().BoardPiece.GetComponent<CyrevioValueChipGameComponent>();
				valueChipBComponent.ChipValue = valueChipB.Piece.AsValueChip.Value;
                valueChipBComponent.UpdateTexture();
                
				SwapGamePiece(candidateA, candidateB);
		    }
	    }

		/// <summary>
		/// Always clears the Smith candidates, then replays the upgrade only on other clients or
		/// under the auto bot.
		/// </summary>
		private void OnPlaySmithCard(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
			Reset();
		    if (CommonNetworking.Instance.LocalPlayer.Details.Index != action.PlayerId.GetValueOrDefault(-1) || autoBotRollOut)
		    {
			    OnUpgradeKnight(action, delayedEvent);
		    }
	    }

		/// <summary>
		/// Has no player check, so as the Cak_UpgradeKnight handler it runs on every client. It
		/// reads the knight at SelectedPosition from the game state and rebuilds it there with that
		/// type and active state. An active knight jumps to the Active animation state with a
		/// zero-length cross-fade.
		/// </summary>
		private void OnUpgradeKnight(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			DelayedEvent = delayedEvent;
			DelayedEvent.Wait(this);

			var position = action.CyrevioGameActionState.AsCandidates.SelectedPosition;
			var knight = BoardQuery.GetUnitAtPosition(delayedEvent.CyrevioGameState, position);
			var knightWasActive = knight.Piece.IsActive.GetValueOrDefault(false);
			var oldKnightType = knight.Piece.Type;

			var newKnight = SetupSelectedCandidateFromRemoteAction(oldKnightType, action);
			newKnight.GetComponent<CyrevioCandidateComponent>().BoardPiece.GetComponent<CyrevioKnightBasicBoardPiece>().IsActive = knightWasActive;

			if (knightWasActive)
			{
				var candidateComponent = newKnight.GetComponent<CyrevioCandidateComponent>();
				var knightAnimator = candidateComponent.BoardPiece.GetComponent<KnightAnimatorHelper>();
				knightAnimator.SetKnightTurnCrossFade("Active", 0f);
			}
			PlaceGamePiece(SelectedCandidate);
		}

		/// <summary>
		/// A missing KnightStrenght defaults to Knight_Weak.
		/// </summary>
		private void OnPlaceKnight(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
			if (CommonNetworking.Instance.LocalPlayer.Details.Index != action.PlayerId.GetValueOrDefault(-1) || autoBotRollOut)
		    {
			    DelayedEvent = delayedEvent;
			    DelayedEvent.Wait(this);

			    SetupSelectedCandidateFromRemoteAction(action.CyrevioGameActionState.AsUsingKnight.KnightStrenght.GetValueOrDefault(GamePieceType.Knight_Weak), action);

			    PlaceGamePiece(SelectedCandidate);
		    }
	    }

	    /// <summary>
	    /// Queued handler. An invalid SelectedPosition means there is nothing to show, so the queue
	    /// advances at once without holding the event. Otherwise the candidate starts at the
	    /// knight's current position, and ConnectPieceToBoard later puts the piece at
	    /// SelectedPosition.
	    /// </summary>
	    private void OnReplacedKnight(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
			if (CommonNetworking.Instance.LocalPlayer.Details.Index != action.PlayerId.GetValueOrDefault(-1) || autoBotRollOut)
			{
				if (action.CyrevioGameActionState.AsCandidates.SelectedPosition.IsValid() == false)
				{
					NextActionInQueue();
					return;
				}
				DelayedEvent = delayedEvent;
				DelayedEvent.Wait(this);

				CreateGroupObject();
				var knight = action.CyrevioGameActionState.AsCandidates.MovedGamePiece;
				var boardpeice = CreateCandidateFromRemoteAction(knight.Piece.Type, action, knight.Position);
				var candidateComponent = boardpeice.GetComponent<CyrevioCandidateComponent>().BoardPiece;
				
				candidateComponent.GetComponent<CyrevioKnightBasicBoardPiece>().IsActive = knight.Piece.IsActive.GetValueOrDefault(false);

				if (knight.Piece.IsActive.GetValueOrDefault(false))
				{
					var knightAnimator = boardpeice.GetComponent<CyrevioCandidateComponent>().BoardPiece.GetComponent<KnightAnimatorHelper>();
					knightAnimator.SetKnightTurnTrigger("ActiveKnight");
				}

				// The new candidate is passed directly; this path does not set SelectedCandidate.
				PlaceGamePiece(boardpeice);
			}
	    }

	    /// <summary>
	    /// Replays where a deserted knight is rebuilt, keeping its type and active state; an active
	    /// knight gets the ActiveKnight trigger.
	    /// </summary>
	    private void OnDeserterPlaceKnight(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
			if (CommonNetworking.Instance.LocalPlayer.Details.Index != action.PlayerId.GetValueOrDefault(-1) || autoBotRollOut)
			{
				DelayedEvent = delayedEvent;
				DelayedEvent.Wait(this);
				var knight = action.CyrevioGameActionState.AsCandidates.MovedGamePiece;
				var selectedCandidate = SetupSelectedCandidateFromRemoteAction(knight.Piece.Type, action);
				selectedCandidate.GetComponent<CyrevioCandidateComponent>().BoardPiece.GetComponent<CyrevioKnightBasicBoardPiece>().IsActive = knight.Piece.IsActive.GetValueOrDefault(false);

				if (knight.Piece.IsActive.GetValueOrDefault(false))
				{
					var knightAnimator = selectedCandidate.GetComponent<CyrevioCandidateComponent>().BoardPiece.GetComponent<KnightAnimatorHelper>();
					knightAnimator.SetKnightTurnTrigger("ActiveKnight");
				}

				PlaceGamePiece(SelectedCandidate);
			}
	    }

		private void OnRemoveSelectedPiece(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
		    RemoveSelectedPiece(action, delayedEvent, action.CyrevioGameActionState.AsCandidates.SelectedType);
	    }

	    /// <summary>
	    /// Diplomat removals always target a road.
	    /// </summary>
	    private void OnRemoveRoad(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
		    RemoveSelectedPiece(action, delayedEvent, GamePieceType.Road);
	    }

		/// <summary>
		/// Queued handler with no player check: every client plays a removal over the pieces at the
		/// treasure position. RemovPieceFromBoard then releases the event and advances the queue.
		/// </summary>
		private void OnRevealTreasure(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			DelayedEvent = delayedEvent;
			DelayedEvent.Wait(this);

			CreateGroupObject();
			var prevBoardPeices = FindPrevBoardPieces(GamePieceType.Treasure, action.CyrevioGameActionState.AsTreasures.Position);
			var candidate = SetupCandidateBones(GamePieceType.Undefined, action, action.CyrevioGameActionState.AsTreasures.Position, prevBoardPeices, null, 1f);
			SelectedCandidate = candidate;
			RemoveGamePiece(candidate);
		}

	    /// <summary>
	    /// Shared removal replay. It builds one Undefined candidate with no preview over the pieces
	    /// that selectedType's filter keeps at SelectedPosition, at aurora scale 1.1, and animates
	    /// it out. An invalid position advances the queue instead, even when the call did not come
	    /// from the queue.
	    /// </summary>
	    private void RemoveSelectedPiece(CommonGameActionState action, DelayedControllerEvent delayedEvent, GamePieceType selectedType)
	    {
			if (CommonNetworking.Instance.LocalPlayer.Details.Index != action.PlayerId.GetValueOrDefault(-1) || autoBotRollOut)
		    {
				if(action.CyrevioGameActionState.AsCandidates.SelectedPosition.IsValid() == false)
				{
					NextActionInQueue();
					return;
				}
				DelayedEvent = delayedEvent;
			    DelayedEvent.Wait(this);

				CreateGroupObject();

			    var prevBoardPeices = FindPrevBoardPieces(selectedType, action.CyrevioGameActionState.AsCandidates.SelectedPosition);
				var candidate = SetupCandidateBones(GamePieceType.Undefined, action, action.CyrevioGameActionState.AsCandidates.SelectedPosition, prevBoardPeices, null, 1.1f);
				SelectedCandidate = candidate;
				RemoveGamePiece(candidate);
			}
	    }

		private void OnRemoveValueChip(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			RemoveSelectedPiece(action, delayedEvent, GamePieceType.ValueChip);
		}

	    /// <summary>
	    /// The replayed piece is the action's NewSettlementType at the selected corner.
	    /// </summary>
	    private void OnPlaceLoseCity(CommonGameActionState action, DelayedControllerEvent delayedEvent)
	    {
		    if (CommonNetworking.Instance.LocalPlayer.Details.Index != action.PlayerId.GetValueOrDefault(-1) || autoBotRollOut)
		    {
			    DelayedEvent = delayedEvent;
			    DelayedEvent.Wait(this);

			    var settlementType = action.CyrevioGameActionState.AsLoseCityFromBarbarians.NewSettlementType;
			    SetupSelectedCandidateFromRemoteAction(settlementType, action);

			    PlaceGamePiece(SelectedCandidate);
		    }
	    }

		/// <summary>
		/// Builds the replay candidate at the action's SelectedPosition only while nothing is
		/// selected. Otherwise it returns null and leaves the existing SelectedCandidate, which
		/// callers then pass to PlaceGamePiece.
		/// </summary>
		private GameObject SetupSelectedCandidateFromRemoteAction(GamePieceType pieceType, CommonGameActionState action)
		{
			if (SelectedCandidate == null)
			{
				Reset();
				CreateGroupObject();

				var position = action.CyrevioGameActionState.AsCandidates.SelectedPosition;

				SelectedCandidate = CreateCandidateFromRemoteAction(pieceType, action, position);

				return SelectedCandidate;
			}

			return null;
		}

	    /// <summary>
	    /// Builds an already selected, non-interactive candidate: collider off so taps cannot pick
	    /// it, the Animator's selected trigger set and the preview shown.
	    /// </summary>
	    private GameObject CreateCandidateFromRemoteAction(GamePieceType pieceType, CommonGameActionState action, HexGridPosition position, float auroraScale = 1.0f)
	    {
			var prevBoardPeices = FindPrevBoardPieces(pieceType, position);
		    var boardPiece = CreateBoardPieceForCandidate(pieceType, position);
		    var candidate = SetupCandidateBones(pieceType, action, position, prevBoardPeices, boardPiece, auroraScale);

		    candidate.GetComponent<BoxCollider>().enabled = false;

		    var animator = candidate.GetComponent<Animator>();
			animator.SetTrigger("selected");

		    var candidateComponent = candidate.GetComponent<CyrevioCandidateComponent>();
		    candidateComponent.SetBoardPieceActive(true);
		    
		    return candidate;
	    }

        /// <summary>
        /// Starts the place animation with ConnectPieceToBoard as the completion callback, and uses
        /// up the one-shot auto bot flag.
        /// </summary>
        private void PlaceGamePiece(GameObject candidate)
        {
	        var candidateComponent = candidate.GetComponent<CyrevioCandidateComponent>();
			candidateComponent.OnPlaceBoardPiece = ConnectPieceToBoard;
            AnimateToPlaced(candidate);

            autoBotRollOut = false;
		}

		/// <summary>
		/// Completion callback for placements. It puts the preview at the action's SelectedPosition
		/// in the acting player's colour, clears the candidates, releases the held event and starts
		/// the next queued request. Connecting comes first so the piece has left the group before
		/// Reset destroys it.
		/// </summary>
		public void ConnectPieceToBoard(CyrevioCandidateComponent candidateComponent)
	    {
		    var action = candidateComponent.AssignedGameAction.CyrevioGameActionState;
		    var color = ColorHelper.GetGameColorBySlotId(candidateComponent.AssignedGameAction.PlayerId.Value);
		    ConnectBoardPieceToBoard(action.AsCandidates.SelectedPosition, color, candidateComponent);

			Reset();

			if (DelayedEvent != null)
			{
				DelayedEvent.Release(this);
			}
		    // The candidate's transform is still readable here because its destruction is deferred
		    // to the end of the frame.
		    var cloud = GameObject.Instantiate(cloudParticlePrefab);
		    cloud.transform.position = candidateComponent.transform.position;
		    NextActionInQueue();
	    }

		/// <summary>
		/// Removals reuse the place animation. Playing the selected and then the place animation
		/// with RemovPieceFromBoard as callback takes the marker and its covered pieces off without
		/// adding anything.
		/// </summary>
		private void RemoveGamePiece(GameObject candidate)
        {
            var candidateComponent = candidate.GetComponent<CyrevioCandidateComponent>();
            candidateComponent.OnPlaceBoardPiece = RemovPieceFromBoard;
			AnimateToSelected(candidate);
			AnimateToPlaced(candidate);

		}

		/// <summary>
		/// Completion callback for removals and treasure reveals: clears the candidates, releases
		/// the event and advances the queue, with no board connection and no cloud.
		/// </summary>
		public void RemovPieceFromBoard(CyrevioCandidateComponent candidateComponent)
        {
            Reset();

            if (DelayedEvent != null)
            {
                DelayedEvent.Release(this);
            }

		    NextActionInQueue();
		}

        /// <summary>
        /// Gives each chip its own completion callback and starts both place animations together.
        /// </summary>
        private void SwapGamePiece(GameObject partOne, GameObject partTwo)
        {
            SwapCandidateA = partOne;
            SwapCandidateB = partTwo;

            var candidateComponent = SwapCandidateA.GetComponent<CyrevioCandidateComponent>();
            candidateComponent.OnPlaceBoardPiece = ConnectSwapPieceAToBoard;
            candidateComponent = SwapCandidateB.GetComponent<CyrevioCandidateComponent>();
            candidateComponent.OnPlaceBoardPiece = ConnectSwapPieceBToBoard;
            AnimateSwap();
        }

        /// <summary>
        /// Places this chip at its own candidate position rather than the action's
        /// SelectedPosition, because the two chips land on different faces.
        /// </summary>
        private void ConnectSwapPieceAToBoard(CyrevioCandidateComponent candidateComponent)
        {
	        var action = candidateComponent.AssignedGameAction.CyrevioGameActionState;
	        var color = ColorHelper.GetGameColorBySlotId(candidateComponent.AssignedGameAction.PlayerId.Value);
            ConnectBoardPieceToBoard(candidateComponent.BoardPosition.HexPosition, color, candidateComponent);

            SwapCandidateA = null;
            // Only the second of the two callbacks resets and releases, so the event stays held
            // until both chips are down.
            if (SwapCandidateB == null)
            {
                Reset();
                DelayedEvent.Release(this);
            }
        }

        private void ConnectSwapPieceBToBoard(CyrevioCandidateComponent candidateComponent)
        {
	        var action = candidateComponent.AssignedGameAction.CyrevioGameActionState;
	        var color = ColorHelper.GetGameColorBySlotId(candidateComponent.AssignedGameAction.PlayerId.Value);
	        ConnectBoardPieceToBoard(candidateComponent.BoardPosition.HexPosition, color, candidateComponent);

			SwapCandidateB = null;
            if (SwapCandidateA == null)
            {
                Reset();
                DelayedEvent.Release(this);
            }
        }

        private void AnimateSwap()
        {
            if (SwapCandidateA != null)
            {
                var animationController = SwapCandidateA.GetComponent<CandidateAnimationController>();
                if (animationController != null)
                {
                    animationController.AnimateToPlace();
                }
            }
            if (SwapCandidateB != null)
            {
                var animationController = SwapCandidateB.GetComponent<CandidateAnimationController>();
                if (animationController != null)
                {
                    animationController.AnimateToPlace();
                }
            }
        }
		
		/// <summary>
		/// Cancel path for the move-ship and Smith flows: tears down the candidates, hides the
		/// cancel button and notifies listeners.
		/// </summary>
		public void BuildCanceled()
		{
			DestroyCandidates();
			if (CyrevioCancelBuildButton.Instance != null)
			{
				CyrevioCancelBuildButton.Instance.HideButton();
			}
			if (executeAfterBuildCanceled != null)
			{
				executeAfterBuildCanceled();
			}
		}

	    /// <summary>
	    /// True whenever a candidate group exists, even an empty one.
	    /// </summary>
	    public bool IsSelectionActive()
	    {
		    return CandidateGroup != null;
	    }

		/// <summary>
		/// Marks the next placement as the auto bot's, so the OnPlace handlers replay it even for
		/// the local player.
		/// </summary>
		public void ChooseCandidatesFromAutoBot()
		{
			autoBotRollOut = true;
		}

	    /// <summary>
	    /// For the Smith cancel action. The button releases whatever DelayedEvent holds when it is
	    /// clicked, because the delayedEvent passed here is not stored. It then tears down the
	    /// candidates and plays the cancel action.
	    /// </summary>
	    private void ShowCancelButton(CommonGameActionState state, DelayedControllerEvent delayedEvent)
	    {
			CyrevioCancelBuildButton.Instance.SetAction(() =>
			{
			    DelayedEvent.Release(this);
				BuildCanceled();
				UnityPlayerController.Instance.PlayAction(state);
			});
		}

	    /// <summary>
	    /// Public hook that only forwards to executeAfterMoveCancelled.
	    /// </summary>
	    public void OnMoveCancelled()
	    {
			if (executeAfterMoveCancelled != null)
			{
				executeAfterMoveCancelled();
			}
		}
	}
}
