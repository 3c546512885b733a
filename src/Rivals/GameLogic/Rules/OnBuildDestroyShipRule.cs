/*
 * Handles an on-build skill that removes one trade ship. SetupDestroyShip runs only when the last
 * built card carries the skill with a positive add value, and it offers every UnitTradeShip card
 * of the player named in the action. SelectShipSuccessful stores a clicked card as the choice if
 * it is a trade ship. IsValid requires the other player to be active and, before applying, the
 * choice to be among the offered ships. Apply sends the chosen ship to the discard stack and
 * records it for the AI.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using System;

namespace Rivals.GameLogic.Rules {
    public static class OnBuildDestroyShipRule {

        public static RivalsCardSkillID targetSkillID = RivalsCardSkillID.OnBuild_DestroyEnemyShip;

        public static void SetupDestroyShip(CommonGameState commonGameState, CommonGameActionState action, int playerID) {
            // A missing skill yields -1, and a zero add value also stops here, so no
            // ThemePirateShipDestroyShip state is created and IsValid then fails its null check.
            if (OnBuildCommonRule.GetSkillAddValueFromLastBuildCardData(commonGameState, targetSkillID) <= 0) {
                return;
            }

            action.RivalsGameActionState.ThemePirateShipDestroyShip = ThemePirateShipDestroyShip.CreateEmpty();

            RivalsPrincipalityState currentPlayerState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(action.PlayerId.Value);
            var shipDatas = RivalsPrincipalityManager.cards.GetHashedCardsByCategory(currentPlayerState, RivalsCardCategory.UnitTradeShip);

            foreach (RivalsCardData shipData in shipDatas) {
                action.RivalsGameActionState.ThemePirateShipDestroyShip.PossibleShips.Add(shipData);
            }
        }

        public static bool IsValid(RivalsGameActionState action, bool validationBeforeApply, CommonGameState commonGameState, int playerID) {
            // This assumes two players: player 0's enemy is 1, and any other ID maps to 0.
            int enemyID = playerID == 0 ? 1 : 0;

            if (commonGameState.RivalsGameState.MatchState.GetActivePlayerId(commonGameState.RivalsGameState) != enemyID) // with pirateship on Build, the event belongs to the enemy player
                return false;
            if (action.ThemePirateShipDestroyShip == null || action.ThemePirateShipDestroyShip.PossibleShips.Count <= 0)
                return false;
            // Before applying, the selected ship must be one of those offered at setup.
            if (validationBeforeApply && !action.ThemePirateShipDestroyShip.PossibleShips.ContainsEqually(action.ThemePirateShipDestroyShip.SelectedShip))
                return false;

            return true;
        }

        public static bool SelectShipSuccessful(RivalsGameActionState action, RivalsGameCardState card) {
            // Only a card whose definition exists and is in the UnitTradeShip category is
            // accepted. Otherwise the previous selection is kept and false is returned.
            var cardCategory = card.CardData.GetCardDefinition();
            if (cardCategory == null) return false;
            if (cardCategory.Category != RivalsCardCategory.UnitTradeShip) return false;
            
            action.ThemePirateShipDestroyShip.SelectedShip = card.CardData;
            return true;
        }

        public static void Apply(CommonGameState gameState, RivalsGameActionState action, int playerID) {
            var target = action.ThemePirateShipDestroyShip.SelectedShip;
            // AiData is replaced, so it lists only the destroyed ship.
            action.AiData = AIData.CreateEmpty();
            action.AiData.AffectedCardsForAI.Add(target);

            BaseSharedCardRule.DiscardCardToDiscardStack(gameState, action, playerID, target, false);
        }
    }
}
