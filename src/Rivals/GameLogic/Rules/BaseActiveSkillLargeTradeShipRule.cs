/*
 * Runs a two-step board skill that trades resources between a ship's neighboring regions. In the
 * enter step, SetupActionEnter maps each active LargeTradeShip skill position to the horizontally
 * adjacent resource regions holding at least requiredAmountForTrade units, and IsValidEnter
 * accepts the action only if that map has an entry. In the play step, SetupActionPlay resolves the
 * card at IntermediateState.LastSelectedActiveSkillCard and stores that card's eligible neighbors
 * as pay candidates. IsValidPlay then checks the chosen pay and gain regions against those
 * candidates and the live board. ApplyPlay moves the units and spends a skill charge, relying on
 * IsValidPlay having passed first.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using System.Collections.Generic;
using UnityEngine;

namespace Rivals.GameLogic.Rules
{
    public static class BaseActiveSkillLargeTradeShipRule
    {
        /// <summary>
        /// Sets both the minimum units a neighbor needs to become a pay candidate and the exact
        /// number of units ApplyPlay removes from the pay region.
        /// </summary>
        public const int requiredAmountForTrade = 2;

        /// <summary>
        /// Passes only for the active player and only when SetupActionEnter found at least one ship
        /// with a usable neighbor. With validationBeforeApply, the chosen board card must also be a
        /// LargeTradeShip card.
        /// </summary>
        public static bool IsValidEnter(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
        {
            RivalsGameState gameState = commonGameState.RivalsGameState;
            
            if (action.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
            {
                return false;
            }

            // Only SetupActionEnter fills this map. Null means the player had no active
            // LargeTradeShip skill. An empty map means no ship borders a region holding 2 or more
            // units.
            if(action.RivalsGameActionState.LargeTradeShipData == null 
                || action.RivalsGameActionState.LargeTradeShipData.PossibleLargeTradeShipTrades.Count <= 0)
            {
                return false;
            }

            if (validationBeforeApply)
            {
                if (action.RivalsGameActionState.ChosenBoardCard == null
                    || action.RivalsGameActionState.ChosenBoardCard.CardData.ThemeCardDefinition.Id
                        != RivalsCardIds.LargeTradeShip)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the trade map from ship position to pay-eligible neighbors. Example: two active
        /// ships, one next to a resource region with 3 units and the other next only to regions
        /// with 1 unit, yield a single map entry for the first ship.
        /// </summary>
        public static void SetupActionEnter(RivalsGameState gameState, RivalsGameActionState action, int playerID)
        {
            RivalsPrincipalityState principality = gameState.GetPrincipalityStateForPlayer(playerID);
            List<RivalsSkillActive> skillsWithActiveState = RivalsPrincipalityManager.activeSkills.GetActiveSkillsForID(principality, RivalsCardSkillID.LargeTradeShip);
            // Returns before LargeTradeShipData is created, so the action keeps no trade data and
            // IsValidEnter fails on it.
            if(skillsWithActiveState == null
               || skillsWithActiveState.Count <= 0)
            {
                return;
            }
            action.LargeTradeShipData = BaseLargeTradeShipData.CreateEmpty();

            foreach (RivalsSkillActive skillActive in skillsWithActiveState)
            {
                CardGridPosition startPosition = skillActive.GridPosition;
                List<CardGridPosition> neighbors = GetPossibleNeighborsForLargeTradeShip(principality, startPosition);
                // Ships with no eligible neighbor are left out, so the map holds one entry per
                // ship that can actually trade.
                if (neighbors.Count <= 0)
                {
                    continue; ;
                }

                action.LargeTradeShipData.PossibleLargeTradeShipTrades.Add(startPosition, neighbors);
            }
        }

        /// <summary>
        /// Keeps only horizontal neighbors that are resource cards holding at least
        /// requiredAmountForTrade units, going by their rotation. Example: neighbors holding 1, 2
        /// and 3 units give the positions of the last two. The result is a new list, empty when
        /// nothing qualifies.
        /// </summary>
        private static List<CardGridPosition> GetPossibleNeighborsForLargeTradeShip(RivalsPrincipalityState principality, CardGridPosition gridPosition)
        {
            List<CardGridPosition> possibleNeighbors = new List<CardGridPosition>();
            HashSet<RivalsCardData> horizontalNeighbors = RivalsPrincipalityManager.cards.GetHorizontalNeighborFieldData(principality, gridPosition);

            foreach (RivalsCardData horizontalNeighbor in horizontalNeighbors)
            {
                RivalsGameCardState cardState = horizontalNeighbor.GetCardState(principality);
                if (horizontalNeighbor.IsResource()
                    && cardState.GetTotalAttributeAmountFromRotation() >= requiredAmountForTrade)
                {
                    possibleNeighbors.Add(horizontalNeighbor.GridPosition);
                }
            }

            return possibleNeighbors;
        }

        /// <summary>
        /// Prepares the play step for the ship the player last selected. If nothing was selected,
        /// or no card sits at that position, it returns without creating LargeTradeShipData, and
        /// IsValidPlay then rejects the action.
        /// </summary>
        public static void SetupActionPlay(RivalsGameState gameState, RivalsGameActionState action, int playerID)
        {
            if(gameState.IntermediateState.LastSelectedActiveSkillCard == null)
            {
                return;
            }
            RivalsPrincipalityState principality = gameState.GetPrincipalityStateForPlayer(playerID);
            action.ChosenBoardCard = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, gameState.IntermediateState.LastSelectedActiveSkillCard);
            if(action.ChosenBoardCard == null)
            {
                return;
            }

            // Starting from fresh data means only this ship's neighbors end up as pay candidates.
            action.LargeTradeShipData = BaseLargeTradeShipData.CreateEmpty();

            action.LargeTradeShipData.PossibleFieldsForSelectedLargeTradeShip = GetPossibleNeighborsForLargeTradeShip(principality, action.ChosenBoardCard.CardData.GridPosition);
        }

        /// <summary>
        /// Without validationBeforeApply, this only checks the active player and that play data
        /// exists. With it, both selections must be set, the pay position must be one of the
        /// selected ship's candidates, and the gain card must pass the resource checks below.
        /// </summary>
        public static bool IsValidPlay(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
        {
            RivalsGameState gameState = commonGameState.RivalsGameState;

            if (action.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
            {
                return false;
            }
            if(action.RivalsGameActionState.LargeTradeShipData == null)
            {
                return false;
            }
            if (validationBeforeApply)
            {
                // Membership in the candidate list already ensures the pay region is adjacent and
                // holds at least 2 units, so its amount is not checked again here.
                if(action.RivalsGameActionState.LargeTradeShipData.SelectedCardPay == null
                    || action.RivalsGameActionState.LargeTradeShipData.SelectedCardGain == null
                    || !IsGridPositionValidForPay(action.RivalsGameActionState, action.RivalsGameActionState.LargeTradeShipData.SelectedCardPay)
                    )
                {
                    return false;
                }
                
                RivalsPrincipalityState principality = gameState.BoardState.Principalities[action.PlayerId.Value];

                RivalsGameCardState cardStatePay = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, action.RivalsGameActionState.LargeTradeShipData.SelectedCardPay);
                RivalsGameCardState cardStateGain = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, action.RivalsGameActionState.LargeTradeShipData.SelectedCardGain);

                // The gain card must be the player's own resource card, of a different resource
                // type than the pay card, and below 3 units. Example: paying from a region of one
                // type into a region of another type that holds 2 units passes. The same region at
                // 3 units fails.
                if (!cardStateGain.CardData.IsResource()
                    || cardStateGain.CardData.OwnerPlayerID.Value != action.PlayerId.Value
                    || cardStateGain.CardData.GetResourceType() == cardStatePay.CardData.GetResourceType()
                    || cardStateGain.GetTotalAttributeAmountFromRotation() >= 3)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Scans the stored candidates with Equals. Returns false when the list is empty.
        /// </summary>
        public static bool IsGridPositionValidForPay(RivalsGameActionState action, CardGridPosition cardPosition)
        {
            foreach (CardGridPosition position in action.LargeTradeShipData.PossibleFieldsForSelectedLargeTradeShip)
            {
                if (cardPosition.Equals(position))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Changes the board with no checks of its own, so it must only run after IsValidPlay with
        /// validationBeforeApply. The pay region loses 2 units and the gain region gains whatever
        /// BaseTradeResourceRule reports.
        /// </summary>
        public static void ApplyPlay(CommonGameState commonGameState, RivalsGameActionState action, int playerID)
        {
            RivalsGameState gameState = commonGameState.RivalsGameState;

            RivalsPrincipalityState principality = gameState.BoardState.Principalities[playerID];
            RivalsGameCardState cardPay = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, action.LargeTradeShipData.SelectedCardPay);

            cardPay.DecreaseRotation(requiredAmountForTrade, null);

            int gainAmountForTrade = BaseTradeResourceRule.GetTradeGainedResourceAmount();
            RivalsGameCardState cardGain = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, action.LargeTradeShipData.SelectedCardGain);
            cardGain.IncreaseRotation(gainAmountForTrade, principality);

            // The skill charge is spent only after both regions have changed.
            BaseActiveSkillCommonRule.UseSkillChargeAndResetLastPlayedSkill(gameState, action, playerID);
        }
    }
}
