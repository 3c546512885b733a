/*
 * Drives a computer-controlled player: it picks values for pending game actions, plays one of
 * them, and resolves trades it started once every opponent has answered.
 * OnReceiveNewAvailableActions passes each new action list to TimedAIPlayer. HandleActions
 * refreshes DataCache, asks IHaveACunningPlan for a decision, and if none comes back, fills in the
 * first usable action with heuristic or random choices and plays it. The trade finish and cancel
 * actions set aside in HandleActions are used later by HandleOffer, which runs through the
 * counter-offer listener registered in OnReceiveStart. The static random helpers share Rng, which
 * HandleActions assigns.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Cyrevio.GameLogic.Controllers.AI;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.Unity.Components;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using ProgressCard = Cyrevio.GameLogic.Model.ProgressCard;

#endregion

namespace Cyrevio.GameLogic.Controllers
{
	#region Class CyrevioAIPlayerController

	/// <summary>
	/// Represents Unity MonoBehaviour object for the AI player controller.
	/// </summary>
	public class CyrevioAIPlayerController : PlayerController
	{
        /// <summary>
        /// Delivers counter-offer events to HandleOffer once OnReceiveStart has registered it.
        /// </summary>
        AIPlayerControllerActionListener actionListener = new AIPlayerControllerActionListener();

        /// <summary>
        /// Finish and cancel trade actions kept from the last HandleActions pass; HandleOffer plays
        /// one of them and then sets both to null.
        /// </summary>
        private CommonGameActionState finishTradeState;
        private CommonGameActionState cancelTradeState;

        /// <summary>
        /// Shared by the data cache update, the robber choice and the trade logic; holds the trade
        /// outcome history and the offer blacklists that HandleOffer fills.
        /// </summary>
        private AIMemoryState aiMemoryState = new AIMemoryState();

        /// <summary>
        /// The latest planner result; HandleOffer reads its aiData, so HandleActions has to run at
        /// least once before a trade resolves.
        /// </summary>
        CunningPlan cunningPlan;

        public bool IsHumanOrTurnTimer;
        
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public CyrevioAIPlayerController()
        {
        }

        #endregion

        /// <summary>
        /// Shared by every static Choose* helper below; HandleActions replaces it with a generator
        /// built from the game state for the acting player.
        /// </summary>
        private static FastRandom Rng = null;

        #region Public Methods

        /// <summary>
        /// Prepares the controller through the base start logic with the given state and id.
        /// </summary>
        public void InitForReplace(CommonGameState gameState, int id)
        {
            OnReceiveStartInternal(gameState, id);
           
        }

        /// <summary>
        /// Sets only the game state and player id, without the start handling that InitForReplace
        /// runs.
        /// </summary>
        public void InitForHandleTurn(CommonGameState gameState, int id)
        {
            SetInitials(gameState, id);
            
        }

        /// <summary>
        /// Registers HandleOffer so that answers to this player's trade offers are evaluated.
        /// </summary>
        public override void OnReceiveStart(CommonGameState gameState, int playerId)
        {
            actionListener.StartListenToCounterOffers(HandleOffer);
            
        }



        /// <summary>
        /// Called when the game is finished.
        /// </summary>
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
        /// Hands the list to TimedAIPlayer together with this controller, so the AI's decision is
        /// made outside this callback.
        /// </summary>
        public override void OnReceiveNewAvailableActions(List<CommonGameActionState> actions)
        {
            TimedAIPlayer.Instance.OnAnyActionsAvailableTest(actions, GameState, PlayerId, this);


        }

        /// <summary>
        /// Picks and plays at most one action: the planner's choice if it made one, otherwise the
        /// first action in the list that is not skipped, with its required choices filled in.
        /// </summary>
        public void HandleActions(List<CommonGameActionState> actions, CommonGameState gameState, int playerId)
        {
            var sw = new Stopwatch();
            sw.Start();

            // Reseeds the shared generator from the game state for this player before any random
            // pick below.
            Rng = gameState.CreateRNG(playerId);

            ActionMultiMap actionMap;
            // The returned copy is what the loop walks; actionMap goes into the data cache update.
            List<CommonGameActionState> actionListCopy = GenerateActionMap(actions, out actionMap);
            int numberOfAvailableActions = actionListCopy.Count;

            // Refreshes the cached view of the game, the available actions and the AI memory
            // before planning, because Think reads only DataCache.
            DataCache.UpdateCache(gameState.CyrevioGameState, actionMap, aiMemoryState);

            cunningPlan = IHaveACunningPlan.Think(DataCache);

            // A planner decision wins outright, and none of the fallback handling below runs.
            if (cunningPlan.selectedAction != null)
            {
                UnityPlayerController.Instance.PlayAction(cunningPlan.selectedAction);
                sw.Stop();

                return;
            }

            // Per-player evaluation data from the planner, used by the heuristic choices below.
            CyrevioPlayerDataCache aiData = cunningPlan.aiData;

            if (actions.Count > 0)
            {
                // get one available action to work with
                while (numberOfAvailableActions > 0)
                {
                    // Counting numberOfAvailableActions down walks the copy from front to back:
                    // with 3 actions the indices are 3-3=0, then 3-2=1, then 3-1=2.
                    CommonGameActionState commonGameActionState = actionListCopy[actionListCopy.Count - numberOfAvailableActions];

                    numberOfAvailableActions--;


                    // Actions without a Cyrevio state skip all the filling below and are played as
                    // they are.
                    if (commonGameActionState.CyrevioGameActionState != null)
                    {
                        var selectedCyrevioAction = commonGameActionState.CyrevioGameActionState;
                        var a_Id = selectedCyrevioAction.Id;
                        
                        // Cheat actions are never chosen; the loop moves on to the next action.
                        if (a_Id == CyrevioGameActionId.Base_Cheat)
                        {
                            continue;
                        }

                        // Picks uniformly among the valid positions; with no valid position the
                        // selection is left unchanged.
                        if (a_Id == CyrevioGameActionId.Cak_LoseMetropol || a_Id == CyrevioGameActionId.Cak_ReplaceKnight)
                        {
                            var positions = selectedCyrevioAction.AsCandidates.ValidPositions;
                            if (positions.Count > 0)
                            {
                                selectedCyrevioAction.AsCandidates.SelectedPosition = positions[Rng.Next(positions.Count)];
                            }

                        }

                        // When barbarians take a city, the AI gives up its least attractive city
                        // among the valid positions.
                        if (a_Id == CyrevioGameActionId.Cak_BarbariansLoseCity)
                        {
                            var attractiveCities = aiData.AttractiveCitiesList(aiData.PlayerId);
                            
                            // The predicate limits the search to corners whose HexGridPosition
                            // appears among the action's valid positions.
                            var leastAttractive =
                                attractiveCities.FindLeastAttractive(
                                    corner => selectedCyrevioAction.AsCandidates.ValidPositions.Contains(new HexGridPosition(corner))).
                                    Value.ToHexGridPosition;

                            selectedCyrevioAction.AsCandidates.SelectedPosition = leastAttractive;
                            // PrevType is filled in only when the building at the chosen spot is a
                            // city.
                            PositionedGamePiece city = BoardQuery.GetBuildingAtPosition(aiData.GameState, selectedCyrevioAction.AsCandidates.SelectedPosition);
                            if (city != null && city.Piece.Type == GamePieceType.City)
                            {
                                selectedCyrevioAction.AsCandidates.PrevType = city.Piece.Type;
                            }

                        }

                        // A metropolis goes on the AI's most attractive city that is a valid
                        // position for the action.
                        if (a_Id == CyrevioGameActionId.Cak_BuildMetropol)
                        {
                            var attractiveCities = aiData.AttractiveCitiesList(aiData.PlayerId);
                            var validActionPosition = selectedCyrevioAction.AsCandidates.ValidPositions;
                            var mostAttractive =
                                attractiveCities.FindMostAttractive(
                                    corner => validActionPosition.Contains(new HexGridPosition(corner)));

                            selectedCyrevioAction.AsCandidates.SelectedPosition = mostAttractive.Value.ToHexGridPosition;

                        }

                        // Fills in the cards to hand to the robber with the engine's choice for
                        // the demanded count, gathered into a new empty bundle.
                        if (a_Id == CyrevioGameActionId.Base_Robber_HandOverResourcesToRobber
                            || a_Id == CyrevioGameActionId.Cak_Robber_HandOverResourcesToRobber)
                        {
                            CardBundleModel emptyBundleModel = CardBundleModel.CreateEmpty();
                            emptyBundleModel.Add(ResourceEngine.FindResourcesToRemove(cunningPlan.aiData, commonGameActionState.CyrevioGameActionState.AsRobbedResources.ResourcesToHandOver, false));
                            commonGameActionState.CyrevioGameActionState.AsRobbedResources.ChosenResources =
                                emptyBundleModel;
                        }


                        // Inventor, science bonus and treasure choices: the requested count of
                        // resources is picked from the bank in one call.
                        if (a_Id == CyrevioGameActionId.Base_DevCard_Inventor_SelectResources
                            || a_Id == CyrevioGameActionId.Cak_ScienceBonusDistribution
                            || a_Id == CyrevioGameActionId.Seafarer_Treasure_ChooseResource
                            || a_Id == CyrevioGameActionId.Seafarer_StartPhase_Treasure_ChooseResource
                            )
                        {
                            int amount = commonGameActionState.CyrevioGameActionState.AsResourcesToChoose.ResourcesToChoose;
                            ResourceVector giveVector = DevCards.ChooseResourcesFromBank(cunningPlan.aiData, amount);
                            commonGameActionState.CyrevioGameActionState.AsResourcesToChoose.ChosenResources = giveVector.ToBundle();
                        }

                        // Gold and fog fields each need their own bundle, so one combined bank
                        // choice is made and then divided among the fields.
                        if (a_Id == CyrevioGameActionId.Seafarer_ChooseGoldfieldResource
                            || a_Id == CyrevioGameActionId.Seafarer_GoldDistributeFogField
                            || a_Id == CyrevioGameActionId.Seafarer_StartPhase_GoldDistributeFogField)
                        {
                            // Sums the need over all fields, for example 2 and 1 give 3, so the
                            // bank choice covers every field at once.
                            int totalNumChoose = 0;
                            foreach (var goldfieldKvp in commonGameActionState.CyrevioGameActionState.AsGoldfield.GoldFields)
                            {
                                totalNumChoose += goldfieldKvp.Value.ResourcesToChoose;
                            }

                            ResourceVector choseFromBankBase =
                                DevCards.ChooseResourcesFromBank(cunningPlan.aiData, totalNumChoose);
                            ResourceVector usedFromBank = ResourceVector.Zero;

                            // Greedy split: each field in turn takes resources that earlier fields
                            // have not used, until it reaches its own count.
                            foreach (
                                var goldfieldKvp in commonGameActionState.CyrevioGameActionState.AsGoldfield.GoldFields)
                            {
                                var numToChooseTemp = goldfieldKvp.Value.ResourcesToChoose;
                                ResourceVector tempVec = ResourceVector.Zero;
                                foreach (KeyValuePair<ResourceIndex, double> kvp in choseFromBankBase)
                                {
                                    // Takes what the field still needs, capped by what is left of
                                    // that resource. Example: choice {Ore 2, Grain 1}, fields
                                    // needing 2 then 1; the first takes Ore 2, and the second
                                    // takes Ore min(1, 2-2)=0, then Grain 1.
                                    double take = Math.Min(numToChooseTemp - tempVec.Sum, Math.Max(0, kvp.Value - usedFromBank[kvp.Key]));
                                    tempVec[kvp.Key] = take;
                                    usedFromBank[kvp.Key] += take;
                                    // On an exact match the bundle is assigned and the field is
                                    // done. A field needing 0 is assigned an empty bundle on the
                                    // first step, and a field the choice cannot fill keeps its
                                    // previous ChosenResources.
                                    if (tempVec.Sum == numToChooseTemp)
                                    {
                                        goldfieldKvp.Value.ChosenResources = tempVec.ToBundle();
                                        break;
                                    }
                                }
                            }
                        }


                        // Picks a random value chip from the offered ones and records it, together
                        // with its number, in both the candidate and the reduction views of the
                        // action.
                        if (a_Id == CyrevioGameActionId.Seafarer_ReductionInResources)
                        {
                            int rand = Rng.Next(commonGameActionState.CyrevioGameActionState.AsReductionInResources.PossibleValueChips.Count);
                            HexGridPosition randPos = commonGameActionState.CyrevioGameActionState.AsReductionInResources.PossibleValueChips[rand];
                            // The chip is looked up by the face position of the random pick, and
                            // its number is read from that piece.
                            PositionedGamePiece chip = BoardQuery.GetValueChipAt(gameState.CyrevioGameState, randPos.AsFacePos);
                            commonGameActionState.CyrevioGameActionState.AsCandidates.SelectedGamePiece = chip;
                            commonGameActionState.CyrevioGameActionState.AsCandidates.SelectedPosition = randPos;
                            commonGameActionState.CyrevioGameActionState.AsReductionInResources.SelectedValueChip = randPos;
                            commonGameActionState.CyrevioGameActionState.AsReductionInResources.ValueChipNumber =
                                chip.Piece.AsValueChip.Value;
                        }

                        // The monopoly resource choice is nullable and is stored as returned.
                        if (a_Id == CyrevioGameActionId.Base_DevCard_Monopoly_SelectResourceType)
                        {
                            BaseResourceType? chosenType = DevCards.ChooseResourceForMonopoly(cunningPlan.aiData);
                            commonGameActionState.CyrevioGameActionState.AsResourceTypeToChoose.ChosenResourceType =
                                chosenType;
                        }

                        

                        // Progress card picks from barbarians or treasure go through
                        // GetProgresscardType, which only returns types whose card entry is not
                        // null.
                        if (a_Id == CyrevioGameActionId.Cak_BarbariansChooseProgressCard
                            || a_Id == CyrevioGameActionId.CakSf_Treasure_GetACard
                            || a_Id == CyrevioGameActionId.CakSf_StartPhase_Treasure_GetACard)
                        {

                            CityImprovementType chosenProgressCardType = GetProgresscardType(aiData, commonGameActionState.CyrevioGameActionState.AsChooseProgressCard.ProgressCards);
                            commonGameActionState.CyrevioGameActionState.AsChooseProgressCard.SelectedType =chosenProgressCardType;

                        }

                        // Kept for HandleOffer and not played now, so the loop goes on to look for
                        // a playable action.
                        if (a_Id == CyrevioGameActionId.Trade_CancelTrade)
                        {
                            cancelTradeState = commonGameActionState;
                            continue;
                        }


                        // Same as the cancel action: kept until all opponents have answered the
                        // offer.
                        if (a_Id == CyrevioGameActionId.Trade_FinishTrade)
                        {
                            finishTradeState = commonGameActionState;
                            continue;
                        }

                        // Starting a trade is never chosen by this fallback.
                        if (a_Id == CyrevioGameActionId.Trade_Init)
                        {
                            continue;
                        }

                        // The discard card comes from ProgressCards.ChooseCardToDiscard.
                        if (a_Id == CyrevioGameActionId.Cak_DiscardProgressCards)
                        {
                            commonGameActionState.CyrevioGameActionState.AsProgressCardDiscard.GameCard =
                                ProgressCards.ChooseCardToDiscard(aiData);
                            // Copies the progress card's own id onto the generic card id so that
                            // both match.
                            commonGameActionState.CyrevioGameActionState.AsProgressCardDiscard.GameCard.Id =
                                commonGameActionState.CyrevioGameActionState.AsProgressCardDiscard.GameCard.AsProgressCard.Id;
                        }

                        // The robber spot comes from the valid positions, scored with the help of
                        // the AI memory.
                        if (a_Id == CyrevioGameActionId.Base_Robber_Move)
                        {
                            commonGameActionState.CyrevioGameActionState.AsCandidates.SelectedPosition = RobberFunctions.ChooseBestRobberPosition(aiData, commonGameActionState.CyrevioGameActionState.AsCandidates.ValidPositions, aiMemoryState);
                        }

                        // Takes the action by ref, so it fills in the robber or pirate choice on
                        // the action itself.
                        if (a_Id == CyrevioGameActionId.Seafarer_RobberPirat_Move)
                        {
                            RobberFunctions.ChooseBestRobberOrPiratePosition(aiData, ref commonGameActionState, aiMemoryState);
                        }

                        // Robbing a player and the robber or pirate victim choice share one
                        // selection.
                        if (a_Id == CyrevioGameActionId.Base_SelectPlayerToRob
                            || a_Id == CyrevioGameActionId.Seafarer_RobberPirat_SelectPlayer)
                        {
                            commonGameActionState.CyrevioGameActionState.AsSelectAblePlayers.SelectedPlayer = RobberFunctions.ChooseBestPlayerToRob(aiData, commonGameActionState.CyrevioGameActionState.AsSelectAblePlayers);
                            
                        }

                        // Gives up one card picked by the resource engine; the true flag differs
                        // from the robber hand-over call.
                        if (a_Id == CyrevioGameActionId.Cak_CommercialHarbor_PlayerChooseCommodity)
                        {
                            commonGameActionState.CyrevioGameActionState.AsCommercialHarbor.OponentResource = ResourceEngine.FindResourcesToRemove(aiData, 1, true).ToBundle();
                        }
                    }
                   

                    // Recorded as the plan's selection, then played; the return ends the method
                    // after this one action.
                    cunningPlan.selectedAction = commonGameActionState;
                    var player = UnityPlayerController.Instance;
                    player.PlayAction(commonGameActionState);


                    return;
                }
            
            }
        }

        /// <summary>
        /// Returns a card type whose entry in possibleCards is not null. The dictionary needs an
        /// entry for every type the random cast can produce, and at least one of them must hold a
        /// card, or the loop keeps trying.
        /// </summary>
        private static CityImprovementType GetProgresscardType(CyrevioPlayerDataCache aiData, Dictionary<CityImprovementType, ProgressCard> possibleCards)
        {
            var result = CityImprovementType.Trade;
            bool firstTry = true;
            do
            {
                // Easy AIs, and every retry, draw a random type from Rng.Next(0, 3) cast to the
                // enum; otherwise the first try keeps Trade unless the next branch applies.
                if (aiData.Difficulty == AIDifficulty.Easy || !firstTry)
                {
                    // easy = random      
                    result = (CityImprovementType) Rng.Next(0, 3);
                }
                else if (EndGame.GetLeadingOpponent(aiData) == aiData.PlayerId)
                {
                    // When GetLeadingOpponent returns the AI's own id, Science is tried first.
                    result = CityImprovementType.Science;
                }
                // After this, retries are random whatever the difficulty, so a null entry for a
                // heuristic choice does not repeat forever.
                firstTry = false;
            } while (possibleCards[result] == null);

            return result;
        }



        /// <summary>
        /// Called when available actions are cleared.
        /// </summary>
        public override void OnReceiveClearAvailableActions()
        {
        }

        /// <summary>
        /// Called when the action context gets switched.
        /// </summary>
        /// <param name="newContextId">New context id.</param>
        /// <param name="previousContextId">Previous context id.</param>
        public override void OnReceiveActionContextSwitched(CommonContextId newContextId,
            CommonContextId previousContextId)
        {
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Acts only on trades this player started, and only once the number of accepts plus denies
        /// equals the number of opponents.
        /// </summary>
        private void HandleOffer(CommonGameActionState actionState, DelayedControllerEvent delayedEvent)
        {


            if (GameState.CyrevioGameState.IntermediateState.Trade != null &&
                GameState.CyrevioGameState.IntermediateState.Trade.InitByPlayerId == PlayerId)
            {
                int acceptCount = GameState.CyrevioGameState.IntermediateState.Trade.Accepted.Count;
                int denyCount = GameState.CyrevioGameState.IntermediateState.Trade.Denied.Count;
                // Opponents are every player except this one; with 4 players, 1 accept and 2
                // denies give 3 and resolve the trade.
                int opponentCount = GameState.CyrevioGameState.Player.Count - 1;

                if (acceptCount + denyCount == opponentCount)
                {
                    // Records whether anyone accepted before deciding, and counts every offer that
                    // is resolved.
                    aiMemoryState.NextTradeState(acceptCount > 0);
                    aiMemoryState.offerCount++;
                    
                    if (acceptCount > 0)
                    {
                        // finish
                        if (finishTradeState != null)
                        {
                            // Stores the hash of the given resources, as a string, in
                            // wantedBlacklist after an accepted trade.
                            var resourceVectorGive = GameState.CyrevioGameState.IntermediateState.Trade.Offer.Give.ToResourceVector();
                            int hashGive = resourceVectorGive.GetHashCode();
                            aiMemoryState.wantedBlacklist.Add(hashGive.ToString());
                            // Rebuilds the finish payload from the live offer so that the played
                            // give and want match what opponents accepted.
                            finishTradeState.CyrevioGameActionState.AsTradeFinish = Trade_Finish_GameActionState.CreateEmpty();
                            finishTradeState.CyrevioGameActionState.AsTradeFinish.Offer.Give =
                                GameState.CyrevioGameState.IntermediateState.Trade.Offer.Give;
                            finishTradeState.CyrevioGameActionState.AsTradeFinish.Offer.Want =
                                GameState.CyrevioGameState.IntermediateState.Trade.Offer.Want;
                            var acceptedPlayers = GameState.CyrevioGameState.IntermediateState.Trade.Accepted.Keys.ToList();
                            // When several opponents accepted, the most sympathetic one among them
                            // is chosen as partner.
                            finishTradeState.CyrevioGameActionState.AsTradeFinish.AcceptedPlayerId =
                              Sympathy.GetMostSympathicOpponent(cunningPlan.aiData, acceptedPlayers);
                            PlayAction(finishTradeState);
                        }
                    }
                    else
                    {
                        // A refused offer is blacklisted by the give and want hashes joined with
                        // an underscore, then cancelled if a cancel action was kept.
                        var offerHashGive = GameState.CyrevioGameState.IntermediateState.Trade.Offer.Give.ToResourceVector().GetHashCode();
                        var offerHashWant = GameState.CyrevioGameState.IntermediateState.Trade.Offer.Want.ToResourceVector().GetHashCode();
                        aiMemoryState.offerBlacklist.Add(offerHashGive + "_" + offerHashWant);
                        if (cancelTradeState != null)
                        {
                            PlayAction(cancelTradeState);
                        }
                    }

                    // reset variables
                    finishTradeState = null;
                    // Clearing both kept actions after every resolution means a later trade cannot
                    // replay a stale finish or cancel.
                    cancelTradeState = null;
                }
                
            }
        }

        /// <summary>
        /// Chooses a random valid building ping position.
        /// </summary>
        /// <param name="validPositions">List of valid positions.</param>
        /// <returns>Random valid position.</returns>
        public static HexGridPosition ChooseRandomPosition(List<HexGridPosition> validPositions)
        {
            // Returns null on an empty list, so callers must check for it.
            if (validPositions.Count > 0)
            {
                return validPositions[Rng.Next(validPositions.Count)];
            }

            return null;
        }

        /// <summary>
        /// Chooses a random valid player.
        /// </summary>
        /// <param name="validPlayers">List of valid player credentials.</param>
        /// <returns>Random valid player credentials.</returns>
        public static int ChooseRandomPlayer(List<int> validPlayers)
        {
            // Returns -1 when no player is available.
            if (validPlayers.Count > 0)
            {
                return validPlayers[Rng.Next(validPlayers.Count)];
            }

            return -1;
        }

        /// <summary>
        /// Chooses a random progress card.
        /// </summary>
        /// <param name="validCards">List of valid cards.</param>
        /// <returns>Random card index.</returns>
        public static int ChooseRandomProgressCard(List<GameCard> validCards)
        {
            // Returns an index into validCards, not the card, or -1 for an empty list.
            if (validCards.Count > 0)
            {
                return Rng.Next(validCards.Count);
            }

            return -1;
        }

        /// <summary>
        /// Draws the requested count from the player's own resource inventory, through the bundle's
        /// own random pick with the shared generator.
        /// </summary>
        public static CardBundleModel ChooseRandomResources(CyrevioGameState gameState, int playerId, int amount)
        {
            CardBundleModel inventory = gameState.Player[playerId].Inventory.Resources;
            return inventory.GetRandomResources(amount, Rng);
        }

        public static BaseResourceType ChooseRandomBaseResourceType()
        {
            // Any value defined in the enum can be returned, each with equal weight.
            Array values = Enum.GetValues(typeof (BaseResourceType));
            return (BaseResourceType) values.GetValue(Rng.Next(values.Length));
        }

        public static CakResourceType ChooseRandomCommodityType()
        {
            // Same uniform pick, over the commodity enum.
            Array values = Enum.GetValues(typeof(CakResourceType));
            return (CakResourceType)values.GetValue(Rng.Next(values.Length));
        }

        #endregion
    }

    #endregion
}
