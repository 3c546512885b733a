/*
 * Decides which hand cards a player may play and supports index-based hand actions.
 * IsCardDefinitionPlayable applies its checks in order: affordability after region cost
 * reductions, the uniqueness limit, card requirements, and then a type-specific check. Action
 * cards use their predicate in actionCardsMap. Other cards need the base action phase and at least
 * one board candidate position. GetPlayableHandCardsIndices and IsValid apply this to a whole
 * hand. The index helpers guard HandCardIndex before ApplyDiscardHandCardAtIndex moves a card to
 * the discard stack.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rivals.GameLogic.Rules
{
    public static class BaseBuildHandCardRule
    {
        /// <summary>
        /// Maps each action card id to its playability predicate, which takes the game state and a
        /// player id. An action card whose id is missing here is never playable, because the lookup
        /// in IsCardDefinitionPlayable then falls through to false.
        /// </summary>
        private static Dictionary<RivalsCardIds, Func<CommonGameState, int, bool>> actionCardsMap
            = new Dictionary<RivalsCardIds , Func<CommonGameState, int, bool>>()
            {
                { RivalsCardIds.BrigittaTheWiseWoman, BaseActionCardBrigittaRule.BrigittaCardPlayable },
                { RivalsCardIds.Goldsmith, BaseActionCardGoldsmithRule.GoldsmithCardPlayable },
                { RivalsCardIds.MerchantCaravan, BaseActionCardMerchantCaravanRule.MerchantCaravanCardPlayable },
                { RivalsCardIds.Scout, BaseActionCardScoutRule.ScoutCardPlayable },
                { RivalsCardIds.Relocation, BaseActionCardRelocationRule.RelocationPlayable },
                { RivalsCardIds.EOP_Benjamin, EOPActionCardBenjaminRule.BenjaminCardPlayable },
                { RivalsCardIds.EOP_MineralMining, EOPActionCardMineralMiningRule.MineralMiningPlayable },
                { RivalsCardIds.EOP_Guido, EOPActionCardGuidoAndGustavRule.IsGuidoCardPlayable },
                { RivalsCardIds.EOP_Gustav, EOPActionCardGuidoAndGustavRule.IsGustavCardPlayable },
                { RivalsCardIds.EOP_ThreeFieldSystem, EOPActionCardThreeFieldSystemRule.ThreeFieldSystemPlayable },
                { RivalsCardIds.EOP_Doctor, EOPActionCardDoctorRule.DoctorPlayable },
                { RivalsCardIds.EOG_Merchant, EOGActionCardMerchantRule.IsMerchantCardPlayable },
                { RivalsCardIds.EOG_Reiner, EOG_ActionCardReinerRule.ReinerCardPlayable },
                { RivalsCardIds.EOG_Brigands, EOGActionCardBrigandsRule.BrigandsPlayable },
                { RivalsCardIds.EOG_TradeMaster, EOGActionCardTradeMasterRuleEnter.IsPlayable },
                { RivalsCardIds.EOT_VoyageOfPlunder, EOTActionCardVoyageOfPlunderRuleEnter.IsPlayable },
                { RivalsCardIds.EOG_Gudrun, EOGActionCardGudrunRule.GudrunPlayable},
                { RivalsCardIds.EOT_Traitor, EOT_ActionCardTraitorRule.TraitorCardPlayable },
                { RivalsCardIds.EOT_Archer, EOT_ActionCardArcherRule.ArcherCardPlayable },
                { RivalsCardIds.EOT_Arsonist, EOT_ActionCardArsonistRule.ArsonistPlayable },
                { RivalsCardIds.EOT_Sebastian, EOT_ActionCardSebastianRule.SebastianPlayable },
        };

        /// <summary>
        /// Requires the active player and at least one playable hand card. With
        /// validationBeforeApply, the result is the action's PlayCard flag.
        /// </summary>
        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, int playerID, bool validationBeforeApply)
        {
            
            if (gameState.RivalsGameState.MatchState.GetActivePlayerId(gameState.RivalsGameState) != playerID)
            {
                return false;
            }
            if(GetPlayableHandCardsIndices(gameState, playerID).Count <= 0)
            {
                return false;
            }

            if (validationBeforeApply)
            {
                return actionState.RivalsGameActionState.BuildCard.PlayCard;
            }
            return true;

        }

        /// <summary>
        /// Returns hand positions in hand order. Example: in a four-card hand where only the second
        /// and fourth cards pass IsCardDefinitionPlayable, the result is [1, 3]. An empty hand
        /// gives an empty list.
        /// </summary>
        public static List<int> GetPlayableHandCardsIndices(CommonGameState commonGameState, int playerID)
        {
            RivalsGameState gameState = commonGameState.RivalsGameState;

            List<int> result = new List<int>();
            for (int i = 0; i < gameState.PlayerState[playerID].HandCards.Count; i++)
            {

                RivalsGameCardState cardState = gameState.PlayerState[playerID].HandCards[i];
                if (!IsCardDefinitionPlayable(cardState.CardData.GetCardDefinition(), commonGameState, playerID))
                {
                    continue;
                }

                result.Add(i);                
            }

            return result;
        }

        /// <summary>
        /// Checks run from cheapest and most general to card-specific, and the first failure
        /// returns false. The same method serves hand cards and the City build, so its rules hold
        /// for both.
        /// </summary>
        public static bool IsCardDefinitionPlayable(RivalsGameCardDefinition cardDef, CommonGameState commonGameState, int playerID)
        {
            RivalsGameState gameState = commonGameState.RivalsGameState;
            RivalsPrincipalityState principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);

            // Region bonuses can lower the price, so the reduction is passed to HasEnoughResources
            // instead of comparing raw costs.
            int costReduction = RivalsPrincipalityManager.regions.GetCostsReductionForCardDefinition(principality, cardDef);
            if (!BaseBuildRule.HasEnoughResources(gameState, playerID, cardDef.Costs, costReduction))
            {
                return false;
            }
            // A unique card is blocked once any card with its id is already in the player's
            // principality.
            if (cardDef.Unique)
            {
                List<RivalsCardData> cards = RivalsPrincipalityManager.cards.GetCardsOfType(principality, cardDef.Id);
                if (cards.Count > 0)
                {
                    return false;
                }
            }
            if (!BaseHandCardRequirementRule.AreCardRequirementsFulfilled(cardDef, commonGameState, playerID))
            {
                return false;
            }
            // Scans the map for the card's id. The result is true only if a matching entry exists
            // and its predicate accepts this player.
            if (cardDef.IsActionCard())
            {
                foreach (KeyValuePair<RivalsCardIds, Func<CommonGameState, int, bool>> actionDef in actionCardsMap)
                {
                    if (cardDef.Id == actionDef.Key)
                    {
                        if (actionDef.Value(commonGameState, playerID))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            else
            {
                // Non-action cards can be played only in the base action phase and only when
                // RivalsCandidateRule yields at least one grid position for them.
                if (commonGameState.ContextState.CurrentContextId.RivalsContextId.Value != RivalsGameActionContextId.Base_ActionPhase)
                {
                    return false;
                }
                List<CardGridPosition> candidates = RivalsCandidateRule.GetCandidates(cardDef, gameState, playerID);
                if(candidates.Count <= 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// A valid index is set and lies in the range 0 to HandCards.Count − 1. Example: with three
        /// hand cards, 0, 1 and 2 pass, while 3 or an unset index fail.
        /// </summary>
        public static bool IsHandCardIndexValid(RivalsGameState gameState, RivalsGameActionState action, int playerID)
        {
            if (!action.HandCardIndex.HasValue
                || action.HandCardIndex.Value < 0
                || action.HandCardIndex.Value >= gameState.PlayerState[playerID].HandCards.Count)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Bounds-checks the index first, because IsCardAtGivenIndexMatching indexes the hand
        /// directly.
        /// </summary>
        public static bool IsActionHandCardIndexMatching(RivalsGameState gameState, RivalsGameActionState action, int playerID, RivalsCardIds targetID)
        {
            if (!IsHandCardIndexValid(gameState, action, playerID))
            {
                return false;
            }
            if (!IsCardAtGivenIndexMatching(gameState, playerID, action.HandCardIndex.Value, targetID))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Performs no bounds check, so callers must pass an index already confirmed by
        /// IsHandCardIndexValid.
        /// </summary>
        public static bool IsCardAtGivenIndexMatching(RivalsGameState gameState, int playerID, int handCardIndex, RivalsCardIds targetID)
        {
            if (gameState.PlayerState[playerID].HandCards[handCardIndex].CardData.ThemeCardDefinition.Id != targetID)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Searches the whole hand, whether or not the card is currently playable.
        /// </summary>
        public static bool HasPlayerCardOfID( RivalsGameState rivalsGameState, int playerID, RivalsCardIds cardID)
        {
            foreach (RivalsGameCardState card in rivalsGameState.PlayerState[playerID].HandCards)
            {
                if(card.CardData.GetCardDefinition().Id == cardID)
                {
                    return true;
                }                
            }
            return false;
        }

        /// <summary>
        /// Expects HandCardIndex to be set and in range. The card is read and logged before
        /// removal, then appended to the discard stack and removed from the hand, so every later
        /// hand index shifts down by one.
        /// </summary>
        public static void ApplyDiscardHandCardAtIndex(RivalsGameState gameState, RivalsGameActionState action, int playerID)
        {
            int handCardIndex = action.HandCardIndex.Value;
            RivalsGameCardState cardState = gameState.PlayerState[playerID].HandCards[handCardIndex];

            action.GamelogData = BaseGamelogData.CreateEmpty();
            action.GamelogData.PlayedCard = cardState;

            gameState.DiscardStack.Cards.Add(cardState);
            gameState.PlayerState[playerID].HandCards.RemoveAt(handCardIndex);
        }
    }
}
