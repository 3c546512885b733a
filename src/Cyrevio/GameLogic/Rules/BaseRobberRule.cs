/*
 * Implements the robber step of a dice sum of 7: who must discard and how many cards, checking and
 * applying the discard, and moving the robber. The discard amount is half the hand, rounded down,
 * once the hand exceeds a threshold, and the CaK variants raise that threshold for each wall the
 * player owns. ApplyMoveRobber moves the robber to the selected candidate, clears
 * NeedToReplaceRobber and lowers sympathy for the players found by
 * BaseRobPlayerRule.GetPlayersToRob at the new tile.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Controllers.AI;
using Common.GameLogic.Model;
using Common.Unity.Utilities;
using Common.IngameMenu.ViewControllers;

namespace Cyrevio.GameLogic.Rules
{
    public class BaseRobberRule
    {
        /// <summary>
        /// True when the wall-adjusted amount is non-zero, that is, when the hand exceeds 7 plus 2
        /// per owned wall.
        /// </summary>
        public static bool CakNeedToRemoveResources(CyrevioGameState gameState, int playerId)
        {
            var amount = GetCaKAmountOfHandOverResources(gameState, playerId);
            return amount != 0;
        }

        /// <summary>
        /// Base rule: a hand of 8 or more resource cards must discard.
        /// </summary>
        public static bool NeedToRemoveResources(CyrevioGameState gameState, int playerId)
        {
            return gameState.Player[playerId].Inventory.Resources.GetTotalAmount() > 7;
        }

        /// <summary>
        /// Returns false when nothing is to be handed over, so the discard step does not apply.
        /// Before apply, the action must claim exactly the amount computed from the current hand,
        /// and a chosen bundle, if present, must total that amount; a null ChosenResources passes.
        /// </summary>
        public static bool IsValid(CyrevioGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, int resourcesToHandover)
        {
            // Wenn der Spieler keine Resource mehr besitzt, muss er auch nichts abgeben
            if (resourcesToHandover == 0)
                return false;

            if (!validationBeforeApply)
                return true;

            var state = actionState.CyrevioGameActionState.AsRobbedResources;

            if (state.ResourcesToHandOver != GetAmountOfHandOverResources(gameState, actionState.PlayerId.Value))
                return false;

            if (state.ChosenResources.IsNotNull()
                && state.ChosenResources.GetTotalAmount() != state.ResourcesToHandOver)
                return false;

            return true;
        }

        public static void Apply(CyrevioGameState gameState, CommonGameActionState actionState)
        {
            var state = actionState.CyrevioGameActionState.AsRobbedResources;
            // Subtracts the chosen bundle from the acting player's resources; its size was matched
            // to the required amount during validation.
            gameState.Player[actionState.PlayerId.Value].Inventory.Resources.Sub(state.ChosenResources);
        }

        public static int GetAmountOfHandOverResources(CyrevioGameState gameState, int playerId)
        {
            return GetHalfAmount(gameState, playerId, 7);
        }

        /// <summary>
        /// Integer halving above the border: 9 cards with border 7 give 4, 8 cards give 4, 7 cards
        /// give 0.
        /// </summary>
        private static int GetHalfAmount(CyrevioGameState gameState, int playerId, int borderToLose)
        {
            var total = gameState.Player[playerId].Inventory.Resources.GetTotalAmount();
            if (total > borderToLose)
                return total / 2;
            else
                return 0;
        }

        /// <summary>
        /// The robber appears only when the resource dice sum to exactly 7.
        /// </summary>
        public static bool IsRobberShowUp(CyrevioGameState gameState)
        {
            return gameState.Match.ResourceDiceSum == 7;
        }

        /// <summary>
        /// RobberOperations receives the current robber tile together with the game state when it
        /// builds the candidate list.
        /// </summary>
        public static List<HexGridPosition> CreateRobberCandidates(CyrevioGameState gameState)
        {
            var robberCandidates = RobberOperations.GetRobberPositionsWithBlockedPosition(gameState, BoardQuery.GetRobberTile(gameState));
            return robberCandidates;
        }

        /// <summary>
        /// Before apply this checks that at least one candidate position exists; in the final
        /// validation it instead requires a selected position.
        /// </summary>
        public static bool IsValidRobberMovePosition(CommonGameActionState actionState, bool validationBeforeApply, int validePositionCount)
        {
            if (!validationBeforeApply)
            {
                if (validePositionCount == 0)
                    return false;
                return true;
            }

            // Ist bereits was ausgewählt worden, wurde der Zug damit abgeschlossen?
            if (actionState.CyrevioGameActionState.AsCandidates.SelectedPosition == null)
                return false;
            return true;
        }

        public static void ApplyMoveRobber(CyrevioGameState gameState, CommonGameActionState actionState)
        {
            var activePlayerId = gameState.Match.GetActivePlayerId(gameState);

            var robberTile = BoardQuery.GetRobberTile(gameState);

            robberTile.MoveToPosition(actionState.CyrevioGameActionState.AsCandidates.SelectedPosition);

            // NeedToReplaceRobber is cleared once the robber has been placed.
            gameState.IntermediateState.NeedToReplaceRobber = null;

            // Players are collected after the move, so they are the building owners around the new
            // tile; Sympathy.Decrease is called with 2 for each of them.
            var playerIds = BaseRobPlayerRule.GetPlayersToRob(gameState, activePlayerId);

            foreach (var tmpId in playerIds)
            {
                Sympathy.Decrease(gameState, tmpId, activePlayerId, 2);
            }
        }

        /// <summary>
        /// The threshold starts at 7 and rises by 2 for each wall the player owns. With 2 walls it
        /// is 11, so a hand of 12 discards 6 and a hand of 11 discards nothing.
        /// </summary>
        public static int GetCaKAmountOfHandOverResources(CyrevioGameState cyrevioGameState, int playerId)
        {
            var apperelTreshHold = 7;
            var walls = BoardQuery.GetGamePiecesOfTypeWall(cyrevioGameState);
            int wallsOfPlayer = 0;
            foreach (var wall in walls.Values)
            {
                if (wall.Piece.OwnedByPlayer == playerId){
                    wallsOfPlayer++;
                }
            }
            apperelTreshHold += wallsOfPlayer*2;
            return GetHalfAmount(cyrevioGameState, playerId, apperelTreshHold);
        }

        /// <summary>
        /// Same checks as IsValid, except that the required amount comes from the wall-adjusted
        /// GetCaKAmountOfHandOverResources.
        /// </summary>
        public static bool IsValidCaK(CyrevioGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, int resourcesToHandover)
        {
            // Wenn der Spieler keine Resource mehr besitzt, muss er auch nichts abgeben
            if (resourcesToHandover == 0)
                return false;

            if (!validationBeforeApply)
                return true;

            var state = actionState.CyrevioGameActionState.AsRobbedResources;

            if (state.ResourcesToHandOver != GetCaKAmountOfHandOverResources(gameState, actionState.PlayerId.Value))
                return false;

            if (state.ChosenResources.IsNotNull() && state.ChosenResources.GetTotalAmount() != state.ResourcesToHandOver)
                return false;

            return true;
        }
    }
}
