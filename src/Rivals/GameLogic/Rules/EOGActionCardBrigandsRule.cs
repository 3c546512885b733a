/*
 * Runs the Brigands action card in two phases. In the gain phase the active player picks one of
 * their own regions that holds fewer than three resources, of a type the opponent also holds. That
 * region is filled toward three, but by no more than the opponent's total of that type, and
 * ApplyBrigandsGain stores the region and the amount in IntermediateState. In the pay phase the
 * other player chooses that many regions of the same resource type, each entry losing one
 * resource, and ApplyBrigandsPay clears the stored values. SetupBrigandsPayAction therefore needs
 * ApplyBrigandsGain to have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Common.GameLogic.Controllers;

namespace Rivals.GameLogic.Rules
{
	public static class EOGActionCardBrigandsRule
	{
		/* Enter Action
		*/
		public static bool IsValidBrigandsEnter(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
		{
			RivalsGameState gameState = commonGameState.RivalsGameState;
			if (action.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
			{
				return false;
			}
			if (!BrigandsPlayable(commonGameState, action.PlayerId.Value))
			{
				return false;
					}

			if (validationBeforeApply && !BaseBuildHandCardRule.IsActionHandCardIndexMatching(gameState, action.RivalsGameActionState, action.PlayerId.Value, RivalsCardIds.EOG_Brigands))
			{
				return false;
			}
			return true;
		}

		public static bool BrigandsPlayable(CommonGameState commonGameState, int playerID)
		{
			if(commonGameState.ContextState.CurrentContextId.RivalsContextId.Value != RivalsGameActionContextId.Base_ActionPhase)
			{
				return false;
			}

			if(!BaseBuildHandCardRule.HasPlayerCardOfID(commonGameState.RivalsGameState, playerID, RivalsCardIds.EOG_Brigands))
			{
				return false;
			}
			// The card is playable only when GetPossibleRegionsToGain finds at least one region
			// that can receive resources.
			if(GetPossibleRegionsToGain(commonGameState, playerID).Count == 0)
			{
				return false;
			}

			return true;
		}

		/* Gain Action
		*/
		public static bool IsValidBrigandsGain(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
		{
			RivalsGameState gameState = commonGameState.RivalsGameState;
			if (action.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
			{
				return false;
			}

			if (validationBeforeApply)
				{
				// Both checks run only before apply: the chosen region must be set and must be one
				// of the PossibleRegions built during setup.
				if (action.RivalsGameActionState.ThemeBrigandsGainRegions.ChosenRegion == null)
				{
					return false;
				}
				if (!action.RivalsGameActionState.ThemeBrigandsGainRegions.PossibleRegions.Contains(action.RivalsGameActionState.ThemeBrigandsGainRegions.ChosenRegion))
				{
					return false;
			}
			}
			return true;
		}


		/* Pay Action
		*/
		public static bool IsValidBrigandsPay(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
		{
			RivalsGameState gameState = commonGameState.RivalsGameState;
			// The pay action comes from the non-active player, so the sender's opponent must be
			// the active player (player 0 maps to 1, and any other id maps to 0).
			int playerToIndex = (action.PlayerId.Value == 0 ? 1 : 0);
			if (playerToIndex != gameState.MatchState.GetActivePlayerId(gameState))
			{
				return false;
	}

			if (validationBeforeApply)
			{
				// Exactly TargetAmount regions must be chosen, and each must appear in
				// PossibleRegions.
				if(action.RivalsGameActionState.ThemeBrigandsPayRegions.TargetAmount != action.RivalsGameActionState.ThemeBrigandsPayRegions.ChosenRegions.Count)
				{
					return false;
				}
				foreach (var chosen in action.RivalsGameActionState.ThemeBrigandsPayRegions.ChosenRegions)
				{
					if(!action.RivalsGameActionState.ThemeBrigandsPayRegions.PossibleRegions.Contains(chosen))
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Extension method that removes one matching occurrence for each element of arg found in
		/// list, since List.Remove deletes only the first match.
		/// </summary>
		public static void RemoveFromList<T>(this List<T> list, List<T> arg)
		{
			foreach (T removable in arg)
			{
				if(list.Contains(removable))
				{
					list.Remove(removable);
				}
			}
		}



		public static void SetupBrigandsGainAction(CommonGameState gameState, CommonGameActionState action, int playerId)
		{
			// The hand-card index is copied from IntermediateState.BuildCardHandIndex, and the
			// discard in ApplyBrigandsGain later uses it.
			action.RivalsGameActionState.HandCardIndex = gameState.RivalsGameState.IntermediateState.BuildCardHandIndex;
			action.RivalsGameActionState.ThemeBrigandsGainRegions = ThemeBrigandsGainRegions.CreateEmpty();
			action.RivalsGameActionState.ThemeBrigandsGainRegions.PossibleRegions = GetPossibleRegionsToGain(gameState, playerId);
			action.RivalsGameActionState.ThemeBrigandsGainRegions.ChosenRegion = RivalsCardData.CreateEmpty();
		}

		public static List<RivalsCardData> GetPossibleRegionsToGain(CommonGameState gameState, int playerID)
		{
			RivalsPrincipalityState principality = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);

			List<RivalsCardData> currentPlayerRegions = new List<RivalsCardData>();
			List<RivalsCardData> filteredPlayerRegions = new List<RivalsCardData>();
			List<RivalsCardAttribute> playerResourceTypes = new List<RivalsCardAttribute>();
			List<RivalsCardData> allPlayerRegions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
			foreach (RivalsCardData region in allPlayerRegions)
			{				
				// Regions already holding three or more resources cannot take any more and are
				// skipped. Resource types are collected in the order they first appear.
				if(region.GetCardState(principality).GetTotalAttributeAmountFromRotation() >= 3)
				{
					continue;
				}
				filteredPlayerRegions.Add(region);
				if(!playerResourceTypes.Contains(region.GetResourceType()))
				{
					playerResourceTypes.Add(region.GetResourceType());
				}
			}

			var removableResourceTypes = new List<RivalsCardAttribute>();
			var opponentID = playerID == 0 ? 1 : 0;
			var opponentPrincipality = gameState.RivalsGameState.GetPrincipalityStateForPlayer(opponentID);
			foreach( var resource in playerResourceTypes)
			{
				int amount = RivalsPrincipalityManager.regions.GetAttributeAmount(opponentPrincipality, resource);
				// A type the opponent holds none of is dropped, because the gain amount is capped
				// by the opponent's total.
				if(amount == 0)
				{
					removableResourceTypes.Add(resource);
				}
			}
			playerResourceTypes.RemoveFromList(removableResourceTypes);

			// The result is grouped by resource type in first-appearance order, not in region
			// order. For regions Wool(1), Ore(0), Wool(2), with the opponent holding only Wool,
			// the result is Wool(1), Wool(2).
			foreach( var resource in playerResourceTypes)
			{
				foreach(var rivalsRegion in filteredPlayerRegions)
				{
					if(rivalsRegion.GetResourceType() == resource)
					{
						currentPlayerRegions.Add(rivalsRegion);
					}
				}
			}
			return currentPlayerRegions;
		}

		public static void SetupBrigandsPayAction(CommonGameState gameState, CommonGameActionState action, int playerID)
		{
			RivalsCardData selectedCard = gameState.RivalsGameState.IntermediateState.BrigandsSelectedRegion;
			action.RivalsGameActionState.ThemeBrigandsPayRegions = ThemeBrigandsPayRegions.CreateEmpty();
			action.RivalsGameActionState.ThemeBrigandsPayRegions.PossibleRegions = new List<RivalsCardData>();
			action.RivalsGameActionState.ThemeBrigandsPayRegions.ChosenRegions = new List<RivalsCardData>();
			// TargetAmount is the amount stored by ApplyBrigandsGain, and reading .Value requires
			// that amount to be set.
			action.RivalsGameActionState.ThemeBrigandsPayRegions.TargetAmount = gameState.RivalsGameState.IntermediateState.RivalsBrigandsAmountToGain.Value;

			RivalsPrincipalityState principality = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);

			List<RivalsCardData> playerRegions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
			foreach (RivalsCardData region in playerRegions)
			{
				// Offers only the paying player's regions that hold at least one resource and
				// match the resource type of the region the gainer filled.
				if(region.GetCardState(principality).GetTotalAttributeAmountFromRotation() == 0)
				{
					continue;
				}
				if(region.GetResourceType() != selectedCard.GetResourceType())
				{
					continue;
				}
				action.RivalsGameActionState.ThemeBrigandsPayRegions.PossibleRegions.Add(region);
			}
		}

		public static int GetObtainableAmountOfResources(int playerID, RivalsCardAttribute resourceType, RivalsGameActionState action, CommonGameState commonGameState)
		{
			RivalsPrincipalityState principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
			RivalsGameCardState gameStateOfChosenCard = action.ThemeBrigandsGainRegions.ChosenRegion.GetCardState(principality);
			// The space left on the chosen region is three minus its current amount, capped by
			// everything the opponent holds of that type. A region at 1 with the opponent holding
			// 5 gives min(2, 5) = 2; if the opponent holds 1, it gives 1.
			int backIsUp = 3 - gameStateOfChosenCard.GetTotalAttributeAmountFromRotation();
			RivalsPrincipalityState opponentsPrincipality = commonGameState.RivalsGameState.GetPrincipalityStateForOtherPlayer(playerID);
			int opponentsAmount = RivalsPrincipalityManager.regions.GetAttributeAmount(opponentsPrincipality, resourceType);
			int target = Mathf.Min(backIsUp, opponentsAmount);
			return target;
		}
		public static void ApplyBrigandsGain(CommonGameState commonGameState, RivalsGameActionState action, int playerID)
		{
			RivalsCardAttribute resourceType = action.ThemeBrigandsGainRegions.ChosenRegion.GetResourceType();
			RivalsPrincipalityState principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
			int target = GetObtainableAmountOfResources(playerID, resourceType, action, commonGameState);

			RivalsGameCardState gameStateOfChosenCard = action.ThemeBrigandsGainRegions.ChosenRegion.GetCardState(principality);
			// The stored amount set just below becomes TargetAmount in the pay phase, so it
			// matches exactly what this region received.
			gameStateOfChosenCard.IncreaseRotation(target, principality);
			commonGameState.RivalsGameState.IntermediateState.BrigandsSelectedRegion = action.ThemeBrigandsGainRegions.ChosenRegion;
			commonGameState.RivalsGameState.IntermediateState.RivalsBrigandsAmountToGain = target;
			BaseSharedRules.MarkPlayActionCard(commonGameState.RivalsGameState, action, playerID);
			BaseBuildHandCardRule.ApplyDiscardHandCardAtIndex(commonGameState.RivalsGameState, action, playerID);
		}

		public static void ApplyBrigandsPay(CommonGameState commonGameState, RivalsGameActionState action, int playerID)
		{
			RivalsPrincipalityState principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
			foreach (RivalsCardData chosenRegion in action.ThemeBrigandsPayRegions.ChosenRegions)
			{
				RivalsGameCardState gameStateOfChosenCard = chosenRegion.GetCardState(principality);
				// Each entry in ChosenRegions lowers its region by one, so TargetAmount entries
				// remove TargetAmount resources in total.
				gameStateOfChosenCard.DecreaseRotation(value: 1, principality: principality);
			}
				commonGameState.RivalsGameState.IntermediateState.RivalsBrigandsAmountToGain = null;
				commonGameState.RivalsGameState.IntermediateState.BrigandsSelectedRegion = null;
		}

		/// <summary>
		/// Applies only the count rule of IsValidBrigandsPay: the number of chosen regions must
		/// equal TargetAmount.
		/// </summary>
		public static bool CheckAmountOfPaidResources(CommonGameActionState action, DelayedControllerEvent brigandsEvent)
		{
			int amount = action.RivalsGameActionState.ThemeBrigandsPayRegions.TargetAmount;
			if(amount != action.RivalsGameActionState.ThemeBrigandsPayRegions.ChosenRegions.Count)
			{
				return false;
			}
			return true;
		}
	}
}
