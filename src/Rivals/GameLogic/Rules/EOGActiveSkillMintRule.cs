/*
 * Runs a board skill that trades one gold unit for a unit in another region. SetupActionEnter
 * collects the skill cards returned by GetCardDataListWithChargesLeft and, through
 * SetupMintGoldTradeRegions, the lists of regions the player can pay from and gain into.
 * IsValidEnter needs all three lists to be non-empty. SetupActionPlay resolves the selected skill
 * card and rebuilds the region lists. IsValidPlay checks the chosen regions against those lists
 * and the current card states. ApplyPlay moves the units and spends a skill charge. Candidates
 * come from all of the player's region cards, including special ones, not just a card's neighbors.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using System.Collections.Generic;

namespace Rivals.GameLogic.Rules
{
    public static class EOGActiveSkillMintRule
    {
        /// <summary>
        /// Gold units removed from the pay region, and the minimum a gold region must hold to be
        /// listed as payable.
        /// </summary>
        public const int requiredAmountForTrade = 1;

        /// <summary>
        /// Passes for the active player when at least one skill card is available and at least one
        /// pay region and one gain region exist. Example: an available skill card with every
        /// non-gold region at 3 units leaves the gain list empty, so the check fails.
        /// </summary>
        public static bool IsValidEnter(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
        {
            RivalsGameState gameState = commonGameState.RivalsGameState;

            if (action.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
            {
                return false;
            }

            if (action.RivalsGameActionState.EogMintGoldTradeRegions == null 
                || action.RivalsGameActionState.EogMintGoldTradeRegions.PossibleMints == null
                || action.RivalsGameActionState.EogMintGoldTradeRegions.PossibleMints.Count <= 0)
            {
                return false;
            }
            if (action.RivalsGameActionState.EogMintGoldTradeRegions.PossibleRegionsPay.Count <= 0
                || action.RivalsGameActionState.EogMintGoldTradeRegions.PossibleRegionsGain.Count <= 0)
            {
                return false;
            }

            // With validationBeforeApply, the chosen board card must also be an EOG_Mint card.
            if (validationBeforeApply)
            {
                if (action.RivalsGameActionState.ChosenBoardCard == null
                    || action.RivalsGameActionState.ChosenBoardCard.CardData.ThemeCardDefinition.Id
                        != RivalsCardIds.EOG_Mint)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Creates no trade data when the player has no active skill of this ID, so IsValidEnter
        /// then rejects the action.
        /// </summary>
        public static void SetupActionEnter(RivalsGameState gameState, RivalsGameActionState action, int playerID)
        {
            RivalsPrincipalityState principality = gameState.GetPrincipalityStateForPlayer(playerID);
            List<RivalsSkillActive> skillsWithActiveState = RivalsPrincipalityManager.activeSkills.GetActiveSkillsForID(principality, RivalsCardSkillID.TradeGoldOncePerRound);
            if (skillsWithActiveState == null
               || skillsWithActiveState.Count <= 0)
            {
                return;
            }

            action.EogMintGoldTradeRegions = EOGMintGoldTrade.CreateEmpty();
            SetupMintGoldTradeRegions(gameState, action, playerID, principality);
            action.EogMintGoldTradeRegions.PossibleMints = BaseActiveSkillCommonRule.GetCardDataListWithChargesLeft(gameState, skillsWithActiveState, playerID);
        }

        /// <summary>
        /// Splits the player's region cards by resource type. Gold regions holding at least 1 unit
        /// become pay options, and every other region below 3 units becomes a gain option. Example:
        /// gold regions at 0 and 2 plus other regions at 1 and 3 give one pay entry (the gold at 2)
        /// and one gain entry (the region at 1). It appends to the lists, so callers create fresh
        /// data first.
        /// </summary>
        private static void SetupMintGoldTradeRegions(RivalsGameState gameState, RivalsGameActionState action, int playerID, RivalsPrincipalityState principality)
        {
            List<RivalsCardData> cards = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
            foreach (RivalsCardData cardData in cards)
            {
                RivalsGameCardState regionCardState = cardData.GetCardState(principality);

                if (cardData.GetResourceType() == RivalsCardAttribute.Gold)
                {
                    if (regionCardState.GetTotalAttributeAmountFromRotation() >= requiredAmountForTrade)
                    {
                        action.EogMintGoldTradeRegions.PossibleRegionsPay.Add(cardData);
                    }
                }
                else
                {
                    if (regionCardState.GetTotalAttributeAmountFromRotation() < 3)
                    {
                        action.EogMintGoldTradeRegions.PossibleRegionsGain.Add(cardData);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds only the pay and gain lists for the selected skill card and leaves
        /// PossibleMints unset. If there is no selection, or no card at that position, it returns
        /// without creating trade data.
        /// </summary>
        public static void SetupActionPlay(RivalsGameState gameState, RivalsGameActionState action, int playerID)
        {
            if (gameState.IntermediateState.LastSelectedActiveSkillCard == null)
            {
                return;
            }
            RivalsPrincipalityState principality = gameState.BoardState.Principalities[playerID];

            action.ChosenBoardCard = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, gameState.IntermediateState.LastSelectedActiveSkillCard);
            if (action.ChosenBoardCard == null)
            {
                return;
            }
            
            action.EogMintGoldTradeRegions = EOGMintGoldTrade.CreateEmpty();
            SetupMintGoldTradeRegions(gameState, action, playerID, principality);
        }

        /// <summary>
        /// Without validationBeforeApply, this only checks the active player and that trade data
        /// exists. With it, both selections must appear in the prepared lists and must still
        /// satisfy the gold and amount rules on the current board.
        /// </summary>
        public static bool IsValidPlay(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
        {
            RivalsGameState gameState = commonGameState.RivalsGameState;

            if (action.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
            {
                return false;
            }
            if (action.RivalsGameActionState.EogMintGoldTradeRegions == null)
            {
                return false;
            }
            if (validationBeforeApply)
            {
                EOGMintGoldTrade tradeRegions = action.RivalsGameActionState.EogMintGoldTradeRegions;
                if (tradeRegions.SelectedFieldPay == null
                    || tradeRegions.SelectedFieldGain == null
                    || !IsCardDataValidForPay(action.RivalsGameActionState, tradeRegions.SelectedFieldPay)
                    || !IsCardDataValidForGain(action.RivalsGameActionState, tradeRegions.SelectedFieldGain))
                {
                    return false;
                }

                RivalsPrincipalityState principality = gameState.BoardState.Principalities[action.PlayerId.Value];
                RivalsGameCardState cardStatePay = tradeRegions.SelectedFieldPay.GetCardState(principality);
                RivalsGameCardState cardStateGain = tradeRegions.SelectedFieldGain.GetCardState(principality);

                // Re-reads the live card states, so a region whose amount changed after setup is
                // rejected. Paying needs gold with at least 1 unit, and gaining needs a non-gold
                // region below 3 units.
                if (cardStatePay == null
                    || cardStateGain == null
                    || cardStatePay.CardData.GetResourceType() != RivalsCardAttribute.Gold
                    || cardStatePay.GetTotalAttributeAmountFromRotation() < requiredAmountForTrade
                    || cardStateGain.CardData.GetResourceType() == RivalsCardAttribute.Gold
                    || cardStateGain.GetTotalAttributeAmountFromRotation() >= 3)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks membership with Equals against the prepared gain list; an empty list accepts
        /// nothing.
        /// </summary>
        private static bool IsCardDataValidForGain(RivalsGameActionState action, RivalsCardData cardData)
        {
            foreach (RivalsCardData permutation in action.EogMintGoldTradeRegions.PossibleRegionsGain)
            {
                if (cardData.Equals(permutation))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks membership with Equals against the prepared pay list; an empty list accepts
        /// nothing.
        /// </summary>
        public static bool IsCardDataValidForPay(RivalsGameActionState action, RivalsCardData cardData)
        {
            foreach (RivalsCardData permutation in action.EogMintGoldTradeRegions.PossibleRegionsPay)
            {
                if (cardData.Equals(permutation))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Changes the board with no checks of its own, so it must follow a passing IsValidPlay.
        /// The gold region loses one unit, the gain region gains the amount BaseTradeResourceRule
        /// reports, and the skill charge is spent last.
        /// </summary>
        public static void ApplyPlay(CommonGameState commonGameState, RivalsGameActionState action, int playerID)
        {
            RivalsGameState gameState = commonGameState.RivalsGameState;

            RivalsPrincipalityState principality = gameState.BoardState.Principalities[playerID];
            RivalsGameCardState cardPay = action.EogMintGoldTradeRegions.SelectedFieldPay.GetCardState(principality);
            cardPay.DecreaseRotation(requiredAmountForTrade, null);

            int gainAmountForTrade = BaseTradeResourceRule.GetTradeGainedResourceAmount();
            RivalsGameCardState cardGain = action.EogMintGoldTradeRegions.SelectedFieldGain.GetCardState(principality);
            cardGain.IncreaseRotation(gainAmountForTrade, principality);

            BaseActiveSkillCommonRule.UseSkillChargeAndResetLastPlayedSkill(gameState, action, playerID);
        }
    }
}
