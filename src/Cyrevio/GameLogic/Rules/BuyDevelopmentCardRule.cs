/*
 * Checks and performs buying a development card. IsValid requires the turn, a non-empty dev card
 * stack and the base dev card cost. Apply charges the cost carried by the action and adds the
 * action's card to the player's inventory. It then drops the top of the stack and clears any
 * pending dev card state.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using System;

namespace Cyrevio.GameLogic.Rules
{
    public static class BuyDevelopmentCardRule
    {
        public static bool IsValid( int playerId, CyrevioGameState gameState )
        {
            if ( gameState.Match.GetActivePlayerId( gameState ) != playerId )
            {
                return false;
            }

            if ( !HasNextDevCard( gameState ) )
            {
                return false;
            }

            if ( !InventoryOperations.HasBuildResources( CyrevioBuildCostType.Base_DevelopmentCard, playerId, gameState ) )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The card given comes from the action itself, not from the stack. The stack's top element
        /// is only removed afterwards.
        /// </summary>
        public static void Apply( int playerId, CyrevioGameActionState action, CyrevioGameState gameState )
        {
            InventoryOperations.RemoveResourcesForBuild( action.AsResourceCosts, playerId, gameState );
            GameCard card = GameCard.CreateEmpty();
            card.AsDevelopmentCard = action.AsBuyDevelopmentCard.DevelopmentCard;
            card.Type = GameCardType.DevelopmentCard;
            // Stamping the current turn number records which turn the card was bought in.
            card.AsDevelopmentCard.BoughtInTurn = gameState.Match.TurnNumber;

            gameState.Player[playerId].Inventory.Cards.Add( card );
            gameState.DevCardStack.RemoveTopElement();
            gameState.IntermediateState.DevCardState = null;
        }

        /// <summary>
        /// An empty stack makes buying invalid.
        /// </summary>
        public static bool HasNextDevCard( CyrevioGameState gameState )
        {
            return gameState.DevCardStack.Cards.Count > 0;
        }

    }
}
