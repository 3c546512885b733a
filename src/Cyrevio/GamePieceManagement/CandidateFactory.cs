/*
 * Keeps a per-position store of the actions the player controller reports as available, and turns
 * it into menu candidates for a clicked board position. Register subscribes every handler. Any
 * played action clears the store and refreshes the cached game and player state. Each availability
 * callback then adds its positions through AddPositionsToStore. GetCandidatesForPosition merges
 * usable candidates built from the store with blocked candidates, which come from rule checks the
 * local player passes but cannot pay for, and sorts them. PlayAction takes the chosen candidate
 * and sends its action, with the selection filled in, through UnityPlayerController. The blocked
 * checks exist only after OnGameStarted has filled them for the game's rule id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.Unity.Components;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Controllers;
using Common.Net;
using Common.Unity.Utilities;
using Common.GameLogic.Unity;
using Cyrevio.GameLogic.Rules;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.GamePieceManagement;
using Common.GameLogic.Model;
using Cyrevio.Unity.UI.Buttons;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Globalization;
using Common.Unity.Audio;

namespace Cyrevio.GamePieceManagement
{
    /// <summary>
    /// A scene component that publishes itself through the static Instance. The class keeps shared
    /// mutable state, which every handler and query below reads or rewrites.
    /// </summary>
    public class CandidateFactory : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake. If more than one component exists, the one that awakens last replaces the
        /// earlier ones.
        /// </summary>
        public static CandidateFactory Instance { get; private set; }
        /// <summary>
        /// True while the current context equals Base_InTurn. It is updated both by context-switch
        /// events and whenever SetGameStates runs.
        /// </summary>
        public bool IsInInTurn { get; private set; }

        /// <summary>
        /// Fetched from GameComponentSingleton in Start. The knight-move flow uses it to create
        /// destination candidates, and MoveCanceled uses it to destroy them.
        /// </summary>
        private CyrevioCandidateControllerComponent candidateController;

        //states/actionStates
        private CyrevioGameState cyrevioGameState;
        /// <summary>
        /// Both state fields stay null until the first played or available event arrives. This is
        /// why every candidate function checks cyrevioGameState for null before querying rules.
        /// </summary>
        private CyrevioPlayerState cyrevioPlayerState;
        /// <summary>
        /// Checks run against a position; each returns a blocked candidate or null. The list is
        /// rebuilt on game start, and its order decides which candidate wins when two checks
        /// produce the same build type.
        /// </summary>
        private List<Func<HexGridPosition, Candidate>> blockedFunctions = new List<Func<HexGridPosition, Candidate>>();
        /// <summary>
        /// For each position, every available action reported since the last played action, paired
        /// with the event it came with. One position can hold several actions, for example a
        /// build-city action and a build-wall action that both list the same corner.
        /// </summary>
        private Dictionary<HexGridPosition, List<StoredAction>> positions2actionsDict = new Dictionary<HexGridPosition, List<StoredAction>>();
        /// <summary>
        /// The last position list reported per piece type. A later callback for the same type
        /// replaces the earlier list: if Base_BuildSettlement and then Seafarer_BuildSettlement
        /// arrive, only the Seafarer list remains under Settlement.
        /// </summary>
        private Dictionary<GamePieceType, List<HexGridPosition>> gamepiece2positionsDict = new Dictionary<GamePieceType, List<HexGridPosition>>();

        /// <summary>
        /// Assigns Instance in Awake, before any Start runs, so components starting later can
        /// already reach the factory.
        /// </summary>
        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Start runs after Awake, so Instance is already assigned when the subscribed callbacks
        /// begin to fire.
        /// </summary>
        private void Start()
        {
            candidateController = GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance;
            Register();
        }

        /// <summary>
        /// Rebuilds the blocked-check list for the rule id of the game that has just started.
        /// </summary>
        private void OnGameStarted(DelayedControllerEvent delayedEvent)
        {
            RegisterBlockedFunctions(delayedEvent.CyrevioGameState.StaticState.RuleId);
        }

        /// <summary>
        /// Subscribes every handler with this component as the owner argument. The generic handlers
        /// keep the cached state current, and the action-specific ones fill the position store. An
        /// action id with no handler here never reaches the store, so it can never appear as a
        /// usable candidate.
        /// </summary>
        public void Register()
        {
            UnityPlayerController.Instance.WhenGameStarted(this, OnGameStarted);
            UnityPlayerController.Instance.WhenAnyActionPlayed(this, OnAnyActionPlayed);
            UnityPlayerController.Instance.WhenAnyActionAvailable(this, OnAnyActionAvailable);

            // Base building actions all read their positions from AsCandidates.ValidPositions.
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuildRoad), this, OnAvailable_Base_BuildRoad);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuildSettlement), this, OnAvailable_Base_BuildSettlement);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuildCity), this, OnAvailable_Base_BuildCity);

            // Of these, activate, upgrade, move and both robber actions take their positions from
            // AsUsingKnight.PossibleKnights instead of candidate positions.
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BuildKnight), this, OnAvailable_Cak_BuildKnight);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BuildCity), this, OnAvailable_Cak_BuildCity);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_ActivateKnight), this, OnAvailable_Cak_ActivateKnight);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_UpgradeKnight), this, OnAvailable_Cak_UpgradeKnight);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_MoveKnight), this, OnAvailable_Cak_MoveKnight);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BuildWall), this, OnAvailable_Cak_BuildWall);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_RemoveRobber), this, OnAvailable_Cak_RemoveRobber);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.CakSf_RemoveRobber), this, OnAvailable_CakSf_RemoveRobber);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BuyCityImprovement), this, OnAvailable_Cak_BuyCityImprovement);

            // Ship building, ship moving and Seafarer settlement building also use
            // AsCandidates.ValidPositions.
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_BuildShip), this, OnAvailable_Seafarer_BuildShip);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_MoveShip), this, OnAvailable_Seafarer_MoveShip);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_BuildSettlement), this, OnAvailable_Seafarer_BuildSettlement);

            // Keeps IsInInTurn in step when the context changes between actions.
            UnityPlayerController.Instance.WhenContextSwitched(this, OnContextSwitched);
        }

        /// <summary>
        /// Only the new context is compared; the previous context and the event are not used.
        /// </summary>
        public void OnContextSwitched(CommonContextId newContextId, CommonContextId previousContextId, DelayedControllerEvent delayedEvent)
        {
            IsInInTurn = newContextId.CyrevioContextId.Equals(CyrevioGameActionContextId.Base_InTurn);
        }

        /// <summary>
        /// Clearing both stores drops every stored action as soon as any action is played. Until
        /// availability callbacks refill the stores, GetCandidatesForPosition returns only blocked
        /// candidates.
        /// </summary>
        private void OnAnyActionPlayed(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            positions2actionsDict.Clear();
            gamepiece2positionsDict.Clear();
            SetGameStates(delayedEvent);
        }

        /// <summary>
        /// Refreshes the state but leaves the stores as they are. If the same action is reported
        /// again before a play, its positions get a second StoredAction, and each entry becomes its
        /// own usable candidate.
        /// </summary>
        private void OnAnyActionAvailable(List<CommonGameActionState> actions, DelayedControllerEvent delayedEvent)
        {
            SetGameStates(delayedEvent);
        }

        /// <summary>
        /// The in-turn flag here comes from the event's current context id, not from a switch
        /// event, so it is also correct when no switch occurred.
        /// </summary>
        private void SetGameStates(DelayedControllerEvent delayedEvent)
        {
            cyrevioGameState = delayedEvent.CyrevioGameState;
            cyrevioPlayerState = delayedEvent.CyrevioPlayerState;
            IsInInTurn = delayedEvent.GameState.ContextState.CurrentContextId.CyrevioContextId.Equals(CyrevioGameActionContextId.Base_InTurn);
        }

        #region Base Action Availabilty callbacks

        /// <summary>
        /// The piece type given to AddPositionsToStore is only the key for
        /// GetPositionsForGamePieceType; the stored actions are the same for any type.
        /// </summary>
        private void OnAvailable_Base_BuildRoad(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            AddPositionsToStore(GamePieceType.Road, action, delayedEvent, action.CyrevioGameActionState.AsCandidates.ValidPositions);
        }

        private void OnAvailable_Base_BuildSettlement(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            AddPositionsToStore(GamePieceType.Settlement, action, delayedEvent, action.CyrevioGameActionState.AsCandidates.ValidPositions);
        }

        private void OnAvailable_Base_BuildCity(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            AddPositionsToStore(GamePieceType.City, action, delayedEvent, action.CyrevioGameActionState.AsCandidates.ValidPositions);
        }

        #endregion

        #region CaK Action Availabilty callbacks

        private void OnAvailable_Cak_BuildKnight(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            AddPositionsToStore(GamePieceType.Knight_Weak, action, delayedEvent, action.CyrevioGameActionState.AsCandidates.ValidPositions);
        }

        /// <summary>
        /// Shares the City key with Base_BuildCity and Cak_BuyCityImprovement, so
        /// GetPositionsForGamePieceType(City) returns the list from whichever of these arrived
        /// last.
        /// </summary>
        private void OnAvailable_Cak_BuildCity(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            AddPositionsToStore(GamePieceType.City, action, delayedEvent, action.CyrevioGameActionState.AsCandidates.ValidPositions);
        }

        /// <summary>
        /// Activate, upgrade and move all store their knight positions under Knight_Weak, whatever
        /// the knight's actual strength.
        /// </summary>
        private void OnAvailable_Cak_ActivateKnight(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            AddPositionsToStore(GamePieceType.Knight_Weak, action, delayedEvent, action.CyrevioGameActionState.AsUsingKnight.PossibleKnights);
        }

        private void OnAvailable_Cak_UpgradeKnight(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            AddPositionsToStore(GamePieceType.Knight_Weak, action, delayedEvent, action.CyrevioGameActionState.AsUsingKnight.PossibleKnights);
        }

        private void OnAvailable_Cak_MoveKnight(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            AddPositionsToStore(GamePieceType.Knight_Weak, action, delayedEvent, action.CyrevioGameActionState.AsUsingKnight.PossibleKnights);
        }

        private void OnAvailable_Cak_BuildWall(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            AddPositionsToStore(GamePieceType.Wall, action, delayedEvent, action.CyrevioGameActionState.AsCandidates.ValidPositions);
        }

        /// <summary>
        /// The positions here are knights taken from PossibleKnights, even though they are stored
        /// under the Robber type key.
        /// </summary>
        private void OnAvailable_Cak_RemoveRobber(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            AddPositionsToStore(GamePieceType.Robber, action, delayedEvent, action.CyrevioGameActionState.AsUsingKnight.PossibleKnights);
        }

        private void OnAvailable_CakSf_RemoveRobber(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            AddPositionsToStore(GamePieceType.Robber, action, delayedEvent, action.CyrevioGameActionState.AsUsingKnight.PossibleKnights);
        }

        /// <summary>
        /// Refreshes the state first, because GetCityImprovementPositions reads cyrevioGameState.
        /// The list then reflects this event's state no matter which callback ran first.
        /// </summary>
        private void OnAvailable_Cak_BuyCityImprovement(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            SetGameStates(delayedEvent);
            // The positions are all of the local player's cities and metropoles, not a list taken
            // from the action.
            AddPositionsToStore(GamePieceType.City, action, delayedEvent, GetCityImprovementPositions());
        }

        #endregion

        #region Seafarer Action Availabilty callbacks

        /// <summary>
        /// Ship building and ship moving both key their positions under Ship, so the later of the
        /// two replaces the other's list.
        /// </summary>
        private void OnAvailable_Seafarer_BuildShip(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            AddPositionsToStore(GamePieceType.Ship, action, delayedEvent, action.CyrevioGameActionState.AsCandidates.ValidPositions);
        }

        private void OnAvailable_Seafarer_MoveShip(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            AddPositionsToStore(GamePieceType.Ship, action, delayedEvent, action.CyrevioGameActionState.AsCandidates.ValidPositions);
        }

        /// <summary>
        /// Stored under Settlement alongside Base_BuildSettlement, with the same overwrite rule.
        /// </summary>
        private void OnAvailable_Seafarer_BuildSettlement(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            AddPositionsToStore(GamePieceType.Settlement, action, delayedEvent, action.CyrevioGameActionState.AsCandidates.ValidPositions);
        }

        #endregion

        /// <summary>
        /// The order of adds matters. GetBlockedCandidates keeps the first candidate per build
        /// type, so a base check wins over an expansion check that maps to the same type. For
        /// example, Base_BuildCity is added before Cak_BuildCity, and both produce BuildCity.
        /// </summary>
        private void RegisterBlockedFunctions(CyrevioGameRuleId ruleId)
        {
            // Clearing first keeps a second game start from stacking checks on top of those from
            // an earlier rule id.
            blockedFunctions.Clear();

            //base functions
            blockedFunctions.Add(GetCandidate_Base_BuildRoad);
            blockedFunctions.Add(GetCandidate_Base_BuildCity);
            blockedFunctions.Add(GetCandidate_Base_BuildSettlement);

            //CaK functions
            if (CyrevioGameUtils.IsCakOrCakSfExpansion(ruleId))
            {
                // Only these knight, wall, city and improvement actions get blocked checks. Knight
                // moves and robber removal appear only when the controller reports them available.
                blockedFunctions.Add(GetCandidate_Cak_ActivateKnight);
                blockedFunctions.Add(GetCandidate_Cak_BuildKnight);
                blockedFunctions.Add(GetCandidate_Cak_UpgradeKnight);
                blockedFunctions.Add(GetCandidate_Cak_BuildCity);
                blockedFunctions.Add(GetCandidate_Cak_BuildWall);
                // The three improvement checks all produce UpgradeCity. Each sets
                // isCityImprovement, which exempts it from de-duplication, so up to three can
                // appear on one city.
                blockedFunctions.Add(GetCandidate_Cak_CityImprovement_Politics);
                blockedFunctions.Add(GetCandidate_Cak_CityImprovement_Trade);
                blockedFunctions.Add(GetCandidate_Cak_CityImprovement_Science);
            }

            //seafarer functions
            if (CyrevioGameUtils.IsSeafarerOrCakSfExpansion(ruleId) || CyrevioGameUtils.IsSeafarerExpansion(ruleId))
            {
                // Added both for the Seafarer rule and for the combined Cak-and-Seafarer rule.
                blockedFunctions.Add(GetCandidate_Seafarer_BuildShip);
                blockedFunctions.Add(GetCandidate_Seafarer_BuildSettlement);
            }
        }

        /// <summary>
        /// Runs every registered check on the position and collects the non-null results. A result
        /// whose buildType is already in the list is dropped unless it is a city improvement. For
        /// example, on a corner where both settlement checks fail only on resources, the list gets
        /// one BuildSettlement from the base check.
        /// </summary>
        private List<Candidate> GetBlockedCandidates(HexGridPosition position)
        {
            List<Candidate> possibleCandidates = new List<Candidate>();

            foreach (Func<HexGridPosition, Candidate> func in blockedFunctions)
            {
                Candidate possibleCandidate = func(position);
                if (possibleCandidate != null)
                {
                    // Compares build types only within this blocked list; usable candidates from
                    // the store are not consulted.
                    Candidate alreadyAdded = possibleCandidates.Find(p => p.buildType == possibleCandidate.buildType);
                    if (alreadyAdded == null || possibleCandidate.isCityImprovement)
                    {
                        possibleCandidates.Add(possibleCandidate);
                    }
                }
            }

            return possibleCandidates;
        }

        #region Candidate Functions

        /// <summary>
        /// Every build check follows the same pattern. It returns null when there is no state, when
        /// the position is not valid under the rule, when it is not the local player's turn, or
        /// when no piece of that type is left in the inventory. It returns a blocked candidate only
        /// when all of these pass but the resources fall short. An affordable action yields no
        /// blocked candidate; usable candidates come only from the store.
        /// </summary>
        private Candidate GetCandidate_Base_BuildRoad(HexGridPosition position)
        {
            // The null test comes first so the later checks never receive a null state. Valid
            // locations are computed for the local player's index, not the active player's.
            if (cyrevioGameState == null ||
                IsNotValidPosition(BuildRoadRule.GetValidLocations(CommonNetworking.Instance.LocalPlayer.Details.Index, cyrevioGameState), position) ||
                IsNotActivePlayer() ||
                HasNotGamePiece(GamePieceType.Road))
            {
                return null;
            }

            // The cost is looked up by cost type from the current state and compared with the
            // local player's resources.
            if (HasNotResources(CyrevioBuildCostType.Base_Road))
            {
                return CreateBlockedCandidate(position, CyrevioGameActionId.Base_BuildRoad, CyrevioBuildCostType.Base_Road);
            }

            return null;
        }

        /// <summary>
        /// Same pattern, using BuildSettlementRule locations and the Base_Settlement cost.
        /// </summary>
        private Candidate GetCandidate_Base_BuildSettlement(HexGridPosition position)
        {
            if (cyrevioGameState == null ||
                IsNotValidPosition(BuildSettlementRule.GetValidLocations(CommonNetworking.Instance.LocalPlayer.Details.Index, cyrevioGameState), position) ||
                IsNotActivePlayer() ||
                HasNotGamePiece(GamePieceType.Settlement))
            {
                return null;
            }

            if (HasNotResources(CyrevioBuildCostType.Base_Settlement))
            {
                return CreateBlockedCandidate(position, CyrevioGameActionId.Base_BuildSettlement, CyrevioBuildCostType.Base_Settlement);
            }

            return null;
        }

        /// <summary>
        /// Same pattern, using BuildCityRule locations and the Base_City cost.
        /// </summary>
        private Candidate GetCandidate_Base_BuildCity(HexGridPosition position)
        {
            if (cyrevioGameState == null ||
                IsNotValidPosition(BuildCityRule.GetValidLocations(CommonNetworking.Instance.LocalPlayer.Details.Index, cyrevioGameState), position) ||
                IsNotActivePlayer() ||
                HasNotGamePiece(GamePieceType.City))
            {
                return null;
            }

            if (HasNotResources(CyrevioBuildCostType.Base_City))
            {
                return CreateBlockedCandidate(position, CyrevioGameActionId.Base_BuildCity, CyrevioBuildCostType.Base_City);
            }

            return null;
        }
        #endregion

        #region Seafarer Functions

        /// <summary>
        /// Same pattern, using BuildShipRule locations, a Ship piece and the Sea_Ship cost.
        /// </summary>
        private Candidate GetCandidate_Seafarer_BuildShip(HexGridPosition position)
        {
            if (cyrevioGameState == null ||
                IsNotValidPosition(BuildShipRule.GetValidLocations(CommonNetworking.Instance.LocalPlayer.Details.Index, cyrevioGameState), position) ||
                IsNotActivePlayer() ||
                HasNotGamePiece(GamePieceType.Ship))
            {
                return null;
            }

            if (HasNotResources(CyrevioBuildCostType.Sea_Ship))
            {
                return CreateBlockedCandidate(position, CyrevioGameActionId.Seafarer_BuildShip, CyrevioBuildCostType.Sea_Ship);
            }

            return null;
        }

        /// <summary>
        /// Uses SeafarerBuildSettlementRule for locations but the Base_Settlement cost type, with
        /// the Seafarer action id on the candidate.
        /// </summary>
        private Candidate GetCandidate_Seafarer_BuildSettlement(HexGridPosition position)
        {
            if (cyrevioGameState == null ||
                IsNotValidPosition(SeafarerBuildSettlementRule.GetValidLocations(CommonNetworking.Instance.LocalPlayer.Details.Index, cyrevioGameState), position) ||
                IsNotActivePlayer() ||
                HasNotGamePiece(GamePieceType.Settlement))
            {
                return null;
            }

            if (HasNotResources(CyrevioBuildCostType.Base_Settlement))
            {
                return CreateBlockedCandidate(position, CyrevioGameActionId.Seafarer_BuildSettlement, CyrevioBuildCostType.Base_Settlement);
            }

            return null;
        }
        #endregion

        #region CaK Functions

        /// <summary>
        /// Uses CakBuildCityRule locations with the Base_City cost.
        /// </summary>
        private Candidate GetCandidate_Cak_BuildCity(HexGridPosition position)
        {
            if (cyrevioGameState == null ||
                IsNotValidPosition(CakBuildCityRule.GetValidLocations(CommonNetworking.Instance.LocalPlayer.Details.Index, cyrevioGameState), position) ||
                IsNotActivePlayer() ||
                HasNotGamePiece(GamePieceType.City))
            {
                return null;
            }

            if (HasNotResources(CyrevioBuildCostType.Base_City))
            {
                return CreateBlockedCandidate(position, CyrevioGameActionId.Cak_BuildCity, CyrevioBuildCostType.Base_City);
            }

            return null;
        }

        /// <summary>
        /// Requires a Wall piece in the inventory and uses the CaK_CityWall cost.
        /// </summary>
        private Candidate GetCandidate_Cak_BuildWall(HexGridPosition position)
        {
            if (cyrevioGameState == null ||
                IsNotValidPosition(CakBuildWallRule.GetValidLocations(CommonNetworking.Instance.LocalPlayer.Details.Index, cyrevioGameState), position) ||
                IsNotActivePlayer() ||
                HasNotGamePiece(GamePieceType.Wall))
            {
                return null;
            }

            if (HasNotResources(CyrevioBuildCostType.CaK_CityWall))
            {
                return CreateBlockedCandidate(position, CyrevioGameActionId.Cak_BuildWall, CyrevioBuildCostType.CaK_CityWall);
            }

            return null;
        }

        /// <summary>
        /// Requires a Knight_Weak piece in the inventory and uses the CaK_BuyKnight cost.
        /// </summary>
        private Candidate GetCandidate_Cak_BuildKnight(HexGridPosition position)
        {
            if (cyrevioGameState == null ||
                IsNotValidPosition(CakBuildKnightRule.GetValidLocations(CommonNetworking.Instance.LocalPlayer.Details.Index, cyrevioGameState), position) ||
                IsNotActivePlayer() ||
                HasNotGamePiece(GamePieceType.Knight_Weak))
            {
                return null;
            }

            if (HasNotResources(CyrevioBuildCostType.CaK_BuyKnight))
            {
                return CreateBlockedCandidate(position, CyrevioGameActionId.Cak_BuildKnight, CyrevioBuildCostType.CaK_BuyKnight);
            }

            return null;
        }

        /// <summary>
        /// Has no inventory check, since it works on a knight already on the board. The rule takes
        /// its arguments as state and then player index, the reverse of the build rules.
        /// </summary>
        private Candidate GetCandidate_Cak_ActivateKnight(HexGridPosition position)
        {
            if (cyrevioGameState == null ||
                IsNotValidPosition(CakKnightActivateRule.GetValidKnightList(cyrevioGameState, CommonNetworking.Instance.LocalPlayer.Details.Index), position) ||
                IsNotActivePlayer())
            {
                return null;
            }

            if (HasNotResources(CyrevioBuildCostType.CaK_ActivateKnight))
            {
                return CreateBlockedCandidate(position, CyrevioGameActionId.Cak_ActivateKnight, CyrevioBuildCostType.CaK_ActivateKnight);
            }

            return null;
        }

        /// <summary>
        /// Like activation, it checks only position, turn and resources. Its positions come from
        /// CakKnightUpgradeRule.CreatePossibleKnightList.
        /// </summary>
        private Candidate GetCandidate_Cak_UpgradeKnight(HexGridPosition position)
        {
            if (cyrevioGameState == null ||
                IsNotValidPosition(CakKnightUpgradeRule.CreatePossibleKnightList(cyrevioGameState, CommonNetworking.Instance.LocalPlayer.Details.Index), position) ||
                IsNotActivePlayer())
            {
                return null;
            }

            if (HasNotResources(CyrevioBuildCostType.CaK_UpgradeKnight))
            {
                return CreateBlockedCandidate(position, CyrevioGameActionId.Cak_UpgradeKnight, CyrevioBuildCostType.CaK_UpgradeKnight);
            }

            return null;
        }

        /// <summary>
        /// The position must be one of the local player's cities or metropoles. The improvement
        /// level comes from the rule, and IsValidImprovement must accept that level. There is no
        /// active-player check here. Each call rebuilds the city list, so the three improvement
        /// checks query the board three times per position.
        /// </summary>
        private Candidate GetCandidate_Cak_CityImprovement_Politics(HexGridPosition position)
        {
            if (cyrevioGameState == null || !GetCityImprovementPositions().Contains(position))
            {
                return null;
            }

            int localPlayerIndex = CommonNetworking.Instance.LocalPlayer.Details.Index;
            int currentLevel = CakCityImprovementRule.GetCityImprovementLevel(cyrevioGameState, localPlayerIndex, CityImprovementType.Politics);
            if (CakCityImprovementRule.IsValidImprovement(localPlayerIndex, cyrevioGameState, CityImprovementType.Politics, currentLevel) == false)
            {
                return null;
            }

            if (InventoryOperations.HasBuildResources(CityImprovementType.Politics, localPlayerIndex, cyrevioGameState, currentLevel) == false)
            {
                // Takes the cost for the current level and marks the candidate as an improvement
                // with that level, so the level text and the sort can use them.
                ResourceVector resourceVector = InventoryOperations.GetCostsForCityImprovement(currentLevel, CityImprovementType.Politics, cyrevioGameState).ToResourceVector();
                return CreateBlockedCandidate(position, CyrevioGameActionId.Cak_BuyCityImprovement, resourceVector, CityImprovementType.Politics, currentLevel, true);
            }

            return null;
        }

        /// <summary>
        /// Same as Politics, but for Trade.
        /// </summary>
        private Candidate GetCandidate_Cak_CityImprovement_Trade(HexGridPosition position)
        {
            if (cyrevioGameState == null || !GetCityImprovementPositions().Contains(position))
            {
                return null;
            }

            int localPlayerIndex = CommonNetworking.Instance.LocalPlayer.Details.Index;
            int currentLevel = CakCityImprovementRule.GetCityImprovementLevel(cyrevioGameState, localPlayerIndex, CityImprovementType.Trade);
            if (CakCityImprovementRule.IsValidImprovement(localPlayerIndex, cyrevioGameState, CityImprovementType.Trade, currentLevel) == false)
            {
                return null;
            }

            if (InventoryOperations.HasBuildResources(CityImprovementType.Trade, localPlayerIndex, cyrevioGameState, currentLevel) == false)
            {
                ResourceVector resourceVector = InventoryOperations.GetCostsForCityImprovement(currentLevel, CityImprovementType.Trade, cyrevioGameState).ToResourceVector();
                return CreateBlockedCandidate(position, CyrevioGameActionId.Cak_BuyCityImprovement, resourceVector, CityImprovementType.Trade, currentLevel, true);
            }

            return null;
        }

        /// <summary>
        /// Same as Politics, but for Science.
        /// </summary>
        private Candidate GetCandidate_Cak_CityImprovement_Science(HexGridPosition position)
        {
            if (cyrevioGameState == null || !GetCityImprovementPositions().Contains(position))
            {
                return null;
            }

            int localPlayerIndex = CommonNetworking.Instance.LocalPlayer.Details.Index;
            int currentLevel = CakCityImprovementRule.GetCityImprovementLevel(cyrevioGameState, localPlayerIndex, CityImprovementType.Science);
            if (CakCityImprovementRule.IsValidImprovement(localPlayerIndex, cyrevioGameState, CityImprovementType.Science, currentLevel) == false)
            {
                return null;
            }

            if (InventoryOperations.HasBuildResources(CityImprovementType.Science, localPlayerIndex, cyrevioGameState, currentLevel) == false)
            {
                ResourceVector resourceVector = InventoryOperations.GetCostsForCityImprovement(currentLevel, CityImprovementType.Science, cyrevioGameState).ToResourceVector();
                return CreateBlockedCandidate(position, CyrevioGameActionId.Cak_BuyCityImprovement, resourceVector, CityImprovementType.Science, currentLevel, true);
            }

            return null;
        }
        #endregion

        /// <summary>
        /// A linear search using Equals. Find returns null when no element matches, which makes the
        /// result true. For example, a position missing from a list of three valid positions gives
        /// true.
        /// </summary>
        private bool IsNotValidPosition(List<HexGridPosition> positions, HexGridPosition position)
        {
            HexGridPosition found = positions.Find(p => p.Equals(position));
            return found == null;
        }

        /// <summary>
        /// Compares the active player id with the local player's index. Callers test
        /// cyrevioGameState for null before reaching this.
        /// </summary>
        private bool IsNotActivePlayer()
        {
            return cyrevioGameState.Match.GetActivePlayerId(cyrevioGameState) != CommonNetworking.Instance.LocalPlayer.Details.Index;
        }

        /// <summary>
        /// Asks the inventory whether the local player still holds at least one piece of the given
        /// type.
        /// </summary>
        private bool HasNotGamePiece(GamePieceType gamePieceType)
        {
            return !InventoryOperations.HasGamePieceOfType(gamePieceType, CommonNetworking.Instance.LocalPlayer.Details.Index, cyrevioGameState);
        }

        /// <summary>
        /// Looks up the cost bundle for the cost type in the current state, then checks it against
        /// the local player's holdings.
        /// </summary>
        private bool HasNotResources(CyrevioBuildCostType buildCostType)
        {
            CardBundleModel buildCosts = InventoryOperations.GetBuildCostsForCostType(buildCostType, cyrevioGameState);
            return InventoryOperations.HasResources(buildCosts, CommonNetworking.Instance.LocalPlayer.Details.Index, cyrevioGameState) == false;
        }

        /// <summary>
        /// Sends the candidate to the handler for its action id; ids not listed do nothing. It
        /// needs candidate.action, which candidates from CreateUsableCandidate carry from their
        /// stored action.
        /// </summary>
        public void PlayAction(Candidate candidate)
        {
            switch (candidate.action.CommonActionId.CyrevioActionId)
            {
                case CyrevioGameActionId.Base_BuildRoad:
                    Play_Base_BuildRoad(candidate);
                    break;

                case CyrevioGameActionId.Base_BuildSettlement:
                    Play_Base_BuildSettlement(candidate);
                    break;

                case CyrevioGameActionId.Base_BuildCity:
                    Play_Base_BuildCity(candidate);
                    break;

                case CyrevioGameActionId.Cak_BuildCity:
                    Play_Cak_BuildCity(candidate);
                    break;

                case CyrevioGameActionId.Cak_BuildWall:
                    Play_Cak_BuildWall(candidate);
                    break;

                case CyrevioGameActionId.Cak_BuildKnight:
                    Play_Cak_BuildKnight(candidate);
                    break;

                case CyrevioGameActionId.Cak_ActivateKnight:
                    Play_Cak_ActivateKnight(candidate);
                    break;

                case CyrevioGameActionId.Cak_UpgradeKnight:
                    Play_Cak_UpgradeKnight(candidate);
                    break;

                case CyrevioGameActionId.Cak_MoveKnight:
                    Play_Cak_MoveKnight(candidate);
                    break;

                case CyrevioGameActionId.Seafarer_BuildShip:
                    Play_Seafarer_BuildShip(candidate);
                    break;

                case CyrevioGameActionId.Seafarer_MoveShip:
                    Play_Seafarer_MoveShip(candidate);
                    break;

                case CyrevioGameActionId.Seafarer_BuildSettlement:
                    Play_Seafarer_BuildSettlement(candidate);
                    break;

                case CyrevioGameActionId.Cak_RemoveRobber:
                    Play_Cak_RemoveRobber(candidate);
                    break;

                case CyrevioGameActionId.CakSf_RemoveRobber:
                    Play_CakSf_RemoveRobber(candidate);
                    break;

                case CyrevioGameActionId.Cak_BuyCityImprovement:
                    Play_Cak_BuyCityImprovement(candidate);
                    break;
            }
        }

        /// <summary>
        /// Writes the chosen position into the action's candidate state and plays it. The build,
        /// ship and settlement handlers below follow the same two steps.
        /// </summary>
        private void Play_Base_BuildRoad(Candidate candidate)
        {
            candidate.action.CyrevioGameActionState.AsCandidates.SelectedPosition = candidate.position;
            UnityPlayerController.Instance.PlayAction(candidate.action);
        }

        private void Play_Base_BuildSettlement(Candidate candidate)
        {
            candidate.action.CyrevioGameActionState.AsCandidates.SelectedPosition = candidate.position;
            UnityPlayerController.Instance.PlayAction(candidate.action);
        }

        private void Play_Base_BuildCity(Candidate candidate)
        {
            candidate.action.CyrevioGameActionState.AsCandidates.SelectedPosition = candidate.position;
            UnityPlayerController.Instance.PlayAction(candidate.action);
        }

        private void Play_Cak_BuildCity(Candidate candidate)
        {
            candidate.action.CyrevioGameActionState.AsCandidates.SelectedPosition = candidate.position;
            UnityPlayerController.Instance.PlayAction(candidate.action);
        }

        private void Play_Cak_BuildWall(Candidate candidate)
        {
            candidate.action.CyrevioGameActionState.AsCandidates.SelectedPosition = candidate.position;
            UnityPlayerController.Instance.PlayAction(candidate.action);
        }

        private void Play_Cak_BuildKnight(Candidate candidate)
        {
            candidate.action.CyrevioGameActionState.AsCandidates.SelectedPosition = candidate.position;
            UnityPlayerController.Instance.PlayAction(candidate.action);
        }

        /// <summary>
        /// Sets the selected knight, then reads its strength from the board piece at that position,
        /// which may be any of the three knight types. The sound plays after the action is sent.
        /// </summary>
        private void Play_Cak_ActivateKnight(Candidate candidate)
        {
            candidate.action.CyrevioGameActionState.AsUsingKnight.SelectedKnight = candidate.position;
            candidate.action.CyrevioGameActionState.AsUsingKnight.KnightStrenght = GamePieceManager.Instance.GetGamePiece(candidate.position, 
                                                                                                                        GamePieceType.Knight_Weak, 
                                                                                                                        GamePieceType.Knight_Mighty, 
                                                                                                                        GamePieceType.Knight_Strong).BoardPieceType;

            UnityPlayerController.Instance.PlayAction(candidate.action);
            AudioResources.Play(FX.ActivateKnight);
        }

        /// <summary>
        /// Reads the current knight type once and writes it both into the candidate selection and
        /// into the knight strength before playing.
        /// </summary>
        private void Play_Cak_UpgradeKnight(Candidate candidate)
        {
            GamePieceType type = GamePieceManager.Instance.GetGamePiece(candidate.position, 
                                                                        GamePieceType.Knight_Weak, 
                                                                        GamePieceType.Knight_Mighty, 
                                                                        GamePieceType.Knight_Strong).BoardPieceType;
                                                                        
            candidate.action.CyrevioGameActionState.AsCandidates.SelectedPosition = candidate.position;
            candidate.action.CyrevioGameActionState.AsCandidates.SelectedType = type;
            candidate.action.CyrevioGameActionState.AsUsingKnight.KnightStrenght = type;

            UnityPlayerController.Instance.PlayAction(candidate.action);
        }

        /// <summary>
        /// Moving is two steps, and nothing is played here. The original action records the
        /// selected knight, and a copy is prepared as a second selection whose valid positions are
        /// this knight's possible destinations. The candidate controller builds destination
        /// candidates from that copy. The cancel button is wired to MoveCanceled and shown.
        /// </summary>
        private void Play_Cak_MoveKnight(Candidate candidate)
        {
            candidate.action.CyrevioGameActionState.AsUsingKnight.SelectedKnight = candidate.position;

            // The moving unit is read from the board state in the candidate's own event.
            PositionedGamePiece toMove = BoardQuery.GetUnitAtPosition(candidate.eventController.CyrevioGameState, candidate.position);
            GamePieceType type = toMove.Piece.Type;

            // The copy gets a fresh AsCandidates, so candidate.action's candidate selection is
            // left unchanged by the destination setup.
            CommonGameActionState action = candidate.action.Copy();
            action.CyrevioGameActionState.AsUsingKnight.SelectedKnight = candidate.position.Copy();
            action.CyrevioGameActionState.AsUsingKnight.KnightStrenght = type;
            action.CyrevioGameActionState.AsCandidates = CandidateSelection_GameActionState.CreateEmpty();
            // The possible moves are looked up using the knight's position as the key. The chosen
            // position must be a knight listed in PossibleKnights.
            action.CyrevioGameActionState.AsCandidates.ValidPositions = action.CyrevioGameActionState.AsUsingKnight.PossibleMovePositionsPerKnight[candidate.position];
            action.CyrevioGameActionState.AsCandidates.MovedGamePiece = toMove;

            candidateController.CreateMoveKnightCandidatesFromAction(type, action, candidate.eventController);

            // The handler is added on every move start.
            CyrevioButtonBase<CyrevioCancelBuildButton>.Instance.OnButtonClicked += MoveCanceled;
            CyrevioButtonBase<CyrevioCancelBuildButton>.Instance.ShowButton();
        }

        private void Play_Seafarer_BuildShip(Candidate candidate)
        {
            candidate.action.CyrevioGameActionState.AsCandidates.SelectedPosition = candidate.position;
            UnityPlayerController.Instance.PlayAction(candidate.action);
        }

        private void Play_Seafarer_MoveShip(Candidate candidate)
        {
        }

        private void Play_Seafarer_BuildSettlement(Candidate candidate)
        {
            candidate.action.CyrevioGameActionState.AsCandidates.SelectedPosition = candidate.position;
            UnityPlayerController.Instance.PlayAction(candidate.action);
        }

        /// <summary>
        /// Finds the knight at the position and switches its animation to AnimateInactive with a
        /// zero-length cross-fade, so the change is immediate. Then it records the selected knight
        /// and plays the action.
        /// </summary>
        private void Play_Cak_RemoveRobber(Candidate candidate)
        {
            GamePieceComponent gamePiece = GamePieceManager.Instance.GetGamePiece(candidate.position, 
                                                                                  GamePieceType.Knight_Weak, 
                                                                                  GamePieceType.Knight_Strong, 
                                                                                  GamePieceType.Knight_Mighty);

            // GetComponentInChildren searches the piece and its children and returns the first
            // helper it finds.
            KnightAnimatorHelper animatorHelper = gamePiece.GetComponentInChildren<KnightAnimatorHelper>();
            animatorHelper.SetKnightTurnCrossFade("AnimateInactive", 0f);

            candidate.action.CyrevioGameActionState.AsUsingKnight.SelectedKnight = candidate.position;
            UnityPlayerController.Instance.PlayAction(candidate.action);
        }

        /// <summary>
        /// Does the same steps as Cak_RemoveRobber for the combined rule's action id.
        /// </summary>
        private void Play_CakSf_RemoveRobber(Candidate candidate)
        {
            GamePieceComponent gamePiece = GamePieceManager.Instance.GetGamePiece(candidate.position, 
                                                                                  GamePieceType.Knight_Weak, 
                                                                                  GamePieceType.Knight_Strong, 
                                                                                  GamePieceType.Knight_Mighty);

            KnightAnimatorHelper animatorHelper = gamePiece.GetComponentInChildren<KnightAnimatorHelper>();
            animatorHelper.SetKnightTurnCrossFade("AnimateInactive", 0f);
            
            candidate.action.CyrevioGameActionState.AsUsingKnight.SelectedKnight = candidate.position;
            UnityPlayerController.Instance.PlayAction(candidate.action);
        }

        /// <summary>
        /// Shows floating text at the city's world position before playing the action. The text is
        /// the localized level label plus the next level, so an improvement at level 2 shows the
        /// label followed by " 3". The colour comes from the quick-build menu for that improvement
        /// type.
        /// </summary>
        private void Play_Cak_BuyCityImprovement(Candidate candidate)
        {
            AnimatedTextInfoScreen animatedText = ScreenManager.Instance.GetScreen<AnimatedTextInfoScreen>("AnimatedTextInfoScreen");
            animatedText.Text = (string)new LString(GetCityImprovementKey(candidate.cityImprovementType)) + " " + (candidate.cityImprovementLevel + 1);
            animatedText.TextColor = QuickBuildMenu.Instance.GetCityImprovementColor(candidate.cityImprovementType);
            animatedText.SetPosition(HexGridWorldSpace.GetWorldPosition(candidate.position));
            animatedText.Show();

            UnityPlayerController.Instance.PlayAction(candidate.action);
        }

        /// <summary>
        /// Removes the destination candidates created for a knight move, then tells the candidate
        /// controller that the move was cancelled.
        /// </summary>
        private void MoveCanceled()
        {
            candidateController.DestroyCandidates();
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.OnMoveCancelled();
        }

        #region Setup Candidates
        
        /// <summary>
        /// Appends one StoredAction per position, creating the list the first time a position is
        /// seen. The type entry stores the passed list itself, without copying it, and replaces any
        /// earlier list for that type.
        /// </summary>
        private void AddPositionsToStore(GamePieceType type, CommonGameActionState action, DelayedControllerEvent delayedEvent, List<HexGridPosition> positions)
        {
            foreach (HexGridPosition pos in positions)
            {
                if (!positions2actionsDict.ContainsKey(pos))
                {
                    positions2actionsDict.Add(pos, new List<StoredAction>());
                }

                positions2actionsDict[pos].Add(new StoredAction(action, delayedEvent));
            }

            gamepiece2positionsDict[type] = positions;
        }

        /// <summary>
        /// Returns the stored list itself, so changes a caller makes show up in the store. An
        /// unknown type gets a new empty list.
        /// </summary>
        public List<HexGridPosition> GetPositionsForGamePieceType(GamePieceType type)
        {
            if (gamepiece2positionsDict.ContainsKey(type))
            {
                return gamepiece2positionsDict[type];
            }

            return new List<HexGridPosition>();
        }

        /// <summary>
        /// Usable candidates come first, then blocked ones, and the whole list is then sorted.
        /// List.Sort is not stable, so candidates that compare equal may come out in any order. A
        /// position with no stored actions and no failing checks gives an empty list.
        /// </summary>
        public List<Candidate> GetCandidatesForPosition(HexGridPosition position)
        {
            List<Candidate> usableCandidates = new List<Candidate>();
            if (positions2actionsDict.ContainsKey(position))
            {
                foreach (StoredAction storedAction in positions2actionsDict[position])
                {
                    usableCandidates.Add(CreateUsableCandidate(position, storedAction));
                }
            }

            usableCandidates.AddRange(GetBlockedCandidates(position));

            usableCandidates.Sort(SortCandidates);

            return usableCandidates;
        }

        /// <summary>
        /// Orders by the CandidateType enum values. Two UpgradeCity candidates are ordered by
        /// improvement type instead, so the three improvements always appear in the same relative
        /// order.
        /// </summary>
        private int SortCandidates(Candidate a, Candidate b)
        {
            if (a.buildType == Candidate.CandidateType.UpgradeCity && b.buildType == Candidate.CandidateType.UpgradeCity )
            {
                return a.cityImprovementType.CompareTo(b.cityImprovementType);
            }
            return a.buildType.CompareTo(b.buildType);
        }

        /// <summary>
        /// Counts the pieces of the type in the initial inventory and in the player's current
        /// inventory. leftValue is the initial count minus the current count, and rightValue is " /
        /// " plus the initial count. For example, 15 initial and 12 current gives "3" and " / 15".
        /// </summary>
        private void UpdateValue(ref Candidate candidate, GamePieceType gamePieceType)
        {
            int all = cyrevioGameState.StaticState.InitialPlayerInventory.GamePieces.FindAll(p => p.Piece.Type == gamePieceType).Count;
            int used = cyrevioPlayerState.Inventory.GamePieces.FindAll(p => p.Piece.Type == gamePieceType).Count;
            candidate.leftValue = (all - used).ToString();
            candidate.rightValue = " / " + all.ToString();
        }

        /// <summary>
        /// Collects the positions of the local player's buildings whose type is City or Metropol;
        /// all other building types are skipped.
        /// </summary>
        private List<HexGridPosition> GetCityImprovementPositions()
        {
            List<PositionedGamePiece> buildings = BoardQuery.GetAllBuildingsByPlayer(cyrevioGameState, CommonNetworking.Instance.LocalPlayer.Details.Index);
            List<HexGridPosition> possiblePositions = new List<HexGridPosition>();
            foreach (PositionedGamePiece piece in buildings)
            {
                if (piece.Piece.Type == GamePieceType.City || piece.Piece.Type == GamePieceType.Metropol)
                {
                    possiblePositions.Add(piece.Position);
                }
            }

            return possiblePositions;
        }

        #endregion

        #region Create Candidates

        /// <summary>
        /// Builds a candidate marked as buildable from a stored action. Needed resources are set
        /// only when the action carries resource costs, while given resources always come from the
        /// current player inventory. Improvement actions also take their type and level from the
        /// action's improvement cost and choose the matching text key.
        /// </summary>
        private Candidate CreateUsableCandidate(HexGridPosition position, StoredAction storedAction)
        {
            Candidate item = new Candidate();
            item.canBuild = true;
            item.position = position;
            if (storedAction.action.CyrevioGameActionState.AsResourceCosts != null)
            {
                item.neededResources = storedAction.action.CyrevioGameActionState.AsResourceCosts.ToResourceVector();
            }
            item.givenResources = cyrevioPlayerState.Inventory.Resources.ToResourceVector();
            
            //type
            item.buildType = ActionIDToCandidateType(storedAction.action.CommonActionId.CyrevioActionId.Value);
            item.pieceType = ActionIDToPieceType(storedAction.action.CommonActionId.CyrevioActionId.Value);
            if (storedAction.action != null && storedAction.action.CommonActionId.CyrevioActionId == CyrevioGameActionId.Cak_BuyCityImprovement)
            {
                item.isCityImprovement = true;
                // The type and level come from the action's improvement cost, not from the board.
                item.cityImprovementType = storedAction.action.CyrevioGameActionState.AsImprovementCost.Type;
                item.cityImprovementLevel = storedAction.action.CyrevioGameActionState.AsImprovementCost.CurrentExtensionLevel;
                item.lokaKey = ActionIDToLokaKey(storedAction.action.CommonActionId.CyrevioActionId.Value, item.cityImprovementType);
            }
            else
            {
                item.lokaKey = ActionIDToLokaKey(storedAction.action.CommonActionId.CyrevioActionId.Value);
            }
            
            // Keeping the stored event lets the knight-move flow read the state of the event that
            // reported the action.
            item.action = storedAction.action;
            item.eventController = storedAction.delayedEvent;

            // Fills the piece counters for action types that have them.
            UpdateValues(storedAction.action.CommonActionId.CyrevioActionId.Value, ref item);

            return item;
        }

        /// <summary>
        /// A blocked candidate for an improvement, with the cost passed in. Its text key depends on
        /// the improvement type, and its level and flag drive the display and de-duplication.
        /// </summary>
        private Candidate CreateBlockedCandidate(HexGridPosition position, CyrevioGameActionId id, ResourceVector resourceCosts, CityImprovementType cityImprovementType, int level, bool isCityImprovement = false)
        {
            Candidate item = new Candidate();
            item.buildType = ActionIDToCandidateType(id);
            item.pieceType = ActionIDToPieceType(id);
            item.lokaKey = ActionIDToLokaKey(id, cityImprovementType);
            item.givenResources = cyrevioPlayerState.Inventory.Resources.ToResourceVector();
            item.neededResources = resourceCosts;
            item.position = position;
            item.cityImprovementLevel = level;
            item.isCityImprovement = isCityImprovement;
            item.cityImprovementType = cityImprovementType;

            UpdateValues(id, ref item);

            return item;
        }

        /// <summary>
        /// A blocked candidate for a build action, with its cost looked up from the cost type in
        /// the current state. The improvement fields are left unset.
        /// </summary>
        private Candidate CreateBlockedCandidate(HexGridPosition position, CyrevioGameActionId id, CyrevioBuildCostType buildCostType)
        {
            Candidate item = new Candidate();
            item.buildType = ActionIDToCandidateType(id);
            item.pieceType = ActionIDToPieceType(id);
            item.lokaKey = ActionIDToLokaKey(id);
            item.givenResources = cyrevioPlayerState.Inventory.Resources.ToResourceVector();
            item.neededResources = InventoryOperations.GetBuildCostsForCostType(buildCostType, cyrevioGameState).ToResourceVector();
            item.position = position;

            UpdateValues(id, ref item);

            return item;
        }

        /// <summary>
        /// Only the listed ids fill the counters; for all others leftValue and rightValue stay
        /// unset. CakSf_RemoveRobber counts Knight_Weak pieces, while Cak_RemoveRobber is not
        /// listed.
        /// </summary>
        private void UpdateValues(CyrevioGameActionId id, ref Candidate candidate)
        {
            switch (id)
            {
                case CyrevioGameActionId.Base_BuildRoad:
                    UpdateValue(ref candidate, GamePieceType.Road);
                    break;

                case CyrevioGameActionId.Base_BuildSettlement:
                    UpdateValue(ref candidate, GamePieceType.Settlement);
                    break;

                case CyrevioGameActionId.Base_BuildCity:
                    UpdateValue(ref candidate, GamePieceType.City);
                    break;

                case CyrevioGameActionId.Cak_BuildCity:
                    UpdateValue(ref candidate, GamePieceType.City);
                    break;

                case CyrevioGameActionId.Cak_BuildWall:
                    UpdateValue(ref candidate, GamePieceType.Wall);
                    break;

                case CyrevioGameActionId.Cak_BuildKnight:
                    UpdateValue(ref candidate, GamePieceType.Knight_Weak);
                    break;

                case CyrevioGameActionId.Seafarer_BuildShip:
                    UpdateValue(ref candidate, GamePieceType.Ship);
                    break;

                case CyrevioGameActionId.Seafarer_MoveShip:
                    UpdateValue(ref candidate, GamePieceType.Ship);
                    break;

                case CyrevioGameActionId.Seafarer_BuildSettlement:
                    UpdateValue(ref candidate, GamePieceType.Settlement);
                    break;

                case CyrevioGameActionId.CakSf_RemoveRobber:
                    UpdateValue(ref candidate, GamePieceType.Knight_Weak);
                    break;
            }
        }

        /// <summary>
        /// The base and Cak city actions both map to BuildCity, and both settlement actions map to
        /// BuildSettlement. These shared types are what GetBlockedCandidates de-duplicates on.
        /// Unlisted ids give Undefined.
        /// </summary>
        private Candidate.CandidateType ActionIDToCandidateType(CyrevioGameActionId id)
        {
            switch (id)
            {
                case CyrevioGameActionId.Base_BuildRoad:
                    return Candidate.CandidateType.BuildRoad;
                case CyrevioGameActionId.Base_BuildSettlement:
                    return Candidate.CandidateType.BuildSettlement;
                case CyrevioGameActionId.Base_BuildCity:
                    return Candidate.CandidateType.BuildCity;
                case CyrevioGameActionId.Cak_BuildCity:
                    return Candidate.CandidateType.BuildCity;
                case CyrevioGameActionId.Cak_BuildKnight:
                    return Candidate.CandidateType.BuildKnight;
                case CyrevioGameActionId.Cak_BuildWall:
                    return Candidate.CandidateType.BuildWall;
                case CyrevioGameActionId.Cak_ActivateKnight:
                    return Candidate.CandidateType.ActivateKnight;
                case CyrevioGameActionId.Cak_UpgradeKnight:
                    return Candidate.CandidateType.UpgradeKnight;
                case CyrevioGameActionId.Cak_MoveKnight:
                    return Candidate.CandidateType.MoveKnight;
                case CyrevioGameActionId.Seafarer_BuildShip:
                    return Candidate.CandidateType.BuildShip;
                case CyrevioGameActionId.Seafarer_MoveShip:
                    return Candidate.CandidateType.MoveShip;
                case CyrevioGameActionId.Seafarer_BuildSettlement:
                    return Candidate.CandidateType.BuildSettlement;
                case CyrevioGameActionId.Cak_RemoveRobber:
                    return Candidate.CandidateType.RemoveRobber;
                case CyrevioGameActionId.CakSf_RemoveRobber:
                    return Candidate.CandidateType.RemoveRobber;
                case CyrevioGameActionId.Cak_BuyCityImprovement:
                    return Candidate.CandidateType.UpgradeCity;
                default:
                    return Candidate.CandidateType.Undefined;
            }
        }

        /// <summary>
        /// Knight actions other than building, the robber actions, ship moves and improvements all
        /// map to Undefined.
        /// </summary>
        private GamePieceType ActionIDToPieceType(CyrevioGameActionId id)
        {
            switch (id)
            {
                case CyrevioGameActionId.Base_BuildRoad:
                    return GamePieceType.Road;
                case CyrevioGameActionId.Base_BuildSettlement:
                    return GamePieceType.Settlement;
                case CyrevioGameActionId.Base_BuildCity:
                    return GamePieceType.City;
                case CyrevioGameActionId.Cak_BuildCity:
                    return GamePieceType.City;
                case CyrevioGameActionId.Cak_BuildKnight:
                    return GamePieceType.Knight_Weak;
                case CyrevioGameActionId.Cak_BuildWall:
                    return GamePieceType.Wall;
                case CyrevioGameActionId.Seafarer_BuildShip:
                    return GamePieceType.Ship;
                case CyrevioGameActionId.Seafarer_BuildSettlement:
                    return GamePieceType.Settlement;
                default:
                    return GamePieceType.Undefined;
            }
        }

        /// <summary>
        /// The improvement type matters only for Cak_BuyCityImprovement, and it defaults to
        /// Politics for callers that pass none. Both unknown action ids and unknown improvement
        /// types give "Not Defined".
        /// </summary>
        private string ActionIDToLokaKey(CyrevioGameActionId id, CityImprovementType cityImprovementType = CityImprovementType.Politics)
        {
            switch (id)
            {
                case CyrevioGameActionId.Base_BuildRoad:
                    return "quickbuild_build_road";
                case CyrevioGameActionId.Base_BuildSettlement:
                    return "quickbuild_build_settlement";
                case CyrevioGameActionId.Base_BuildCity:
                    return "quickbuild_build_city";
                case CyrevioGameActionId.Cak_BuyCityImprovement:
                    switch (cityImprovementType)
                    {
                        case CityImprovementType.Trade:
                            return "quickbuild_city_improvement_trade";
                        case CityImprovementType.Politics:
                            return "quickbuild_city_improvement_politics";
                        case CityImprovementType.Science:
                            return "quickbuild_city_improvement_science";
                        default:
                            return "Not Defined";
                    }
                case CyrevioGameActionId.Cak_BuildCity:
                    return "quickbuild_build_city";
                case CyrevioGameActionId.Cak_BuildWall:
                    return "quickbuild_build_wall";
                case CyrevioGameActionId.Cak_BuildKnight:
                    return "quickbuild_build_knight";
                case CyrevioGameActionId.Cak_ActivateKnight:
                    return "quickbuild_activate_knight";
                case CyrevioGameActionId.Cak_UpgradeKnight:
                    return "quickbuild_upgrade_knight";
                case CyrevioGameActionId.Cak_MoveKnight:
                    return "quickbuild_move_knight";
                case CyrevioGameActionId.Cak_RemoveRobber:
                    return "quickbuild_remove_robber";
                case CyrevioGameActionId.CakSf_RemoveRobber:
                    return "quickbuild_remove_robber";
                case CyrevioGameActionId.Seafarer_BuildShip:
                    return "quickbuild_build_ship";
                case CyrevioGameActionId.Seafarer_MoveShip:
                    return "quickbuild_move_ship";
                case CyrevioGameActionId.Seafarer_BuildSettlement:
                    return "quickbuild_build_settlement";
                
                default:
                    return "Not Defined";
            }
        }

        /// <summary>
        /// Keys for the level text shown by Play_Cak_BuyCityImprovement. An unknown type gives an
        /// empty key.
        /// </summary>
        private string GetCityImprovementKey(CityImprovementType improvmentType)
        {
            switch (improvmentType)
            {
                case CityImprovementType.Trade:
                    return "quickbuild_city_improvement_trade_level";
                case CityImprovementType.Politics:
                    return "quickbuild_city_improvement_politics_level";
                case CityImprovementType.Science:
                    return "quickbuild_city_improvement_science_level";
                default:
                    return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Pairs an available action with the event it arrived in, so a candidate built later can
        /// still reach that event's game state.
        /// </summary>
        private class StoredAction
        {
            public CommonGameActionState action;
            public DelayedControllerEvent delayedEvent;

            public StoredAction(CommonGameActionState action, DelayedControllerEvent delayedEvent)
            {
                this.action = action;
                this.delayedEvent = delayedEvent;
            }
        }
    }
}
