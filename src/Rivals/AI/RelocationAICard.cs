/*
 * Decides whether the AI should play Relocation and records which two cards to swap. GetSpecial
 * clears orderedCandidates and then searches the AI's hand cards first, then known cards, then
 * unknown cards. It stops at the first list where a swap is found. IsRelocationPlayable adds
 * positions only just before it returns true, so the list ends up holding either nothing or
 * exactly two positions. GetCardsToSwap returns that same list instance. It is therefore only
 * meaningful after GetSpecial has run in the same evaluation.
 */
using Common.GameLogic.Model;
using Common.Unity.Utilities;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.Unity.AI;
using System.Collections.Generic;
using UnityEngine;

namespace Rivals.AI
{
    public class RelocationAICard : RivalsAICardBase
    {
        /// <summary>
        /// Written only by GetSpecial and IsRelocationPlayable. It is reused across calls and
        /// cleared at the start of every GetSpecial.
        /// </summary>
        List<CardGridPosition> orderedCandidates = new List<CardGridPosition>();

        public RelocationAICard(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc)
        {
        }

        public override RivalsGameActionId GetBuildAction()
        {
            return RivalsGameActionId.Base_ActionCardRelocationEnter;
        }

        protected override int GetSpecial(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
        {
            orderedCandidates.Clear();

            //if cards in hand can be used
            List<RivalsAICardBase> handCards = MonoBehaviourSingleton<RivalsAIManager>.Instance.GetList(RivalsAICardLocation.HandcardsAI);

            if (IsRelocationPlayable(gameState.RivalsGameState, handCards, playerIndex))
            {
                // Every branch scores as an action card and does not use cardType.
                return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(RivalsAICardType.ActionCard, strategyClass);
            }

            List<RivalsAICardBase> knownCards = MonoBehaviourSingleton<RivalsAIManager>.Instance.GetList(RivalsAICardLocation.Known);
            List<RivalsAICardBase> unknownCards = MonoBehaviourSingleton<RivalsAIManager>.Instance.GetList(RivalsAICardLocation.Unknown);

            if (IsRelocationPlayable(gameState.RivalsGameState, knownCards, playerIndex) || IsRelocationPlayable(gameState.RivalsGameState, unknownCards, playerIndex))
            {
                return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(RivalsAICardType.ActionCard, strategyClass);
            }

            // Class 4 is used when none of the three lists gives a usable swap.
            return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(RivalsAICardType.ActionCard, RivalsAIStrategyClass.StrategyClass4);
        }

        /// <summary>
        /// The argument is ignored. Callers get the live field, so a later GetSpecial call clears
        /// and refills what they hold.
        /// </summary>
        public List<CardGridPosition> GetCardsToSwap(RivalsGameState rivalsGameState)
        {
            return orderedCandidates;
        }

        private bool IsRelocationPlayable(RivalsGameState rivalsGameState, List<RivalsAICardBase> cardList, int playerIndex)
        {
            RivalsPrincipalityState playerState = rivalsGameState.GetPrincipalityStateForPlayer(playerIndex);

            // Gold is skipped. A resource also needs at least two regions of its type and a
            // matching booster in cardList before any position is tested.
            foreach (RivalsCardAttribute resource in RivalsAIResourceUtils.ResourceTypes)
            {
                if (resource == RivalsCardAttribute.Gold)
                {
                    continue;
                }

                List<RivalsCardData> resourceRegions = RivalsPrincipalityManager.regions.GetRegionCardsOfType(playerState, resource);

                if (resourceRegions.Count < 2)
                {
                    continue;
                }

                // Uses the booster id mapped to this resource and takes the first such card in the
                // list.
                RivalsAICardBase resourceBooster = cardList.Find(delegate (RivalsAICardBase c) { return c.GetCardId() == RivalsAIResourceUtils.resourceBoosterDict[resource]; });

                if (resourceBooster == null)
                {
                    continue;
                }

                List<CardGridPosition> validCandidates = RivalsCandidateRule.GetCandidates(resourceBooster.GetDefinition(), rivalsGameState, playerIndex);

                for (int i = 0; i < resourceRegions.Count; i++)
                {
                    List<RivalsGameCardState> neighbors = RivalsPrincipalityManager.cards.GetAdjacentRegionsForRegion(playerState, resourceRegions[i].GridPosition);

                    //There are neighbors with same resource next to a region => no need to place booster there
                    RivalsGameCardState neighbor = neighbors.Find(delegate (RivalsGameCardState c) { return c.CardData.GetResourceType() == resource; });

                    // A region that already has a same-resource neighbor is skipped.
                    if (neighbor != null)
                    {
                        continue;
                    }

                    bool oppRow = resourceRegions[i].GridPosition.PositionY > 0;

                    foreach (CardGridPosition candidate in validCandidates)
                    {
                        // A region with Y > 0 rejects candidates with Y < 0, and a region with Y ≤
                        // 0 rejects candidates with Y > 0. Candidates in row 0 pass for either
                        // side.
                        if ((oppRow && candidate.PositionY < 0) || (!oppRow && candidate.PositionY > 0))
                        {
                            continue;
                        }

                        int diff = resourceRegions[i].GridPosition.PositionX - candidate.PositionX;

                        // Do not use relocation if target is too far away
                        if (Mathf.Abs(diff) > 1)
                        {
                            continue;
                        }

                        // Points to the column on the far side of the candidate. For a region at x
                        // = 3 and a candidate at x = 2, diff is 1, so the target is x = 1. A
                        // candidate at x = 4 gives diff = -1 and a target of x = 5. Diff 0 also
                        // uses +2.
                        int targetRegionX = (diff > 0) ? -2 : 2;

                        CardGridPosition tempPos = new CardGridPosition(resourceRegions[i].GridPosition.PositionX + targetRegionX, resourceRegions[i].GridPosition.PositionY);

                        RivalsGameCardState tempCard = RivalsPrincipalityManager.cards.GetCardAtPosition(playerState, tempPos);

                        //Limit value to not place booster in low regions
                        if (tempCard.GetDiceResourceAmount() > 1)
                        {
                            continue;
                        }

                        // Pairs the target with the next region of the same resource, wrapping to
                        // the start of the list. With two regions and i = 1, tempIndex becomes 0.
                        int tempIndex = i + 1;

                        if (tempIndex >= resourceRegions.Count)
                        {
                            tempIndex = 0;
                        }

                        orderedCandidates.Add(tempCard.CardData.GridPosition);
                        orderedCandidates.Add(resourceRegions[tempIndex].GridPosition);

                        return true;
                    }
                }
            }

            return false;
        }
    }
}
