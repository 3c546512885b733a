/*
 * Drives a computer player in the tutorial. Each batch of available actions is queued and only
 * handled when the tutorial controller calls HandleNextActionFromQueue, so the tutorial sets the
 * pace. Handling first lets the tutorial script take over scripted actions, then plays the plan's
 * start-phase move, then a dice roll or end turn. Otherwise it fills in the choices of the first
 * usable action and plays it. Trade finish and cancel actions are held in fields until HandleOffer
 * sees every opponent answer this player's offer. The static Rng is reseeded on each HandleActions
 * call and is shared with the static random helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrevio.GameLogic.Controllers.AI;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.ViewControllers;
using Common.Unity.Utilities;
using UnityEngine;
using ProgressCard = Cyrevio.GameLogic.Model.ProgressCard;

namespace Cyrevio.GameLogic.Controllers
{
    public class CyrevioTutorialAIPlayerController : PlayerController
    {
        // for trade
        private CommonGameActionState finishTradeState;
        private CommonGameActionState cancelTradeState;

        /// <summary>
        /// Static, so every instance shares one generator. It starts as null and is replaced with
        /// gameState.CreateRNG(playerId) on every HandleActions call, so the static helpers below
        /// need HandleActions to have run at least once.
        /// </summary>
        private static FastRandom Rng = null;
        /// <summary>
        /// Deferred HandleActions calls, one per batch of available actions. They run in arrival
        /// order, one each time the tutorial calls HandleNextActionFromQueue.
        /// </summary>
        private Queue<Action> queue = new Queue<Action>();

        /// <summary>
        /// Result of the latest IHaveACunningPlan.Think. HandleActions reads its selectedAction and
        /// aiData and records the played action on it; HandleOffer later reads its aiData to choose
        /// a trade partner.
        /// </summary>
        private CunningPlan cunningPlan;

        /// <summary>
        /// Kept across turns. It is fed to DataCache.UpdateCache and the robber choices, and
        /// HandleOffer updates it with trade outcomes, the offer count and both blacklists.
        /// </summary>
        private AIMemoryState aiMemoryState = new AIMemoryState();
        /// <summary>
        /// Calls HandleOffer for counter offers once OnReceiveStart has started it listening.
        /// </summary>
        private AIPlayerControllerActionListener actionListener = new AIPlayerControllerActionListener();

        public bool IsHumanOrTurnTimer = false;

        public CyrevioTutorialAIPlayerController()
            : base()
        {
        }

        public void InitForReplace(CommonGameState gameState, int id)
        {
            OnReceiveStartInternal(gameState, id);
        }

        public void InitForHandleTurn(CommonGameState gameState, int id)
        {
            SetInitials(gameState, id);
        }

        /// <summary>
        /// Wires the two entry points: counter offers go to HandleOffer, and the tutorial
        /// controller is given HandleNextActionFromQueue to call for this player id.
        /// </summary>
        public override void OnReceiveStart(CommonGameState gameState, int playerId)
        {
            this.actionListener.StartListenToCounterOffers(this.HandleOffer);
            MonoBehaviourSingleton<IngameTutorialController>.Instance.RegisterAIHandler(HandleNextActionFromQueue, playerId);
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
        }

        /// <summary>
        /// Only queues the work. GameState and PlayerId are read inside the closure, so they take
        /// their values when the tutorial triggers it, while actions is the list passed in now.
        /// </summary>
        public override void OnReceiveNewAvailableActions(List<CommonGameActionState> actions)
        {
            queue.Enqueue(() => this.HandleActions(actions, GameState, PlayerId));
        }

        /// <summary>
        /// Runs at most one queued batch per call; an empty queue makes the call a no-op.
        /// </summary>
        public void HandleNextActionFromQueue()
        {
            if (queue.Count > 0)
            {
                Action action = queue.Dequeue();
                action();
            }
        }

        /// <summary>
        /// Plays at most one action, trying four stages in order and returning as soon as one
        /// plays: a tutorial-scripted action, the start-phase plan, a dice roll or end turn, then
        /// the first filtered action not skipped below. If every action is skipped, nothing is
        /// played.
        /// </summary>
        public void HandleActions(List<CommonGameActionState> actions, CommonGameState gameState, int playerId)
        {
            Rng = gameState.CreateRNG(playerId);

            ActionMultiMap actionMap;
            // filteredActions is the list walked by all three loops below; actionMap is handed to
            // DataCache.UpdateCache.
            List<CommonGameActionState> filteredActions = PlayerController.GenerateActionMap(actions, out actionMap);

            int size = filteredActions.Count;
            for (int i = 0; i < size; i++)
            {
                CommonGameActionState commonAction = filteredActions[i];
                CyrevioGameActionId actionId = commonAction.CyrevioGameActionState.Id;

                // Every filtered action is reported to the tutorial before the id check, including
                // ids it cannot script.
                MonoBehaviourSingleton<IngameTutorialController>.Instance.OnAITrigger(commonAction, gameState.CyrevioGameState);

                // Only these ids can be taken over by the tutorial. When SetupAIActionForTutorial
                // returns true, it has filled commonAction through ref, and that action is played
                // at once instead of the AI's own choice.
                if (actionId == CyrevioGameActionId.Base_RollDice ||
                    actionId == CyrevioGameActionId.Base_StartPhase_BuildSettlement ||
                    actionId == CyrevioGameActionId.Base_StartPhase_BuildRoad ||
                    actionId == CyrevioGameActionId.Trade_HandleOffer ||
                    actionId == CyrevioGameActionId.Trade_Init ||
                    actionId == CyrevioGameActionId.Base_Robber_Move ||
                    actionId == CyrevioGameActionId.Seafarer_StartPhase_BuildSettlement ||
                    actionId == CyrevioGameActionId.Seafarer_StartPhase_BuildRoadShip ||
                    actionId == CyrevioGameActionId.Seafarer_RobberPirat_Move ||
                    actionId == CyrevioGameActionId.Cak_StartPhase_BuildSettlement ||
                    actionId == CyrevioGameActionId.Cak_StartPhase_BuildRoad ||
                    actionId == CyrevioGameActionId.Cak_StartPhase_BuildCity ||
                    actionId == CyrevioGameActionId.Cak_BuildKnight ||
                    actionId == CyrevioGameActionId.Cak_ActivateKnight ||
                    actionId == CyrevioGameActionId.CaK_RollDice)
                {
                    if (MonoBehaviourSingleton<IngameTutorialController>.Instance.SetupAIActionForTutorial(ref commonAction, gameState.CyrevioGameState, playerId))
                    {
                        UnityPlayerController.Instance.PlayAction(commonAction);
                        return;
                    }
                }
            }
           
            // updating data
            DataCache.UpdateCache(gameState.CyrevioGameState, actionMap, this.aiMemoryState);
            // Think works from DataCache, so the cache is refreshed with the action map and memory
            // state first. The plan's aiData then feeds every choice below, and HandleOffer uses
            // it too.
            this.cunningPlan = IHaveACunningPlan.Think(DataCache);

            // During the start phase the plan's move wins if it chose one; if it chose none, the
            // later stages run as usual.
            if (gameState.CyrevioGameState.Match.IsStartPhase(gameState.CyrevioGameState))
            {
                if (cunningPlan.selectedAction != null)
                {
                    UnityPlayerController.Instance.PlayAction(cunningPlan.selectedAction);
                    return;
                }
            }

            // A dice roll or end turn is played as soon as either is offered, before any build,
            // trade or other choice is considered.
            for (int i = 0; i < size; i++)
            {
                CommonGameActionState commonAction = filteredActions[i];
                CyrevioGameActionId actionId = commonAction.CyrevioGameActionState.Id;
                if (actionId == CyrevioGameActionId.Base_RollDice ||
                    actionId == CyrevioGameActionId.Base_EndTurn)
                {
                    UnityPlayerController.Instance.PlayAction(commonAction);
                    return;
                }
            }

            CyrevioPlayerDataCache aiData = cunningPlan.aiData;

            // Walks filteredActions from index 0 upward. With Count 3, size 3 gives index 0, size
            // 2 gives index 1 and size 1 gives index 2.
            if (actions.Count > 0)
            {
                while (size > 0)
                {
                    CommonGameActionState commonAction = filteredActions[filteredActions.Count - size];
                    size--;
                    // Actions without a Cyrevio state skip all the filling and are played as they
                    // are.
                    if (commonAction.CyrevioGameActionState != null)
                    {
                        CyrevioGameActionState selectedCyrevioAction = commonAction.CyrevioGameActionState;
                        CyrevioGameActionId gameActionId = selectedCyrevioAction.Id;
                        // Cheats, road building and development card purchases are never picked
                        // here; the loop moves on to the next action.
                        if (gameActionId == CyrevioGameActionId.Base_Cheat)
                        {
                            continue;
                        }
                        if (gameActionId == CyrevioGameActionId.Base_BuildRoad ||
                            gameActionId == CyrevioGameActionId.Base_BuyDevelopmentCard)
                        {
                            continue;
                        }
                        // A random valid position is picked. With no valid position, the selection
                        // stays as it was.
                        if (gameActionId == CyrevioGameActionId.Cak_LoseMetropol ||
                            gameActionId == CyrevioGameActionId.Cak_ReplaceKnight)
                        {
                            List<HexGridPosition> validPositions = selectedCyrevioAction.AsCandidates.ValidPositions;
                            if (validPositions.Count > 0)
                            {
                                selectedCyrevioAction.AsCandidates.SelectedPosition =
                                    (validPositions[Rng.Next(validPositions.Count)]);
                            }
                        }
                        // Gives up the least attractive own city that is among the valid
                        // positions. PrevType is set only when the building found there is a city.
                        if (gameActionId == CyrevioGameActionId.Cak_BarbariansLoseCity)
                        {
                            var citiesList = aiData.AttractiveCitiesList(aiData.PlayerId);
                            selectedCyrevioAction.AsCandidates.SelectedPosition = citiesList.FindLeastAttractive(corner => selectedCyrevioAction.AsCandidates.ValidPositions.Contains(new HexGridPosition(corner))).Value.ToHexGridPosition;
                            var gamePiece = BoardQuery.GetBuildingAtPosition(aiData.GameState, selectedCyrevioAction.AsCandidates.SelectedPosition);
                            if (gamePiece != null && gamePiece.Piece.Type == GamePieceType.City)
                            {
                                selectedCyrevioAction.AsCandidates.PrevType = gamePiece.Piece.Type;
                            }
                        }
                        // Upgrades the most attractive own city among the valid positions.
                        if (gameActionId == CyrevioGameActionId.Cak_BuildMetropol)
                        {
                            var citiesList = aiData.AttractiveCitiesList(aiData.PlayerId);
                            selectedCyrevioAction.AsCandidates.SelectedPosition = citiesList.FindMostAttractive(corner => selectedCyrevioAction.AsCandidates.ValidPositions.Contains(new HexGridPosition(corner))).Value.ToHexGridPosition;
                        }
                        // ResourceEngine picks ResourcesToHandOver cards from the AI's data to
                        // give up, and they are wrapped in a fresh bundle.
                        if (gameActionId == CyrevioGameActionId.Base_Robber_HandOverResourcesToRobber ||
                            gameActionId == CyrevioGameActionId.Cak_Robber_HandOverResourcesToRobber)
                        {
                            CardBundleModel lostResources = CardBundleModel.CreateEmpty();
                            lostResources.Add(ResourceEngine.FindResourcesToRemove(cunningPlan.aiData,
                                commonAction.CyrevioGameActionState.AsRobbedResources.ResourcesToHandOver, false));
                            commonAction.CyrevioGameActionState.AsRobbedResources.ChosenResources = lostResources;
                        }
                        // Takes exactly the requested count from the bank, in the ranking produced
                        // by DevCards.ChooseResourcesFromBank.
                        if (gameActionId == CyrevioGameActionId.Base_DevCard_Inventor_SelectResources ||
                            gameActionId == CyrevioGameActionId.Cak_ScienceBonusDistribution ||
                            gameActionId == CyrevioGameActionId.Seafarer_Treasure_ChooseResource ||
                            gameActionId == CyrevioGameActionId.Seafarer_StartPhase_Treasure_ChooseResource)
                        {
                            int quantity = commonAction.CyrevioGameActionState.AsResourcesToChoose.ResourcesToChoose;
                            ResourceVector sortedResourcesFromBank = DevCards.ChooseResourcesFromBank(cunningPlan.aiData, quantity);
                            commonAction.CyrevioGameActionState.AsResourcesToChoose.ChosenResources =
                                sortedResourcesFromBank.ToBundle();
                        }
                        // Asks the bank once for the total over all gold fields, then splits that
                        // total greedily field by field without reusing any resource.
                        if (gameActionId == CyrevioGameActionId.Seafarer_ChooseGoldfieldResource ||
                            gameActionId == CyrevioGameActionId.Seafarer_GoldDistributeFogField ||
                            gameActionId == CyrevioGameActionId.Seafarer_StartPhase_GoldDistributeFogField)
                        {
                            int totalResourcesToChoose = 0;
                            foreach (var field in commonAction.CyrevioGameActionState.AsGoldfield.GoldFields)
                            {
                                totalResourcesToChoose += field.Value.ResourcesToChoose;
                            }
                            var availableResources = DevCards.ChooseResourcesFromBank(cunningPlan.aiData, totalResourcesToChoose);
                            var usedResources = ResourceVector.Zero;
                            foreach (var field in commonAction.CyrevioGameActionState.AsGoldfield.GoldFields)
                            {
                                var possibleValue = field.Value.ResourcesToChoose;
                                var chosenResources = ResourceVector.Zero;
                                foreach (var keyValuePair in availableResources)
                                {
                                    // take is capped by what the field still needs and by what is
                                    // left unused of that resource. Example: fields needing 1 and
                                    // 2 with available {A:2, B:1}. The first field takes A=1. The
                                    // second takes A=1, since one A is left, still needs one more,
                                    // and then takes B=1.
                                    var take = Math.Min(possibleValue - chosenResources.Sum, Math.Max(0, keyValuePair.Value - usedResources[keyValuePair.Key]));
                                    chosenResources[keyValuePair.Key] = take;
                                    usedResources[keyValuePair.Key] += take;
                                    // ChosenResources is written only once the field's count is
                                    // reached; then the next field starts.
                                    if (chosenResources.Sum == possibleValue)
                                    {
                                        field.Value.ChosenResources = chosenResources.ToBundle();
                                        break;
                                    }
                                }
                            }
                        }
                        // A random value chip is chosen. Its position, game piece and number are
                        // copied into both the candidate and the reduction parts of the action.
                        if (gameActionId == CyrevioGameActionId.Seafarer_ReductionInResources)
                        {
                            int randomValueChip = Rng.Next(commonAction.CyrevioGameActionState.AsReductionInResources.PossibleValueChips.Count);
                            var possiblePosition = commonAction.CyrevioGameActionState.AsReductionInResources.PossibleValueChips[randomValueChip];
                            var piece = BoardQuery.GetValueChipAt(gameState.CyrevioGameState, possiblePosition.AsFacePos);
                            commonAction.CyrevioGameActionState.AsCandidates.SelectedGamePiece = piece;
                            commonAction.CyrevioGameActionState.AsCandidates.SelectedPosition = possiblePosition;
                            commonAction.CyrevioGameActionState.AsReductionInResources.SelectedValueChip = possiblePosition;
                            commonAction.CyrevioGameActionState.AsReductionInResources.ValueChipNumber =
                                piece.Piece.AsValueChip.Value;
                        }
                        if (gameActionId == CyrevioGameActionId.Base_DevCard_Monopoly_SelectResourceType)
                        {
                            var monopolyChoice = DevCards.ChooseResourceForMonopoly(cunningPlan.aiData);
                            commonAction.CyrevioGameActionState.AsResourceTypeToChoose.ChosenResourceType = monopolyChoice;
                        }
                        // GetProgresscardType picks an improvement type that has a card on offer.
                        if (gameActionId == CyrevioGameActionId.Cak_BarbariansChooseProgressCard ||
                            gameActionId == CyrevioGameActionId.CakSf_Treasure_GetACard ||
                            gameActionId == CyrevioGameActionId.CakSf_StartPhase_Treasure_GetACard)
                        {
                            var options = commonAction.CyrevioGameActionState.AsChooseProgressCard.ProgressCards;
                            var cardToChoose = GetProgresscardType(aiData, options);
                            commonAction.CyrevioGameActionState.AsChooseProgressCard.SelectedType = cardToChoose;
                        }
                        // Cancel and finish are stored for HandleOffer instead of played, and
                        // starting a trade is never picked here, so trade actions never end this
                        // loop.
                        if (gameActionId == CyrevioGameActionId.Trade_CancelTrade)
                        {
                            cancelTradeState = commonAction;
                            continue;
                        }
                        if (gameActionId == CyrevioGameActionId.Trade_FinishTrade)
                        {
                            finishTradeState = commonAction;
                            continue;
                        }
                        if (gameActionId == CyrevioGameActionId.Trade_Init)
                        {
                            continue;
                        }
                        // Incoming offers are always declined on this path, and the declining
                        // action is then played.
                        if (gameActionId == CyrevioGameActionId.Trade_HandleOffer)
                        {
                            commonAction.CyrevioGameActionState.AsTradeOffer.AcceptedOffer = false;
                        }
                        if (gameActionId == CyrevioGameActionId.Cak_DiscardProgressCards)
                        {
                            commonAction.CyrevioGameActionState.AsProgressCardDiscard.GameCard = ProgressCards.ChooseCardToDiscard(aiData);
                            commonAction.CyrevioGameActionState.AsProgressCardDiscard.GameCard.Id = commonAction.CyrevioGameActionState.AsProgressCardDiscard.GameCard.AsProgressCard.Id;
                        }
                        // Robber and pirate placement use aiMemoryState alongside the cached data;
                        // the pirate variant fills commonAction itself through ref.
                        if (gameActionId == CyrevioGameActionId.Base_Robber_Move)
                        {
                             commonAction.CyrevioGameActionState.AsCandidates.SelectedPosition =
                                 RobberFunctions.ChooseBestRobberPosition(aiData, commonAction.CyrevioGameActionState.AsCandidates.ValidPositions, this.aiMemoryState);
                        }
                        if (gameActionId == CyrevioGameActionId.Seafarer_RobberPirat_Move)
                        {
                            RobberFunctions.ChooseBestRobberOrPiratePosition(aiData, ref commonAction, this.aiMemoryState);
                        }
                        if (gameActionId == CyrevioGameActionId.Base_SelectPlayerToRob ||
                            gameActionId == CyrevioGameActionId.Seafarer_RobberPirat_SelectPlayer)
                        {
                            commonAction.CyrevioGameActionState.AsSelectAblePlayers.SelectedPlayer =
                                RobberFunctions.ChooseBestPlayerToRob(aiData,
                                    commonAction.CyrevioGameActionState.AsSelectAblePlayers);
                        }
                        if (gameActionId == CyrevioGameActionId.Cak_CommercialHarbor_PlayerChooseCommodity)
                        {
                            commonAction.CyrevioGameActionState.AsCommercialHarbor.OponentResource = ResourceEngine.FindResourcesToRemove(aiData, 1, true).ToBundle();
                        }

                    }
                    // The first action that reaches this point is played; the rest of
                    // filteredActions is ignored for this call.
                    cunningPlan.selectedAction = commonAction;
                    Debug.LogWarning("AI " + playerId + " Playaction:" + commonAction.CommonActionId);
                    UnityPlayerController.Instance.PlayAction(commonAction);
                    return;
                }
            }
        }

        /// <summary>
        /// Starts from Trade. On the first pass, a non-Dumm AI that EndGame.GetLeadingOpponent
        /// reports as the leader picks Science; otherwise it keeps Trade. Dumm draws randomly from
        /// the start, and every later pass draws Rng.Next(0, 3), casting values 0 to 2. The loop
        /// ends only when the chosen type maps to a non-null card in possibleCards.
        /// </summary>
        private static CityImprovementType GetProgresscardType(CyrevioPlayerDataCache aiData, Dictionary<CityImprovementType, ProgressCard> possibleCards)
        {
            CityImprovementType random = CityImprovementType.Trade;
            bool firstTry = true;
            do
            {
                if (aiData.Difficulty == AIDifficulty.Dumm || !firstTry)
                {
                    random = (CityImprovementType)CyrevioTutorialAIPlayerController.Rng.Next(0, 3);
                }
                else
                {
                    var leader = EndGame.GetLeadingOpponent(aiData);
                    if (leader == aiData.PlayerId)
                    {
                        // you are the leader - defend your win
                        random = CityImprovementType.Science;
                    }
                }
                firstTry = false;

            } while (!possibleCards.ContainsKey(random) || possibleCards[random] == null);
            return random;
        }

        public override void OnReceiveClearAvailableActions()
        {
        }

        public override void OnReceiveActionContextSwitched(CommonContextId newContextId, CommonContextId previousContextId)
        {
        }

        /// <summary>
        /// Acts only on trades this player started, and only once accepts plus denies equal the
        /// number of opponents. For example, with four players, one accept and two denies resolve
        /// the trade. An accepted trade is finished with the most sympathetic accepting opponent. A
        /// refused one blacklists its give/want hash pair and is cancelled.
        /// </summary>
        private void HandleOffer(CommonGameActionState actionState, DelayedControllerEvent delayedEvent)
        {
            if (GameState.CyrevioGameState.IntermediateState.Trade != null && GameState.CyrevioGameState.IntermediateState.Trade.InitByPlayerId == PlayerId)
            {
                int accepts = GameState.CyrevioGameState.IntermediateState.Trade.Accepted.Count;
                int denies = GameState.CyrevioGameState.IntermediateState.Trade.Denied.Count;
                int opponents = GameState.CyrevioGameState.Player.Count - 1;
                if (accepts + denies == opponents)
                {
                    aiMemoryState.NextTradeState(accepts > 0);
                    aiMemoryState.offerCount++;
                    if (accepts > 0)
                    {
                        if (finishTradeState != null)
                        {
                            // Hashes are stored as strings: the give vector alone in
                            // wantedBlacklist here, and give and want joined by an underscore in
                            // offerBlacklist below.
                            int hashGive = GameState.CyrevioGameState.IntermediateState.Trade.Offer.Give.ToResourceVector().GetHashCode();
                            aiMemoryState.wantedBlacklist.Add(hashGive.ToString());

                            // A fresh finish state is built with give and want copied from the
                            // live trade, and the partner is chosen only among players who
                            // accepted.
                            finishTradeState.CyrevioGameActionState.AsTradeFinish = Trade_Finish_GameActionState.CreateEmpty();
                            finishTradeState.CyrevioGameActionState.AsTradeFinish.Offer.Give = GameState.CyrevioGameState.IntermediateState.Trade.Offer.Give;
                            finishTradeState.CyrevioGameActionState.AsTradeFinish.Offer.Want = GameState.CyrevioGameState.IntermediateState.Trade.Offer.Want;
                            var orderedList = GameState.CyrevioGameState.IntermediateState.Trade.Accepted.Keys.ToList();
                            finishTradeState.CyrevioGameActionState.AsTradeFinish.AcceptedPlayerId = Sympathy.GetMostSympathicOpponent(this.cunningPlan.aiData, orderedList);

                            PlayAction(finishTradeState);
                        }
                    }
                    else
                    {
                        int hashGive = GameState.CyrevioGameState.IntermediateState.Trade.Offer.Give.ToResourceVector().GetHashCode();
                        int hashWant = GameState.CyrevioGameState.IntermediateState.Trade.Offer.Want.ToResourceVector().GetHashCode();
                        aiMemoryState.offerBlacklist.Add(hashGive + "_" + hashWant);

                        // With no stored cancel action nothing is played, but both stored trade
                        // actions are still reset below.
                        if (cancelTradeState != null)
                        {
                            PlayAction(cancelTradeState);
                        }
                    }
                    finishTradeState = null;
                    cancelTradeState = null;
                }
            }
        }


        /// <summary>
        /// Returns null for an empty list. Like every helper below, it needs Rng to have been set
        /// by HandleActions.
        /// </summary>
        public static HexGridPosition ChooseRandomPosition(List<HexGridPosition> validPositions)
        {
            if (validPositions.Count > 0)
            {
                return validPositions[Rng.Next(validPositions.Count)];
            }
            return null;
        }

        /// <summary>
        /// Returns -1 when there is no player to pick.
        /// </summary>
        public static int ChooseRandomPlayer(List<int> validPlayers)
        {
            if (validPlayers.Count > 0)
            {
                return validPlayers[Rng.Next(validPlayers.Count)];
            }
            return -1;
        }

        /// <summary>
        /// Returns an index into validCards, not the card itself, or -1 when the list is empty.
        /// </summary>
        public static int ChooseRandomProgressCard(List<GameCard> validCards)
        {
            if (validCards.Count > 0)
            {
                return Rng.Next(validCards.Count);
            }
            return -1;
        }

        /// <summary>
        /// Draws from the player's own inventory resources, so gameState.Player must have an entry
        /// at index playerId.
        /// </summary>
        public static CardBundleModel ChooseRandomResources(CyrevioGameState gameState, int playerId, int amount)
        {
            CardBundleModel resources = gameState.Player[playerId].Inventory.Resources;
            return resources.GetRandomResources(amount, Rng);
        }

        /// <summary>
        /// Picks by random index among all declared values of the enum.
        /// </summary>
        public static BaseResourceType ChooseRandomBaseResourceType()
        {
            var values = Enum.GetValues(typeof(BaseResourceType));
            return (BaseResourceType)values.GetValue(Rng.Next(values.Length));
        }

        public static CakResourceType ChooseRandomCommodityType()
        {
            var values = Enum.GetValues(typeof(CakResourceType));
            return (CakResourceType)values.GetValue(Rng.Next(values.Length));
        }
    }
}
