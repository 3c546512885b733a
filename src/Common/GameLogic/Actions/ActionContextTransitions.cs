/*
 * Keeps a table of allowed moves between game-action contexts for two rule sets, Cyrevio and
 * Rivals, so a game driver can ask which context comes next. Each move is keyed by a (from, to)
 * pair and guarded by a predicate over CommonGameState, and a pair can also carry an action to run
 * when that move is taken. The single shared instance fills both tables in its constructor,
 * loading the Cyrevio graph and then the Rivals graph. At runtime a caller asks
 * GetEnabledExitContext for the one target whose guard holds from the current context. It can then
 * pass the same pair to CallEnterContextAction to run any side effect registered for that move.
 */
using System;
using System.Collections.Generic;

using Common.GameLogic.Model;

using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Actions;

using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

using UnityEngine;


namespace Common.GameLogic.Actions
{
	/// <summary>
	/// A state machine over game contexts, reached through Instance. Several pairs can share the
	/// same From context, which gives a branch point. The guards on one branch point are expected
	/// to exclude one another, because more than one true guard is reported as an error at lookup
	/// time.
	/// </summary>
	public class ActionContextTransitions
	{
		/// <summary>
		/// Guard per (from, to) pair. Each pair appears at most once, since AddTransition throws on
		/// a repeat. Two different guards for the same pair would therefore have to be merged into
		/// one delegate.
		/// </summary>
		private Dictionary<ActionContextPair, TransitionDelegate > Transitions = new Dictionary<ActionContextPair, TransitionDelegate >();

		/// <summary>
		/// Optional side effect per (from, to) pair. Only pairs registered with a non-null action
		/// get an entry, so most pairs have none here. For those pairs CallEnterContextAction does
		/// nothing.
		/// </summary>
		private Dictionary<ActionContextPair, TransitionChangeActionDelegate> EnterContextAction = new Dictionary<ActionContextPair, TransitionChangeActionDelegate>();

		/// <summary>
		/// Guard for one edge: true means the edge may be taken in the given state. Every guard
		/// whose edge leaves the current context is evaluated on each lookup, even after a match
		/// has been found.
		/// </summary>
		public delegate bool TransitionDelegate(CommonGameState gameState);

		/// <summary>
		/// Side effect run for a specific pair by CallEnterContextAction. In the Cyrevio setup
		/// these are the ResetContextToReturn and SetPlayDevelopmentCardFrom… rules.
		/// </summary>
		public delegate void TransitionChangeActionDelegate(CommonGameState gameState);

		#region Singleton Pattern
		/// <summary>
		/// Stays null until the first read of Instance. If the constructor throws (for example, on
		/// a duplicate pair), the field stays null, and the next read tries the construction again.
		/// </summary>
		private static ActionContextTransitions instance = null;
		/// <summary>
		/// Protected, so outside code gets the object only through Instance. Construction loads
		/// both graphs, so the object is ready to answer lookups as soon as it exists.
		/// </summary>
		protected ActionContextTransitions()
		{
			// Clears both tables and then loads the Cyrevio graph followed by the Rivals graph.
			RestoreTransitions ();
		}
		#endregion


