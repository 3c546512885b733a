/*
 * Runs the trade-advance dice event in two steps that share the intermediate state. SetupGain
 * prepares the player with trade advantage: the regions that could take a resource the enemy also
 * holds, plus a target count. That player adds regions with AddChosenRegion until
 * IsActionCompleted, and ApplyGain rotates each chosen region up one step and stores a
 * per-resource tally. SetupPay then lets the player on the other side choose regions to give up
 * against that tally, and ApplyPay rotates them down and clears the tally.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Rivals.GameLogic.Model;
using System;
using Common.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
    public static class BaseDiceEventTradeAdvanceRule
    {
        private static HashSet<RivalsCardAttribute> tempAttributesSteal = new HashSet<RivalsCardAttribute>();
        private static HashSet<RivalsCardAttribute> tempAttributesGain = new HashSet<RivalsCardAttribute>();

        /// <summary>
        /// Completion needs exactly TargetAmount choices; fewer or more both fail.
        /// </summary>
        public static bool IsActionCompleted(RivalsGameActionState action)
        {
            if (action.TradeAdvanceData.ChosenRegions.Count != action.TradeAdvanceData.TargetAmount)
            {
                return false;
            }

            return true;
        }

        public static void AddChosenRegion(RivalsGameActionState action, RivalsCardData data)
        {
            // Only regions from PossibleRegions are accepted, with no duplicate check, so one
            // region can be chosen repeatedly and each choice counts once toward the target; in
            // the pay step PossibleRegions holds a region once per resource it can give.
            if (action.TradeAdvanceData.PossibleRegions.Contains(data))
            {
                action.TradeAdvanceData.ChosenRegions.Add(data);
            }
        }

        /// <summary>
        /// return positive number is okay or zero if not possible to steal
        /// </summary>
        /// <returns></returns>
        public static int GetStealableAmountForCard(RivalsCardData cardData, RivalsPrincipalityState principality, RivalsPrincipalityState enemyPrincipality)
        {
            // Non-resource cards yield zero.
            if (!cardData.IsResource()) { return 0; }

            RivalsGameCardState cardState = cardData.GetCardState(principality);

            //Choose min amount of own resource gain and enemy has resource of same type
            int possibleGain = cardState.GetAmountOfPossibleResourceGain();
            int enemyResourceAmount = RivalsPrincipalityManager.regions.GetAttributeAmount(enemyPrincipality, cardData.GetResourceType());

            // Bounded by both sides: a region able to gain 2 more while the enemy holds 1 of that
            // resource gives 1.
            int stealableAmount = Mathf.Min(possibleGain, enemyResourceAmount);
            return stealableAmount;
        }

        public static void SetupGain(RivalsGameState rivalsGameState, RivalsGameActionState action, int playerID)
        {
            RivalsPrincipalityState principality = rivalsGameState.GetPrincipalityStateForPlayer(playerID);
            // Without trade advantage nothing is set up and TradeAdvanceData keeps its earlier
            // value.
            if (!principality.HasTradeAdvantage) { return; }

            action.TradeAdvanceData = BaseTradeAdvanceData.CreateEmpty();
            action.TradeAdvanceData.PossibleRegions = new List<RivalsCardData>();
            action.TradeAdvanceData.ChosenRegions = new List<RivalsCardData>();
            RivalsPrincipalityState enemyPrincipality = rivalsGameState.GetPrincipalityStateForOtherPlayer(playerID);

            //how many resources are we able to gain?
            int enemyResourceAmount = 0;
            // The sum runs per region, so two regions of the same resource each count the enemy's
            // full amount of it: each able to gain 1 with the enemy holding 1 adds 2.
            var allRegions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
            foreach (var cardData in allRegions)
            {
                int stealableAmount = GetStealableAmountForCard(cardData, principality, enemyPrincipality);
                if (stealableAmount <= 0) { continue; }

                enemyResourceAmount += stealableAmount;

                action.TradeAdvanceData.PossibleRegions.Add(cardData);
            }

            //Choose min amount of own resource gain and enemy resource
            int chanceToSteal = RivalsPrincipalityManager.regions.GetResourceAmountStolenOnDiceEventTradeAdvance(principality);
            // Example: the manager allows 1 and the regions sum to 3, so the player must choose
            // exactly 1 region; with nothing stealable the target is 0.
            action.TradeAdvanceData.TargetAmount = Mathf.Min(chanceToSteal, enemyResourceAmount);
        }

        public static bool IsValidGain(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
        {
            var gameState = commonGameState.RivalsGameState;

            //if is TradeAdvanced Action allow no target dice event trade advanced
            if (action.RivalsGameActionState.TradeAdvanceData == null || action.RivalsGameActionState.TradeAdvanceData.TargetAmount <= 0)
            {
                // A missing setup or a zero target rejects the gain, so a trade-advantage player
                // with nothing to steal has no valid gain action.
                return false;
            }

            // Completion is checked only right before applying, so partial selections pass earlier
            // checks.
            if (validationBeforeApply && !IsActionCompleted(action.RivalsGameActionState))
            {
                return false;
            }

            return true;
        }

        public static void ApplyGain(RivalsGameState gameState, CommonGameActionState actionState, int playerID)
        {
            var principality = gameState.GetPrincipalityStateForPlayer(playerID);

            // The tally starts empty and replaces any earlier state, so SetupPay reads only this
            // gain.
            var intermediateState = BaseDiceEventTradeAdvanceState.CreateEmpty();
            intermediateState.ListGainResources = new Dictionary<RivalsCardAttribute, int>();

            var chosenRegions = actionState.RivalsGameActionState.TradeAdvanceData.ChosenRegions;

            //Generate list of won resources for pay phase of opponent
            foreach (var cardData in chosenRegions)
            {
                var regionCardState = cardData.GetCardState(principality);
                // Each chosen entry gives one resource: one rotation step up and one count in the
                // tally; a region chosen twice is rotated twice and counted twice.
                regionCardState.IncreaseRotation(1, principality);

                var resourceType = cardData.GetResourceType();
                if (intermediateState.ListGainResources.ContainsKey(resourceType))
                {
                    intermediateState.ListGainResources[resourceType]++;
                }
                else
                {
                    intermediateState.ListGainResources.Add(resourceType, 1);
                }
            }

            //set intermidate
            gameState.IntermediateState.BaseDiceEventTradeAdvanceState = intermediateState;
        }

        public static bool IsValidForPlayerGain(CommonGameState gameState, int playerID)
        {
            // Gain is offered to the player who holds trade advantage.
            bool hasTradeAdvancement = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID).HasTradeAdvantage;

            return hasTradeAdvancement;
        }

        //Opponent pays his losses with intermediate state of TradedAdvanced
        public static void SetupPay(RivalsGameState rivalsGameState, RivalsGameActionState action, int playerID)//start action with 0, gain = -resources
        {
            var payPlayerPrincipality = rivalsGameState.GetPrincipalityStateForOtherPlayer(playerID);
            if (!payPlayerPrincipality.HasTradeAdvantage) { return; }

            if(rivalsGameState.IntermediateState.BaseDiceEventTradeAdvanceState.ListGainResources == null) { return; }

            action.TradeAdvanceData = BaseTradeAdvanceData.CreateEmpty();
            action.TradeAdvanceData.PossibleRegions = new List<RivalsCardData>();
            action.TradeAdvanceData.ChosenRegions = new List<RivalsCardData>();

            var gainPlayerPrincipality = rivalsGameState.GetPrincipalityStateForPlayer(playerID);
            var payPlayerRegions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(gainPlayerPrincipality);
            var dictListGainResources = rivalsGameState.IntermediateState.BaseDiceEventTradeAdvanceState.ListGainResources;
            var availableResources = new Dictionary<RivalsCardAttribute, int>();

            ///Calculate the maximum resources needed to be paid.
            //every region with resource is a possible option
            foreach (var cardData in payPlayerRegions)
            {
                var resourceType = cardData.GetResourceType();

                if (!dictListGainResources.ContainsKey(resourceType)) { continue; }

                var cardState = cardData.GetCardState(gainPlayerPrincipality);

                // Each region offers at most its rotation total and never more than was gained of
                // that type, and is listed in PossibleRegions once per resource it can give.
                int amountToPut = Mathf.Min(cardState.GetTotalAttributeAmountFromRotation(), dictListGainResources[resourceType]);
                availableResources[resourceType] = (availableResources.TryGetValue(resourceType, out int alreadyAvailable) ? alreadyAvailable : 0) + amountToPut;
                for (int i = 0; i < amountToPut; i++)
                {
                    action.TradeAdvanceData.PossibleRegions.Add(cardData);
                }
            }

            // Target is the sum over gained types of min(gained, available). Example: two of one
            // type and one of another were gained; the payer has two regions of the first type
            // holding one each and none of the second, so available is 2 and 0 and the target is
            // 2.
            action.TradeAdvanceData.TargetAmount = dictListGainResources.Sum(pair => Mathf.Min(pair.Value, availableResources.TryGetValue(pair.Key, out int available) ? available : 0));
        }

        /// <summary>
        /// Unlike the gain check, a zero target is accepted, so a payer with nothing to give
        /// completes with no choice because 0 chosen equals a target of 0.
        /// </summary>
        public static bool IsValidPay(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
        {
            var gameState = commonGameState.RivalsGameState;

            //if is TradeAdvanced Action allow no target dice event trade advanced
            if (action.RivalsGameActionState.TradeAdvanceData == null)
            {
                return false;
            }

            if (validationBeforeApply && !IsActionCompleted(action.RivalsGameActionState))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clearing the tally at the end makes a later SetupPay return early until a new gain
        /// stores one.
        /// </summary>
        public static void ApplyPay(RivalsGameState gameState, RivalsGameActionState actionState, int playerId)
        {
            var principality = gameState.GetPrincipalityStateForPlayer(playerId);

            //decrease rotation for payer
            foreach (var cardData in actionState.TradeAdvanceData.ChosenRegions)
            {
                var regionCardState = cardData.GetCardState(principality);
                // One rotation step down per chosen entry, so a region listed twice loses two.
                regionCardState.DecreaseRotation(1, principality);
            }

            //reset intermediate state
            gameState.IntermediateState.BaseDiceEventTradeAdvanceState.ListGainResources = null;
        }

        public static bool IsValidForPlayerPay(CommonGameState gameState, int playerID)
        {
            // Pay applies to a player whose opponent holds trade advantage.
            var payPlayerPrincipalityState = gameState.RivalsGameState.GetPrincipalityStateForOtherPlayer(playerID);

            bool tradeAdvanced = payPlayerPrincipalityState.HasTradeAdvantage;

            return tradeAdvanced;
        }

    }

}
