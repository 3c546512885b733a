using System.Collections.Generic;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Rivals.AI;
using Rivals.GameLogic.Model;
using Rivals.Unity.AI;
using UnityEngine;

namespace Rivals.GameLogic.Controllers
{
    /// <summary>
    /// AI player controller. Available actions go to the shared RivalsBrain first. If it returns
    /// nothing, a fallback plays the first action not on the skip list, with its parameters filled
    /// by simple fixed choices.
    /// </summary>
    public class RivalsAIPlayerController : PlayerController
    {
        private RivalsBrain brain;

        public override void OnReceiveStart(CommonGameState gameState, int playerId)
        {
            // The brain is stored on RivalsAIManager and created on first use, so later AI
            // controllers reuse the same instance.
            if (RivalsAIManager.Instance.brain == null)
            {
                RivalsAIManager.Instance.brain = new RivalsBrain();
            }
            brain = RivalsAIManager.Instance.brain;

            RivalsAIManager.Instance.SetAi(GameState);
            brain.SetupCards(GameState);
        }

        public override void OnReceiveGameFinished()
        {
        }

        public override void OnReceiveSystemActionsPlayed(List<CommonGameActionState> actions)
        {
        }

        public override void OnReceiveAutomaticPlayerActionsPlayed(List<CommonGameActionState> actions)
        {
        }

        public override void OnReceivePlayerActionPlayed(CommonGameActionState action)
        {
            // Memory is updated before strategy for each reported player action.
            brain.UpdateMemory(action, action.RivalsGameActionState.AiData, GameState);
            brain.UpdateStrategy(action, GameState);
        }

        public override void OnReceiveActionContextSwitched(CommonContextId newContextId, CommonContextId previousContextId)
        {
        }