		/// <summary>
		/// Builds the Cyrevio graph. It is a fixed setup chain into a start phase that loops per
		/// placement, and then a turn cycle around Base_InTurn and Base_TurnEnded. Within this
		/// method, Base_InTurn has the most outgoing edges (fourteen), and Cak_PlayProgressCard is
		/// next with twelve.
		/// </summary>
		protected void InitializeCyrevioTransitions()
		{
			// Setup chain: each step has a single always-true exit. The machine therefore walks
			// from Start through inventory setup and the shuffles to
			// Base_StartPhase_CreateBuilding without consulting game state.
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Start, CyrevioGameActionContextId.Base_SetupPlayerInventory);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Base_SetupPlayerInventory, CyrevioGameActionContextId.Seafarer_ShuffleFogTiles);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Seafarer_ShuffleFogTiles, CyrevioGameActionContextId.Base_ShuffleMap);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Base_ShuffleMap, CyrevioGameActionContextId.Seafarer_ShuffleHarbors);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Seafarer_ShuffleHarbors, CyrevioGameActionContextId.Seafarer_ShuffleTreasures);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Seafarer_ShuffleTreasures, CyrevioGameActionContextId.Base_ShuffleDevCardStack);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Base_ShuffleDevCardStack, CyrevioGameActionContextId.Base_ShuffleDiceStack);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Base_ShuffleDiceStack, CyrevioGameActionContextId.Base_StartGame);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Base_StartGame, CyrevioGameActionContextId.Base_StartPhase_CreateBuilding);

			// CreateBuilding has two complementary exits. IsNotTesting continues the start phase
			// here, while IsTesting (registered at the end of this method) jumps straight to
			// Base_TurnEnded.
			AddTransition(CyrevioGameActionContextId.Base_StartPhase_CreateBuilding, CyrevioGameActionContextId.Base_DistributeStartResources,CyrevioBaseContextTransitionRules.IsNotTesting);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Base_DistributeStartResources, CyrevioGameActionContextId.Base_StartPhase_CheckHarborMaster);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Base_StartPhase_CheckHarborMaster, CyrevioGameActionContextId.Base_StartPhase_CreatePath);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Base_StartPhase_CreatePath, CyrevioGameActionContextId.Seafarer_StartPhase_ReductionInResources);
			// After the start-phase resource reduction, control always enters the treasure check.
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Seafarer_StartPhase_ReductionInResources, CyrevioGameActionContextId.Seafarer_StartPhase_Check_Treasure);

			// Start-phase treasure and fog checks branch on HasTreasure and HasNoTreasure.
			// DiggingOutTheTreasure always returns to Check_FogField, so control loops through
			// digging for as long as HasTreasure holds there. It moves on to DistributeFogField
			// only once HasNoTreasure holds.
			AddTransition(CyrevioGameActionContextId.Seafarer_StartPhase_Check_Treasure, CyrevioGameActionContextId.Seafarer_StartPhase_Check_FogField, CyrevioBaseContextTransitionRules.HasNoTreasure);
			AddTransition(CyrevioGameActionContextId.Seafarer_StartPhase_Check_Treasure, CyrevioGameActionContextId.Seafarer_StartPhase_DiggingOutTheTreasure, CyrevioBaseContextTransitionRules.HasTreasure);
			AddTransition(CyrevioGameActionContextId.Seafarer_StartPhase_Check_FogField, CyrevioGameActionContextId.Seafarer_StartPhase_DistributeFogField, CyrevioBaseContextTransitionRules.HasNoTreasure);
			AddTransition(CyrevioGameActionContextId.Seafarer_StartPhase_Check_FogField, CyrevioGameActionContextId.Seafarer_StartPhase_DiggingOutTheTreasure, CyrevioBaseContextTransitionRules.HasTreasure);

			// After fog distribution, HasFreeRoads sends the player to BuildFreeRoad. That step
			// always returns to ReductionInResources, so each free road re-runs the reduction,
			// treasure and fog steps. Only when HasNoFreeRoads holds is the next player reached.
			AddTransition(CyrevioGameActionContextId.Seafarer_StartPhase_DistributeFogField, CyrevioGameActionContextId.Base_StartPhase_NextPlayer,CyrevioBaseContextTransitionRules.HasNoFreeRoads);
			AddTransition(CyrevioGameActionContextId.Seafarer_StartPhase_DistributeFogField, CyrevioGameActionContextId.Seafarer_StartPhase_BuildFreeRoad,CyrevioBaseContextTransitionRules.HasFreeRoads);

			AddAlwaysTrueTransition(CyrevioGameActionContextId.Seafarer_StartPhase_BuildFreeRoad, CyrevioGameActionContextId.Seafarer_StartPhase_ReductionInResources);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Seafarer_StartPhase_DiggingOutTheTreasure, CyrevioGameActionContextId.Seafarer_StartPhase_Check_FogField);

			// Start-phase turn rotation. ContinueStartPhase loops back to CreateBuilding for the
			// next placement, and FinishStartPhase leaves for Base_TurnEnded, which begins the
			// normal turn cycle.
			AddTransition(CyrevioGameActionContextId.Base_StartPhase_NextPlayer, CyrevioGameActionContextId.Base_TurnEnded,CyrevioBaseContextTransitionRules.FinishStartPhase);
			AddTransition(CyrevioGameActionContextId.Base_StartPhase_NextPlayer, CyrevioGameActionContextId.Base_StartPhase_CreateBuilding,CyrevioBaseContextTransitionRules.ContinueStartPhase);

			// After progress cards are discarded following the dice, the turn splits. Either
			// resources are distributed (DistributeResources, then gold field, then science bonus,
			// then Base_InTurn) or the robber sequence starts.
			AddTransition(CyrevioGameActionContextId.Cak_DiscardProgressCardsAfterDice, CyrevioGameActionContextId.DistributeResources, CyrevioBaseContextTransitionRules.ResourceDistributionTransition);
			AddTransition(CyrevioGameActionContextId.Cak_DiscardProgressCardsAfterDice, CyrevioGameActionContextId.Base_HandOverResourcesToRobber,CyrevioBaseContextTransitionRules.RobberTransition);

			// Robber handover branches on NeedToMoveRobber and SkipMoveRobber. Moving goes
			// MoveRobber, then SelectRobPlayer, then RobPlayer. Skipping goes through
			// Cak_SkipMoveRobber. Both paths end in Base_InTurn.
			AddTransition(CyrevioGameActionContextId.Base_HandOverResourcesToRobber,CyrevioGameActionContextId.Base_MoveRobber, CyrevioBaseContextTransitionRules.NeedToMoveRobber);
			AddTransition(CyrevioGameActionContextId.Base_HandOverResourcesToRobber,CyrevioGameActionContextId.Cak_SkipMoveRobber, CyrevioBaseContextTransitionRules.SkipMoveRobber);

			AddAlwaysTrueTransition(CyrevioGameActionContextId.Base_MoveRobber, CyrevioGameActionContextId.Base_SelectRobPlayer);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Base_SelectRobPlayer, CyrevioGameActionContextId.Base_RobPlayer);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Base_RobPlayer, CyrevioGameActionContextId.Base_InTurn);

			AddAlwaysTrueTransition(CyrevioGameActionContextId.Cak_SkipMoveRobber,CyrevioGameActionContextId.Base_InTurn);

			/// base trading
			AddTransition(CyrevioGameActionContextId.Base_InTurn, CyrevioGameActionContextId.Trade_OfferSend,CyrevioBaseContextTransitionRules.TradeSendOffer);

			// An open trade offer loops on itself while OfferAcceptOrDeny holds. It returns to
			// Base_InTurn once TradeEnd holds. The edge into Trade_OfferSend from Base_InTurn is
			// guarded by TradeSendOffer.
			AddTransition(CyrevioGameActionContextId.Trade_OfferSend, CyrevioGameActionContextId.Trade_OfferSend,CyrevioBaseContextTransitionRules.OfferAcceptOrDeny);
			AddTransition(CyrevioGameActionContextId.Trade_OfferSend, CyrevioGameActionContextId.Base_InTurn,CyrevioBaseContextTransitionRules.TradeEnd);

			/// in turn to next player
			AddTransition(CyrevioGameActionContextId.Base_InTurn, CyrevioGameActionContextId.Base_InTurn, CyrevioBaseContextTransitionRules.InTurn_To_InTurn);
			// Ending a turn goes from Base_InTurn to Base_NextPlayer, then unconditionally through
			// Cak_DiscardProgressCardsAfterTurn to Base_TurnEnded. The InTurn_To_InTurn self-loop
			// registered just above sits on the same branch point.
			AddTransition(CyrevioGameActionContextId.Base_InTurn, CyrevioGameActionContextId.Base_NextPlayer,CyrevioBaseContextTransitionRules.InTurn_To_NextPlayer);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Base_NextPlayer, CyrevioGameActionContextId.Cak_DiscardProgressCardsAfterTurn);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Cak_DiscardProgressCardsAfterTurn, CyrevioGameActionContextId.Base_TurnEnded);

			/// check longest road
			AddTransition(CyrevioGameActionContextId.Base_InTurn, CyrevioGameActionContextId.Base_CheckLongestRoad,CyrevioBaseContextTransitionRules.ToLongestRoad);
			// These returns leave from Seafarer_DistributeFogField, not from
			// Base_CheckLongestRoad. Base_CheckLongestRoad goes (on Any_To_NotWin) through
			// resource reduction and the treasure and fog checks, and only then reaches
			// DistributeFogField. Both returns also run ResetContextToReturn when taken.
			AddTransition(CyrevioGameActionContextId.Seafarer_DistributeFogField, CyrevioGameActionContextId.Base_InTurn, CyrevioBaseContextTransitionRules.LongestRoad_To_InTurn, CyrevioBaseContextTransitionRules.ResetContextToReturn);
			AddTransition(CyrevioGameActionContextId.Seafarer_DistributeFogField, CyrevioGameActionContextId.Base_TurnEnded, CyrevioBaseContextTransitionRules.LongestRoad_To_TurnEnded, CyrevioBaseContextTransitionRules.ResetContextToReturn);

			/// development card - free builds
			AddTransition(CyrevioGameActionContextId.Seafarer_DistributeFogField, CyrevioGameActionContextId.Base_BuildFreeRoad,CyrevioBaseContextTransitionRules.HasFreeRoads);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Base_BuildFreeRoad, CyrevioGameActionContextId.Base_CheckLongestRoad);
			// The free-road card can start from Base_InTurn or Base_TurnEnded, and the entry
			// action records which one it was. The development-card chains below end with a
			// BackToInTurn and BackToTurnEnded pair of exits, each running ResetContextToReturn.
			AddTransition(CyrevioGameActionContextId.Base_InTurn, CyrevioGameActionContextId.Base_BuildFreeRoad, CyrevioBaseContextTransitionRules.HasFreeRoads, CyrevioBaseContextTransitionRules.SetPlayDevelopmentCardFromInTurn);
			AddTransition(CyrevioGameActionContextId.Base_TurnEnded, CyrevioGameActionContextId.Base_BuildFreeRoad, CyrevioBaseContextTransitionRules.HasFreeRoads, CyrevioBaseContextTransitionRules.SetPlayDevelopmentCardFromTurnEnded);

			/// development card - knight
			AddTransition(CyrevioGameActionContextId.Base_InTurn, CyrevioGameActionContextId.Base_CheckLargestArmy, CyrevioBaseContextTransitionRules.Any_To_DevelopmentCard_Knight, CyrevioBaseContextTransitionRules.SetPlayDevelopmentCardFromInTurn);
			// The knight card first passes Base_CheckLargestArmy, which can end the game through
			// Any_To_Win. Otherwise (Any_To_NotWin) it runs the fixed chain: move robber, then
			// select a player, then rob that player.
			AddTransition(CyrevioGameActionContextId.Base_TurnEnded, CyrevioGameActionContextId.Base_CheckLargestArmy, CyrevioBaseContextTransitionRules.Any_To_DevelopmentCard_Knight, CyrevioBaseContextTransitionRules.SetPlayDevelopmentCardFromTurnEnded);
			AddTransition(CyrevioGameActionContextId.Base_CheckLargestArmy, CyrevioGameActionContextId.Base_Win, CyrevioBaseContextTransitionRules.Any_To_Win);
			AddTransition(CyrevioGameActionContextId.Base_CheckLargestArmy, CyrevioGameActionContextId.Base_DevCardKnightMoveRobber, CyrevioBaseContextTransitionRules.Any_To_NotWin);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Base_DevCardKnightMoveRobber, CyrevioGameActionContextId.Base_DevCardKnightSelectRobPlayer);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Base_DevCardKnightSelectRobPlayer, CyrevioGameActionContextId.Base_DevCardKnightRobPlayer);

			// Knight chain exit. BackToInTurn and BackToTurnEnded choose the context the card was
			// played from, and each edge runs ResetContextToReturn.
			AddTransition(CyrevioGameActionContextId.Base_DevCardKnightRobPlayer, CyrevioGameActionContextId.Base_InTurn, CyrevioBaseContextTransitionRules.BackToInTurn, CyrevioBaseContextTransitionRules.ResetContextToReturn);
			AddTransition(CyrevioGameActionContextId.Base_DevCardKnightRobPlayer, CyrevioGameActionContextId.Base_TurnEnded, CyrevioBaseContextTransitionRules.BackToTurnEnded, CyrevioBaseContextTransitionRules.ResetContextToReturn);

			/// development card - monopoly
			AddTransition(CyrevioGameActionContextId.Base_InTurn, CyrevioGameActionContextId.Base_DevCardMonopolyChooseResourceType, CyrevioBaseContextTransitionRules.InTurn_To_DevCardMonopolyChooseResourceType, CyrevioBaseContextTransitionRules.SetPlayDevelopmentCardFromInTurn);
			// Monopoly uses the same guard whether played from Base_InTurn or Base_TurnEnded; only
			// the entry action differs by source. The flow then always goes from choosing a
			// resource type to handing the resources over.
			AddTransition(CyrevioGameActionContextId.Base_TurnEnded, CyrevioGameActionContextId.Base_DevCardMonopolyChooseResourceType, CyrevioBaseContextTransitionRules.InTurn_To_DevCardMonopolyChooseResourceType, CyrevioBaseContextTransitionRules.SetPlayDevelopmentCardFromTurnEnded);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Base_DevCardMonopolyChooseResourceType, CyrevioGameActionContextId.Base_DevCardMonopolyHandoverResources);
			// Monopoly exit pair, with the same shape as the knight exit: the return target
			// depends on BackToInTurn or BackToTurnEnded, and ResetContextToReturn runs on either
			// edge.
			AddTransition(CyrevioGameActionContextId.Base_DevCardMonopolyHandoverResources, CyrevioGameActionContextId.Base_InTurn, CyrevioBaseContextTransitionRules.BackToInTurn, CyrevioBaseContextTransitionRules.ResetContextToReturn);
			AddTransition(CyrevioGameActionContextId.Base_DevCardMonopolyHandoverResources, CyrevioGameActionContextId.Base_TurnEnded, CyrevioBaseContextTransitionRules.BackToTurnEnded, CyrevioBaseContextTransitionRules.ResetContextToReturn);

			/// development card - inventor
			AddTransition(CyrevioGameActionContextId.Base_InTurn, CyrevioGameActionContextId.Base_DevCardInventorSelectResources, CyrevioBaseContextTransitionRules.InTurn_To_DevCardInventorSelectResources, CyrevioBaseContextTransitionRules.SetPlayDevelopmentCardFromInTurn);
			// Inventor follows the monopoly pattern. Both source contexts share one guard, and the
			// flow goes from selecting resources to distributing them.
			AddTransition(CyrevioGameActionContextId.Base_TurnEnded, CyrevioGameActionContextId.Base_DevCardInventorSelectResources, CyrevioBaseContextTransitionRules.InTurn_To_DevCardInventorSelectResources, CyrevioBaseContextTransitionRules.SetPlayDevelopmentCardFromTurnEnded);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Base_DevCardInventorSelectResources, CyrevioGameActionContextId.Base_DevCardInventorDistributeResources);
			// Inventor exit pair. Its return guards and reset action match those of the other
			// development-card chains.
			AddTransition(CyrevioGameActionContextId.Base_DevCardInventorDistributeResources, CyrevioGameActionContextId.Base_InTurn, CyrevioBaseContextTransitionRules.BackToInTurn, CyrevioBaseContextTransitionRules.ResetContextToReturn);
			AddTransition(CyrevioGameActionContextId.Base_DevCardInventorDistributeResources, CyrevioGameActionContextId.Base_TurnEnded, CyrevioBaseContextTransitionRules.BackToTurnEnded, CyrevioBaseContextTransitionRules.ResetContextToReturn);

			// HarborMaster
			AddTransition(CyrevioGameActionContextId.Base_InTurn, CyrevioGameActionContextId.Base_CheckHarborMaster, CyrevioBaseContextTransitionRules.Any_To_CheckHarborMaster);
			// The harbor-master check can be reached from Base_InTurn or from DistributeFogField;
			// only the latter edge runs ResetContextToReturn. Base_CheckHarborMaster exits only to
			// Base_Win or Base_InTurn.
			AddTransition(CyrevioGameActionContextId.Seafarer_DistributeFogField, CyrevioGameActionContextId.Base_CheckHarborMaster, CyrevioBaseContextTransitionRules.Any_To_CheckHarborMaster, CyrevioBaseContextTransitionRules.ResetContextToReturn);

			AddTransition(CyrevioGameActionContextId.Base_CheckHarborMaster, CyrevioGameActionContextId.Base_Win, CyrevioBaseContextTransitionRules.Any_To_Win);
			AddTransition(CyrevioGameActionContextId.Base_CheckHarborMaster, CyrevioGameActionContextId.Base_InTurn, CyrevioBaseContextTransitionRules.CheckHarborMaster_To_InTurn);
			// Base_TurnEnded stays in place while EndTurn_To_EndTurn holds. Its other exits lead
			// to development cards, event dice, the Alchemist card or a win.
			AddTransition(CyrevioGameActionContextId.Base_TurnEnded, CyrevioGameActionContextId.Base_TurnEnded, CyrevioBaseContextTransitionRules.EndTurn_To_EndTurn);

			// Any_To_Win appears on many branch points (fog distribution, Base_InTurn, largest
			// army, harbor master, metropolis, victory card, progress cards, longest road), so a
			// win can be detected after most scoring steps.
			AddTransition(CyrevioGameActionContextId.Seafarer_DistributeFogField, CyrevioGameActionContextId.Base_Win, CyrevioBaseContextTransitionRules.Any_To_Win);
			AddTransition(CyrevioGameActionContextId.Base_InTurn, CyrevioGameActionContextId.Base_Win, CyrevioBaseContextTransitionRules.Any_To_Win);

			// MetropolAvailable guards both the entry from Base_InTurn and the self-loop, so
			// several metropolis builds can follow one another. The loop ends through Any_To_Win
			// or MetropolBuildFinished.
			AddTransition(CyrevioGameActionContextId.Base_InTurn, CyrevioGameActionContextId.Cak_BuildMetropol, CyrevioBaseContextTransitionRules.MetropolAvailable);
			AddTransition(CyrevioGameActionContextId.Cak_BuildMetropol, CyrevioGameActionContextId.Cak_BuildMetropol, CyrevioBaseContextTransitionRules.MetropolAvailable);
			AddTransition(CyrevioGameActionContextId.Cak_BuildMetropol, CyrevioGameActionContextId.Base_Win, CyrevioBaseContextTransitionRules.Any_To_Win);
			AddTransition(CyrevioGameActionContextId.Cak_BuildMetropol, CyrevioGameActionContextId.Base_InTurn, CyrevioBaseContextTransitionRules.MetropolBuildFinished);

			/// CheckEvents
			AddAlwaysTrueTransition(CyrevioGameActionContextId.DistributeResources, CyrevioGameActionContextId.Seafarer_Goldfield_Resource);
			// After dice resources are handed out, the gold-field and science-bonus steps always
			// follow in this order before play returns to Base_InTurn.
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Seafarer_Goldfield_Resource, CyrevioGameActionContextId.Cak_ScienceBonusDistribution);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Cak_ScienceBonusDistribution, CyrevioGameActionContextId.Base_InTurn);
			// Event dice cycle. From Base_TurnEnded, HandleEventDice goes to PlayVictoryCard or,
			// if the barbarians arrived, to Cak_BarbarArrived. The barbarian state loops until
			// LeaveBarbariansAlone holds and then rejoins at PlayVictoryCard. A non-winning
			// PlayVictoryCard leads to Cak_DiscardProgressCardsAfterDice.
			AddTransition(CyrevioGameActionContextId.Base_TurnEnded, CyrevioGameActionContextId.Cak_HandleEventDice, CyrevioBaseContextTransitionRules.TurnEnded_To_HandleEventDice);
			AddTransition(CyrevioGameActionContextId.Cak_HandleEventDice, CyrevioGameActionContextId.Cak_PlayVictoryCard, CyrevioBaseContextTransitionRules.BarbariansNotArrived);
			AddTransition(CyrevioGameActionContextId.Cak_HandleEventDice, CyrevioGameActionContextId.Cak_BarbarArrived, CyrevioBaseContextTransitionRules.BarbariansArrived);
			AddTransition(CyrevioGameActionContextId.Cak_PlayVictoryCard, CyrevioGameActionContextId.Base_Win, CyrevioBaseContextTransitionRules.Any_To_Win);
			AddTransition(CyrevioGameActionContextId.Cak_PlayVictoryCard, CyrevioGameActionContextId.Cak_DiscardProgressCardsAfterDice, CyrevioBaseContextTransitionRules.Any_To_NotWin);
			AddTransition(CyrevioGameActionContextId.Cak_BarbarArrived, CyrevioGameActionContextId.Cak_BarbarArrived, CyrevioBaseContextTransitionRules.ContinueBarbarPhase);
			AddTransition(CyrevioGameActionContextId.Cak_BarbarArrived, CyrevioGameActionContextId.Cak_BarbarLeave, CyrevioBaseContextTransitionRules.LeaveBarbariansAlone);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Cak_BarbarLeave, CyrevioGameActionContextId.Cak_PlayVictoryCard);

			/// Progress Cards
			AddTransition(CyrevioGameActionContextId.Base_InTurn, CyrevioGameActionContextId.Base_MoveRobber, CyrevioBaseContextTransitionRules.CheasingRobber);
			// ReplaceKnight always continues to Base_CheckLongestRoad, which means it passes the
			// reduction, treasure and fog chain before returning.
			AddTransition(CyrevioGameActionContextId.Base_InTurn, CyrevioGameActionContextId.Cak_ReplaceKnight, CyrevioBaseContextTransitionRules.NeedToReplaceKnight);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Cak_ReplaceKnight, CyrevioGameActionContextId.Base_CheckLongestRoad);
			// The progress-card hub. PlayProgressCard is both the entry guard and the self-loop
			// guard, and each sub-step has its own guard. Sub-steps return to Base_InTurn, pass
			// through Base_CheckLongestRoad, or (in the commodity case) come back here.
			AddTransition(CyrevioGameActionContextId.Base_InTurn, CyrevioGameActionContextId.Cak_PlayProgressCard, CyrevioBaseContextTransitionRules.PlayProgressCard);
			AddTransition(CyrevioGameActionContextId.Base_TurnEnded, CyrevioGameActionContextId.Base_Win, CyrevioBaseContextTransitionRules.Any_To_Win);
			AddTransition(CyrevioGameActionContextId.Cak_PlayProgressCard, CyrevioGameActionContextId.Base_Win, CyrevioBaseContextTransitionRules.Any_To_Win);
			AddTransition(CyrevioGameActionContextId.Cak_PlayProgressCard, CyrevioGameActionContextId.Base_InTurn, CyrevioBaseContextTransitionRules.IsProgressCardFinished);
			AddTransition(CyrevioGameActionContextId.Cak_PlayProgressCard, CyrevioGameActionContextId.Cak_PlayProgressCard, CyrevioBaseContextTransitionRules.PlayProgressCard);
			AddTransition(CyrevioGameActionContextId.Cak_PlayProgressCard, CyrevioGameActionContextId.Base_CheckLongestRoad, CyrevioBaseContextTransitionRules.ToLongestRoad);
			// Sub-steps that always go back to Base_InTurn are handing over resources, the bishop
			// step and the spy card choice. The diplomat road and deserter knight steps instead go
			// through Base_CheckLongestRoad.
			AddTransition(CyrevioGameActionContextId.Cak_PlayProgressCard, CyrevioGameActionContextId.Cak_PlayProgressCard_DistributeResources, CyrevioBaseContextTransitionRules.NeedToHandoverResources);
			AddTransition(CyrevioGameActionContextId.Cak_PlayProgressCard, CyrevioGameActionContextId.Cak_PlayProgressCard_SelectCommodity, CyrevioBaseContextTransitionRules.NeedToTradeCommodityItem);
			AddTransition(CyrevioGameActionContextId.Cak_PlayProgressCard, CyrevioGameActionContextId.Cak_PlayProgressCard_Bishop, CyrevioBaseContextTransitionRules.NeedToRobFromPlayers);
			AddTransition(CyrevioGameActionContextId.Cak_PlayProgressCard, CyrevioGameActionContextId.Cak_ReplaceKnight, CyrevioBaseContextTransitionRules.NeedToReplaceKnight);
			AddTransition(CyrevioGameActionContextId.Cak_PlayProgressCard, CyrevioGameActionContextId.Cak_PlayProgressCard_Deserter_SelectKnight, CyrevioBaseContextTransitionRules.NeedToChooseKnight);
			AddTransition(CyrevioGameActionContextId.Cak_PlayProgressCard, CyrevioGameActionContextId.Cak_PlayProgressCard_Diplomat_PlaceRoad, CyrevioBaseContextTransitionRules.NeedsToPlaceDiplomatRoad);
			AddTransition(CyrevioGameActionContextId.Cak_PlayProgressCard, CyrevioGameActionContextId.Cak_PlayProgressCard_Spy_SelectCard, CyrevioBaseContextTransitionRules.NeedToChooseACard);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Cak_PlayProgressCard_Diplomat_PlaceRoad, CyrevioGameActionContextId.Base_CheckLongestRoad);

			// This gives the longest-road route entered from Cak_PlayProgressCard through
			// ToLongestRoad a way back into the card when LongestRoadToProgressCard holds.
			AddTransition(CyrevioGameActionContextId.Seafarer_DistributeFogField, CyrevioGameActionContextId.Cak_PlayProgressCard, CyrevioBaseContextTransitionRules.LongestRoadToProgressCard);

			// The Alchemist step is entered from Base_TurnEnded with the PlayProgressCard guard
			// and always continues into Cak_HandleEventDice. It therefore runs before the event
			// dice are handled.
			AddTransition(CyrevioGameActionContextId.Base_TurnEnded, CyrevioGameActionContextId.Cak_PlayProgressCard_Alchemist, CyrevioBaseContextTransitionRules.PlayProgressCard);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Cak_PlayProgressCard_Alchemist, CyrevioGameActionContextId.Cak_HandleEventDice);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Cak_PlayProgressCard_DistributeResources, CyrevioGameActionContextId.Base_InTurn);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Cak_PlayProgressCard_Bishop, CyrevioGameActionContextId.Base_InTurn);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Cak_PlayProgressCard_Deserter_SelectKnight, CyrevioGameActionContextId.Cak_PlayProgressCard_Deserter_BuildKnight);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Cak_PlayProgressCard_Deserter_BuildKnight, CyrevioGameActionContextId.Base_CheckLongestRoad);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Cak_PlayProgressCard_Spy_SelectCard, CyrevioGameActionContextId.Base_InTurn);
			// Commodity selection can return into the progress-card hub under PlayProgressCard. It
			// ends at Base_InTurn under IsProgressCardFinished.
			AddTransition(CyrevioGameActionContextId.Cak_PlayProgressCard_SelectCommodity, CyrevioGameActionContextId.Cak_PlayProgressCard, CyrevioBaseContextTransitionRules.PlayProgressCard);
			AddTransition(CyrevioGameActionContextId.Cak_PlayProgressCard_SelectCommodity, CyrevioGameActionContextId.Base_InTurn, CyrevioBaseContextTransitionRules.IsProgressCardFinished);

			// Medicine sub-step: after building the city, the game can end through Any_To_Win, or
			// IsProgressCardFinished returns play to Base_InTurn.
			AddTransition(CyrevioGameActionContextId.Cak_PlayProgressCard, CyrevioGameActionContextId.Cak_PlayProgressCard_Medicine_BuildCity, CyrevioBaseContextTransitionRules.NeedsToBuildCity);
			AddTransition(CyrevioGameActionContextId.Cak_PlayProgressCard_Medicine_BuildCity, CyrevioGameActionContextId.Base_Win, CyrevioBaseContextTransitionRules.Any_To_Win);
			AddTransition(CyrevioGameActionContextId.Cak_PlayProgressCard_Medicine_BuildCity, CyrevioGameActionContextId.Base_InTurn, CyrevioBaseContextTransitionRules.IsProgressCardFinished);

			// Every non-winning longest-road check continues into Seafarer_ReductionInResources.
			// This is how all routes through Base_CheckLongestRoad reach the main-game fog chain.
			AddTransition(CyrevioGameActionContextId.Base_CheckLongestRoad, CyrevioGameActionContextId.Seafarer_ReductionInResources, CyrevioBaseContextTransitionRules.Any_To_NotWin);
			AddTransition(CyrevioGameActionContextId.Base_CheckLongestRoad, CyrevioGameActionContextId.Base_Win, CyrevioBaseContextTransitionRules.Any_To_Win);

			/// Seafarer
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Seafarer_ReductionInResources, CyrevioGameActionContextId.Seafarer_Check_Treasure);
			// The main-game treasure and fog loop has the same shape as the start-phase loop. It
			// ends at Seafarer_DistributeFogField instead of
			// Seafarer_StartPhase_DistributeFogField.
			AddTransition(CyrevioGameActionContextId.Seafarer_Check_Treasure, CyrevioGameActionContextId.Seafarer_DiggingOutTheTreasure, CyrevioBaseContextTransitionRules.HasTreasure);
			AddTransition(CyrevioGameActionContextId.Seafarer_Check_Treasure, CyrevioGameActionContextId.Seafarer_Check_FogField, CyrevioBaseContextTransitionRules.HasNoTreasure);
			AddAlwaysTrueTransition(CyrevioGameActionContextId.Seafarer_DiggingOutTheTreasure, CyrevioGameActionContextId.Seafarer_Check_FogField);
			AddTransition(CyrevioGameActionContextId.Seafarer_Check_FogField, CyrevioGameActionContextId.Seafarer_DistributeFogField, CyrevioBaseContextTransitionRules.HasNoTreasure);
			AddTransition(CyrevioGameActionContextId.Seafarer_Check_FogField, CyrevioGameActionContextId.Seafarer_DiggingOutTheTreasure, CyrevioBaseContextTransitionRules.HasTreasure);

			// The counterpart to the IsNotTesting exit of CreateBuilding. When IsTesting holds,
			// the whole start phase is skipped and play goes to Base_TurnEnded.
			AddTransition(CyrevioGameActionContextId.Base_StartPhase_CreateBuilding, CyrevioGameActionContextId.Base_TurnEnded, CyrevioBaseContextTransitionRules.IsTesting);


		}

		/// <summary>
		/// Cyrevio overload for an unconditional edge. Ids are converted with AsCyrevioId so they
		/// share the common tables with the Rivals ids. The transition is stored before the action,
		/// so a duplicate pair throws before any action is recorded.
		/// </summary>
		protected void AddAlwaysTrueTransition(CyrevioGameActionContextId from, CyrevioGameActionContextId to, TransitionChangeActionDelegate changeActionDel = null)
		{
			// The converted ids select the CommonContextId overload, which registers ReturnTrue as
			// the guard.
			AddAlwaysTrueTransition(from.AsCyrevioId(), to.AsCyrevioId());
			// If changeActionDel is null, nothing is registered, which is the case for most
			// Cyrevio edges.
			AddEnterContextAction(from.AsCyrevioId() , to.AsCyrevioId(), changeActionDel);
		}

		/// <summary>
		/// Cyrevio overload for a guarded edge. The guard and the optional entry action are stored
		/// under the same converted pair, so CallEnterContextAction can later find the action with
		/// the ids a lookup returned.
		/// </summary>
		protected void AddTransition(CyrevioGameActionContextId from, CyrevioGameActionContextId to, TransitionDelegate del, TransitionChangeActionDelegate changeActionDel = null)
		{
			AddTransition(from.AsCyrevioId(), to.AsCyrevioId(), del);
			AddEnterContextAction(from.AsCyrevioId() , to.AsCyrevioId(), changeActionDel);
		}

		/// <summary>
		/// Lazily builds the single instance on first read and returns that same object on every
		/// later read.
		/// </summary>
		public static ActionContextTransitions Instance
		{
			get {
				if (instance == null){
					instance = new ActionContextTransitions();

				}
				return instance;
			}

		}

		/// <summary>
		/// Clearing first is required. AddTransition and AddEnterContextAction throw on pairs that
		/// already exist, so reloading without clearing would fail on the very first pair.
		/// </summary>
		private void RestoreTransitions()
		{
			Transitions.Clear ();
			EnterContextAction.Clear ();

			// The Cyrevio graph loads before the Rivals graph. A converted id pair that collided
			// across the two sets would throw during the Rivals load.
			InitializeCyrevioTransitions ();
			InitializeRivalsTransitions ();
		}

		/// <summary>
		/// Leaves only the Cyrevio pairs registered, so lookups from Rivals contexts find no
		/// guarded exits.
		/// </summary>
		private void SetTransitionsToCyrevioOnly()
		{
			Transitions.Clear ();
			EnterContextAction.Clear ();
			InitializeCyrevioTransitions ();
		}

		/// <summary>
		/// Leaves only the Rivals pairs registered, so lookups from Cyrevio contexts find no
		/// guarded exits.
		/// </summary>
		private void SetTransitionsToRivalsOnly()
		{
			Transitions.Clear ();
			EnterContextAction.Clear ();
			InitializeRivalsTransitions ();
		}

		/// <summary>
		/// Scans every registered pair and evaluates the guard of each one whose From equals the
		/// current context. Example: at Base_HandOverResourcesToRobber, with NeedToMoveRobber true
		/// and SkipMoveRobber false, it returns Base_MoveRobber. It does not run entry actions; the
		/// caller passes the same pair to CallEnterContextAction separately.
		/// </summary>
		public CommonContextId GetEnabledExitContext(CommonGameState gameState)
		{
			CommonContextId possibleNextContext = null;
			foreach (KeyValuePair<ActionContextPair, TransitionDelegate > pair in Transitions) {
				// Matching relies on CommonContextId.Equals, so ids from the two rule sets are
				// compared through that method.
				if (gameState.ContextState.CurrentContextId.Equals (pair.Key.From)) {
					if (pair.Value(gameState)) { 
						// A second true guard on the same branch point does not replace the first
						// target. It is only logged, so the result is whichever match the
						// dictionary enumerated first.
						if (possibleNextContext != null) {
							// Concatenating the bool true yields the text "True" at the end of the
							// message.
							string errorMessage = "+ Transition " + pair.Key.From.ToString () + " -> " + pair.Key.To.ToString () + " and " + possibleNextContext.ToString() + " are " + true;
							Debug.LogError(errorMessage);
						} else {
							possibleNextContext = pair.Key.To;
						}
					}
				}
			}

			// Null when the current context has no edges, or when none of its guards holds.
			// Callers must handle this as "stay put".
			return possibleNextContext;
		}

		/// <summary>
		/// Runs the side effect registered for this exact pair, if any; otherwise it does nothing.
		/// It does not check that a transition exists for the pair. The lookup uses a freshly built
		/// ActionContextPair, so it matches only through that type's own equality.
		/// </summary>
		public void CallEnterContextAction(CommonContextId from, CommonContextId to, CommonGameState gameState) {
			ActionContextPair pair = new ActionContextPair (from, to);
			if (EnterContextAction.ContainsKey (pair)) {
				EnterContextAction [pair](gameState);
			}
		}
		protected void AddAlwaysTrueTransition (CommonContextId from, CommonContextId to)
		{
			// ReturnTrue ignores the state, so such an edge fires whenever its From context is
			// current.
			AddTransition (from, to, ReturnTrue);
		}

		/// <summary>
		/// Rejects a repeated (from, to) pair with an exception. Because this runs inside the
		/// constructor, a duplicate makes the Instance getter throw.
		/// </summary>
		protected void AddTransition(CommonContextId from, CommonContextId to, TransitionDelegate del)
		{
			ActionContextPair pair = new ActionContextPair (from, to);
			if (Transitions.ContainsKey (pair)) {
				throw new Exception ("Transition pair already exists");
			}
			Transitions.Add (pair, del);
		}

		/// <summary>
		/// Null actions are skipped. This is why the Rivals overloads can pass null without
		/// creating entries.
		/// </summary>
		protected void AddEnterContextAction(CommonContextId from, CommonContextId to, TransitionChangeActionDelegate del) {
			if (del == null) {
				return;
			}

			ActionContextPair pair = new ActionContextPair (from, to);
			// The same pair may not carry two actions. A second registration throws, just like a
			// duplicate transition.
			if (EnterContextAction.ContainsKey (pair)) {
				throw new Exception ("Transition Enter Action pair already exists");
			}
			EnterContextAction.Add (pair, del);
		}

		/// <summary>
		/// Shared guard for every unconditional edge. It reads nothing from the game state.
		/// </summary>
		protected bool ReturnTrue(CommonGameState gameState)
		{
			return true;
		}

		#region rivals transitions

		/// <summary>
		/// Builds the Rivals graph. It runs a setup chain, a dice and resource phase, dispatch on
		/// dice events and event cards, and an action-phase hub. It ends with an end-of-turn
		/// sequence that leads to the next player's dice roll. Most card and event steps funnel
		/// into EOT_Irmgard, which always returns to Base_ActionPhase.
		/// </summary>
		protected void InitializeRivalsTransitions()
		{
			// Setup always runs from start to shuffling the stacks, then choosing the start
			// player, then starting the game, then drawing start cards.
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_Start, RivalsGameActionContextId.Base_ShuffleStacks);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_ShuffleStacks, RivalsGameActionContextId.Base_SetStartPlayer);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_SetStartPlayer, RivalsGameActionContextId.Base_StartGame);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_StartGame, RivalsGameActionContextId.Base_DrawStartCard);

			// Start-card drawing alternates with the stack search while
			// ValidateDrawCardToDrawCardTransition holds. ValidateDrawCardToRollDiceTransition
			// moves on to rearranging regions and then the first dice roll.
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_DrawStartCard, RivalsGameActionContextId.Theme_DrawStartCardStackSearch);
			AddTransition(RivalsGameActionContextId.Theme_DrawStartCardStackSearch, RivalsGameActionContextId.Base_DrawStartCard, RivalsBaseContextTransitionRules.ValidateDrawCardToDrawCardTransition);
			AddTransition(RivalsGameActionContextId.Theme_DrawStartCardStackSearch, RivalsGameActionContextId.Theme_RearrangeRegions, RivalsBaseContextTransitionRules.ValidateDrawCardToRollDiceTransition);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Theme_RearrangeRegions, RivalsGameActionContextId.Base_RollDice);

			// Dice roll branch point: re-roll, robber event, normal resource distribution, or the
			// Brigitta card, which always returns to the roll. The robber event always continues
			// to resource distribution.
			AddTransition(RivalsGameActionContextId.Base_RollDice, RivalsGameActionContextId.Base_RollDice, RivalsBaseContextTransitionRules.ValidateRollDiceToRollDice);
			AddTransition(RivalsGameActionContextId.Base_RollDice, RivalsGameActionContextId.Base_DiceEventRobber, RivalsBaseContextTransitionRules.ValidateRollDiceToDiceEventRobber);
			AddTransition(RivalsGameActionContextId.Base_RollDice, RivalsGameActionContextId.Base_ResourceDistribution, RivalsBaseContextTransitionRules.ValidateRollDiceToResourceDistribution);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_DiceEventRobber, RivalsGameActionContextId.Base_ResourceDistribution);

			AddTransition(RivalsGameActionContextId.Base_RollDice, RivalsGameActionContextId.Base_ActionCardBrigitta, RivalsBaseContextTransitionRules.ValidateRollDiceToBrigitta);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_ActionCardBrigitta, RivalsGameActionContextId.Base_RollDice);

			// After resources, the gold distribution and the marketplace bonus always run in this
			// order before dice-event dispatch.
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_ResourceDistribution, RivalsGameActionContextId.EOG_DistributeGoldAfterResourceDistribution);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOG_DistributeGoldAfterResourceDistribution, RivalsGameActionContextId.Base_MarketplaceBonusResource);

			// DiceEventToState builds one guard per event type, called once at registration time.
			// The marketplace step then branches to plentiful harvest, celebration, trade, drawing
			// an event card, or the action phase.
			AddTransition(RivalsGameActionContextId.Base_MarketplaceBonusResource, RivalsGameActionContextId.Base_DiceEventPlentifulHarvest, RivalsBaseContextTransitionRules.DiceEventToState(DiceEventType.DiceEventPlentifulHarvest));
			AddTransition(RivalsGameActionContextId.Base_MarketplaceBonusResource, RivalsGameActionContextId.Base_DiceEventCelebration, RivalsBaseContextTransitionRules.DiceEventToState(DiceEventType.DiceEventCelebration));
			AddTransition(RivalsGameActionContextId.Base_MarketplaceBonusResource, RivalsGameActionContextId.Base_DiceEventTradeAdvanceGainResources, RivalsBaseContextTransitionRules.DiceEventToState(DiceEventType.DiceEventTrade));
			AddTransition(RivalsGameActionContextId.Base_MarketplaceBonusResource, RivalsGameActionContextId.Base_DrawEventCard, RivalsBaseContextTransitionRules.ValidateResourceDistributionToDrawEventCard);
			AddTransition(RivalsGameActionContextId.Base_MarketplaceBonusResource, RivalsGameActionContextId.Base_ActionPhase, RivalsBaseContextTransitionRules.ValidateResourceDistributionToActionPhase);

			// Every dice-event branch ends in Base_ActionPhase. Harvest first grants bonus
			// resources, and trade gains and then pays resources.
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_DiceEventPlentifulHarvest, RivalsGameActionContextId.Base_BonusResourcesAfterPlentifulHarvest);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_BonusResourcesAfterPlentifulHarvest, RivalsGameActionContextId.Base_ActionPhase);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_DiceEventCelebration, RivalsGameActionContextId.Base_ActionPhase);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_DiceEventTradeAdvanceGainResources, RivalsGameActionContextId.Base_DiceEventTradeAdvancePayResources);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_DiceEventTradeAdvancePayResources, RivalsGameActionContextId.Base_ActionPhase);

			// The shared funnel: every step that ends in EOT_Irmgard continues unconditionally to
			// Base_ActionPhase.
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOT_Irmgard, RivalsGameActionContextId.Base_ActionPhase);

			// Event-card dispatch. DrawEventCardToState builds one guard per card id, and
			// DrawEventCardToActionPhase is the fallback exit. More edges for Feud,
			// FraternalFeuds, Riots, TradeShipsRace and TravelingMerchant leave this same branch
			// point below.
			AddTransition(RivalsGameActionContextId.Base_DrawEventCard, RivalsGameActionContextId.Base_ActionPhase, RivalsBaseContextTransitionRules.DrawEventCardToActionPhase);
			AddTransition(RivalsGameActionContextId.Base_DrawEventCard, RivalsGameActionContextId.Base_EventCardYearOfPlenty, RivalsBaseContextTransitionRules.DrawEventCardToState(RivalsCardIds.YearOfPlenty));
			AddTransition(RivalsGameActionContextId.Base_DrawEventCard, RivalsGameActionContextId.Base_EventCardYule, RivalsBaseContextTransitionRules.DrawEventCardToState(RivalsCardIds.Yule));
			AddTransition(RivalsGameActionContextId.Base_DrawEventCard, RivalsGameActionContextId.Base_EventCardInvention, RivalsBaseContextTransitionRules.DrawEventCardToState(RivalsCardIds.Invention));
			AddTransition(RivalsGameActionContextId.Base_DrawEventCard, RivalsGameActionContextId.EOP_EventCardPlague, RivalsBaseContextTransitionRules.DrawEventCardToState(RivalsCardIds.EOP_Plague));
			AddTransition(RivalsGameActionContextId.Base_DrawEventCard, RivalsGameActionContextId.EOG_EventCardGiftForThePrince, RivalsBaseContextTransitionRules.DrawEventCardToState(RivalsCardIds.EOG_GiftForThePrince));

			// Yule always draws another event card, so the dispatch runs again.
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_EventCardYule, RivalsGameActionContextId.Base_DrawEventCard);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_EventCardInvention, RivalsGameActionContextId.EOT_Irmgard);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_EventCardFraternalFeud, RivalsGameActionContextId.EOT_Irmgard);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_EventCardYearOfPlenty, RivalsGameActionContextId.EOT_Irmgard);
			// Plague always triggers the Pharmacy step, and that step later continues to
			// EOT_Irmgard.
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOP_EventCardPlague, RivalsGameActionContextId.EOP_BuildingCardPharmacy);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOG_EventCardGiftForThePrince, RivalsGameActionContextId.EOT_Irmgard);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOT_EventCardRiots, RivalsGameActionContextId.EOT_Irmgard);

			// Feud and fraternal feud first pass a Sebastian protection step. Feud then goes to
			// building selection, and fraternal feud goes to its event state.
			AddTransition(RivalsGameActionContextId.Base_DrawEventCard, RivalsGameActionContextId.EOT_SebastianProtectsFromFeud, RivalsBaseContextTransitionRules.DrawEventCardToState(RivalsCardIds.Feud));
			AddTransition(RivalsGameActionContextId.Base_DrawEventCard, RivalsGameActionContextId.EOT_SebastianProtectsFromFraternalFeud, RivalsBaseContextTransitionRules.DrawEventCardToState(RivalsCardIds.FraternalFeuds));
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOT_SebastianProtectsFromFeud, RivalsGameActionContextId.Base_EventCardFeudSelectPossibleBuildings);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOT_SebastianProtectsFromFraternalFeud, RivalsGameActionContextId.Base_EventCardFraternalFeud);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOT_SebastianProtectsFromRiots, RivalsGameActionContextId.EOT_EventCardRiots);

			// Riots pass two protection steps in a fixed order, Chapel and then Sebastian, before
			// the riots event runs and funnels into EOT_Irmgard.
			AddTransition (RivalsGameActionContextId.Base_DrawEventCard, RivalsGameActionContextId.EOT_ChapelProtectsFromRiots, RivalsBaseContextTransitionRules.DrawEventCardToState(RivalsCardIds.EOT_Riots));
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOT_ChapelProtectsFromRiots, RivalsGameActionContextId.EOT_SebastianProtectsFromRiots);

			// A Feud continues to building selection only when DrawEventCardToFeudIsPlayable
			// holds. Otherwise it returns straight to Base_ActionPhase.
			AddTransition(RivalsGameActionContextId.Base_EventCardFeudSelectPossibleBuildings, RivalsGameActionContextId.Base_EventCardFeudSelectBuilding, RivalsBaseContextTransitionRules.DrawEventCardToFeudIsPlayable);
			AddTransition(RivalsGameActionContextId.Base_EventCardFeudSelectPossibleBuildings, RivalsGameActionContextId.Base_ActionPhase, RivalsBaseContextTransitionRules.DrawEventCardToFeudIsNotPlayable);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_EventCardFeudSelectBuilding, RivalsGameActionContextId.EOT_Irmgard);

			AddTransition(RivalsGameActionContextId.Base_DrawEventCard, RivalsGameActionContextId.Base_EventCardTradeShipsRace, RivalsBaseContextTransitionRules.DrawEventCardToState(RivalsCardIds.TradeShipsRace));
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_EventCardTradeShipsRace, RivalsGameActionContextId.EOT_Irmgard);

			AddTransition(RivalsGameActionContextId.Base_DrawEventCard, RivalsGameActionContextId.Base_EventCardTravelingMerchant, RivalsBaseContextTransitionRules.DrawEventCardToState(RivalsCardIds.TravelingMerchant));
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_EventCardTravelingMerchant, RivalsGameActionContextId.EOT_Irmgard);


			// Action-phase hub. ValidateTurnEnded starts the end-of-turn card sequence,
			// ValidateBuildACard starts building, and the self-loop keeps the phase open. The
			// remaining guards enter individual cards and skills.
			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.Base_DrawCard, RivalsBaseContextTransitionRules.ValidateTurnEnded);
			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.Base_Build, RivalsBaseContextTransitionRules.ValidateBuildACard);
			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.Base_ActionPhase, RivalsBaseContextTransitionRules.ValidateActionPhaseToActionPhase);

			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.Base_TradeResource, RivalsBaseContextTransitionRules.ValidateStartTradeResource);
			// This edge is guarded by ValidateDiscardBoardCard. Its target,
			// Base_TradeStrengthAdvantage, always leads on to Base_CheckVictoryConditions.
			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.Base_TradeStrengthAdvantage, RivalsBaseContextTransitionRules.ValidateDiscardBoardCard);
			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.Base_ActionCardGoldsmith, RivalsBaseContextTransitionRules.ValidateEnterGoldsmith);
			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.Base_ActionCardMerchantCaravan, RivalsBaseContextTransitionRules.ValidateEnterMerchantCaravan);
			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.Base_ActiveSkillLargeTradingShip, RivalsBaseContextTransitionRules.ValidateEnterLargeTradeShip);

			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.Base_ActionCardRelocation, RivalsBaseContextTransitionRules.ValidateEnterRelocation);
			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.EOP_ActionCardGuido, RivalsBaseContextTransitionRules.ValidateEnterGuido);
			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.EOP_ActionCardGustav, RivalsBaseContextTransitionRules.ValidateEnterGustav);
			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.EOP_ActionCardMineralMining, RivalsBaseContextTransitionRules.ValidateEnterMineralMining);
			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.EOP_ActionCardThreeFieldSystem, RivalsBaseContextTransitionRules.ValidateEnterThreeFieldSystem);
			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.EOP_ActionCardDoctor, RivalsBaseContextTransitionRules.ValidateEnterDoctor);
            AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.Theme_ActionCardBrigandsGain, RivalsBaseContextTransitionRules.ValidateEnterBrigands);
			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.EOG_DistributeGoldAfterBenjamin, RivalsBaseContextTransitionRules.ValidateActionPhaseToGoldDistribution);
			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.EOG_ActiveSkillMint, RivalsBaseContextTransitionRules.ValidateEnterMint);
			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.EOG_ActionCardGudrunGain, RivalsBaseContextTransitionRules.ValidateEnterGudrun);
			// Traitor, Archer and Arsonist each pass a protection step first. A successful
			// protection returns to Base_ActionPhase, while a failed one plays the card's effect
			// and then funnels into EOT_Irmgard.
			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.EOT_ProtectionAgainstTraitor, RivalsBaseContextTransitionRules.ValidateEnterActionCardTraitor);
			AddTransition(RivalsGameActionContextId.EOT_ProtectionAgainstTraitor, RivalsGameActionContextId.Base_ActionPhase, RivalsBaseContextTransitionRules.ValidateProtectionAgainstEOTActionCardsSuccessful);
			AddTransition(RivalsGameActionContextId.EOT_ProtectionAgainstTraitor, RivalsGameActionContextId.EOT_ActionCardTraitor, RivalsBaseContextTransitionRules.ValidateProtectionAgainstEOTActionCardsFailed);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOT_ActionCardTraitor, RivalsGameActionContextId.EOT_Irmgard);

			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.EOT_ProtectionAgainstArcher, RivalsBaseContextTransitionRules.ValidateEnterActionCardArcher);
			AddTransition(RivalsGameActionContextId.EOT_ProtectionAgainstArcher, RivalsGameActionContextId.Base_ActionPhase, RivalsBaseContextTransitionRules.ValidateProtectionAgainstEOTActionCardsSuccessful);
			AddTransition(RivalsGameActionContextId.EOT_ProtectionAgainstArcher, RivalsGameActionContextId.EOT_ActionCardArcher, RivalsBaseContextTransitionRules.ValidateProtectionAgainstEOTActionCardsFailed);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOT_ActionCardArcher, RivalsGameActionContextId.EOT_Irmgard);

			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.EOT_ProtectionAgainstArsonist, RivalsBaseContextTransitionRules.ValidateEnterActionCardArsonist);
			AddTransition(RivalsGameActionContextId.EOT_ProtectionAgainstArsonist, RivalsGameActionContextId.Base_ActionPhase, RivalsBaseContextTransitionRules.ValidateProtectionAgainstEOTActionCardsSuccessful);
			// A failed protection against the Arsonist runs two fixed steps, selecting a
			// settlement building and then discarding the building.
			AddTransition(RivalsGameActionContextId.EOT_ProtectionAgainstArsonist, RivalsGameActionContextId.EOT_ActionCardArsonistSelectSettlementBuilding, RivalsBaseContextTransitionRules.ValidateProtectionAgainstEOTActionCardsFailed);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOT_ActionCardArsonistSelectSettlementBuilding, RivalsGameActionContextId.EOT_ActionCardArsonistDiscardBuilding);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOT_ActionCardArsonistDiscardBuilding, RivalsGameActionContextId.EOT_Irmgard);

			// Multi-step cards run fixed chains. The Merchant card defines, gains, pays and stores
			// resources, and the Trade Master and Voyage of Plunder cards gain and then pay. Each
			// chain ends at EOT_Irmgard.
			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.EOG_ActionCardMerchantDefineResources, RivalsBaseContextTransitionRules.ValidateEnterMerchant);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOG_ActionCardMerchantDefineResources, RivalsGameActionContextId.EOG_ActionCardMerchantGainResources);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOG_ActionCardMerchantGainResources, RivalsGameActionContextId.EOG_ActionCardMerchantPayResources);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOG_ActionCardMerchantPayResources, RivalsGameActionContextId.EOG_ActionCardMerchantStoreResources);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOG_ActionCardMerchantStoreResources, RivalsGameActionContextId.EOT_Irmgard);

			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.EOG_ActionCardTradeMasterGainResources, RivalsBaseContextTransitionRules.ValidateEnterTradeMaster);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOG_ActionCardTradeMasterGainResources, RivalsGameActionContextId.EOG_ActionCardTradeMasterPayResources);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOG_ActionCardTradeMasterPayResources, RivalsGameActionContextId.EOT_Irmgard);

			AddTransition(RivalsGameActionContextId.Base_ActionPhase, RivalsGameActionContextId.EOT_ActionCardVoyageOfPlunderGainResources, RivalsBaseContextTransitionRules.ValidateEnterVoyageOfPlunder);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOT_ActionCardVoyageOfPlunderGainResources, RivalsGameActionContextId.EOT_ActionCardVoyageOfPlunderPayResources);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOT_ActionCardVoyageOfPlunderPayResources, RivalsGameActionContextId.EOT_Irmgard);

			// Single-step trades, cards and skills each have one always-true edge to EOT_Irmgard.
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_TradeResource, RivalsGameActionContextId.EOT_Irmgard);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_ActionCardGoldsmith, RivalsGameActionContextId.EOT_Irmgard);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_ActionCardMerchantCaravan, RivalsGameActionContextId.EOT_Irmgard);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_ActiveSkillLargeTradingShip, RivalsGameActionContextId.EOT_Irmgard);

			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_ActionCardRelocation, RivalsGameActionContextId.EOT_Irmgard);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOP_ActionCardGuido, RivalsGameActionContextId.EOT_Irmgard);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOP_ActionCardGustav, RivalsGameActionContextId.EOT_Irmgard);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOP_ActionCardMineralMining, RivalsGameActionContextId.EOT_Irmgard);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOP_ActionCardThreeFieldSystem, RivalsGameActionContextId.EOT_Irmgard);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOP_ActionCardDoctor, RivalsGameActionContextId.EOT_Irmgard);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOG_DistributeGoldAfterBenjamin, RivalsGameActionContextId.EOT_Irmgard);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOG_ActiveSkillMint, RivalsGameActionContextId.EOT_Irmgard);

			// Brigands and Gudrun each gain and then pay before joining the funnel.
			AddAlwaysTrueTransition(RivalsGameActionContextId.Theme_ActionCardBrigandsGain, RivalsGameActionContextId.Theme_ActionCardBrigandsPay);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Theme_ActionCardBrigandsPay, RivalsGameActionContextId.EOT_Irmgard);

			AddAlwaysTrueTransition(RivalsGameActionContextId.EOG_ActionCardGudrunGain, RivalsGameActionContextId.EOG_ActionCardGudrunPay);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOG_ActionCardGudrunPay, RivalsGameActionContextId.EOT_Irmgard);

			// Leaving the build step: ValidateSkipAction returns to Base_ActionPhase, while
			// ValidateContinueAction runs the on-build chain.
			AddTransition(RivalsGameActionContextId.Base_Build, RivalsGameActionContextId.Base_ActionPhase, RivalsBaseContextTransitionRules.ValidateSkipAction);
            // The scout decision either skips straight to building regions or plays the scout card
            // first; both paths reach Base_BuildRegions.
            AddTransition(RivalsGameActionContextId.Base_ActionCardScoutEnterOrSkip, RivalsGameActionContextId.Base_BuildRegions, RivalsBaseContextTransitionRules.ValidateSkipScout);
			AddTransition(RivalsGameActionContextId.Base_ActionCardScoutEnterOrSkip, RivalsGameActionContextId.Base_ActionCardScout, RivalsBaseContextTransitionRules.ValidateEnterScout);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_ActionCardScout, RivalsGameActionContextId.Base_BuildRegions);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_BuildRegions, RivalsGameActionContextId.Base_TradeStrengthAdvantage);

			AddAlwaysTrueTransition(RivalsGameActionContextId.EOP_BuildingCardPharmacy, RivalsGameActionContextId.EOT_Irmgard);

			// The on-build chain runs destroy ship, then tithe barn, then gain resources, then the
			// stack search, which can add a card selection. It continues through the scout
			// decision and building regions, then the strength-advantage trade, and ends at the
			// victory check.
			AddTransition(RivalsGameActionContextId.Base_Build, RivalsGameActionContextId.Theme_OnBuild_DestroyShip, RivalsBaseContextTransitionRules.ValidateContinueAction);
			AddTransition(RivalsGameActionContextId.Theme_OnBuild_DrawStackSearch, RivalsGameActionContextId.Base_ActionCardScoutEnterOrSkip, RivalsBaseContextTransitionRules.ValidateNotOnBuildDrawStackSearch);
			AddTransition(RivalsGameActionContextId.Theme_OnBuild_DrawStackSearch, RivalsGameActionContextId.Theme_OnBuild_DrawStackSearchSelectCard, RivalsBaseContextTransitionRules.ValidateOnBuildDrawStackSearch);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Theme_OnBuild_DrawStackSearchSelectCard, RivalsGameActionContextId.Base_ActionCardScoutEnterOrSkip);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Theme_OnBuild_GainResources, RivalsGameActionContextId.Theme_OnBuild_DrawStackSearch);
			AddAlwaysTrueTransition(RivalsGameActionContextId.Theme_OnBuild_DestroyShip, RivalsGameActionContextId.EOT_BuildingTitheBarn);
			AddAlwaysTrueTransition(RivalsGameActionContextId.EOT_BuildingTitheBarn, RivalsGameActionContextId.Theme_OnBuild_GainResources);

			// End of turn: drawing and discarding each loop on themselves until their leave guards
			// hold. The hand-card swap is then either skipped or performed, and both paths reach
			// Base_NextPlayer.
			AddTransition(RivalsGameActionContextId.Base_DrawCard, RivalsGameActionContextId.Base_DrawCard, RivalsBaseContextTransitionRules.ValidateDrawACardAgain);
			AddTransition(RivalsGameActionContextId.Base_DrawCard, RivalsGameActionContextId.Base_DiscardCard, RivalsBaseContextTransitionRules.ValidateLeaveDrawACard);

			AddTransition(RivalsGameActionContextId.Base_DiscardCard, RivalsGameActionContextId.Base_DiscardCard, RivalsBaseContextTransitionRules.ValidateDiscardACard);
			AddTransition(RivalsGameActionContextId.Base_DiscardCard, RivalsGameActionContextId.Base_SwapHandCardDrop, RivalsBaseContextTransitionRules.ValidateLeaveDiscardACard);

			AddTransition(RivalsGameActionContextId.Base_SwapHandCardDrop, RivalsGameActionContextId.Base_NextPlayer, RivalsBaseContextTransitionRules.ValidateSkipSwapHandCard);
			AddTransition(RivalsGameActionContextId.Base_SwapHandCardDrop, RivalsGameActionContextId.Base_SwapHandCardDraw, RivalsBaseContextTransitionRules.ValidateDoSwapHandCard);

			// A swap draw may enter the paid stack search, which can start the search or cancel
			// back to drawing. A normal draw goes straight to the next player.
			AddTransition(RivalsGameActionContextId.Base_SwapHandCardDraw, RivalsGameActionContextId.Base_SwapHandCardPayStackSearch, RivalsBaseContextTransitionRules.ValidateSwapHandCardEnterPayStackSearch);
			AddTransition(RivalsGameActionContextId.Base_SwapHandCardPayStackSearch, RivalsGameActionContextId.Base_SwapHandCardStackSearch, RivalsBaseContextTransitionRules.ValidateSwapHandCardStartStackSearch);
			AddTransition(RivalsGameActionContextId.Base_SwapHandCardPayStackSearch, RivalsGameActionContextId.Base_SwapHandCardDraw, RivalsBaseContextTransitionRules.ValidateSwapHandCardCancelStackSearch);
			AddTransition(RivalsGameActionContextId.Base_SwapHandCardDraw, RivalsGameActionContextId.Base_NextPlayer, RivalsBaseContextTransitionRules.ValidateSwapHandCardNormalDraw);

			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_SwapHandCardStackSearch, RivalsGameActionContextId.Base_NextPlayer);
			// The next player always starts by rolling the dice, which closes the Rivals turn
			// cycle.
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_NextPlayer, RivalsGameActionContextId.Base_RollDice);

			// The victory check is reached only from the strength-advantage trade. It either
			// continues the game in Base_ActionPhase or ends it at Base_GameEnd.
			AddAlwaysTrueTransition(RivalsGameActionContextId.Base_TradeStrengthAdvantage, RivalsGameActionContextId.Base_CheckVictoryConditions);

			AddTransition(RivalsGameActionContextId.Base_CheckVictoryConditions, RivalsGameActionContextId.Base_ActionPhase, RivalsBaseContextTransitionRules.ValidateContinueGame);
			AddTransition(RivalsGameActionContextId.Base_CheckVictoryConditions, RivalsGameActionContextId.Base_GameEnd, RivalsBaseContextTransitionRules.ValidateEndGame);
		}

		/// <summary>
		/// Rivals overload for an unconditional edge. Ids are converted with AsRivalsId, and no
		/// entry action is ever attached, because the null action is skipped by
		/// AddEnterContextAction.
		/// </summary>
		protected void AddAlwaysTrueTransition(RivalsGameActionContextId from, RivalsGameActionContextId to)
		{
			AddAlwaysTrueTransition(from.AsRivalsId(), to.AsRivalsId());
			AddEnterContextAction(from.AsRivalsId() , to.AsRivalsId(), null);
		}

		/// <summary>
		/// Rivals overload for a guarded edge. Like the unconditional overload, it never registers
		/// an entry action, so CallEnterContextAction does nothing for Rivals pairs.
		/// </summary>
		protected void AddTransition(RivalsGameActionContextId from, RivalsGameActionContextId to, TransitionDelegate del)
		{
			AddTransition(from.AsRivalsId(), to.AsRivalsId(), del);
			AddEnterContextAction (from.AsRivalsId(), to.AsRivalsId(), null);
		}
		#endregion
	}
}
