/*
 * Helps a computer player plan resource use: it picks which region cards pay or receive resources,
 * ranks resource types by how much the player already produces, and builds trades that cover a
 * shortfall after a planned build. CanGetResources sorts trade sources by priority, tries each
 * offered trade against the remaining balance, and stores the first usable trade's data on the
 * building project. It also merges any blocked fields into the AI manager singleton.
 * CreateTradeData turns a trade ratio into grid positions: GetRegionForPay picks payers while
 * honouring those blocked fields, and FindAndAddRegion with GetRegionForGain picks receivers,
 * falling back to GetPreferredResourceType for free choices. RivalsAITradeData carries the
 * resulting pay and gain maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.GameLogic.Model;
using Rivals.GameLogic;
using Rivals.GameLogic.Model;
using Rivals.Unity.AI;
using Common.Unity.Utilities;
using Common.GameLogic;
using UnityEngine;

namespace Rivals.AI
{
    public class RivalsAIResourceUtils
    {

        /// <summary>
        /// Ship trade rate used by GenerateTradeShipResourceModel: two of one resource type are
        /// given up for one generic resource.
        /// </summary>
        internal const int SHIP_TRADE_RATIO = 2;

        /// <summary>
        /// The six resource types, Gold included. UpdateAvailableResources walks this list, and
        /// GetPreferredResourceType uses it as the default candidate set.
        /// </summary>
        internal static List<RivalsCardAttribute> ResourceTypes = new List<RivalsCardAttribute>() { RivalsCardAttribute.Brick, RivalsCardAttribute.Gold, RivalsCardAttribute.Grain, RivalsCardAttribute.Lumber, RivalsCardAttribute.Ore, RivalsCardAttribute.Wool };


        /// <summary>
        /// Each entry is a three-for-one trade: minus three of one resource type and plus one
        /// GenericResource.
        /// </summary>
        internal static List<RivalsResourceModel> GenericTradeList = new List<RivalsResourceModel>()
        {
            new RivalsResourceModel(new Dictionary<RivalsCardAttribute, int>(){{RivalsCardAttribute.Gold, -3},{ RivalsCardAttribute.GenericResource, 1 } } ),
            new RivalsResourceModel(new Dictionary<RivalsCardAttribute, int>(){{RivalsCardAttribute.Grain, -3},{ RivalsCardAttribute.GenericResource, 1 } } ),
            new RivalsResourceModel(new Dictionary<RivalsCardAttribute, int>(){{RivalsCardAttribute.Brick, -3},{ RivalsCardAttribute.GenericResource, 1 } } ),
            new RivalsResourceModel(new Dictionary<RivalsCardAttribute, int>(){{RivalsCardAttribute.Ore, -3},{ RivalsCardAttribute.GenericResource, 1 } } ),
            new RivalsResourceModel(new Dictionary<RivalsCardAttribute, int>(){{RivalsCardAttribute.Wool, -3},{ RivalsCardAttribute.GenericResource, 1 } } ),
            new RivalsResourceModel(new Dictionary<RivalsCardAttribute, int>(){{RivalsCardAttribute.Lumber, -3},{ RivalsCardAttribute.GenericResource, 1 } } )
        };

        /// <summary>
        /// Maps five resource types to card ids. Gold has no entry, so reading Gold through the
        /// indexer throws KeyNotFoundException.
        /// </summary>
        internal static Dictionary<RivalsCardAttribute, RivalsCardIds> resourceBoosterDict = new Dictionary<RivalsCardAttribute, RivalsCardIds>()
        {
            {RivalsCardAttribute.Brick, RivalsCardIds.BrickFactory },
            {RivalsCardAttribute.Grain, RivalsCardIds.GrainMill },
            {RivalsCardAttribute.Lumber, RivalsCardIds.LumberCamp },
            {RivalsCardAttribute.Wool, RivalsCardIds.WeaversShop },
            {RivalsCardAttribute.Ore, RivalsCardIds.IronFoundry }
        };

        /// <summary>
        /// Greedy planner that takes one unit per pass from whichever region of the type has the
        /// most left after the units already planned from it. Example: regions A holding 3 and B
        /// holding 1, with amount 2. Pass one picks A (3 against 1). Pass two picks A again (3
        /// minus 1 is 2, which beats 1). The result is {A:2}. The result can total less than
        /// amount, so callers must check the sum.
        /// </summary>
        public static Dictionary<RivalsCardData, int> GetRegionForPay(RivalsCardAttribute resourceType, RivalsGameState rivalsGameState, int amount, Dictionary<CardGridPosition, int> blockedFields = null)
        {
            Dictionary<RivalsCardData, int> regionsToPay = new Dictionary<RivalsCardData, int>();
            var pState = rivalsGameState.GetPrincipalityStateForAI();

            List<RivalsCardData> fields = RivalsPrincipalityManager.regions.GetRegionCardsOfType(pState, resourceType);
            RivalsCardData highestRegion = null;

            for (int i = 0; i < amount; i++)
            {
                highestRegion = null;
                foreach (RivalsCardData regionCard in fields)
                {
                    RivalsGameCardState regionCardState = regionCard.GetCardState(pState);

                    // A blocked region is skipped only while its rotation is below Third; from
                    // Third upward it may still pay.
                    if (blockedFields != null
                        && blockedFields.ContainsKey(regionCard.GridPosition) && regionCardState.RotationState < RotationStates.Third)
                    {
                        continue;
                    }
                    // Skips regions whose amount, after subtracting units already planned from
                    // them, is zero or less.
                    if (regionCardState.GetTotalAttributeAmountFromRotation() - (regionsToPay.ContainsKey(regionCard) ? regionsToPay[regionCard] : 0) <= 0)
                    {
                        continue;
                    }
                    if (highestRegion == null)
                    {
                        highestRegion = regionCard;
                        continue;
                    }
                    int usedAmount = 0;
                    if (regionsToPay.ContainsKey(regionCard))
                    {
                        usedAmount = regionsToPay[regionCard];
                    }
                    int gridUsedAmount = 0;
                    if (regionsToPay.ContainsKey(highestRegion))
                    {
                        gridUsedAmount = regionsToPay[highestRegion];
                    }
                    // The comparison is strict, so on equal remaining amounts the region earlier
                    // in the fields list stays chosen.
                    if (regionCardState.GetTotalAttributeAmountFromRotation() - usedAmount > highestRegion.GetCardState(pState).GetTotalAttributeAmountFromRotation() - gridUsedAmount)
                        highestRegion = regionCard;
                }
                // No region has anything left, so the loop stops early and the caller receives a
                // short plan.
                if (highestRegion == null)
                    break;
                if (regionsToPay.ContainsKey(highestRegion))
                {
                    regionsToPay[highestRegion]++;
                }
                else
                {
                    regionsToPay.Add(highestRegion, 1);
                }
            }
            return regionsToPay;
        }

        /// <summary>
        /// Sums the planned units over all regions in the map.
        /// </summary>
        private static int GetTotal(Dictionary<RivalsCardData, int> regionsToPay)
        {
            int res = 0;
            foreach (var item in regionsToPay)
            {
                res += item.Value;
            }
            return res;
        }

        /// <summary>
        /// Gathers the regions of every given type and skips any at rotation Fourth. Among the rest
        /// it keeps the one with the lowest amount, using GetRegionWithLowestResourceAmount.
        /// Returns null when no region qualifies.
        /// </summary>
        public static RivalsCardData GetRegionForGain(RivalsCardAttribute[] resourceTypes, CommonGameState gameState)
        {
            RivalsPrincipalityState pState = gameState.RivalsGameState.GetPrincipalityStateForAI();

            var fields = GetFields(gameState, resourceTypes);

            RivalsGameCardState zooperHighest = null;

            foreach (RivalsCardData field in fields)
            {
                RivalsGameCardState card = field.GetCardState(pState);
                if (card.RotationState == RotationStates.Fourth)
                {
                    continue;
                }

                zooperHighest = GetRegionWithLowestResourceAmount(zooperHighest, card);
            }
            if (zooperHighest == null) return null;
            return zooperHighest.CardData;
        }

        /// <summary>
        /// chosenFields maps grid positions to gains already planned. A region is excluded when its
        /// rotation state plus that planned count reaches Fourth. The ranking still uses the
        /// current amount, without the planned gains.
        /// </summary>
        public static RivalsCardData GetRegionForGain(RivalsCardAttribute resourceType, RivalsGameState rivalsGameState, Dictionary<CardGridPosition, int> chosenFields = null)
        {
            RivalsPrincipalityState pState = rivalsGameState.GetPrincipalityStateForAI();
            List<RivalsCardData> fields = RivalsPrincipalityManager.regions.GetRegionCardsOfType(pState, resourceType);
            RivalsGameCardState lowestRegion = null;
            foreach (RivalsCardData field in fields)
            {
                int regionChosenCounter = 0;
                RivalsGameCardState card = field.GetCardState(pState);
                if (chosenFields != null)
                    chosenFields.TryGetValue(field.GridPosition, out regionChosenCounter);                
                // The planned count is added directly to the enum value, so each planned gain
                // counts as one further rotation step.
                if(card.RotationState + regionChosenCounter >= RotationStates.Fourth)
                {
                    continue;
                }
                lowestRegion = GetRegionWithLowestResourceAmount(lowestRegion, card);
            }
            if (lowestRegion == null) return null;
            return lowestRegion.CardData;
        }

        /// <summary>
        /// Same selection as the overload above, except that planned gains are counted as how many
        /// times the region appears in chosenRegions, compared with Equals.
        /// </summary>
        public static RivalsCardData GetRegionForGain(RivalsCardAttribute resourceType, RivalsGameState rivalsGameState, List<RivalsCardData> chosenRegions)
        {
            RivalsPrincipalityState pState = rivalsGameState.GetPrincipalityStateForAI();
            List<RivalsCardData> fields = RivalsPrincipalityManager.regions.GetRegionCardsOfType(pState, resourceType);
            RivalsGameCardState zooperHighest = null;
            foreach (RivalsCardData field in fields)
            {
                int zooperChosenCounter = 0;
                RivalsGameCardState card = field.GetCardState(pState);
                foreach (RivalsCardData chosenField in chosenRegions)
                {
                    if (field.Equals(chosenField))
                        zooperChosenCounter++;
                }
                if (card.RotationState + zooperChosenCounter >= RotationStates.Fourth)
                {
                    continue;
                }
                zooperHighest = GetRegionWithLowestResourceAmount(zooperHighest, card);
            }
            if (zooperHighest == null) return null;
            return zooperHighest.CardData;
        }

        /// <summary>
        /// Keeps the card with the smaller amount. On a tie it switches to newCard only when
        /// newCard does not count towards the robber; otherwise it keeps oldCard. A null oldCard
        /// yields newCard, which seeds the running minimum.
        /// </summary>
        private static RivalsGameCardState GetRegionWithLowestResourceAmount(RivalsGameCardState oldCard, RivalsGameCardState newCard)
        {
            if (oldCard == null)
                return newCard;
            if (newCard.GetTotalAttributeAmountFromRotation() < oldCard.GetTotalAttributeAmountFromRotation())
                return newCard;
            else if(newCard.GetTotalAttributeAmountFromRotation() == oldCard.GetTotalAttributeAmountFromRotation() && !newCard.ShouldCountTowardsRobber())
                return newCard;
            else return oldCard;
        }
        

        /// <summary>
        /// Returns every candidate type that shares the lowest GetPreferenceForResource score,
        /// skipping types whose regions are maxed out. Despite its name, highestScore tracks the
        /// minimum. Starting it at int.MaxValue makes the first candidate that is not maxed out
        /// replace it. The result is empty when every candidate is maxed out.
        /// </summary>
        public static RivalsCardAttribute[] GetPreferredResourceType(CommonGameState gameState, RivalsCardAttribute[] resourcesDict = null)
        {
            if (resourcesDict == null)
                resourcesDict = ResourceTypes.ToArray();

            int highestScore = int.MaxValue;
            List<RivalsCardAttribute> preferredResources = new List<RivalsCardAttribute>();
            RivalsPrincipalityState principality = gameState.RivalsGameState.GetPrincipalityStateForAI();
            foreach (RivalsCardAttribute res in resourcesDict)
            {
                if (RivalsPrincipalityManager.regions.IsResourceTypeMaxedOut(principality, res))
                    continue;
                int resourceScore = GetPreferenceForResource(gameState, res);
                // A strictly lower score starts a new tie list; an equal score joins the current
                // one.
                if (highestScore > resourceScore)
                {
                    highestScore = resourceScore;
                    preferredResources = new List<RivalsCardAttribute>() { res };
                }
                else if (highestScore == resourceScore)
                {
                    preferredResources.Add(res);
                }
            }
            return preferredResources.ToArray();
        }

        /// <summary>
        /// Score is the sum of GetDiceResourceAmount over all regions of the type. Gold gains 1
        /// when an EOG_PirateShip card is present and 2 when a TollBridge is present. Example: two
        /// regions with dice amounts 1 and 2, plus a TollBridge, give Gold a score of 5. Because
        /// lower scores win in GetPreferredResourceType, types the player already produces well are
        /// preferred less.
        /// </summary>
        public static int GetPreferenceForResource(CommonGameState gameState, RivalsCardAttribute resourceType)
        {
            int score = 0;
            var fields = GetFields(gameState, new RivalsCardAttribute[]{ resourceType });
            RivalsPrincipalityState principality = gameState.RivalsGameState.GetPrincipalityStateForAI();
            foreach (RivalsCardData regionCard in fields)
            {
                RivalsGameCardState regionCardState = regionCard.GetCardState(principality);
                score += regionCardState.GetDiceResourceAmount();
            }
            if (resourceType == RivalsCardAttribute.Gold)
            {
                if (RivalsPrincipalityManager.cards.GetCardsOfType(principality, RivalsCardIds.EOG_PirateShip).Count > 0)
                    score += 1;
                if (RivalsPrincipalityManager.cards.GetCardsOfType(principality, RivalsCardIds.TollBridge).Count > 0)
                    score += 2;
            }
            return score;
        }

        /// <summary>
        /// Concatenates the region lists per type in the given order, so a repeated type adds its
        /// regions twice.
        /// </summary>
        private static List<RivalsCardData> GetFields(CommonGameState gameState, RivalsCardAttribute[] resourceTypes)
        {
            List<RivalsCardData> fields = new List<RivalsCardData>();
            RivalsPrincipalityState state = gameState.RivalsGameState.GetPrincipalityStateForAI();
            foreach (RivalsCardAttribute res in resourceTypes)
            {
                List<RivalsCardData> typeFields = RivalsPrincipalityManager.regions.GetRegionCardsOfType(state, (RivalsCardAttribute)res);
                fields.AddRange(typeFields);
            }
            return fields;
        }

        /// <summary>
        /// Allocates the model when it is null, which is why it is passed by ref. It then
        /// overwrites the six resource types with the AI player's current totals. That principality
        /// is found through GetAiPlayerIndex in the board state, not through
        /// GetPrincipalityStateForAI. Other keys in the model are left unchanged.
        /// </summary>
        internal static void UpdateAvailableResources(ref RivalsResourceModel availableResources, CommonGameState gameState)
        {

            if (availableResources == null)
            {
                availableResources = new RivalsResourceModel();
            }
            RivalsPrincipalityState cpuPrincipality = gameState.RivalsGameState.BoardState.Principalities[RivalsAiUtils.GetAiPlayerIndex()];

            foreach (RivalsCardAttribute res in ResourceTypes)
            {
                int resourceAmount = RivalsPrincipalityManager.regions.GetAttributeAmount(cpuPrincipality, res);
                availableResources.Set(res, resourceAmount);
            }
        }

        /// <summary>
        /// Builds a single ship trade: minus SHIP_TRADE_RATIO of resType and plus one generic
        /// resource.
        /// </summary>
        internal static List<RivalsResourceModel> GenerateTradeShipResourceModel(RivalsCardAttribute resType)
        {
            RivalsResourceModel resTradeModel = new RivalsResourceModel();
            resTradeModel.Set(resType, -RivalsAIResourceUtils.SHIP_TRADE_RATIO);
            resTradeModel.Set(RivalsCardAttribute.GenericResource, 1);
            return new List<RivalsResourceModel>() { resTradeModel };
        }

        /// <summary>
        /// Returns true as soon as the accumulated trades make HasPositiveBalance report true. If
        /// the balance already passes on entry, no trade is tried and false is returned. Side
        /// effects persist even when the result is false: tradeData and usedCardForProject on the
        /// project, and additions to the manager's blockedResources.
        /// </summary>
        public static bool CanGetResources(RivalsResourceModel resourcesAfterBuilding, RivalsBuildingProject buildingProject, CommonGameState gameState, List<CommonGameActionState> actionList)
        {

            if (!resourcesAfterBuilding.HasPositiveBalance())
            {
                List<RivalsAICardBase> priorityList = new List<RivalsAICardBase>();
                // Hand cards count only if they are action cards with a trade priority.
                // Principality cards count for any type that has a priority. The generic trade is
                // always added last, before sorting.
                priorityList.AddRange(MonoBehaviourSingleton<RivalsAIManager>.Instance.GetList(RivalsAICardLocation.HandcardsAI).FindAll(c => c.GetTradePriority() != RivalsTradePriority.NoPriority && c.GetCardType() == RivalsAICardType.ActionCard));
                priorityList.AddRange(MonoBehaviourSingleton<RivalsAIManager>.Instance.GetList(RivalsAICardLocation.PrincipalityAI).FindAll(c => c.GetTradePriority() != RivalsTradePriority.NoPriority));
                priorityList.Add(MonoBehaviourSingleton<RivalsAIManager>.Instance.GetGenericTrade());
                // The sort is ascending by trade priority, so lower priority values are tried
                // first.
                priorityList.Sort(new AiCardTradePriorityCompare());

                foreach (RivalsAICardBase cardBase in priorityList)
                {
                    // Cards that cannot be played now with the current action list are skipped
                    // entirely.
                    if (!cardBase.AbleToPlay(gameState, actionList))
                        continue;
                    List<RivalsResourceModel> availableTrades = cardBase.GetAvailableTrades(resourcesAfterBuilding, gameState);
                    if (availableTrades != null && availableTrades.Count > 0)
                    {
                        foreach (RivalsResourceModel trade in availableTrades)
                        {                            
                            // A trade is used only if the current resources can afford it and it
                            // supplies something still missing.
                            if (resourcesAfterBuilding.AbleToTrade(trade) && resourcesAfterBuilding.ProvidesMissingResources(trade))
                            {
                                RivalsAITradeData aiTradeData = cardBase.GetTradeData(gameState, resourcesAfterBuilding, trade);
                                // When no trade data can be built, the card's remaining trades are
                                // abandoned and the next card is tried.
                                if (aiTradeData == null)
                                    break;
                                // Only the first successful trade is recorded on the project;
                                // later trades still change the balance.
                                if (buildingProject.tradeData == null)
                                {
                                    buildingProject.tradeData = aiTradeData;
                                    buildingProject.usedCardForProject = cardBase;
                                }
                                if (aiTradeData.blockedResources != null)
                                {
                                    if (MonoBehaviourSingleton<RivalsAIManager>.Instance.blockedResources == null)
                                    {
                                        MonoBehaviourSingleton<RivalsAIManager>.Instance.blockedResources = aiTradeData.blockedResources;
                                    }
                                    else
                                    {
                                        foreach (var field in aiTradeData.blockedResources)
                                        {
                                            // Dictionary.Add throws ArgumentException if the
                                            // manager already holds one of these grid positions.
                                            MonoBehaviourSingleton<RivalsAIManager>.Instance.blockedResources.Add(field.Key, field.Value);
                                        }
                                    }
                                }
                                // The trade's deltas are added to the running balance before it is
                                // checked again.
                                resourcesAfterBuilding += trade;
                                if (resourcesAfterBuilding.HasPositiveBalance())
                                {
                                    return true;
                                }
                                // An action card contributes at most one trade per call, while
                                // other cards may apply several of their offered trades.
                                if(cardBase.GetCardType() == RivalsAICardType.ActionCard)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// ApplyPayAny first adjusts the ratio against the current resources. Each negative entry
        /// is then treated as a cost and planned on regions, honouring the manager's blocked
        /// fields. The gains are planned afterwards: deficits in currentResources are covered
        /// first, and remaining free gains go to preferred types. Returns null when a cost cannot
        /// be covered in full or no type can take a gain.
        /// </summary>
        internal static RivalsAITradeData CreateTradeData(CommonGameState gameState, RivalsResourceModel currentResources, RivalsResourceModel tradeRatio)
        {
            RivalsAITradeData aiTradeData = new RivalsAITradeData();
            tradeRatio.ApplyPayAny(currentResources);
            foreach (var res in tradeRatio.GetResources())
            {
                if (res.Value >= 0)
                    continue;
                int amount = 0;
                foreach (KeyValuePair<RivalsCardData, int> regionCollection in RivalsAIResourceUtils.GetRegionForPay(res.Key, gameState.RivalsGameState, Math.Abs(res.Value), MonoBehaviourSingleton<RivalsAIManager>.Instance.blockedResources))
                {
                    aiTradeData.payResources.Add(regionCollection.Key.GridPosition, regionCollection.Value);
                    amount += regionCollection.Value;
                }
                // A partial plan is rejected, for example 2 units found for a cost of 3.
                if (amount != Math.Abs(res.Value)) return null;
            }
            int gainAnyCounter = 0;
            foreach (var res in currentResources.GetResources())
            {
                if (res.Value >= 0)
                    continue;
                // Runs once per missing unit: a value of -2 iterates at i=-2 and i=-1, adding two
                // gains.
                for (int i = res.Value; i < 0; i++)
                {
                    // A failed placement is only logged, and the gain is still counted.
                    if (!RivalsAIResourceUtils.FindAndAddRegion(gameState, ref aiTradeData, res.Key))
                    {
                        Debug.LogError("Something went wrong. No region was found to add");
                    }
                    gainAnyCounter++;
                    // Returns as soon as the ratio's number of free gains has been placed.
                    if (gainAnyCounter >= tradeRatio.GetGainAny())
                    {
                        return aiTradeData;
                    }
                }
            }
            // Copies the list so that the removals below do not alter the shared ResourceTypes
            // list.
            List<RivalsCardAttribute> preferenceResList = new List<RivalsCardAttribute>(RivalsAIResourceUtils.ResourceTypes);
            while (gainAnyCounter < tradeRatio.GetGainAny())
            {
                // Only the first of the tied lowest-score types is tried on each pass.
                RivalsCardAttribute[] preferenceRes = RivalsAIResourceUtils.GetPreferredResourceType(gameState, preferenceResList.ToArray());
                // Every type is maxed out or has been removed, so no gain can be placed.
                if (preferenceRes.Length == 0)
                    return null;
                if (RivalsAIResourceUtils.FindAndAddRegion(gameState, ref aiTradeData, preferenceRes[0]))
                {
                    gainAnyCounter++;
                }
                else
                {
                    // Dropping a type with no region that can take the gain shrinks the candidate
                    // list, so the loop ends.
                    preferenceResList.Remove(preferenceRes[0]);
                }
            }
            return aiTradeData;
        }

        /// <summary>
        /// Passes the existing gainResources as planned gains, so regions already chosen in this
        /// trade fill up towards Fourth rotation. On success it increments that region's count or
        /// adds it with 1. Returns false when no region of the type can take another gain.
        /// </summary>
        public static bool FindAndAddRegion(CommonGameState gameState, ref RivalsAITradeData tradeData, RivalsCardAttribute resType)
        {
            RivalsCardData regionCard = RivalsAIResourceUtils.GetRegionForGain(resType, gameState.RivalsGameState, tradeData.gainResources);
            if (regionCard == null)
                return false;
            if (tradeData.gainResources.ContainsKey(regionCard.GridPosition))
            {
                tradeData.gainResources[regionCard.GridPosition]++;
            }
            else
            {
                tradeData.gainResources.Add(regionCard.GridPosition, 1);
            }
            return true;
        }




        /// <summary>
        /// Orders AI cards by GetTradePriority ascending, so smaller priority values sort first.
        /// </summary>
        public class AiCardTradePriorityCompare : IComparer<RivalsAICardBase>
        {

            public int Compare(RivalsAICardBase x, RivalsAICardBase y)
            {
                return x.GetTradePriority().CompareTo(y.GetTradePriority());
            }
        }
    }

    /// <summary>
    /// The plan for one trade: payResources and gainResources map region grid positions to unit
    /// counts.
    /// </summary>
    public class RivalsAITradeData
    {
        public Dictionary<CardGridPosition, int> payResources = new Dictionary<CardGridPosition, int>();
        public Dictionary<CardGridPosition, int> gainResources = new Dictionary<CardGridPosition, int>();

        public RivalsGameActionId startTradeActionId;
        public RivalsResourceModel tradeRatio;
        
        public RivalsResourceModel currentResources;
        public Dictionary<CardGridPosition, int> blockedResources;

        public int handCardIndex;

        /// <summary>
        /// Returns the first key in the dictionary's enumeration order. When the map is empty,
        /// MoveNext returns false and the default of CardGridPosition is returned.
        /// </summary>
        internal CardGridPosition GetFirstPayResource()
        {
            Dictionary<CardGridPosition, int>.KeyCollection.Enumerator keys = payResources.Keys.GetEnumerator();
            keys.MoveNext();
            return keys.Current;
        }

        /// <summary>
        /// Same as GetFirstPayResource, applied to the gain map.
        /// </summary>
        internal CardGridPosition GetFirstGainResource()
        {
            Dictionary<CardGridPosition, int>.KeyCollection.Enumerator keys = gainResources.Keys.GetEnumerator();
            keys.MoveNext();
            return keys.Current;
        }
    }
}