        public override void OnReceiveNewAvailableActions(List<CommonGameActionState> actions)
        {
            // A non-null brain result is played as is, and the fallback is skipped.
            var brainResult = brain.Think(GameState, actions);
            if (brainResult != null)
            {
                PlayAction(brainResult);
                return;
            }
            
            var actionCount = actions.Count;

            if (actions.Count > 0)
            {
                // A pending Traitor entry takes priority over every other action and is played
                // immediately.
                var eotTraitorMulitplier = actions.Find(id =>
                    id.CommonActionId.RivalsActionId.Value == RivalsGameActionId.EOT_ActionCardTraitorEnter);

                if (eotTraitorMulitplier != null)
                {
                    var cards = GameState.RivalsGameState.PlayerState[eotTraitorMulitplier.PlayerId.Value].HandCards;
                    // Uses the first Traitor card in that player's hand. FindIndex yields -1 when
                    // none is held.
                    var idx = cards.FindIndex(c => c.CardData.GetCardDefinition().Id == RivalsCardIds.EOT_Traitor);
                    eotTraitorMulitplier.RivalsGameActionState.HandCardIndex = idx;
                    
                    PlayAction(eotTraitorMulitplier);
                    return;
                }
                
                // actionCount counts down, so actionIndex runs through the list in order. With 3
                // actions the indices are 0, 1, 2.
                while (actionCount > 0)
                {
                    var actionIndex = actions.Count - actionCount--;
                    var action = actions[actionIndex];
                    // An action without Rivals state is played without any parameters filled in.
                    if (action.RivalsGameActionState != null)
                    {
                        var rga = action.RivalsGameActionState;
                        var rgai = action.CommonActionId.RivalsActionId.Value;
                        if (rgai == RivalsGameActionId.FC_DrawStartCard ||
                            rgai == RivalsGameActionId.Theme_DrawStartCard)
                        {
                            // Draws from stack 0 unless stack 0 was the last one chosen, so start
                            // card draws alternate between the two stacks.
                            rga.DrawStackInteraction.StackIndex = 0;
                            if (GameState.RivalsGameState.IntermediateState.StartDrawCardsLastSelectedStack.HasValue &&
                                GameState.RivalsGameState.IntermediateState.StartDrawCardsLastSelectedStack.Value == 0)
                            {
                                // select other stack
                                rga.DrawStackInteraction.StackIndex = 1;
                            }
                        }

                        if (rgai == RivalsGameActionId.Theme_DrawStartCardStackSearch)
                        {
                            // Always picks the first three cards of the searched stack.
                            rga.DrawSelectedCards.SelectedCardIndices = new List<int>() {0, 1, 2};
                        }

                        //cards likely to be one time uses per turn they give benefits from
                        if (rgai == RivalsGameActionId.Base_BuildCity
                            || rgai == RivalsGameActionId.Base_BuildSettlement
                            || rgai == RivalsGameActionId.Base_BuildRoad
                            || rgai == RivalsGameActionId.Base_BuildHandCard
                            || rgai == RivalsGameActionId.Base_StartTradeResource
                            || rgai == RivalsGameActionId.Base_TradeResource
                            || rgai == RivalsGameActionId.Base_SwapHandCardDropToStack
                            || rgai == RivalsGameActionId.Base_SwapHandCardDrawFromStack
                            || rgai == RivalsGameActionId.Theme_DiscardBoardCard
                            || rgai == RivalsGameActionId.Theme_BuildOpenBuildStackCard
                            || rgai == RivalsGameActionId.Base_ActionCardGoldsmithEnter
                            || rgai == RivalsGameActionId.Base_ActionCardMerchantCaravanEnter
                            || rgai == RivalsGameActionId.Base_ActionCardRelocationEnter
                            || rgai == RivalsGameActionId.EOP_ActionCardBenjamin 
                            || rgai == RivalsGameActionId.Cheat_CommandLine
                            || rgai == RivalsGameActionId.EOT_ActionCardSebastian
                            || rgai == RivalsGameActionId.Theme_ActionCardBrigandsEnter
                            || rgai == RivalsGameActionId.EOG_ActionCardGudrunEnter
                            || rgai == RivalsGameActionId.EOG_ActionCardMerchantEnter
                            || rgai == RivalsGameActionId.EOG_ActionCardTradeMasterEnter
                            || rgai == RivalsGameActionId.EOG_ActiveSkillMintTradeGoldEnter
                            || rgai == RivalsGameActionId.Base_ActiveSkillLargeTradeShipEnter
                            || rgai == RivalsGameActionId.EOP_ActionCardDoctorEnter
                            || rgai == RivalsGameActionId.EOP_ActionCardGuidoEnter
                            || rgai == RivalsGameActionId.EOP_ActionCardGustavEnter
                            || rgai == RivalsGameActionId.EOP_ActionCardMineralMiningEnter
                            || rgai == RivalsGameActionId.EOP_ActionCardThreeFieldSystemEnter
                            || rgai == RivalsGameActionId.EOT_ActionCardArcherEnter
                            || rgai == RivalsGameActionId.EOT_ActionCardArsonistEnter
                            || rgai == RivalsGameActionId.EOT_ActionCardVoyageOfPlunderEnter)
                        {
                            // Skipped actions are never played by the fallback. If every remaining
                            // action is on this list, the loop ends and nothing is played.
                            continue;
                        }

                        if (rgai == RivalsGameActionId.Base_ChooseAResource)
                        {
                            // The brain supplies a random resource card that is not maxed out.
                            rga.ChosenBoardCard = brain.GetRandomNotMaxedOutResource(rga);
                        }
                        else if (rgai == RivalsGameActionId.Base_CelebrationResourceChoice)
                        {
                            // One pick per target amount. Each pick is passed the regions chosen
                            // so far.
                            for (int i = 0; i < rga.CelebrationResourceChoice.TargetAmount; i++)
                            {
                                var cardToChoose =
                                    brain.GetRandomNotMaxedOutResourceFromLists(rga, 
                                                                                rga.CelebrationResourceChoice.PossibleRegions, 
                                                                                rga.CelebrationResourceChoice.ChosenRegions);
                                rga.CelebrationResourceChoice.ChosenRegions.Add(cardToChoose);
                            }
                        }
                        else if (rgai == RivalsGameActionId.Base_DiceEventTradeAdvanceGainResources)
                        {
                            RivalsPrincipalityState rps = GameState.RivalsGameState.GetPrincipalityStateForPlayer(action.PlayerId.Value);

                            // Greedy fill: each region is taken as often as it can still gain,
                            // until the target is met. Target 3 with two regions able to gain 2
                            // each picks the first region twice and the second once.
                            int totalAmount = rga.TradeAdvanceData.TargetAmount;
                            foreach (RivalsCardData card in rga.TradeAdvanceData.PossibleRegions)
                            {
                                RivalsGameCardState cardState = card.GetCardState(rps);
                                int possibleGain = cardState.GetAmountOfPossibleResourceGain();

                                int chooseAmount = Mathf.Min(totalAmount, possibleGain);
                                for (int i = 0; i < chooseAmount; ++i)
                                {
                                    rga.TradeAdvanceData.ChosenRegions.Add(card);
                                }

                                totalAmount -= chooseAmount;
                                if (totalAmount == 0)
                                    break;
                            }
                        }
                        else if (rgai == RivalsGameActionId.Base_DiceEventTradeAdvancePayResources)
                        {
                            for (int i = 0; i < rga.TradeAdvanceData.TargetAmount; ++i)
                            {
                                // Pays one resource from each of the first TargetAmount possible
                                // regions.
                                rga.TradeAdvanceData.ChosenRegions.Add(rga.TradeAdvanceData.PossibleRegions[i]);
                            }
                        }
                        else if (rgai == RivalsGameActionId.Base_EventCardFeudSelectPossibleBuildings)
                        {
                            var toChooseFrom = rga.AsFeud.Candidates;

                            // At most three candidates are kept. With more, the list is shuffled
                            // by a generator created with the same argument each time, then cut
                            // after the third.
                            if (toChooseFrom.Count > 3)
                            {
                                FastRandom rng = GameState.CreateRNG(42);
                                rng.ShuffleList(ref toChooseFrom);
                                toChooseFrom.RemoveRange(3, (toChooseFrom.Count - 3));
                            }
                            
                            // Stored in the intermediate state so the following FeudSelectBuilding
                            // step draws from the same list.
                            GameState.RivalsGameState.IntermediateState.SelectedCardsData = toChooseFrom;
                        }
                        else if (rgai == RivalsGameActionId.Base_EventCardFeudSelectBuilding)
                        {
                            var cardsToChooseFrom = GameState.RivalsGameState.IntermediateState.SelectedCardsData;
                            FastRandom rng = GameState.CreateRNG(42);
                            rga.AsFeud.SelectedCard = cardsToChooseFrom[rng.Next(0, cardsToChooseFrom.Count)];
                        }
                        else if (rgai == RivalsGameActionId.Base_EventCardInventionGainResources)
                        {
                            CardGridPosition prev = null;
                            for (int i = 0; i < rga.InventionCard.ResourcesToChoose.Value; i++)
                            {
                                var id = prev != null ? 1 : 0;
                                if (rga.InventionCard.Candidates.Count <= id)
                                {
                                    id = 0;
                                }
                                rga.InventionCard.Selected.Add(rga.InventionCard.Candidates[id]);
                            }
                        }
                        else if (rgai == RivalsGameActionId.Theme_RearrangeRegions)
                        {
                            RivalsPrincipalityState rps =
                                GameState.RivalsGameState.GetPrincipalityStateForPlayer(action.PlayerId.Value);
                            // All regions, including special ones, are submitted in their current
                            // order, so the layout is sent back unchanged.
                            rga.ThemeRearrangeRegions.Regions = new List<RivalsGameCardState>();
                            var regions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(rps);

                            foreach (var regionCard in regions)
                            {
                                var regionCardState = regionCard.GetCardState(rps);
                                rga.ThemeRearrangeRegions.Regions.Add(regionCardState);
                            }
                        }
                        else if (rgai == RivalsGameActionId.EOG_ActionCardMerchantGainResources)
                        {
                            // With no possible regions nothing is chosen; the error is logged and
                            // the action is still played.
                            if (rga.EogMerchantGainRegions.PossibleRegions.Count == 0)
                            {
                                Debug.LogError("No possible regions for the gain resource action available! -- AI probably stuck!");
                            }
                            else
                            {
                                // Takes up to two regions from the start of the list. Five
                                // possible regions give the first two; one gives just that one.
                                int amountOfOwnedPrincipalities = 2;
                                var chosenRegionsAmount = System.Math.Min(amountOfOwnedPrincipalities, rga.EogMerchantGainRegions.PossibleRegions.Count);

                                for (int i = 0; i < chosenRegionsAmount; ++i)
                                {
                                    rga.EogMerchantGainRegions.ChosenRegion.Add(rga.EogMerchantGainRegions.PossibleRegions[i]);
                                }
                            }
                        }
                        else if (rgai == RivalsGameActionId.EOG_ActionCardMerchantStoreResources)
                        {
                            if (rga.EogMerchantPayRegions.PossibleRegions.Count == 0)
                            {
                                Debug.LogError("No possible regions for the store resource action available! -- AI probably stuck!");
                            }
                            else
                            {
                                // Stores into the first possible region only.
                                rga.EogMerchantPayRegions.ChosenRegions.Add(rga.EogMerchantPayRegions.PossibleRegions[0]);
                            }
                        }
                        //Brigands
                        else if (rgai == RivalsGameActionId.Theme_ActionCardBrigandsSelectResourcePay)
                        {
                            // Fills up to TargetAmount, taking each region as many times as its
                            // rotation shows. Target 3 with regions showing 2 and 2 picks the
                            // first twice and the second once.
                            int counter = 0;
                            var cardToUse = GameState.RivalsGameState.IntermediateState.BrigandsSelectedRegion;
                            var typeToUse = cardToUse.GetResourceType();
                            foreach (var pr in rga.ThemeBrigandsPayRegions.PossibleRegions)
                            {
                                for (int i = 0; i < pr.GetCardState(GameState.RivalsGameState.BoardState.Principalities[action.PlayerId.Value])
                                    .GetTotalAttributeAmountFromRotation(); ++i)//add all matching resources
                                {
                                    if (counter < rga.ThemeBrigandsPayRegions.TargetAmount)
                                    {
                                        rga.ThemeBrigandsPayRegions.ChosenRegions.Add(pr);
                                        ++counter;
                                    }
                                    else
                                        break;
                                }
                                if (counter >= rga.ThemeBrigandsPayRegions.TargetAmount)
                                    break;
                            }
                        }
                        else if (rgai == RivalsGameActionId.EOG_ActionCardGudrunPay)
                        {
                            int counter = 0;
                            // Same greedy fill as for Brigands, bounded by the gold GainAmount.
                            var gainAmount = action.RivalsGameActionState.EogGudrunGoldPayRegions.GainAmount;
                            foreach (var pr in rga.EogGudrunGoldPayRegions.PossibleGoldRegions)
                            {
                                for (int i = 0; i < pr.GetCardState(GameState.RivalsGameState.BoardState.Principalities[action.PlayerId.Value])
                                    .GetTotalAttributeAmountFromRotation(); ++i)//add all matching resources
                                {
                                    if (counter < gainAmount)
                                    {
                                        rga.EogGudrunGoldPayRegions.ChosenGoldRegions.Add(pr);
                                        ++counter;
                                    }
                                    else
                                        break;
                                }
                                if (counter >= gainAmount)
                                    break;
                            }
                        }
                        else if (rgai == RivalsGameActionId.EOG_ActionCardTradeMasterPayResources)
                        {
                            if (rga.EogTradeMasterGainRegions.PossibleRegions.Count == 0)
                            {
                                Debug.LogError("No possible regions for the pay resources available! -- AI probably stuck!");
                            }
                            else
                            {
                                // Takes up to two regions from the start of the list, as for the
                                // merchant gain.
                                int amountOfOwnedPrincipalities = 2;
                                var chosenRegionsAmount = System.Math.Min(amountOfOwnedPrincipalities, rga.EogTradeMasterGainRegions.PossibleRegions.Count);

                                for (int i = 0; i < chosenRegionsAmount; ++i)
                                {
                                    rga.EogTradeMasterGainRegions.ChosenRegions.Add(rga.EogTradeMasterGainRegions.PossibleRegions[i]);
                                }
                            }
                        }
                        else if (rgai == RivalsGameActionId.EOT_ActionCardVoyageOfPlunderPayResources)
                        {
                            if (rga.EotVoyageOfPlunderGainRegions.PossibleRegions.Count == 0)
                            {
                                Debug.LogError("No possible regions for the pay resources action available! -- AI probably stuck!");
                            }
                            else
                            {
                                // Takes up to two regions from the start of the list, as for the
                                // merchant gain.
                                int amountOfOwnedPrincipalities = 2;
                                var chosenRegionsAmount = System.Math.Min(amountOfOwnedPrincipalities, rga.EotVoyageOfPlunderGainRegions.PossibleRegions.Count);

                                for (int i = 0; i < chosenRegionsAmount; ++i)
                                {
                                    rga.EotVoyageOfPlunderGainRegions.ChosenRegions.Add(rga.EotVoyageOfPlunderGainRegions.PossibleRegions[i]);
                                }
                            }
                        }
                        else if (rgai == RivalsGameActionId.EOT_EventCardRiots)
                        {
                            //pay the gold if there is enough, else lose a unit
                            var riots = rga.EotRiotsPayRegions;
                            foreach (var pr in riots.PossibleGoldPayRegions)
                            {
                                for (int i = pr.GetCardState(GameState.RivalsGameState.BoardState.Principalities[action.PlayerId.Value])
                                    .GetTotalAttributeAmountFromRotation(); i > 0 && riots.ChosenGoldPayRegions.Count < riots.GoldToPay; --i)
                                {
                                    riots.ChosenGoldPayRegions.Add(pr);
                                }
                            }
                            // If the gold falls short, all gold picks are dropped and the first
                            // discardable unit is chosen instead.
                            if (riots.ChosenGoldPayRegions.Count < riots.GoldToPay)
                            {
                                riots.ChosenGoldPayRegions.Clear();
                                riots.ChosenUnit = riots.DiscardableUnits[0];
                            }
                        }
                        else if (rgai == RivalsGameActionId.EOT_ActionCardArcherDiscardUnit)
                        {
                            // Always destroys the first possible unit; the stack index is looked
                            // up from that card.
                            var cardToUse = rga.EotArcherDestroyUnit.PossibleUnits[0];
                            rga.EotArcherDestroyUnit.ChosenUnit = cardToUse;
                            rga.EotArcherDestroyUnit.StackIndex =
                                GameState.RivalsGameState.GetPossibleDrawStackIndexForCard(cardToUse);
                        }
                        else if (rgai == RivalsGameActionId.EOT_ActionCardArsonistDiscardBuilding)
                        {
                            // The building is already set in the action state; only its stack
                            // index is filled in.
                            var cardToUse = rga.EotArsonistDestroyBuilding.ChosenBuilding;
                            rga.EotArsonistDestroyBuilding.StackIndex =
                                GameState.RivalsGameState.GetPossibleDrawStackIndexForCard(cardToUse);
                        }
                    }

                    // Only the first action not on the skip list is played. The method returns
                    // after it.
                    PlayAction(action);

                    return;
                }
            }
        }
        

        public override void OnReceiveClearAvailableActions()
        {
        }
    }
}
