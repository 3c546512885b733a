/*
 * Decides whether the active player may play the EOT_VoyageOfPlunder action card, following the
 * same steps as the TradeMaster enter rule. IsValid checks the active player, then IsPlayable,
 * then, only when validationBeforeApply is set, the hand card index. IsPlayable needs the base
 * action phase, the card in hand, and at least one region with a listed resource type, a rotation
 * total below 3, and an opponent holding some of that resource. The resource list here is read by
 * this card's gain-resources rule.
 */
using Rivals.GameLogic.Model;
using Common.GameLogic.Model;
using System.Collections.Generic;

namespace Rivals.GameLogic.Rules
{

    public static class EOTActionCardVoyageOfPlunderRuleEnter
    {
        /// <summary>
        /// The gain step caps its selections with the MaxAmountOfResources set in its Setup, not
        /// with NumGainResourcesMax.
        /// </summary>
        public const int NumGainResourcesMin = 1;
        public const int NumGainResourcesMax = 2;
        public const int NumPayResources = 1;
        /// <summary>
        /// Six resource types; regions of any other type never qualify for this card.
        /// </summary>
        public static readonly RivalsCardAttribute[] ListValidResources = new RivalsCardAttribute[]{RivalsCardAttribute.Brick, RivalsCardAttribute.Gold, RivalsCardAttribute.Grain, RivalsCardAttribute.Ore, RivalsCardAttribute.Wool, RivalsCardAttribute.Lumber};

        /// <summary>
        /// With validationBeforeApply false only the hand-index check is skipped.
        /// </summary>
        public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
        {
            RivalsGameState rivalsGameState = commonGameState.RivalsGameState;
            int playerId = action.PlayerId.Value;

            // Is correct player
            if (playerId != rivalsGameState.MatchState.GetActivePlayerId(rivalsGameState))
            {
                return false;
            }

            // Check that can play
            if (!IsPlayable(commonGameState, playerId))
            {
                return false;
            }

            // Check hand index is correct
            if (validationBeforeApply)
            {
                if (!BaseBuildHandCardRule.IsActionHandCardIndexMatching(rivalsGameState, action.RivalsGameActionState,
                                                                         playerId, RivalsCardIds.EOT_VoyageOfPlunder))
                {
                    return false;
                }
            }

            return true;
        }

        public static bool IsPlayable(CommonGameState commonGameState, int playerId)
        {
            if (commonGameState.ContextState.CurrentContextId.RivalsContextId.Value != RivalsGameActionContextId.Base_ActionPhase)
            {
                return false;
            }

            if (!BaseBuildHandCardRule.HasPlayerCardOfID(commonGameState.RivalsGameState, playerId, RivalsCardIds.EOT_VoyageOfPlunder))
            {
                return false;
            }

            RivalsPrincipalityState principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerId);
            RivalsPrincipalityState opponentPrincipality = commonGameState.RivalsGameState.GetPrincipalityStateForOtherPlayer(playerId);

            List<RivalsCardData> playerRegions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);

            // One qualifying region is enough for the card to be playable.
            int numExchangeableRegions = 0;
            foreach (RivalsCardData region in playerRegions)
            {
                if (IsResourceExchangeable(region, principality, opponentPrincipality))
                {
                    numExchangeableRegions++;
                }
            }

            if (numExchangeableRegions == 0)
            {
                return false;
            }
            
            return true;
        }

        private static bool IsResourceExchangeable(RivalsCardData region, RivalsPrincipalityState principality, RivalsPrincipalityState opponentPrincipality)
        {
            // Not correct type
            if (System.Array.IndexOf(ListValidResources, region.GetResourceType()) < 0)
            {
                return false;
            }

            // no rotation available
            if (region.GetCardState(principality).GetTotalAttributeAmountFromRotation() >= 3)
            {
                return false;
            }

            // if opponent remain 0, ignore
            if (RivalsPrincipalityManager.regions.GetAttributeAmount(opponentPrincipality, region.GetResourceType()) == 0)
            {
                return false;
            }

            return true;
        }
    }
}
