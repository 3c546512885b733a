/*
 * Lets a player raise one resource region by one rotation step. Validation requires at least one
 * resource card that is not maxed out. While the current context is the trade ships race event,
 * the player must also have at least one trade ship and no fewer than the opponent. Right before
 * apply, a board card must have been chosen. Apply turns the chosen card's state in the acting
 * player's principality. IsValidForPlayer runs the same checks as IsValid except the chosen-card
 * check, and without an action.
 */
namespace Rivals.GameLogic.Rules
{
    using System.Collections.Generic;
    using Common.GameLogic.Model;
    using Rivals.GameLogic.Model;

    public static class BaseChooseAResourceRule
    {
        public static bool IsValid(CommonGameActionState action, CommonGameState gameState, bool validationBeforeApply)
        {
            // Only the boolean result is used here; the out list is filled for callers that need
            // the regions.
            List<RivalsGameCardState> regionsNotMaxedOut = null;
            var hasResourceCard = CanChooseAResource(gameState.RivalsGameState, action.PlayerId.Value, out regionsNotMaxedOut);
            if (!hasResourceCard)
            {
                return false;
            }

            var currentContextId = gameState.ContextState.CurrentContextId.RivalsContextId;
            if (currentContextId == RivalsGameActionContextId.Base_EventCardTradeShipsRace)
            {
                if (!IsTradeShipsRaceValid(gameState.RivalsGameState, action.PlayerId.Value))
                {
                    return false;
                }
            }

            // validation with rules
            if (validationBeforeApply && action.RivalsGameActionState.ChosenBoardCard == null)
            {
                // Before apply, a chosen board card is required; earlier validation passes without
                // one.
                return false;
            }

            return true;
        }

        public static void Apply(RivalsGameState gameState, CommonGameActionState actionState)
        {
            var card = actionState.RivalsGameActionState.ChosenBoardCard;
            var principality = gameState.GetPrincipalityStateForPlayer(actionState.PlayerId.Value);
            // The card state is looked up in the acting player's principality, and the rotation is
            // applied against that same player's principality taken from BoardState.
            var cardState = card.CardData.GetCardState(principality);
            cardState.IncreaseRotation(1, gameState.BoardState.Principalities[actionState.PlayerId.Value]);
        }

        /// <summary>
        /// Returns through the out parameter every resource card still below its maximum, and true
        /// if there is at least one.
        /// </summary>
        public static bool CanChooseAResource(RivalsGameState gameState, int playerID, out List<RivalsGameCardState> regionsNotMaxedOut)
        {
            var principality = gameState.GetPrincipalityStateForPlayer(playerID);
            regionsNotMaxedOut = RivalsPrincipalityManager.regions.GetResourceCardsNotMaxedOut(principality);

            // there are at least 1 resource card, if not you are done
            if (regionsNotMaxedOut.Count <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The player needs at least one trade ship and no fewer than the opponent, so a tie
        /// passes. Example: 2 against 2 passes, 2 against 3 fails, and 0 fails whatever the
        /// opponent has.
        /// </summary>
        public static bool IsTradeShipsRaceValid(RivalsGameState gameState, int playerID)
        {
            var principality = gameState.GetPrincipalityStateForPlayer(playerID);
            var principalityTradeShips = RivalsPrincipalityManager.cards.GetHashedCardsByCategory(principality, RivalsCardCategory.UnitTradeShip);
            var principalityTradeShipsAmount = principalityTradeShips.Count;

            if (principalityTradeShipsAmount <= 0)
            {
                return false;
            }

            // The opponent id is derived for two players only: 0 maps to 1, and every other id
            // maps to 0.
            var enemyID = playerID == 0 ? 1 : 0;
            var enemyPrincipality = gameState.GetPrincipalityStateForPlayer(enemyID);
            var enemyTradeShips = RivalsPrincipalityManager.cards.GetHashedCardsByCategory(enemyPrincipality, RivalsCardCategory.UnitTradeShip);
            var enemyTradeShipsAmount = enemyTradeShips.Count;

            if (enemyTradeShipsAmount > principalityTradeShipsAmount)
            {
                return false;
            }

            return true;
        }

        public static bool IsValidForPlayer(CommonGameState gameState, int playerID)
        {
            var principality = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            var regionsNotMaxedOut = RivalsPrincipalityManager.regions.GetResourceCardsNotMaxedOut(principality);

            // there are at least 1 resource card, if not you are done
            if (regionsNotMaxedOut.Count <= 0)
            {
                return false;
            }

            // The trade ships comparison applies only while the trade ships race event context is
            // current.
            var currentContextId = gameState.ContextState.CurrentContextId.RivalsContextId;
            if (currentContextId == RivalsGameActionContextId.Base_EventCardTradeShipsRace)
            {
                if (!IsTradeShipsRaceValid(gameState.RivalsGameState, playerID))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
