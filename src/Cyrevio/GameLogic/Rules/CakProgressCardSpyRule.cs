/*
 * Runs the spy progress card, which lets the active player take one card from another player. The
 * flow has three steps. CreatePlayerState lists the eligible opponents. SelectPlayer stores the
 * choice in the intermediate progress-card state. CreatePlayerCards then reads that stored choice
 * to show the opponent's cards, and SelectCard moves the chosen card to the spying player.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Rules
{
    public static class CakProgressCardSpyRule
    {
	    public static SelectPlayer_GameActionState CreatePlayerState(CommonGameState gameState, int playerId)
        {
            SelectPlayer_GameActionState state = SelectPlayer_GameActionState.CreateEmpty();
            
            foreach (CommonPlayerState player in gameState.CommonPlayerStates)
            {
                // The spying player is excluded, and so is any opponent with no cards, since there
                // would be nothing to take.
                if (player.Id == playerId) continue;

                List<GameCard> cards = InventoryOperations.GetCards(player.Id, gameState.CyrevioGameState);
                if (cards.Count > 0)
                {
                    state.PlayersList.Add(player.Id);
                }
            }

            return state;
        }

	    public static bool IsValid(CyrevioGameState gameState, int playerId)
        {
            if (gameState.Match.GetActivePlayerId(gameState) != playerId)
            {
                return false;
            }

            return true;
        }

	    public static void SelectPlayer(CyrevioGameState gameState, int selectedPlayer)
        {
            // The choice must be stored here before CreatePlayerCards runs. That method reads
            // SelectedPlayer with .Value and throws if it is still null.
            gameState.IntermediateState.ProgressCardState.SelectedPlayer = selectedPlayer;
        }
	    
	    public static ProgressCardSpy_GameActionState CreatePlayerCards(CyrevioGameState gameState)
        {
            ProgressCardSpy_GameActionState state = ProgressCardSpy_GameActionState.CreateEmpty();

            state.SelectedPlayer = gameState.IntermediateState.ProgressCardState.SelectedPlayer.Value;
            state.PlayerCards = InventoryOperations.GetCards(state.SelectedPlayer, gameState);
            // The selection defaults to index 0, the first card in the list returned by GetCards.
            state.SelectedCard = 0;

            return state;
        }

	    public static void SelectCard(CyrevioGameState gameState, ProgressCardSpy_GameActionState asSpy, int playerId)
        {
            // The card list is fetched again, so SelectedCard indexes the opponent's cards as they
            // are now.
            List<GameCard> playerCards = InventoryOperations.GetCards(asSpy.SelectedPlayer, gameState);
            // An index outside the list, for example -1 or a value equal to the card count, leaves
            // both inventories unchanged.
            if (asSpy.SelectedCard < 0 || asSpy.SelectedCard >= playerCards.Count)
            {
                return;
            }

            GameCard card = playerCards[asSpy.SelectedCard];
            // The card is removed from the opponent by its progress-card id and then added to the
            // spying player.
            InventoryOperations.PopProgressCard(card.AsProgressCard.Id, asSpy.SelectedPlayer, gameState);
            InventoryOperations.AddCardToPlayer(card, playerId, gameState);
        }
    }
}
