/*
 * Decides when a player must discard progress cards and returns a discarded card to the shared
 * stacks. Only players other than the active player qualify, and only while they hold more than 4
 * cards. All members are static even though the class can be constructed.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;

namespace Cyrevio.GameLogic.Rules
{
	public  class CakDiscardProgressCardRule
	{
        private const int CARD_LIMIT = 4;
        public CakDiscardProgressCardRule()
        {
        }

        public static bool IsValid(int  playerId, CyrevioGameState gameState, CyrevioGameActionState cyrevioGameActionState) {
            // The active player is never asked to discard under this rule.
            if(gameState.Match.GetActivePlayerId(gameState) == playerId) return false;
            
			return PlayerHasTooManyCards(gameState, playerId);
		}
		
        public static bool PlayerHasTooManyCards(CyrevioGameState gameState, int playerId)
        {
            // Counts every entry in Inventory.Cards. For example, 5 cards gives true and 4 gives
            // false.
            return gameState.Player[playerId].Inventory.Cards.Count > CARD_LIMIT;
        }
        
        public static void DiscardProgressCard(int playerId, CyrevioGameState gameState, int cardId) {
			// The card is taken out of the inventory first and then added back to the stack of its
			// own category, keeping its type and Id.
			GameCard card = InventoryOperations.PopProgressCard(cardId, playerId, gameState);
            gameState.ProgressCardStacks.AddSingleCard(card.AsProgressCard.CategoryType, card.AsProgressCard.CardType, card.AsProgressCard.Id);		
		}
    }
}
