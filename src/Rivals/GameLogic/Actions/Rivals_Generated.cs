/*
 * Each class describes one Rivals game action through the same set of static members.
 * ValidContexts names the single context in which the action is offered, and GenerateAll builds
 * one CommonGameActionState for a player, fills its PlayerId and its rule-specific payload, and
 * appends it to the caller's list. IsValid and Apply mostly forward that action to a rule class,
 * while PlayType and ContextCommandOnExit report how the action is played and whether its context
 * is left afterwards. Most IsValid and Apply methods read actionState.PlayerId.Value, so they rely
 * on the player id that GenerateAll stored. The three action-phase build actions all apply through
 * BaseBuildRule.ApplyBuildStarted.
 */
using System.Collections.Generic;
using System.Linq;
using Common.GameLogic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
	/// <summary>
	/// Year of Plenty event action: it targets fields that sit horizontally next to the player's
	/// Abbey and Storehouse cards and can still take more attributes.
	/// </summary>
	public static class RivalsBase_EventCardYearOfPlentyGainResource_GameAction
	{
		/// <summary>
		/// Returns a one-element array, so the action is offered only while the Year of Plenty
		/// event context is active.
		/// </summary>
		public static CommonContextId[] ValidContexts()
		{
			return new[]
			{
				CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_EventCardYearOfPlenty),
			};
		}

		/// <summary>
		/// Always appends exactly one action, even when no field qualifies. In that case
		/// SelectedFields stays empty and the rule's IsValid decides what happens. The list is
		/// passed by ref but is only added to, never replaced.
		/// </summary>
		public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
		{
			var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_EventCardYearOfPlentyGainResource);
			action.PlayerId = playerID;
			// SelectedFields must exist before the loops below call Add on it; CreateEmpty
			// supplies the empty container.
			action.RivalsGameActionState.AsYearOfPlentyFields = BaseYearOfPlentyFields.CreateEmpty();

			RivalsPrincipalityState principality = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);

			// Get all Abbey and Storehouse cards
			var cards = Rivals.GameLogic.Model.RivalsPrincipalityManager.cards.GetCardsOfTypes(principality, new HashSet<RivalsCardIds>() { RivalsCardIds.Abbey, RivalsCardIds.Storehouse });

			// Find the Fields neighboring these cards with fewer than 3 attributes
			foreach (var card in cards)
			{
				// Neighbours are visited separately for each card. A field lying between an Abbey
				// and a Storehouse therefore reaches the Add call once for each of them.
				foreach (var neighborCard in Rivals.GameLogic.Model.RivalsPrincipalityManager.cards.GetHorizontalNeighborFieldData(principality, card.GridPosition))
				{
					// The total is taken from the card state's current rotation, so it reflects
					// the field as it lies now, not a fixed card value.
					int totalAttributes = neighborCard.GetCardState(principality).GetTotalAttributeAmountFromRotation();

					// Fields with 0, 1 or 2 attributes are selected. A field at 3 or more is
					// skipped; for example, a total of 2 is added and a total of 3 is not.
					if (totalAttributes >= 3)
					{
						// This field has too many attributes and cannot receive more from year of plenty
						continue;
					}

					// Only grid positions are stored, not card states, so the rule looks the
					// fields up again when it validates and applies.
					action.RivalsGameActionState.AsYearOfPlentyFields.SelectedFields.Add(neighborCard.GridPosition);
				}
			}

			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			// The rule takes the action first and the game state second, the reverse of this
			// method's own parameter order.
			return BaseEventCardYearOfPlentyRule.IsValid(actionState, gameState, validationBeforeApply);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			// Uses the player id set in GenerateAll; the rule receives the whole action plus that
			// id.
			BaseEventCardYearOfPlentyRule.Apply(gameState, actionState, actionState.PlayerId.Value);
		}

		public static ActionClassDelegate.ActionPlayType PlayType()
		{
			// Reported as Automatically, unlike the Player actions further down. With
			// ContextExitCommands.None the current context is not left after this action.
			return ActionClassDelegate.ActionPlayType.Automatically;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
		{
			return ActionClassDelegate.ContextExitCommands.None;
		}
	}

	/// <summary>
	/// Yule event action: it shuffles the event stack as a System action and then leaves the Yule
	/// context.
	/// </summary>
	public static class RivalsBase_EventCardYuleShuffleStack_GameAction
	{
		public static CommonContextId[] ValidContexts()
		{
			return new[]
			{
				CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_EventCardYule),
			};
		}

		public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
		{
			var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_EventCardYuleShuffleStack);
			action.PlayerId = playerID;

			// The shuffle is prepared at generation time with null as the third argument. Apply
			// later passes the same action state to ApplyShuffleEventStack, so whatever
			// preparation stores on the action is what the shuffle applies.
			BaseShuffleDeckRule.PrepareShuffleEventStack(gameState, action, null);
			
			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			// No rule check is made: any Yule action reaching validation is accepted, so its only
			// gate is being offered in the Yule context.
			return true;
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			BaseShuffleDeckRule.ApplyShuffleEventStack(gameState, actionState);
		}

		public static ActionClassDelegate.ActionPlayType PlayType()
		{
			// This is the only action in this group that reports the System play type.
			return ActionClassDelegate.ActionPlayType.System;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
		{
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}

	/// <summary>
	/// Declared as a non-static class with an empty public constructor. All its members are static,
	/// so an instance holds no state.
	/// </summary>
	public class RivalsEOG_EventCardGiftForThePrinceGain_GameAction
	{
		public RivalsEOG_EventCardGiftForThePrinceGain_GameAction()
		{
		}

		public static CommonContextId[] ValidContexts()
		{
			return new[]
			{
				CommonContextId.AsRivalsId(RivalsGameActionContextId.EOG_EventCardGiftForThePrince),
			};
		}

		public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
		{
			var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOG_EventCardGiftForThePrinceGain);
			action.PlayerId = playerID;

			// SetupGift fills the gift payload from the current state for this player, before the
			// action is offered.
			EOGEventCardGiftForThePrinceRule.SetupGift(gameState, action, playerID);

			actions.Add(action);
		}

		/// <summary>
		/// Same signature as the other IsValid methods, with the action parameter named action
		/// instead of actionState.
		/// </summary>
		public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return EOGEventCardGiftForThePrinceRule.IsValid(action, gameState, validationBeforeApply);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState action)
		{
			EOGEventCardGiftForThePrinceRule.Apply(gameState, action, action.PlayerId.Value);
		}

		public static ActionClassDelegate.ActionPlayType PlayType()
		{
			// The Gift for the Prince action is chosen by the player, and the context is kept
			// afterwards (ContextExitCommands.None).
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
		{
			return ActionClassDelegate.ContextExitCommands.None;
		}
	}

	/// <summary>
	/// Plague event action: its payload is prepared by EOPEventCardPlagueRule.SetupPlague, and it
	/// is played automatically without leaving the context.
	/// </summary>
	public class RivalsEOP_EventCardPlague_GameAction
	{
		public RivalsEOP_EventCardPlague_GameAction()
		{
		}

		public static CommonContextId[] ValidContexts()
		{
			return new[]
			{
				CommonContextId.AsRivalsId(RivalsGameActionContextId.EOP_EventCardPlague),
			};
		}

		public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
		{
			var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOP_EventCardPlague);
			action.PlayerId = playerID;

			// Setup runs during generation, so the payload reflects the state at the moment the
			// action list is built.
			EOPEventCardPlagueRule.SetupPlague(gameState, action, playerID);

			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return EOPEventCardPlagueRule.IsValid(action, gameState, validationBeforeApply);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState action)
		{
			EOPEventCardPlagueRule.Apply(gameState, action, action.PlayerId.Value);
		}

		public static ActionClassDelegate.ActionPlayType PlayType()
		{
			// Plague is played Automatically, like Year of Plenty, whereas the Riots and Gift for
			// the Prince events are Player actions.
			return ActionClassDelegate.ActionPlayType.Automatically;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
		{
			return ActionClassDelegate.ContextExitCommands.None;
		}
	}

	/// <summary>
	/// Riots event action, wired the same way as Gift for the Prince: setup during generation,
	/// validation and apply through EOTEventCardRiotsRule, player-played, context kept.
	/// </summary>
	public class RivalsEOT_EventCardRiots_GameAction
	{
		public RivalsEOT_EventCardRiots_GameAction()
		{
		}

		public static CommonContextId[] ValidContexts()
		{
			return new[]
			{
				CommonContextId.AsRivalsId(RivalsGameActionContextId.EOT_EventCardRiots),
			};
		}

		public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
		{
			var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOT_EventCardRiots);
			action.PlayerId = playerID;

			// SetupRiots writes the riots payload for this player into the action before it joins
			// the list.
			EOTEventCardRiotsRule.SetupRiots(gameState, action, playerID);

			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return EOTEventCardRiotsRule.IsValid(action, gameState, validationBeforeApply);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState action)
		{
			EOTEventCardRiotsRule.Apply(gameState, action, action.PlayerId.Value);
		}

		public static ActionClassDelegate.ActionPlayType PlayType()
		{
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
		{
			return ActionClassDelegate.ContextExitCommands.None;
		}
	}

	/// <summary>
	/// Build-triggered action that destroys a ship. Its payload comes from OnBuildDestroyShipRule,
	/// and the context is left once the action has been applied.
	/// </summary>
	public static class RivalsTheme_OnBuild_DestroyShip_GameAction
	{
		public static CommonContextId[] ValidContexts()
		{
			return new[]
			{
				CommonContextId.AsRivalsId(RivalsGameActionContextId.Theme_OnBuild_DestroyShip),
			};
		}

		public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
		{
			var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Theme_OnBuild_DestroyShip);
			action.PlayerId = playerID;

			OnBuildDestroyShipRule.SetupDestroyShip(gameState, action, playerID);

			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			// Unlike the event rules, this rule receives only the Rivals part of the action, with
			// the player id passed separately.
			return OnBuildDestroyShipRule.IsValid(actionState.RivalsGameActionState, validationBeforeApply, gameState, actionState.PlayerId.Value);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			// Apply also passes only RivalsGameActionState, so the rule sees no other field of the
			// common action.
			OnBuildDestroyShipRule.Apply(gameState, actionState.RivalsGameActionState, actionState.PlayerId.Value);
		}

		public static ActionClassDelegate.ActionPlayType PlayType()
		{
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
		{
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}

	/// <summary>
	/// Second step of the build-triggered draw stack search, in which the player picks a card. It
	/// pairs with the entry action declared after it, and both use OnBuildDrawStackSearchRule.
	/// </summary>
	public static class RivalsTheme_OnBuild_DrawStackSearchSelectCard_GameAction
	{
		public static CommonContextId[] ValidContexts()
		{
			return new[]
			{
				CommonContextId.AsRivalsId(RivalsGameActionContextId.Theme_OnBuild_DrawStackSearchSelectCard),
			};
		}

		public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
		{
			var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Theme_OnBuild_DrawStackSearchSelectCard);
			action.PlayerId = playerID;

			// SetupSelectCard prepares the selectable cards for this player when the action is
			// generated.
			OnBuildDrawStackSearchRule.SetupSelectCard(gameState, action, playerID);

			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return OnBuildDrawStackSearchRule.IsValidSelectCard(actionState.RivalsGameActionState, validationBeforeApply, gameState, actionState.PlayerId.Value);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			// Apply passes the Rivals game state rather than the full common state, so the rule
			// works only on Rivals data here.
			OnBuildDrawStackSearchRule.ApplySelectCard(gameState.RivalsGameState, actionState.RivalsGameActionState, actionState.PlayerId.Value);
		}

		public static ActionClassDelegate.ActionPlayType PlayType()
		{
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
		{
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}

	/// <summary>
	/// Entry step of the build-triggered draw stack search. It is validated by IsValidEnter and
	/// applied by ApplyEnter, the counterparts of the select-card step above.
	/// </summary>
	public static class RivalsTheme_OnBuild_DrawStackSearch_GameAction
	{
		public static CommonContextId[] ValidContexts()
		{
			return new[]
			{
				CommonContextId.AsRivalsId(RivalsGameActionContextId.Theme_OnBuild_DrawStackSearch),
			};
		}

		public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
		{
			// No Setup call is made here; the payload is only a fresh draw stack interaction.
			var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Theme_OnBuild_DrawStackSearch);
			action.PlayerId = playerID;
			action.RivalsGameActionState.DrawStackInteraction = BaseDrawStackInteractionActionState.CreateEmpty();
			// StackIndex is set to -1 explicitly rather than left at whatever CreateEmpty
			// produces, so the action starts without a chosen stack index.
			action.RivalsGameActionState.DrawStackInteraction.StackIndex = -1;
			
			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return OnBuildDrawStackSearchRule.IsValidEnter(actionState.RivalsGameActionState, validationBeforeApply, gameState, actionState.PlayerId.Value);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			OnBuildDrawStackSearchRule.ApplyEnter(gameState.RivalsGameState, actionState.RivalsGameActionState, actionState.PlayerId.Value);
		}

		public static ActionClassDelegate.ActionPlayType PlayType()
		{
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
		{
			// Leaving the context after entering mirrors the select-card step, which also leaves
			// its context after being applied.
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}

	/// <summary>
	/// Build-triggered resource gain: its payload comes from
	/// OnBuildGainResourcesRule.SetupGainResources, and the context is left after the action is
	/// applied.
	/// </summary>
	public static class RivalsTheme_OnBuild_GainResources_GameAction
	{
		public static CommonContextId[] ValidContexts()
		{
			return new[]
			{
				CommonContextId.AsRivalsId(RivalsGameActionContextId.Theme_OnBuild_GainResources),
			};
		}

		public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
		{
			var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Theme_OnBuild_GainResources);
			action.PlayerId = playerID;

			OnBuildGainResourcesRule.SetupGainResources(gameState, action, playerID);

			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			// Validation receives the whole action, but Apply below receives only
			// RivalsGameActionState and the player id.
			return OnBuildGainResourcesRule.IsValid(actionState, gameState, validationBeforeApply);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			OnBuildGainResourcesRule.Apply(gameState, actionState.RivalsGameActionState, actionState.PlayerId.Value);
		}

		public static ActionClassDelegate.ActionPlayType PlayType()
		{
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
		{
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}

	/// <summary>
	/// Build-a-city action offered in the action phase. It carries a prepared city card and the
	/// positions where that card may be placed.
	/// </summary>
	public static class RivalsBase_BuildCity_GameAction
	{
		public static CommonContextId[] ValidContexts()
		{
			return new[]
			{
				CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActionPhase),
			};
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_BuildCity);
			action.PlayerId = playerId;

			// BuildCard comes from the city rule's CreateCardState, not from the player's hand.
			action.RivalsGameActionState.BuildCard = BaseBuildCityRule.CreateCardState();

			action.RivalsGameActionState.AsBuildCandidates = BaseBuildCandidates.CreateEmpty();
			// Candidates are computed from the state at generation time and stored on the action.
			// IsValid and Apply see this stored list, not one rebuilt later.
			action.RivalsGameActionState.AsBuildCandidates.CityCandidates = RivalsCandidateRule.CreateCityCandidates(gameState.RivalsGameState, playerId);

			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return BaseBuildCityRule.IsValid(gameState, actionState.RivalsGameActionState, actionState.PlayerId.Value, validationBeforeApply);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			// Apply only hands the whole action to ApplyBuildStarted, the same entry point used by
			// the hand-card and road build actions.
			BaseBuildRule.ApplyBuildStarted(gameState.RivalsGameState, actionState);
		}

		public static ActionClassDelegate.ActionPlayType PlayType()
		{
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
		{
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}

	/// <summary>
	/// Action-phase action that builds a card from the player's hand. It precomputes the placement
	/// candidates for every distinct card in the hand.
	/// </summary>
	public static class RivalsBase_BuildHandCard_GameAction
	{
		public static CommonContextId[] ValidContexts()
		{
			return new[]
			{
				CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActionPhase),
			};
		}

		public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
		{
			var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_BuildHandCard);
			action.PlayerId = playerID;

			// BuildCard starts empty, because the card to build is not known until the player
			// chooses one.
			action.RivalsGameActionState.BuildCard = BaseBuildCard.CreateEmpty();
			action.RivalsGameActionState.AsBuildCandidates = BaseBuildCandidates.CreateEmpty();
			
			// One map entry per CardData key. The dictionary uses the key type's equality, so two
			// hand cards with equal CardData share one entry.
			Dictionary<RivalsCardData, List<CardGridPosition>> cardCandidatesMap = new Dictionary<RivalsCardData, List<CardGridPosition>>();
			foreach (RivalsGameCardState cardState in gameState.RivalsGameState.PlayerState[playerID].HandCards)
			{
				// Candidates are computed for every hand card, including repeats whose result is
				// then dropped by the check below.
				List<CardGridPosition> candidates = RivalsCandidateRule.GetCandidates(cardState.CardData.GetCardDefinition(), gameState.RivalsGameState, playerID);
				
				// For duplicates the first card's candidate list is kept; for example, two equal
				// cards in hand give one entry, not two.
				if (!cardCandidatesMap.ContainsKey(cardState.CardData))
				{
					cardCandidatesMap.Add(cardState.CardData, candidates);
				}
			}

			// The map is assigned even when empty. An empty hand still produces an action, with no
			// candidates, and IsValid decides whether it may be played.
			action.RivalsGameActionState.AsBuildCandidates.CardCandidatesMap = cardCandidatesMap;
			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return BaseBuildHandCardRule.IsValid(gameState, actionState, actionState.PlayerId.Value, validationBeforeApply);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			BaseBuildRule.ApplyBuildStarted(gameState.RivalsGameState, actionState);
		}

		public static ActionClassDelegate.ActionPlayType PlayType()
		{
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
		{
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}

	/// <summary>
	/// Region-building action for the Base_BuildRegions context. The region selection is computed
	/// when the action is generated.
	/// </summary>
	public static class RivalsBase_BuildRegions_GameAction
	{
		public static CommonContextId[] ValidContexts()
		{
			return new[]
			{
				CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_BuildRegions),
			};
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			// Only active player can select regions
			if (gameState.RivalsGameState.MatchState.GetActivePlayerId(gameState.RivalsGameState) != playerId)
			{
				// Non-active players get no action, so for them the list is returned unchanged.
				return;
			}

			var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_BuildRegions);
			action.PlayerId = playerId;

			// The selection is computed from the whole common state for this player and stored on
			// the action for IsValid and Apply.
			action.RivalsGameActionState.RegionSelection = BaseBuildRegionRule.GetRegionSelection(gameState, playerId);
			
			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return BaseBuildRegionRule.IsValid(gameState, actionState.RivalsGameActionState, validationBeforeApply);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			// Apply receives the Rivals state, the Rivals action part and the player id, not the
			// full common objects.
			BaseBuildRegionRule.Apply(gameState.RivalsGameState, actionState.RivalsGameActionState, actionState.PlayerId.Value);
		}

		public static ActionClassDelegate.ActionPlayType PlayType()
		{
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
		{
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}

	/// <summary>
	/// Action-phase road building, wired like the city build: a prepared road card plus stored road
	/// candidates, applied through ApplyBuildStarted.
	/// </summary>
	public static class RivalsBase_BuildRoad_GameAction
	{
		public static CommonContextId[] ValidContexts()
		{
			return new[]
			{
				CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActionPhase),
			};
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_BuildRoad);
			action.PlayerId = playerId;

			action.RivalsGameActionState.BuildCard = BaseBuildRoadRule.CreateCardState();

			action.RivalsGameActionState.AsBuildCandidates = BaseBuildCandidates.CreateEmpty();
			// Road candidates are stored in RoadCandidates, separate from CityCandidates and
			// CardCandidatesMap, so each build action fills only its own candidate field.
			action.RivalsGameActionState.AsBuildCandidates.RoadCandidates = RivalsCandidateRule.CreateRoadCandidates(gameState.RivalsGameState, playerId);

			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return BaseBuildRoadRule.IsValid(gameState, actionState.RivalsGameActionState, actionState.PlayerId.Value, validationBeforeApply);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			BaseBuildRule.ApplyBuildStarted(gameState.RivalsGameState, actionState);
		}

		public static ActionClassDelegate.ActionPlayType PlayType()
		{
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
		{
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}
}
