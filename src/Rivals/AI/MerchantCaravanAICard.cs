/*
 * Drives the AI's use of the Merchant Caravan action card: it values the card, lists the trades it
 * can currently afford, and fills the matching game action. The constructor fills the shared trade
 * list once. AbleToPlay only returns true when GetFilledAction finds the caravan action.
 * GetFilledAction also writes the caravan's hand index into that action, so calling it changes the
 * action it returns.
 */
using Common.GameLogic.Model;
using Common.Unity.Utilities;
using Rivals.GameLogic.Model;
using Rivals.Unity.AI;
using System.Collections.Generic;
using Rivals.GameLogic;

namespace Rivals.AI
{
    public class MerchantCaravanAICard : RivalsAICardBase
    {
        public MerchantCaravanAICard(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc)
        {
            tradePriority = RivalsTradePriority.MerchantCaravan;

            tradeResources = new List<RivalsResourceModel>();

            // Builds one resource model per amount, for 2 and then 1, so the trade list holds two
            // entries in that order.
            for (int i = 2; i > 0; i--)
            {
                RivalsResourceModel resource = new RivalsResourceModel();
                resource.Set(RivalsCardAttribute.GenericResource, -i);
                resource.Set(RivalsCardAttribute.GenericResource, i);
                tradeResources.Add(resource);
            }
        }

        /// <summary>
        /// The value does not depend on board state; it always comes from the class configured for
        /// Merchant Caravan.
        /// </summary>
        protected override int GetSpecial(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
        {
            RivalsAIStrategyClass sc = MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyClass(RivalsCardIds.MerchantCaravan);
            return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(cardType, sc);
        }

        public override List<RivalsResourceModel> GetAvailableTrades(RivalsResourceModel availableResources, CommonGameState gameState)
        {
            // The constructor always sets the list, so null here only happens if it was cleared
            // afterwards; callers must handle both null and an empty list.
            if (tradeResources == null)
            {
                return null;
            }

            List<RivalsResourceModel> affordableTrades = new List<RivalsResourceModel>();

            foreach (RivalsResourceModel trade in tradeResources)
            {
                // Keeps the order of tradeResources. When nothing is affordable, the result is an
                // empty list, not null.
                if (availableResources.AbleToTrade(trade))
                {
                    affordableTrades.Add(trade);
                }
            }

            return affordableTrades;
        }

        public override RivalsAITradeData GetTradeData(CommonGameState gameState, RivalsResourceModel currentResource, RivalsResourceModel ratio)
        {
            return RivalsAIResourceUtils.CreateTradeData(gameState, currentResource, ratio);
        }

        public override bool AbleToPlay(CommonGameState gameState, List<CommonGameActionState> actionList)
        {
            CommonGameActionState filledAction = GetFilledAction(gameState, actionList);

            return filledAction != null;
        }

        public override CommonGameActionState GetFilledAction(CommonGameState gameState, List<CommonGameActionState> actionList)
        {
            // List.Find returns the first action with the caravan enter id, or null when there is
            // none.
            CommonGameActionState action = actionList.Find(delegate (CommonGameActionState a) { return a.CommonActionId.RivalsActionId.Equals(RivalsGameActionId.Base_ActionCardMerchantCaravanEnter); });

            if (action != null)
            {
                // Transfer hand card index here
                action.RivalsGameActionState.HandCardIndex =
                    gameState.RivalsGameState.PlayerState[RivalsAiUtils.GetAiPlayerIndex()].HandCards.FindIndex(c => c.CardData.GetCardDefinition().Id == RivalsCardIds.MerchantCaravan);
            }

            return action;
        }
    }
}
