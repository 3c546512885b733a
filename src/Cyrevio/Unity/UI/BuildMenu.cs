/*
 * Builds and maintains one player's build panel beside the board. The panel holds one group of
 * spare pieces per piece type, plus a cost card and either a development card stack or city
 * improvement objects, and it keeps the piece counts in step with the game's actions. Setup
 * creates the groups and, once the player has an inventory, runs SetupBoard. SetupBoard fills the
 * groups and starts a coroutine that waits a frame, stacks the groups in depth and hands off to
 * FinalizeSetupBoard. FinalizeSetupBoard adds the extra objects, places the panel in front of the
 * board and reports SetupDone to BuildMenuGenerator. Callbacks registered with
 * UnityPlayerController either attach available actions to groups or add and remove pieces when
 * actions are played, and ResetActions clears those attachments again. Update turns a short click
 * on the local player's panel into a selection that spawns placement candidates, and the selected
 * object, the buy flag and the card stack are shared between these paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.Unity.Components;
using Cyrevio.Unity.UI.Buttons;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu;
using Common.IngameMenu.ViewControllers;
using Common.Net;
using Common.Unity;
using Common.Unity.UI;
using Common.Unity.Utilities;

namespace Cyrevio.Unity.UI
{
    public class BuildMenu : UnityGameBase.GameComponent<GameRoot>
    {
        /// <summary>
        /// Instantiated only for the local player's panel, and only when the expansion is neither
        /// CaK nor CaK with Seafarers.
        /// </summary>
        [SerializeField]
        private CardStack cardStackPrefab;

        /// <summary>
        /// Instantiated by FinalizeSetupBoard for every player's panel in CaK or CaK with
        /// Seafarers, whether local or not.
        /// </summary>
        [SerializeField]
        private GameObject cityImprovementPrefab;

        /// <summary>
        /// Instantiated for the local panel only, and parented under the city improvement object.
        /// </summary>
        [SerializeField]
        private GameObject cityImprovementBook;

        /// <summary>
        /// This and the next three cost prefabs are alternatives: FinalizeSetupBoard instantiates
        /// at most one of them, chosen by expansion, and only for the local player's panel.
        /// </summary>
        [SerializeField]
        private GameObject baseCostPrefab;

        [SerializeField]
        private GameObject baseSeafarerCostPrefab;

        [SerializeField]
        private GameObject cakCostPrefab;

        [SerializeField]
        private GameObject cakSeafarerCostPrefab;

        /// <summary>
        /// One copy is instantiated per piece type in Setup, and each copy's BuildMenuGroup is
        /// tagged with its type.
        /// </summary>
        [SerializeField]
        private GameObject buildMenuGroupPrefab;

        public event Action OnSelectTutorialGamePiece;
        public event Func<BoardPieces.BoardPiece, bool> CheckSelectedTutorialGamePiece;

        /// <summary>
        /// Update measures the screen distance between mouse press and release; for example, a 12
        /// px drag exceeds the default 10 and the release is ignored.
        /// </summary>
        [SerializeField]
        [Tooltip("Max pixel distance that counts for a click/tap.")]
        private float maxClickDistance = 10f;

        /// <summary>
        /// Raised by SetSelectedObject with the new value of IsElementSelected, so listeners learn
        /// about both selection and deselection.
        /// </summary>
        public event Action<bool> OnElementSelected;

        /// <summary>
        /// The board piece in this panel that the user last picked. RemoveSelectedGamePiece uses it
        /// to remove that exact object rather than the last one in a group.
        /// </summary>
        GameObject selected;
        /// <summary>
        /// Insertion order is layout order: CalculateGroupsPos stacks the groups in this order
        /// (road, settlement, city, then ship, then wall and weak knight when present).
        /// </summary>
        List<BuildMenuGroup> buildMenuGroups = new List<BuildMenuGroup>();
        CyrevioCandidateControllerComponent candidateController;
        /// <summary>
        /// Remembered separately from the stack because the buy action can become available before
        /// FinalizeSetupBoard has created devCardStack; the flag is applied to the stack when it is
        /// created.
        /// </summary>
        bool enableBuyDevcard = false;
        GameObject boardObject;
        /// <summary>
        /// The side of the board the panel sits on, stored in Setup and consumed by
        /// AutoPlaceInFrontOf at the end of setup.
        /// </summary>
        BuildMenuGenerator.EBuildMenuDirection boardDirection;
        GameObject costBoard;
        GameObject cityImprovementObj;
        CardStack devCardStack;
        /// <summary>
        /// Screen position at mouse press, compared with the release position to tell a click from
        /// a drag.
        /// </summary>
        Vector3 lastPos;

        /// <summary>
        /// Player slot index. Almost every action handler compares the acting player to this value
        /// so that each panel reacts only to its own player's actions.
        /// </summary>
        public int PlayerId { get; private set; }

        public bool IsElementSelected
        {
            get { return selected != null; }
        }

        /// <summary>
        /// Static, so one dictionary is shared by all panels. It is cleared before each send so
        /// keys do not pile up across calls.
        /// </summary>
        private static Dictionary<string, object> analyticsDict = new Dictionary<string, object>();
        void SendAnalyticsBuildMenuUsed() 
        {
            analyticsDict.Clear();
            analyticsDict.Add("isLegacy", true );
            UnityEngine.Analytics.Analytics.CustomEvent("buildMenuClicked", analyticsDict); 
        }
        
        // Use this for initialization
        public void Start()
        {
            // Cached here because Update uses it on every selection and BuildCanceled uses it to
            // destroy candidates.
            candidateController = CyrevioCandidateControllerComponent.Instance;

            CameraController.Instance.RestoreCameraSettings();
        }

        /// <summary>
        /// Must run before any action callbacks can reach this panel, because it creates the groups
        /// those callbacks search and performs the registration. The expansion decides which
        /// optional groups exist, and the player's inventory decides whether the board is built now
        /// or when an inventory setup action arrives later.
        /// </summary>
        public void Setup(DelayedControllerEvent delayedEvent, GameObject board, int playerId, BuildMenuGenerator.EBuildMenuDirection direction, CyrevioGameUtils.ExpansionId expansion)
        {
            PlayerId = playerId;
            boardDirection = direction;
            boardObject = board;

            // Each group follows the same steps: instantiate, parent under the panel, fetch its
            // BuildMenuGroup (GetComponentInParent also checks the object itself), tag the type
            // and append it to the list.
            GameObject roadMenuGroup = Instantiate (buildMenuGroupPrefab);
            roadMenuGroup.gameObject.transform.SetParent (gameObject.transform);
            BuildMenuGroup roadBListGroup = roadMenuGroup.GetComponentInParent<BuildMenuGroup> ();
            roadBListGroup.gamePieceType = GamePieceType.Road;
            buildMenuGroups.Add (roadBListGroup);

            GameObject settlementMenuGroup = Instantiate (buildMenuGroupPrefab);
            settlementMenuGroup.gameObject.transform.SetParent (gameObject.transform);
            BuildMenuGroup settlementBuildMenuGroup = settlementMenuGroup.GetComponentInParent<BuildMenuGroup> ();
            settlementBuildMenuGroup.gamePieceType = GamePieceType.Settlement;
            buildMenuGroups.Add (settlementBuildMenuGroup);

            GameObject cityMenuGroup = Instantiate (buildMenuGroupPrefab);
            cityMenuGroup.gameObject.transform.SetParent (gameObject.transform);
            BuildMenuGroup cityBuildMenuGroup = cityMenuGroup.GetComponentInParent<BuildMenuGroup> ();
            cityBuildMenuGroup.gamePieceType = GamePieceType.City;
            buildMenuGroups.Add (cityBuildMenuGroup);

            // Ships exist only in expansions that include Seafarers, so base and plain CaK panels
            // have no ship group, and calls for Ship there find nothing to update.
            if (CyrevioGameUtils.IsSeafarerOrCakSfExpansion(expansion))
            {
                GameObject shipMenuGroup = Instantiate (buildMenuGroupPrefab);
                shipMenuGroup.gameObject.transform.SetParent (gameObject.transform);
                BuildMenuGroup shipBuildMenuGroup = shipMenuGroup.GetComponentInParent<BuildMenuGroup> ();
                shipBuildMenuGroup.gamePieceType = GamePieceType.Ship;
                buildMenuGroups.Add (shipBuildMenuGroup);
            }

            // Walls and weak knights belong only to the CaK expansions.
            if (CyrevioGameUtils.IsCakOrCakSfExpansion(expansion))
            {
                GameObject wallMenuGroup = Instantiate (buildMenuGroupPrefab);
                wallMenuGroup.gameObject.transform.SetParent (gameObject.transform);
                BuildMenuGroup wallBuildMenuGroup = wallMenuGroup.GetComponentInParent<BuildMenuGroup> ();
                wallBuildMenuGroup.gamePieceType = GamePieceType.Wall;
                buildMenuGroups.Add (wallBuildMenuGroup);

                GameObject knightWeakMenuGroup = Instantiate (buildMenuGroupPrefab);
                knightWeakMenuGroup.gameObject.transform.SetParent (gameObject.transform);
                BuildMenuGroup knightWeakBuildMenuGroup = knightWeakMenuGroup.GetComponentInParent<BuildMenuGroup> ();
                knightWeakBuildMenuGroup.gamePieceType = GamePieceType.Knight_Weak;
                buildMenuGroups.Add (knightWeakBuildMenuGroup);
            }

            // An empty inventory means the pieces have not been handed out yet. Setup still counts
            // as done for the generator, and OnSetupPlayerInventory or OnSetupPlayerInventoryCak
            // builds the board later.
            if(delayedEvent.GameState.CyrevioGameState.Player[PlayerId].Inventory.GamePieces.Count > 0)
            {
                SetupBoard(delayedEvent);
            }
            else 
            {
                BuildMenuGenerator.Instance.SetupDone(PlayerId);
            }

            RegisterGameActions();
        }

        /// <summary>
        /// Drops every subscription keyed to this game object so the controller stops calling
        /// handlers on a destroyed panel. The null check covers teardown, where the controller may
        /// already be gone.
        /// </summary>
        void OnDestroy()
        {
            if(UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(gameObject);
            }
        }

        /// <summary>
        /// Two kinds of hooks are registered. Availability hooks attach an action to the matching
        /// group so its pieces become clickable. Played hooks adjust piece counts afterwards:
        /// actions picked from the menu remove the selected piece, while start-phase and free
        /// builds remove the last piece in the group. Base and CaK city builds share one
        /// availability handler.
        /// </summary>
        void RegisterGameActions()
        { 
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_SetupPlayerInventory), this, OnSetupPlayerInventory);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_SetupPlayerInventory), this, OnSetupPlayerInventoryCak);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuildSettlement), this, SetSettlementsBuildable);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuildRoad), this, SetRoadsBuilable);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuildCity), this, SetCitiesBuilable);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuyDevelopmentCard), this, SetDevCardsBuyable);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BuildCity), this, SetCitiesBuilable);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BuildWall), this, SetWallBuilable);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BuildKnight), this, SetKnightBuilable);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_BuildShip), this, SetShipsBuilable);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_BuildSettlement), this, SetSettlementsBuildable);

            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuildSettlement), this, RemoveSelectedSettlement);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuildRoad), this, RemoveSelectedRoad);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuildFreeRoad), this, RemoveLastRoad);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartPhase_BuildSettlement), this, RemoveLastSettlement);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartPhase_BuildRoad), this, RemoveLastRoad);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuildCity), this, RemoveSelectedCity);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_StartPhase_BuildSettlement), this, RemoveLastSettlement);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_StartPhase_BuildCity), this, RemoveLastCity);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_StartPhase_BuildRoad), this, RemoveLastRoad);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_UpgradeKnight), this, AddWeakKnight);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BarbariansLoseCity), this, AddDestroyedCity);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_RemoveKnight), this, OnRemoveKnight);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BuildWall), this, RemoveSelectedWall);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BuildKnight), this, RemoveSelectedKnight);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BuildCity), this, RemoveSelectedCaKCity);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Smith), this, AddWeakKnight);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Engineer), this, RemoveLastWall);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Deserter_SelectKnight), this, RemoveDeserter);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Deserter_BuildKnight), this, AddDeserter);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Diplomat), this, AddDiplomatRoad);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_StartPhase_BuildSettlement), this, RemoveLastSettlement);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_StartPhase_BuildRoadShip), this, RemoveLastRoadShip);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_BuildShip), this, RemoveSelectedShip);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_BuildSettlement), this, RemoveSelectedSettlement);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_BuildFreeRoad), this, RemoveLastRoadShip);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.CakSf_StartPhase_BuildSettlement), this, RemoveLastSettlement);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.CakSf_StartPhase_BuildCity), this, RemoveLastCity);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.CakSf_PlayProgressCard_Diplomat), this, AddCakSfDiplomatPath);

            // The context hook and the any-action hook both lead to ResetActions. Pieces therefore
            // stop being clickable once the turn context ends or the local player acts during it,
            // until availability handlers attach actions again.
            UnityPlayerController.Instance.WhenContextSwitched(this, OnContextSwitch);
            UnityPlayerController.Instance.WhenAnyActionForLocalPlayerPlayed(this, ActionsPlayed);
        }

        /// <summary>
        /// Only leaving Base_InTurn triggers a reset; switches between other contexts keep the
        /// current attachments.
        /// </summary>
        void OnContextSwitch(CommonContextId newContextId, CommonContextId previousContextId, DelayedControllerEvent delayedEvent)
        {
            if (previousContextId.CyrevioContextId.Equals(CyrevioGameActionContextId.Base_InTurn))
            {     
                ResetActions();       
            }
        }

        /// <summary>
        /// Runs after any action by the local player, but resets only while the current context is
        /// Base_InTurn.
        /// </summary>
        void ActionsPlayed(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            if (delayedEvent.GameState.ContextState.CurrentContextId.Equals(CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_InTurn)))
            {     
                ResetActions();       
            }
        }

        /// <summary>
        /// Walks every GamePieceType value, including types this panel has no group for;
        /// SetActionForGamePieceType simply finds no match for those. Passing null detaches the
        /// action from each group.
        /// </summary>
        void ResetActions()
        {
            foreach(GamePieceType type in Enum.GetValues(typeof(GamePieceType)))
            {
                SetActionForGamePieceType(type, null);
            }

            // Clears both the remembered flag and the live stack, so a stack created later also
            // starts in the non-buyable state.
            enableBuyDevcard = false;
            if(devCardStack != null)
            {
                devCardStack.CanBuyCards = false;
            }
        }

        /// <summary>
        /// Base and CaK inventory setup both funnel into SetupBoard, filtered to this panel's
        /// player.
        /// </summary>
        void OnSetupPlayerInventory(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId)
                SetupBoard(delayedEvent);
        }

        void OnSetupPlayerInventoryCak(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId)
                SetupBoard(delayedEvent);
        }

        /// <summary>
        /// The piece colour comes from the slot index, so it matches PlayerId. The finalisation is
        /// passed as a callback because the group layout finishes a frame later in a coroutine.
        /// </summary>
        void SetupBoard(DelayedControllerEvent delayedEvent)
        {
            GameColor pieceColor = ColorHelper.GetGameColorBySlotId(PlayerId);
            SetupGroups(delayedEvent, pieceColor, FinalizeSetupBoard);
        }

        /// <summary>
        /// Runs when the coroutine has stacked the groups. CaK expansions give every panel a city
        /// improvement object, and the local panel also gets the book and the CaK cost board. Other
        /// expansions give only the local panel a development card stack and a base or Seafarers
        /// cost board, so remote non-CaK panels receive no extras.
        /// </summary>
        void FinalizeSetupBoard(DelayedControllerEvent delayedEvent, float groupPosZ)
        {
            bool isLocalPlayerBoard = PlayerId == CommonNetworking.Instance.LocalPlayer.Details.Index;
            CyrevioGameUtils.ExpansionId expansion = CyrevioGameUtils.GetExpansionId(delayedEvent.CyrevioGameState.StaticState.RuleId);

            if (CyrevioGameUtils.IsCakOrCakSfExpansion(expansion))
            {
                cityImprovementObj = Instantiate(cityImprovementPrefab);
                BuildCityImprovementComponent bciComponent = cityImprovementObj.GetComponentInParent<BuildCityImprovementComponent>();
                if (bciComponent != null)
                {
                    bciComponent.Setup(delayedEvent.CyrevioGameState, PlayerId);
                }

                if (isLocalPlayerBoard)
                {
                    GameObject cityImprovementBookObj = Instantiate(cityImprovementBook);
                    cityImprovementBookObj.gameObject.transform.parent = cityImprovementObj.gameObject.transform;

                    if (CyrevioGameUtils.IsCakExpansion(expansion))
                    {
                        costBoard = Instantiate(cakCostPrefab);
                    } else
                    {
                        costBoard = Instantiate(cakSeafarerCostPrefab);
                    }
                }
            }
            else if (isLocalPlayerBoard)
            {
                devCardStack = Instantiate<CardStack>(cardStackPrefab);

                if(CyrevioGameUtils.IsBaseGame(expansion))
                    costBoard = Instantiate(baseCostPrefab);
                else
                    costBoard = Instantiate(baseSeafarerCostPrefab);
            }

            // Stays default when there is no cost board, which is the case on remote panels.
            Bounds costBoardBounds = new Bounds();
            if (costBoard != null)
            {
                // Uses the same x offset as CalculateGroupsPos, plus 0.3, so the cost board sits
                // beside the groups. For example, with bounds max.x 1.0 in CaK, the card moves
                // -3.3 on x, -0.05 on y and -max.z on z.
                float boardPosXOffset =  CyrevioGameUtils.IsCakOrCakSfExpansion(expansion) ? 2f : 1.25f;
                costBoard.gameObject.transform.SetParent(gameObject.transform);
                costBoardBounds = costBoard.GetBounds();
                costBoard.transform.localPosition -= new Vector3(costBoardBounds.max.x + boardPosXOffset + 0.3f, 0.05f, costBoardBounds.max.z);
            }

            // Parented only after creation so that its own Setup ran unparented; it is then nudged
            // 1.15 along x.
            if (cityImprovementObj != null)
            {
                cityImprovementObj.gameObject.transform.SetParent(gameObject.transform);
                cityImprovementObj.transform.localPosition += new Vector3(1.15f, 0f, 0f);
            }

            if (devCardStack != null)
            {
                devCardStack.gameObject.transform.SetParent(gameObject.transform);
                // Measured after the stack has been parented. For example, with bounds.max.x 4 and
                // a stack 1 wide and 1.4 deep, the stack moves +3.5 on x and -0.7 on z.
                Bounds bounds = gameObject.GetBounds();
                Bounds devStackBounds = devCardStack.gameObject.GetBounds();

                devCardStack.transform.localPosition += new Vector3(bounds.max.x - (devStackBounds.size.x / 2), 0, -devStackBounds.size.z / 2);
                // Applies any buy availability that arrived before the stack existed.
                devCardStack.CanBuyCards = enableBuyDevcard;
            }

            // Placement happens after every child is attached, so the whole panel moves and
            // rotates as one unit.
            AutoPlaceInFrontOf(boardObject, boardDirection);

            // Reports completion to the generator only after positioning.
            BuildMenuGenerator.Instance.SetupDone(PlayerId);
        }

        /// <summary>
        /// Triggered by the Engineer progress card; takes one wall from this player's stock.
        /// </summary>
        void RemoveLastWall(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId)
            {
                RemoveLastGamePiece(GamePieceType.Wall);
            }    
        }

        void RemoveLastSettlement(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId)
            {
                RemoveLastGamePiece(GamePieceType.Settlement);
            }
        }

        void AddSettlement()
        {
            AddGamePiece(GamePieceType.Settlement);
        }

        /// <summary>
        /// Public entry point that increments every group of the given type. It does nothing when
        /// no group has that type, for example Wall outside CaK.
        /// </summary>
        public void AddGamePiece(GamePieceType gamePieceType)
        {
            foreach (BuildMenuGroup buildMenuGroup in buildMenuGroups)
            {
                if (buildMenuGroup.gamePieceType == gamePieceType)
                {
                    buildMenuGroup.AddGamePiece();
                }
            }
        }

        /// <summary>
        /// Shared by the base and Seafarers settlement builds.
        /// </summary>
        void RemoveSelectedSettlement(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId)
            {
                RemoveSelectedGamePiece(GamePieceType.Settlement);  
            }
        }

        /// <summary>
        /// Used for free roads and start-phase roads, where nothing was picked in the menu, so the
        /// last piece is taken.
        /// </summary>
        void RemoveLastRoad(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId)
            {
                RemoveLastGamePiece(GamePieceType.Road);
            }
        }

        /// <summary>
        /// The piece type comes from the action's candidates, so a single handler covers both roads
        /// and ships in Seafarers start and free builds.
        /// </summary>
        void RemoveLastRoadShip(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId)
            {
                RemoveLastGamePiece(action.CyrevioGameActionState.AsCandidates.SelectedType);
            }

        }

        void RemoveSelectedRoad(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId)
            {
                RemoveSelectedGamePiece(GamePieceType.Road);
            }
            
        }

        void RemoveSelectedShip(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId)
            {
                RemoveSelectedGamePiece(GamePieceType.Ship);
            }
        }

        void RemoveLastCity(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId)
            {
                RemoveLastGamePiece(GamePieceType.City);
            }

            
        }

        /// <summary>
        /// A city replaces a settlement on the board, so the settlement returns to stock as the
        /// city leaves it.
        /// </summary>
        void RemoveSelectedCity(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId)
            {
                RemoveSelectedGamePiece(GamePieceType.City);  
                AddGamePiece(GamePieceType.Settlement);
            }
        }

        /// <summary>
        /// In CaK a city can be rebuilt from a destroyed city; in that case no settlement comes
        /// back, since none was on the board.
        /// </summary>
        void RemoveSelectedCaKCity(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId)
            {         
                RemoveSelectedGamePiece(GamePieceType.City);  
                if (action.CyrevioGameActionState.AsCandidates.PrevType != GamePieceType.DestroyedCity)
                {
                    AddGamePiece(GamePieceType.Settlement);
                }
            }
        }  

        void RemoveSelectedWall(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId)
            {
                RemoveSelectedGamePiece(GamePieceType.Wall);  
            }
        }

        void RemoveSelectedKnight(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId)
            {
                RemoveSelectedGamePiece(GamePieceType.Knight_Weak);  
            }
        }

        /// <summary>
        /// Removes the last piece from each group of the type, which in practice is the single
        /// matching group, if one exists.
        /// </summary>
        void RemoveLastGamePiece(GamePieceType pieceType)
        {
            foreach (BuildMenuGroup buildMenuGroup in buildMenuGroups)
            {
                if (buildMenuGroup.gamePieceType == pieceType)
                {
                    buildMenuGroup.RemoveLastGamePiece();
                }
            }
        }

        /// <summary>
        /// Without a selection, for example for a remote player's panel or an action not started
        /// from the menu, it falls back to the last piece of that type. With a selection, the
        /// picked object itself is removed from each group of the type. The selection field is not
        /// cleared here.
        /// </summary>
        void RemoveSelectedGamePiece(GamePieceType pieceType)
        {
            if(selected == null)
            {
                RemoveLastGamePiece(pieceType);
            }
            else 
            {
                foreach(BuildMenuGroup buildMenuGroup in buildMenuGroups)
                {
                    if (buildMenuGroup.gamePieceType == pieceType)
                    {
                        buildMenuGroup.RemoveGamePiece(selected);
                    }
                }
            }
           
        }

        /// <summary>
        /// This and the following availability handlers attach the offered action to one piece
        /// type's group, which lets Update accept clicks on those pieces.
        /// </summary>
        void SetSettlementsBuildable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId)
            {
				SetActionForGamePieceType(GamePieceType.Settlement, action);
            }
           
        }
		 
        void SetRoadsBuilable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId)
            {
				SetActionForGamePieceType(GamePieceType.Road, action);
            }
        }
        void SetCitiesBuilable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId)
            {
                SetActionForGamePieceType(GamePieceType.City, action);
            }
        }

        /// <summary>
        /// Dev cards have no group, so availability is a flag plus the stack's CanBuyCards. The
        /// flag also lets Update open the buy menu from a stack click.
        /// </summary>
        void SetDevCardsBuyable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId)
            {
                enableBuyDevcard = true;

                if(devCardStack != null)
                {
                    devCardStack.CanBuyCards = true;
                }                
            }
        }

        void SetShipsBuilable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId)
            {
                SetActionForGamePieceType(GamePieceType.Ship, action);
            }
        }

        void SetWallBuilable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId)
            {
                SetActionForGamePieceType(GamePieceType.Wall, action);
            }
        }

        void SetKnightBuilable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId)
            {
                SetActionForGamePieceType(GamePieceType.Knight_Weak, action); 
            }
        }

        /// <summary>
        /// Shared by knight upgrade and the Smith card: a weak knight returns to stock only when
        /// the selected piece was weak.
        /// </summary>
        void AddWeakKnight(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId && action.CyrevioGameActionState.AsCandidates.SelectedType == GamePieceType.Knight_Weak)
            {
                AddGamePiece(GamePieceType.Knight_Weak);
            }
        }

        /// <summary>
        /// Unlike the other handlers, this checks the owner of the moved piece rather than the
        /// acting player, so the panel of the knight's owner regains the weak knight.
        /// </summary>
        void OnRemoveKnight(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            PositionedGamePiece movedKnight = action.CyrevioGameActionState.AsCandidates.MovedGamePiece;
            if (movedKnight.Piece.OwnedByPlayer == PlayerId && movedKnight.Piece.Type == GamePieceType.Knight_Weak)
            {
                AddGamePiece(GamePieceType.Knight_Weak);
            }
        }

        /// <summary>
        /// When the knight chosen for the Deserter is weak, one weak knight is added back to this
        /// player's stock.
        /// </summary>
        void RemoveDeserter(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if (action.PlayerId.Value == PlayerId && action.CyrevioGameActionState.AsCandidates.SelectedType == GamePieceType.Knight_Weak)
            {
                AddGamePiece(GamePieceType.Knight_Weak);
            }
        }

        /// <summary>
        /// When the Deserter knight being built is weak, one weak knight is taken from stock. The
        /// moved piece is null-checked first.
        /// </summary>
        void AddDeserter(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if (action.PlayerId.Value == PlayerId && action.CyrevioGameActionState.AsCandidates.MovedGamePiece != null && action.CyrevioGameActionState.AsCandidates.MovedGamePiece.Piece.Type == GamePieceType.Knight_Weak)
            {
                RemoveLastGamePiece(GamePieceType.Knight_Weak);
            }
        }

        /// <summary>
        /// Keyed on the player whose road the Diplomat removed, taken from intermediate state, not
        /// on the acting player, so the victim's panel gets the road back.
        /// </summary>
        void AddDiplomatRoad(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if (delayedEvent.CyrevioGameState.IntermediateState.DiplomatRemovedRoadPlayerId.HasValue &&
                delayedEvent.CyrevioGameState.IntermediateState.DiplomatRemovedRoadPlayerId.Value == PlayerId)
            {
                AddGamePiece(GamePieceType.Road);
            }
        }

        /// <summary>
        /// The CaK with Seafarers variant reads which path type was removed, road or ship, and
        /// returns that piece.
        /// </summary>
        void AddCakSfDiplomatPath(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if (delayedEvent.CyrevioGameState.IntermediateState.DiplomatRemovedRoadPlayerId.HasValue &&
                delayedEvent.CyrevioGameState.IntermediateState.DiplomatRemovedRoadPlayerId.Value == PlayerId)
            {
                AddGamePiece(delayedEvent.CyrevioGameState.IntermediateState.DiplomatPathType.Value);
            }
        }

        /// <summary>
        /// The loop only locates the settlement group. The lost city returns to stock, along with
        /// its wall when one was lost. A settlement is taken from stock unless the replacement is a
        /// DestroyedCity; for example, losing a walled city that becomes a settlement gives wall
        /// +1, city +1 and settlement -1.
        /// </summary>
        void AddDestroyedCity(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(action.PlayerId.Value == PlayerId)
            {
                foreach (BuildMenuGroup buildMenuGroup in buildMenuGroups)
                {
                    if (buildMenuGroup.gamePieceType == GamePieceType.Settlement)
                    {
                        if(action.CyrevioGameActionState.AsLoseCityFromBarbarians.LoseWall == true) AddGamePiece(GamePieceType.Wall);

                        AddGamePiece(GamePieceType.City);

                        if(action.CyrevioGameActionState.AsLoseCityFromBarbarians.NewSettlementType != GamePieceType.DestroyedCity)
                            buildMenuGroup.RemoveLastGamePiece();
                    }
                }
            }
        }
		
		/// <summary>
		/// Passing null detaches the action, which is how ResetActions disables picking.
		/// </summary>
		void SetActionForGamePieceType(GamePieceType pieceType, CommonGameActionState action)
		{
			foreach (BuildMenuGroup buildMenuGroup in buildMenuGroups)
			{
				if (buildMenuGroup.gamePieceType == pieceType)
				{
					buildMenuGroup.SetActionForGamePieces(action);
				}
			}
		}

        /// <summary>
        /// Every group receives the current inventory, the initial inventory, the build costs and
        /// the colour before layout; the layout runs a frame later in CalculateGroupsPos.
        /// </summary>
        void SetupGroups(DelayedControllerEvent delayedEvent, GameColor pieceColor, Action<DelayedControllerEvent, float> OnDone)
        {
            PlayerInventoryState playerInventoryState = delayedEvent.GameState.CyrevioGameState.Player[PlayerId].Inventory;
            PlayerInventoryState initialPlayerInventory = delayedEvent.CyrevioGameState.StaticState.InitialPlayerInventory;
            CyrevioBuildCosts buildCosts = delayedEvent.GameState.CyrevioGameState.StaticState.BuildCosts;

            foreach (BuildMenuGroup buildMenuGroup in buildMenuGroups)
            {
                buildMenuGroup.Setup(playerInventoryState, initialPlayerInventory, buildCosts, pieceColor);
            }
            StartCoroutine(CalculateGroupsPos(delayedEvent, OnDone));
        }

        IEnumerator CalculateGroupsPos(DelayedControllerEvent delayedEvent, Action<DelayedControllerEvent, float> OnDone)
        {
            // Waits for the end of the frame so the groups' contents exist before their bounds are
            // measured.
            yield return new WaitForEndOfFrame();
            
            
            float currentPos = 0f;
            CyrevioGameUtils.ExpansionId expansion = CyrevioGameUtils.GetExpansionId(delayedEvent.CyrevioGameState.StaticState.RuleId);
            
            foreach (BuildMenuGroup buildMenuGroup in buildMenuGroups)
            {
                // Each group is shifted left by the expansion offset and back by the running
                // depth. For example, with group depths 0.8 and 0.6, the groups sit at z 0, -0.95
                // and -1.7.
                float xOffset = CyrevioGameUtils.IsCakOrCakSfExpansion(expansion) ? 2f : 1.25f;

                buildMenuGroup.gameObject.transform.localPosition -= new Vector3(xOffset, 0.05f, currentPos);
                Bounds groupBounds = buildMenuGroup.gameObject.GetBounds();
                currentPos += groupBounds.size.z + 0.15f;
                
            }

            // The running depth, which is the total stack depth, is handed to the callback as
            // groupPosZ.
            if(OnDone != null)
                OnDone(delayedEvent, currentPos);
        }
        
        /// <summary>
        /// Places the panel 0.5 units beyond the board's bounds on the given side and turns it to
        /// face the board. South keeps the current rotation and x; East and West reset z to 0.
        /// </summary>
        public void AutoPlaceInFrontOf(GameObject go, BuildMenuGenerator.EBuildMenuDirection direction)
        {
            Bounds bounds = go.GetBounds();

            switch (direction)
            {
                case BuildMenuGenerator.EBuildMenuDirection.South:
                    transform.position = new Vector3(transform.position.x, transform.position.y, bounds.min.z -0.5f);
                    break;

                case BuildMenuGenerator.EBuildMenuDirection.West:
                    transform.position = new Vector3(bounds.min.x - 0.5f, transform.position.y, 0);
                    transform.localRotation = Quaternion.AngleAxis(90, Vector3.up);
                    break;

                case BuildMenuGenerator.EBuildMenuDirection.East:
                    transform.position = new Vector3(bounds.max.x + 0.5f, transform.position.y, 0);
                    transform.localRotation = Quaternion.AngleAxis(270, Vector3.up);
                    break;

                case BuildMenuGenerator.EBuildMenuDirection.North:
                    transform.position = new Vector3(transform.position.x, transform.position.y, bounds.max.z + 0.5f);
                    transform.localRotation = Quaternion.AngleAxis(180, Vector3.up);
                    break;
            }
        }

        void Update()
        {
            // A press only records the position; the click decision happens on release.
            if (Input.GetMouseButtonDown(0)) {
                lastPos = Input.mousePosition;
            }

            // A release farther than maxClickDistance from the press ends this frame's Update
            // early, so a drag never selects or deselects anything.
            if (Input.GetMouseButtonUp(0)) {
                if ((lastPos - Input.mousePosition).magnitude > maxClickDistance) {
                    // fingerpaining detected - abort without any behaviour
                    return;
                }
            }

            // Clicks are handled only on the panel belonging to the local networked player.
            bool isLocalPlayerBoard = PlayerId == CommonNetworking.Instance.LocalPlayer.Details.Index;

            // A release is ignored when the pointer is over UI or the buy-devcard menu is already
            // active.
            if(Input.GetMouseButtonUp(0) && !Common.Unity.Utilities.Utilities.IsPointerOverGameObject() && Game.GetActiveMenuState() != CyrevioMenuStates.BuyDevcard.ToString() && isLocalPlayerBoard)
            {
                GameObject hittedObjec = CameraController.Instance.RaycastObjectFromMousePosition(CameraController.UserLayers.BuildMenu);
                // Clicking the already selected piece, or anything that is not a piece, falls
                // through to the deselect branch when something is selected. The tutorial can also
                // block building here.
                if(hittedObjec != null && hittedObjec != selected && !IngameTutorialController.Instance.ShouldPreventBuild())
                {
                    BoardPieces.BoardPiece pieceComponent = hittedObjec.GetComponent<BoardPieces.BoardPiece>();

                    // Only pieces whose group received an action through the availability handlers
                    // can be picked.
                    if (pieceComponent != null &&  pieceComponent.AssignedGameAction != null)
                    {
                        // The order matters: BuildCanceled clears the old candidates and the old
                        // selection, so the following deselect animation finds nothing. The new
                        // piece is then selected and animated before candidates are created from
                        // its action.
                        BuildCanceled();

                        AnimateSelectedToDefault();

                        SetSelectedObject(hittedObjec);

                        AnimateSelectedToSelected();

                        candidateController.CreateCandidatesFromAction(pieceComponent.BoardPieceType, pieceComponent.AssignedGameAction);

                        // The confirm and cancel buttons call back into this panel. Only the
                        // cancel button is shown here.
                        CyrevioButtonBase<CyrevioCancelBuildButton>.Instance.OnButtonClicked += BuildCanceled;
                        CyrevioButtonBase<CyrevioConfirmBuildButton>.Instance.OnButtonClicked += BuildConfirmed;

                        CyrevioButtonBase<CyrevioCancelBuildButton>.Instance.ShowButton();

                        SendAnalyticsBuildMenuUsed();
                    }
                }
                else if(selected != null)
                {
                    SetSelectedObject(null);
                }
                else
                {
					// The draw stack is raycast only when the tutorial allows the stack and a buy
					// is currently available.
					if (IngameTutorialController.Instance.IsButtonAvailable (TutorialUiReferences.UiElement.DEVELOPMENTCARD_STACK)) {
						hittedObjec = CameraController.Instance.RaycastObjectFromMousePosition (CameraController.UserLayers.DrawStack);
						if (hittedObjec != null && enableBuyDevcard) {
							Game.SetActiveMenuState (CyrevioMenuStates.BuyDevcard.ToString ());
						}
					}
                }
            }
        }

        void SetSelectedObject(GameObject hittedObject)
        {
			selected = hittedObject;

			if(OnElementSelected != null)
				OnElementSelected (IsElementSelected);
        }

        /// <summary>
        /// Returns the stack's game object. Only local panels outside the CaK expansions create a
        /// stack.
        /// </summary>
        public GameObject GetDevcardStack()
        {
            return devCardStack.gameObject;
        }

        void BuildConfirmed()
        {
        }

        /// <summary>
        /// Destroys the placement candidates, reverts the selected piece's animation and clears the
        /// selection, which notifies OnElementSelected listeners.
        /// </summary>
        public void BuildCanceled()
        {
            candidateController.DestroyCandidates();
            AnimateSelectedToDefault();

            SetSelectedObject(null);
        }

        /// <summary>
        /// Expects a selection; Update calls it right after setting one.
        /// </summary>
        void AnimateSelectedToSelected()
        {
            BoardPieceAnimationController animationController = selected.GetComponent<BoardPieceAnimationController>();
            if(animationController != null)
                animationController.AnimateSelected();
        }

        /// <summary>
        /// Safe to call with no selection, which Update relies on right after BuildCanceled.
        /// </summary>
        void AnimateSelectedToDefault()
        {
            if(selected != null)
            {
                BoardPieceAnimationController animationController = selected.GetComponent<BoardPieceAnimationController>();
                if(animationController != null)
                    animationController.AnimateDeselected();
            }
        }

        /// <summary>
        /// Returns the first group of the type, or null when the expansion did not create one.
        /// </summary>
        public BuildMenuGroup GetGroupByType(GamePieceType pieceType)
        {
            foreach (BuildMenuGroup buildMenuGroup in buildMenuGroups)
            {
                if (buildMenuGroup.gamePieceType == pieceType)
                {
                    return buildMenuGroup;
                }
            }

            return null;
        }

        /// <summary>
        /// Destroys only the extra objects made in FinalizeSetupBoard and nulls their fields so
        /// later null checks treat them as absent. The piece groups stay.
        /// </summary>
        void Reset()
        {
            if (costBoard != null)
            {
                Destroy(costBoard);
                costBoard = null;
            }

            if (cityImprovementObj != null)
            {
                Destroy(cityImprovementObj);
                cityImprovementObj = null;
            }

            if (devCardStack != null)
            {
                Destroy(devCardStack.gameObject);
                devCardStack = null;
            }
        }

        /// <summary>
        /// Only CaK panels have a city improvement object, so other panels always report false.
        /// </summary>
        public bool IsBuildMenuActive()
        {
            if (cityImprovementObj != null)
            {
                BuildCityImprovementComponent bciComponent = cityImprovementObj.GetComponentInParent<BuildCityImprovementComponent>();
                if (bciComponent != null)
                {
                    return bciComponent.IsBusy;
                }
            }

            return false;
        }

        /// <summary>
        /// Null on remote panels, since only the local panel receives a cost board.
        /// </summary>
        public GameObject GetPlayerCostBoard()
        {
            return costBoard;
        }
    }
}
