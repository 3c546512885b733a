/*
 * Represents the AI's generic trade option. It carries the generic trade priority and resource
 * list, builds trade data from the given resources and ratio, and is playable whenever a
 * start-trade action is offered.
 */
namespace Rivals.AI
{
    using System.Collections.Generic;
    using Common.GameLogic.Model;
    using Rivals.GameLogic;
    using Rivals.GameLogic.Model;

    public class GenericTrade : RivalsAICardBase
    {
        public GenericTrade(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc)
        {
            this.tradePriority = RivalsTradePriority.GenericTrade;
            this.tradeResources = RivalsAIResourceUtils.GenericTradeList;
        }
        
        public override RivalsAITradeData GetTradeData(CommonGameState gameState, RivalsResourceModel currentResource, RivalsResourceModel ratio)
        {
            return RivalsAIResourceUtils.CreateTradeData(gameState, currentResource, ratio);
        }

        public override bool AbleToPlay(CommonGameState gameState, List<CommonGameActionState> actionList)
        {
            // Playable exactly when some action in the list has the Base_StartTradeResource id;
            // Find returns null when none does.
            CommonGameActionState action = actionList.Find((CommonGameActionState a) => { return a.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_StartTradeResource; });
            return action != null;
        }
    }
}
