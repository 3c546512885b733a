/*
 * Holds one AI build plan (a card, the grid position to place it and optional trade details) and
 * turns it into a single game action. ChooseAndFillAction picks the matching action from the list
 * it is given, writes the position, play flag, hand index or card definition into it, and returns
 * it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Rivals.GameLogic.Model;
using Rivals.Helper;
using Common.GameLogic.Model;

namespace Rivals.AI
{
	[Serializable]
	public class RivalsBuildingProject 
	{
		[SerializeField] private RivalsAICardBase card;
		public RivalsAICardBase Card
		{
			get { return card; }
			private set { card = value; }
		}
		[SerializeField] private CardGridPosition position;
		public CardGridPosition Position
		{
			get { return position; }
			set { position = value; }
		}
		/// <summary>
		/// When set, the plan counts as a trade, and ChooseAndFillAction hands off to
		/// usedCardForProject if that is also set.
		/// </summary>
		public RivalsAITradeData tradeData = null;
		public RivalsAICardBase usedCardForProject = null;

		public RivalsBuildingProject(RivalsAICardBase card) 
		{
			this.Card = card;
		}

		/// <summary>
		/// Returns an entry of actionList after filling it in place, so the caller gets the same
		/// object that stays in the list. Road, settlement and city map to their own build actions,
		/// relocation to its action-card action, and any other card id to the hand-card build
		/// action.
		/// </summary>
		internal CommonGameActionState ChooseAndFillAction (Common.GameLogic.Model.CommonGameState gameState, List<CommonGameActionState> actionList)
		{
			if (tradeData!=null)
			{
				Debug.Log("#### Woop woop ChooseAndFillAction Trade Action");
				// With trade data but no used card, control falls through to the card-id switch
				// below.
				if (usedCardForProject!=null)
				{
					CommonGameActionState ret = usedCardForProject.GetFilledAction(gameState,actionList);
					return ret;
				}
			}
			CommonGameActionState temp = null;
			switch (Card.GetCardId())
			{
			case RivalsCardIds.Road:
				temp = actionList.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_BuildRoad );
				// A fresh empty candidate set is created before Selected is written, so only this
				// plan's position is carried.
				temp.RivalsGameActionState.AsBuildCandidates = BaseBuildCandidates.CreateEmpty();
				temp.RivalsGameActionState.AsBuildCandidates.Selected = this.Position;
				temp.RivalsGameActionState.BuildCard.PlayCard = true;
				break;
			case RivalsCardIds.Settlement:
				temp = actionList.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_BuildSettlement );
				temp.RivalsGameActionState.AsBuildCandidates = BaseBuildCandidates.CreateEmpty();
				temp.RivalsGameActionState.AsBuildCandidates.Selected = this.Position;
				temp.RivalsGameActionState.BuildCard.PlayCard = true;
				break;
			case RivalsCardIds.City:
				temp = actionList.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_BuildCity );
				temp.RivalsGameActionState.AsBuildCandidates = BaseBuildCandidates.CreateEmpty();
				temp.RivalsGameActionState.AsBuildCandidates.Selected = this.Position;
				temp.RivalsGameActionState.BuildCard.PlayCard = true;
				break;
			case RivalsCardIds.Relocation:
				temp = actionList.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_ActionCardRelocationEnter );
				// Relocation gets only a hand card index, with no position or play flag.
				temp.RivalsGameActionState.HandCardIndex = RivalsAiUtils.GetHandCardIndex(gameState, RivalsCardIds.Relocation);
				break;
			default:
				temp = actionList.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_BuildHandCard );
				temp.RivalsGameActionState.AsBuildCandidates = BaseBuildCandidates.CreateEmpty();
				temp.RivalsGameActionState.AsBuildCandidates.Selected = this.Position;
				temp.RivalsGameActionState.BuildCard.PlayCard = true;
				temp.RivalsGameActionState.BuildCard.CardDefinition = Card.GetCardData().ThemeCardDefinition;
				temp.RivalsGameActionState.HandCardIndex = RivalsAiUtils.GetHandCardIndex(gameState, Card.GetCardId());
				break;
			}
			return temp;
		}
	}
}
