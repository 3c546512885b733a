/*
 * Implements the robber event against one player. IsRobberShowUp tests the event die.
 * IsPlayerBeingRobbed decides whether the player is above the resource threshold and holds any
 * gold or wool. GetRobbedFieldsForPlayer then lists the unprotected gold and wool region cards,
 * and Apply empties the cards chosen in the action after logging how much each one held.
 */
using System.Collections.Generic;
using Rivals.GameLogic.Model;
using Common.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
    public static class BaseRobberRule
    {
        /// <summary>
        /// Compared with a strict greater-than: a total of 7 is kept, and 8 or more triggers the
        /// robber.
        /// </summary>
        public static int robberActivationResourceAmount = 7;


        public static bool NeedToRemoveResources(RivalsGameState gameState, int playerID) {
            var principalityState = gameState.BoardState.Principalities[playerID];
            int totalAmount = RivalsPrincipalityManager.regions.GetTotalAmountOfResourcesForRobber(principalityState);
            return totalAmount > robberActivationResourceAmount;
        }

        public static bool IsPlayerBeingRobbed(RivalsGameState gameState, int playerID) {
            // the rule wants you to reduce the resource amount down to 7.
            // so if you have 7 or less resources, you won't lose any resource!
            if (!NeedToRemoveResources(gameState, playerID)) {
                return false;
            }

            var principalityState = gameState.BoardState.Principalities[playerID];
            int goldAmount = RivalsPrincipalityManager.regions.GetAttributeAmount(principalityState, RivalsCardAttribute.Gold);
            int woolAmount = RivalsPrincipalityManager.regions.GetAttributeAmount(principalityState, RivalsCardAttribute.Wool);

            //if the player neither has any woll nor gold, the player won't get robbed.
            if(goldAmount <= 0 && woolAmount <= 0) {
                return false;
            }

            return true;
        }


        public static void Apply(RivalsGameState gameState, CommonGameActionState action) {
            // The action carries the player's selected fields; when there are none, nothing
            // changes and no gamelog data is written.
            var workResources = action.RivalsGameActionState.TargetFields;
            if(workResources == null) {
                return;
            }

            // New gamelog data is created for each application, so the robbed amounts describe
            // this action only.
            action.RivalsGameActionState.GamelogData = BaseGamelogData.CreateEmpty();
            action.RivalsGameActionState.GamelogData.RobbedResources = new Dictionary<CardGridPosition, int>();

            int playerID = action.PlayerId.Value;
            var principality = gameState.GetPrincipalityStateForPlayer(playerID);

            foreach(var resource in workResources.SelectedFields) {
                var cardState = resource.CardData.GetCardState(principality);
                // The amount is read before SetRotation sets it to 0, so reversing the order would
                // log 0; Dictionary.Add throws if the same grid position occurs twice in the
                // selection.
                action.RivalsGameActionState.GamelogData.RobbedResources.Add(cardState.CardData.GridPosition, cardState.GetTotalAttributeAmountFromRotation());
                cardState.SetRotation(0, gameState.BoardState.Principalities[playerID]);
            }
        }

        public static BaseSelectedFields GetRobbedFieldsForPlayer(RivalsGameState gameState, int playerID) {
            // Returns null, not an empty selection, when the player is not robbed, so callers must
            // tell the two apart; a robbed player whose gold and wool cards are all protected gets
            // an empty selection.
            if(!IsPlayerBeingRobbed(gameState, playerID)) {
                return null;
            }

            BaseSelectedFields selectedFields = BaseSelectedFields.CreateEmpty();
            var principality = gameState.BoardState.Principalities[playerID];

            var goldResources = RivalsPrincipalityManager.regions.GetRegionCardsOfType(principality, RivalsCardAttribute.Gold);
            var woolResources = RivalsPrincipalityManager.regions.GetRegionCardsOfType(principality, RivalsCardAttribute.Wool);

            // Gold cards are added first, then wool; protected cards are skipped in both loops.
            foreach(var cardData in goldResources) {
                var cardState = cardData.GetCardState(principality);
                if (cardState.AreResourcesProtectedFromRobber()) {
                    continue;
                }

                selectedFields.SelectedFields.Add(cardState);
            }

            foreach (var cardData in woolResources) {
                var cardState = cardData.GetCardState(principality);
                if (cardState.AreResourcesProtectedFromRobber()) {
                    continue;
                }

                selectedFields.SelectedFields.Add(cardState);
            }

            return selectedFields;
        }
        
        public static bool IsRobberShowUp(RivalsGameState gameState) {
            // Requires the event die to be set; Value throws when it is null.
            return gameState.MatchState.DieEvent.Value == (int)DiceEventType.RobberPaths;
        }
    }
}
