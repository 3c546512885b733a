/*
 * Decides whether the merchant action card may be played, and holds the constants that the other
 * merchant rule classes read. A play is valid only in the base action phase, only for the active
 * player, and only while the card is in hand. At least one own region of a listed resource type
 * must also still take a unit of a type the opponent holds. When validationBeforeApply is set, the
 * hand card index carried by the action must also point at the merchant card.
 */
using System.Collections.Generic;
using Rivals.GameLogic.Model;
using Common.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
    public static class EOGActionCardMerchantRule
    {
        /// <summary>
        /// Per-step amount: each chosen region is rotated by this many units. It is also the least
        /// room or stock a region needs to count as exchangeable in the define step.
        /// </summary>
        public const int NumGainResourcesMin = 1;
        /// <summary>
        /// Upper bound on regions the player picks to gain. The completion checks use the smaller
        /// of this and the number of possible regions.
        /// </summary>
        public const int NumGainResourcesMax = 2;
        public const int NumPayResources = 1;
        /// <summary>
        /// The six resource types the merchant can trade. Regions of any other type are skipped by
        /// the merchant steps that check this array.
        /// </summary>
        public static readonly RivalsCardAttribute[] ListValidResources = 
        { 
            RivalsCardAttribute.Brick, 
            RivalsCardAttribute.Gold, 
            RivalsCardAttribute.Grain, 
            RivalsCardAttribute.Ore, 
            RivalsCardAttribute.Wool, 
            RivalsCardAttribute.Lumber
        };

        public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
        {
            RivalsGameState rivalsGameState = commonGameState.RivalsGameState;

            if (action.PlayerId.Value != rivalsGameState.MatchState.GetActivePlayerId(rivalsGameState))
            {
                return false;
            }

            if (!IsMerchantCardPlayable(commonGameState, action.PlayerId.Value))
            {
                return false;
            }

            if (validationBeforeApply && !BaseBuildHandCardRule.IsActionHandCardIndexMatching(rivalsGameState, action.RivalsGameActionState, action.PlayerId.Value, RivalsCardIds.EOG_Merchant))
            {
                return false;
            }

            return true;
        }

        public static bool IsMerchantCardPlayable(CommonGameState commonGameState, int playerId)
        {
            if (commonGameState.ContextState.CurrentContextId.RivalsContextId.Value != RivalsGameActionContextId.Base_ActionPhase)
            {
                return false;
            }

            if (!BaseBuildHandCardRule.HasPlayerCardOfID(commonGameState.RivalsGameState, playerId, RivalsCardIds.EOG_Merchant))
            {
                return false;
            }

            RivalsPrincipalityState principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerId);
            RivalsPrincipalityState opponentPrincipality = commonGameState.RivalsGameState.GetPrincipalityStateForOtherPlayer(playerId);

            // Counts own regions, special ones included, that pass IsResourceExchangeable. Any
            // count above zero makes the card playable.
            List<RivalsCardData> regionList = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
            int numValidCombos = 0;

            foreach (RivalsCardData region in regionList)
            {
                if (IsResourceExchangeable(region, principality, opponentPrincipality))
                {
                    ++numValidCombos;
                }
            }

            if (numValidCombos == 0)
            {
                return false;
            }

            return true;
        }

        private static bool IsResourceExchangeable(RivalsCardData region, RivalsPrincipalityState principality, RivalsPrincipalityState opponentPrincipality)
        {
            if (System.Array.IndexOf(ListValidResources, region.GetResourceType()) < 0)
            {
                return false;
            }

            // A region already holding 3 or more units has no room, the same 3-unit cap the define
            // step uses.
            if (region.GetCardState(principality).GetTotalAttributeAmountFromRotation() >= 3)
            {
                return false;
            }

            // The opponent's total of this type across their regions must be non-zero. The define
            // step also offers a region only while the opponent holds more of its type than
            // regions already offered.
            if (RivalsPrincipalityManager.regions.GetAttributeAmount(opponentPrincipality, region.GetResourceType()) == 0)
            {
                return false;
            }

            return true;
        }

    }
}
