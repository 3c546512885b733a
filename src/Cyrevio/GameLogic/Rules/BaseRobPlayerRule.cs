/*
 * Handles the steal that follows a robber move: finding who can be robbed, picking the stolen card
 * and moving it. GetPlayersToRob collects the owners of buildings around the robber's tile.
 * CreateRobState picks one resource from the chosen victim and packs it into a
 * HandOverResourcesToRobber action state. ApplyRobPlayer then moves that bundle from the victim to
 * the active player, lowers sympathy and counts the robbery. IsValid only checks that a victim has
 * been selected.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Controllers.AI;
using Common.GameLogic.Model;
using Common.Unity.Utilities;
using Common.IngameMenu.ViewControllers;

namespace Cyrevio.GameLogic.Rules
{
    public class BaseRobPlayerRule
    {
        /// <summary>
        /// While a tutorial is running, the tutorial controller may choose the stolen resource. If
        /// it returns null, or no tutorial runs, one random resource is drawn from the victim using
        /// gameState.CreateRNG(0).
        /// </summary>
        public static HandOverResourcesToRobber_GameActionState CreateRobState(CommonGameState gameState, int selectedPlayer)
        {
            CardBundleModel res = null;

            if (MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTutorialRunning)
            {
                res = MonoBehaviourSingleton<IngameTutorialController>.Instance.GetResourceToSteal(gameState.CyrevioGameState, selectedPlayer);
            }
            if (res == null)
            {
                res = gameState.CyrevioGameState.Player[selectedPlayer].Inventory.Resources.GetRandomResources(1, gameState.CreateRNG(0));
            }
            var state = HandOverResourcesToRobber_GameActionState.CreateEmpty();
            state.ChosenResources = res;
            state.SelectedPlayer = selectedPlayer;
            return state;
        }

        public static void ApplyRobPlayer(CyrevioGameState gameState, CardBundleModel res, int selectedPlayer, int activePlayer)
        {
            // Sympathy.Decrease is called with 1 here; BaseRobberRule.ApplyMoveRobber calls it
            // with 2 for each robbable player when the robber moves.
            Sympathy.Decrease(gameState, selectedPlayer, activePlayer, 1);

            var playerState = gameState.Player[selectedPlayer];
            // The bundle is subtracted from the victim and added to the active player, and the
            // victim's RobbedCount statistic goes up by one.
            playerState.Inventory.Resources.Sub(res);
            gameState.Player[activePlayer].Inventory.Resources.Add(res);
            gameState.StatisticState.PlayerStatistics[selectedPlayer].RobbedCount++;
        }

        /// <summary>
        /// Checks every corner of the robber's tile and lists each distinct building owner other
        /// than playerId. With the friendly robber option on, owners that RobberOperations reports
        /// as protected are left out. Example: corners with buildings of players 1, 1 and 2, called
        /// for player 2, give [1].
        /// </summary>
        public static List<int> GetPlayersToRob(CyrevioGameState gameState, int playerId)
        {
            var playersWithSettlement = new List<int>();

            var robberTile = BoardQuery.GetRobberTile(gameState);
            var robberTileModel = BoardQuery.GetTileAt(robberTile.Position.AsFacePos, gameState);
            var corners = Utilities.HexGridUtil.GetCornersFromFace(robberTileModel.Position);

            foreach (var corner in corners)
            {
                var building = BoardQuery.GetBuildingAtPosition(gameState, corner);
                if (building != null)
                {
                    if (gameState.StaticState.FriendlyRobberActive.GetValueOrDefault(false) && 
                        RobberOperations.IsPlayerSaveFromFriendlyRobber(gameState, building.Piece.OwnedByPlayer))
                        continue;

                    TryToAddOwnerToList(building, playersWithSettlement, playerId);
                }
            }

            return playersWithSettlement;
        }

        /// <summary>
        /// When not validating before apply this is always true; otherwise a selected player must
        /// be present.
        /// </summary>
        public static bool IsValid(
            CyrevioGameState gameState,
            CommonGameActionState actionState,
            bool validationBeforeApply)
        {
            if (!validationBeforeApply)
                return true;

			if (actionState.CyrevioGameActionState.AsSelectAblePlayers.SelectedPlayer == null)
				return false;
			
            return true;
        }

        /// <summary>
        /// Skips the acting player and owners already listed, so each owner appears once however
        /// many buildings they have around the tile.
        /// </summary>
        private static void TryToAddOwnerToList(PositionedGamePiece building, List<int> playerList, int playerId)
        {
            var ownerId = building.Piece.OwnedByPlayer;
            if (ownerId == playerId || playerList.Contains(ownerId))
                return;
            playerList.Add(ownerId);
        }
    }
}
