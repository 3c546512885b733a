/*
 * Records a player's chosen resource or commodity for a progress card and builds the cards each
 * other player must hand over. The apply methods store the choice in the shared intermediate
 * progress-card state. The create methods then read that stored choice and take at most two of the
 * resource or one of the commodity from each player who holds any.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;
using System;

namespace Cyrevio.GameLogic.Rules
{
    public class CakProgressCardMonopolyRule
    {
        /// <summary>
        /// The action counts as valid whenever the acting player is the match's active player; the
        /// chosen type itself is not checked here.
        /// </summary>
        public static bool IsValidResourceType(CyrevioGameState gameState, CommonGameActionState actionState, bool validationBeforeApply)
        {
            if (gameState.Match.GetActivePlayerId(gameState) != actionState.PlayerId.Value)
            {
                return false;
            }

            return true;
        }
        
        public static void ApplyResourceType(CyrevioGameState gameState, CommonGameActionState actionState)
        {
            gameState.IntermediateState.ProgressCardState.ChosenResourceType = actionState.CyrevioGameActionState.AsResourceTypeToChoose.ChosenResourceType;
        }
        
        public static void ApplyCommodityType(CyrevioGameState gameState, CommonGameActionState actionState)
        {
            gameState.IntermediateState.ProgressCardState.ChosenCommodityType = actionState.CyrevioGameActionState.AsResourceTypeToChoose.ChosenCommodityType;
        }
        
        public static ResourcesFromPlayers_GameActionState CreateResourcesFromPlayersState(CommonGameState gameState, int playerId)
        {
            ResourcesFromPlayers_GameActionState state = ResourcesFromPlayers_GameActionState.CreateEmpty();

            // Reads the value stored by ApplyResourceType, so that call has to come before this
            // one.
            BaseResourceType? chosenResource = gameState.CyrevioGameState.IntermediateState.ProgressCardState.ChosenResourceType.Value; 
            
            foreach (CommonPlayerState commonPlayerState in gameState.CommonPlayerStates)
            {
                // The given player is the one collecting, so they are never asked to give.
                if (commonPlayerState.Id == playerId) continue;
                
                CyrevioPlayerState player = gameState.CyrevioGameState.Player[commonPlayerState.Id];
				
				// The take is capped at two, so a holder of 5 gives 2, a holder of 1 gives 1, and
				// a holder of 0 is skipped and gets no entry.
				int amount = Math.Min(player.Inventory.Resources.GetAmount(chosenResource.Value), 2);
				if (amount > 0)
				{
					CardBundleModel cardBostModel = CardBundleModel.CreateEmpty();
					cardBostModel.AddAmount(chosenResource.Value, amount);
					// Entries are keyed by player id, one per player who actually gives something.
					state.Resources.Add(commonPlayerState.Id, cardBostModel);
				}
            }

            return state;
        }

        public static ResourcesFromPlayers_GameActionState CreateCommodityFromPlayersState(CommonGameState gameState, int playerId)
        {
            ResourcesFromPlayers_GameActionState state = ResourcesFromPlayers_GameActionState.CreateEmpty();

            // Reads the value stored by ApplyCommodityType, so that call has to come first.
            CakResourceType? chosenCommodity = gameState.CyrevioGameState.IntermediateState.ProgressCardState.ChosenCommodityType.Value;

            foreach (CommonPlayerState commonPlayerState in gameState.CommonPlayerStates)
            {
                if (commonPlayerState.Id == playerId) continue;

                CyrevioPlayerState player = gameState.CyrevioGameState.Player[commonPlayerState.Id];

                // Commodities are capped at one per player, so any holder gives exactly 1.
                int amount = Math.Min(player.Inventory.Resources.GetAmount(chosenCommodity.Value), 1);
                if (amount > 0)
                {
					CardBundleModel cardBostModel = CardBundleModel.CreateEmpty();
					cardBostModel.AddAmount(chosenCommodity.Value, amount);
					state.Resources.Add(commonPlayerState.Id, cardBostModel);
                }
            }

            return state;
        }
    }
}
