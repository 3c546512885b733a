/*
 * Turns a finished game action into one or more localized game-log entries. CreateGameLogEntries
 * stores the game state and the action state in static fields. It returns nothing for actions
 * marked inactive, and otherwise dispatches by action id to a generator registered in
 * FillLogEntryGenerator; ids with no generator get the bare action text. Each generator reads the
 * static state, fills GameLogStringBuilder texts with player names, counts, almanac ids and
 * rich-text resource lists, and converts them into GameLogEntryConfiguration objects. Entries
 * without a player color then get the default color. Initalize must run first, because it fills
 * both the inactive list and the generator table.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Rules;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.Unity.UI;
using Common.GameLogic.Model;
using Common.Net;
using Common.Unity.GameLog;
using Common.Unity.UI.SocialLog;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Cyrevio.Unity.Components
{
	/// <summary>
	/// Instance state holds the per-action configuration. The game state, the action state and the
	/// result list are static, so every instance shares the values from the most recent
	/// CreateGameLogEntries call.
	/// </summary>
	public class CyrevioGameLogEntryFactory
	{
		/// <summary>
		/// Used as the value of the rich-text size tag around resource names. The size is 12 when
		/// GameRoot.IsDesktop() returns true, and 32 otherwise.
		/// </summary>
		private const int FONTSIZE_DESKTOP = 12;
		private const int FONTSIZE_MOBILE = 32;

		/// <summary>
		/// Value held by the previous or current holder fields of the longest-road, largest-army
		/// and harbor-master states when nobody holds that title.
		/// </summary>
		private const int NO_PLAYER = -1;

		/// <summary>
		/// Shared signature of every generator. It takes no arguments because all input comes from
		/// the static gameState and actionState.
		/// </summary>
		private delegate List<GameLogEntryConfiguration> CreateGamelogsDelegate();

		/// <summary>
		/// Filled by Initalize from the serialized log. CreateGameLogEntries returns an empty list
		/// for these ids before it looks in the generator table.
		/// </summary>
		private List<CyrevioGameActionId> inactiveActions = new List<CyrevioGameActionId>();
		/// <summary>
		/// Maps action ids to generators, and several ids share one generator. Ids that are not in
		/// this table fall back to DefaultActionLogGenerator.
		/// </summary>
		private Dictionary<CyrevioGameActionId, CreateGamelogsDelegate> gameLogEntryGenerators = new Dictionary<CyrevioGameActionId, CreateGamelogsDelegate>();

		/// <summary>
		/// Single list instance returned by both CreateEntriesFrom helpers. Each call to either
		/// helper clears it first, so a list returned earlier is emptied and refilled by the next
		/// call. The capacity of 50 only pre-sizes it.
		/// </summary>
		private static List<GameLogEntryConfiguration> cachedLogEntries = new List<GameLogEntryConfiguration>(50);
		/// <summary>
		/// Set at the start of each CreateGameLogEntries call and read by GetCurrentActionString,
		/// by the name and dice helpers and by every generator.
		/// </summary>
		private static CommonGameActionState actionState;
		private static CommonGameState gameState;

		/// <summary>
		/// Does no setup. Initalize fills the inactive list and the generator table.
		/// </summary>
		public CyrevioGameLogEntryFactory()
		{
		}

		/// <summary>
		/// Builds the key cyrevio_gamelog_ followed by the current action id name and then the
		/// given text. For example, Base_EndTurn gives cyrevio_gamelog_Base_EndTurn, and passing
		/// "_Skip" during the commercial harbor step appends _Skip to the end. It reads the static
		/// actionState, so it is only meaningful after CreateGameLogEntries has set that state.
		/// </summary>
		private static LString GetCurrentActionString(string prefix = "")
		{
			LString actionString = new LString("cyrevio_gamelog_" + actionState.CommonActionId.CyrevioActionId.ToString() + prefix);

			return actionString;
		}

		/// <summary>
		/// Registers the generator for each handled action id. Dictionary.Add throws
		/// ArgumentException on a repeated key, so each id may appear only once in this list, and
		/// the method may run only once per instance.
		/// </summary>
		private void FillLogEntryGenerator()
		{
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_RollDice, RollDiceLogGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_DistributeResources, DistributedResourcesGenerator);
			// Start-phase distribution uses the same per-player resource text generator as the
			// distribution after a roll. Its key still differs, because that generator reads
			// GetCurrentActionString.
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_StartPhase_DistributeResources, DistributedResourcesGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_SetupPlayerInventory, SetupPlayerInventoryGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_StartPhase_BuildSettlement, BuildSettlementGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_StartPhase_BuildRoad, BuildRoadGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_PlayDevelopmentCard, PlayDevelopmentCardGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_Robber_HandOverResourcesToRobber, HandOverResourcesToRobberGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_Robber_Move, MoveRobberGenerate);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_SelectPlayerToRob, RobPlayerGenerate);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_BuildRoad, BuildRoadGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_BuildSettlement, BuildSettlementGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_BuildCity, BuildCityGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_BuyDevelopmentCard, BuyDevCardGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_EndTurn, EndTurnGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_DevCard_Inventor_DistributeResources, InventorDistributeGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_DevCard_Monopoly_SelectResourceType, MonopolySelectGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_DevCard_Monopoly_HandOverResourcesToPlayer, MonopolyHandoverGenerator);
			// Free roads, start-phase roads and normal roads all use BuildRoadGenerator. Its fixed
			// key makes their log text identical.
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_BuildFreeRoad, BuildRoadGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_StartPhase_BuildFreeRoad, BuildRoadGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Trade_Bank, TradeBankGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Trade_FinishTrade, TradePlayerGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_CheckLongestRoad, LongestRoadGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_CheckLargestArmy, LargestArmyGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_CheckHarborMaster, HaborMasterGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_WinGame, WinGameGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Base_Cheat, CheatGenerator);

			// CAK
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_SetupPlayerInventory, SetupPlayerInventoryGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_StartPhase_BuildSettlement, BuildSettlementGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_StartPhase_BuildCity, StartPhaseBuildCityGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_StartPhase_BuildRoad, BuildRoadGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.CaK_RollDice, CaKRollDiceResultGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_BuyCityImprovement, BuyCityImprovementGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_BuildCity, BuildCityGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_BuildMetropol, BuildMetropoleGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_LoseMetropol, LoseMetropoleGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_BuildKnight, BuildKnightGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_ActivateKnight, ActivateKnightGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_UpgradeKnight, UpgradeKnightGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_MoveKnight, MoveKnightGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_RemoveRobber, RemoveRobberKnightGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_ReplaceKnight, ReplaceKnightGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_BuildWall, BuildWallGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_DistributeResources, DistributedResourcesGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_Robber_HandOverResourcesToRobber, HandOverResourcesToRobberGenerator);
			// Science bonus resources are logged like any chosen-resource distribution, reading
			// AsResourcesToChoose.
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_ScienceBonusDistribution, GenericChooseResourceDistributionGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_DistributeProgressCards, DistributeProgressCardGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_DiscardProgressCards, DiscardProgressCardGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_PlayProgressCard, PlayedProgressCardGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_PlayProgressCard_Victory, PlayProgressVictoryGenerator);
			// Mining and irrigation share one generator. The text key still differs per id,
			// because it comes from GetCurrentActionString.
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_PlayProgressCard_Mining, PlayProgressMiningOrIrregationGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_PlayProgressCard_Irrigation, PlayProgressMiningOrIrregationGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_PlayProgressCard_Merchant, GenericActionPlayerNameAndPositionGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_PlayProgressCard_Engineer, GenericActionPlayerNameAndPositionGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_PlayProgressCard_Medicine, GenericActionPlayerNameAndPositionGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_PlayProgressCard_Smith, GenericActionPlayerNameAndPositionGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_PlayProgressCard_Warlord, GenericActionPlayerNameAndPositionGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_PlayProgressCard_Alchemist, GenericActionPlayerNameAndPositionGenerator);
			// Reuses the monopoly handover generator, which writes one entry per player other than
			// the actor.
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_PlayProgressCard_DistributeMonopoly, MonopolyHandoverGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_PlayProgressCard_Inventor, GenericActionPlayerNameGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_PlayProgressCard_MasterMerchant, MasterMerchantGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_PlayProgressCard_CommercialHarbor, SelectPlayerCommercialHarborGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_CommercialHarbor_PlayerChooseCommodity, SelectedCommodityCommercialHarborGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_PlayProgressCard_Bishop, GenericActionPlayerNameAndPositionGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_PlayProgressCard_Saboteur, SaboteurGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_PlayProgressCard_Wedding, WeddingGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_PlayProgressCard_Diplomat, DiplomatGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_PlayProgressCard_Diplomat_PlaceRoad, GenericActionPlayerNameAndPositionGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_PlayProgressCard_Spy, SpyGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_Bishop_RobPlayers, BishopRobPlayerGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_Deserter_SelectKnight, DeserterSelectKnightGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_Deserter_BuildKnight, DeserterBuildKnightGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_Medicine_BuildCity, BuildCityGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_BarbariansDefenderOfCyrevio, GenericActionPlayerNameGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_BarbariansChooseProgressCard, GenericActionPlayerNameGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_BarbariansLoseCity, GenericActionPlayerNameAndPositionGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Cak_Trade_Bank, TradeBankGenerator);

			// Cak Seafarer
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_BuildSettlement, BuildSettlementGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_StartPhase_BuildSettlement, BuildSettlementGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_StartPhase_BuildRoadShip, BuildRoadGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_BuildShip, GenericActionPlayerNameGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_MoveShip, GenericActionPlayerNameGenerator);
			// The pirate/robber move uses the base robber text when the moved piece is the robber.
			// Otherwise it uses this id's own key.
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_RobberPirat_Move, MovePiratRobberGenerate);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_RobberPirat_SelectPlayer, StealPirateRobberGenerate);
			// Treasure checks name the active player of the match, not the player attached to the
			// action.
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_Check_Treasure, GenericCurrentActivePlayerNameGenerator);
			// All three gold-field ids sum the chosen resources across every gold field into a
			// single entry.
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_ChooseGoldfieldResource, GoldfieldDistributionGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_GoldDistributeFogField, GoldfieldDistributionGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_StartPhase_GoldDistributeFogField, GoldfieldDistributionGenerator);
            gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_DistributeFogField, DistributedResourcesGenerator);
            gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_StartPhase_DistributeFogField, DistributedResourcesGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_Treasure_BrickWoolGrain, GenericActionPlayerNameGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_Treasure_ChooseResource, GenericChooseResourceDistributionGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_Treasure_GetACard, GenericActionPlayerNameGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_Treasure_Roads, GenericActionPlayerNameGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_StartPhase_Treasure_BrickWoolGrain, GenericActionPlayerNameGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_StartPhase_Treasure_ChooseResource, GenericChooseResourceDistributionGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_StartPhase_Treasure_GetACard, GenericActionPlayerNameGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_StartPhase_Treasure_Roads, GenericActionPlayerNameGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_BuildFreeRoad, GenericActionPlayerNameAndPositionGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_StartPhase_BuildFreeRoad, GenericActionPlayerNameAndPositionGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_Check_FogField_FogIsland, ShowFogFieldTreasureGenerator);
            gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_PlaceValueChip, GenericActionPlayerNameGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.Seafarer_ReductionInResources, GenericActionPlayerNameGenerator);

			// cak_seafarer
			gameLogEntryGenerators.Add(CyrevioGameActionId.CakSf_StartPhase_BuildSettlement, BuildSettlementGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.CakSf_StartPhase_BuildCity, StartPhaseBuildCityGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.CakSf_RemoveRobber, RemoveRobberKnightGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.CakSf_PlayProgressCard_Diplomat, DiplomatGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.CakSf_PlayProgressCard_Diplomat_PlaceRoad, GenericActionPlayerNameAndPositionGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.CakSf_Treasure_GetACard, GenericActionPlayerNameGenerator);
			gameLogEntryGenerators.Add(CyrevioGameActionId.CakSf_StartPhase_Treasure_GetACard, GenericActionPlayerNameGenerator);

		}

		/// <summary>
		/// Copies the inactive ids from the game log loaded by CyrevioGameLogSerializer, then fills
		/// the generator table. Call it once, before CreateGameLogEntries. A second call would make
		/// Dictionary.Add throw on the keys already present, after the inactive list had already
		/// received duplicates.
		/// </summary>
		public void Initalize()
		{
			CyrevioGameLogEntry cyrevioGameLogEntry = CyrevioGameLogSerializer.LoadFromGame();
			foreach (CyrevioGameActionId actionId in cyrevioGameLogEntry.InactiveActions)
			{
				inactiveActions.Add(actionId);
			}
			FillLogEntryGenerator();
		}

		/// <summary>
		/// Entry point for each action. It first stores both states in the static fields, then
		/// returns one of three results. An inactive id gets an empty list, an id with no generator
		/// gets its raw action text, and any other id gets its generator's entries with a default
		/// color filled in where none was set.
		/// </summary>
		public List<GameLogEntryConfiguration> CreateGameLogEntries(CommonGameState inputGameState, CommonGameActionState inputActionState)
		{
			// Must be assigned before any generator runs, since every generator and helper reads
			// these static fields.
			gameState = inputGameState;
			actionState = inputActionState;

			CyrevioGameActionId currentActionId = inputActionState.CommonActionId.CyrevioActionId.Value;

			// Inactive ids are checked before the generator table, so listing a registered id as
			// inactive silences it.
			if(inactiveActions.Contains(currentActionId))
			{
				return new List<GameLogEntryConfiguration>();
			}

			if (!gameLogEntryGenerators.ContainsKey(currentActionId))
			{
				// This path returns before the color loop below. The default entry therefore keeps
				// whatever color GameLogEntryConfiguration starts with.
				return DefaultActionLogGenerator();
			}

			// For most generators this is the shared cachedLogEntries list, so the loop below
			// writes colors into that shared instance.
			List<GameLogEntryConfiguration> resultEntries = gameLogEntryGenerators[currentActionId].Invoke();
			
			// Fill Default player Color if entry doesn't have one
			foreach (GameLogEntryConfiguration entry in resultEntries)
			{
				// Generators that set playerColor themselves, such as
				// DistributedResourcesGenerator, keep their own color.
				if (!entry.playerColor.HasValue)
				{
					entry.playerColor = GameLog.GetPlayerDefaultColor(actionState, gameState, false);
				}
			}

			return resultEntries;
		}

		/// <summary>
		/// Clears the shared list and adds one entry per non-null builder, copying the builder's
		/// text and almanac id. Null items are skipped, so a list of four builders with one null
		/// gives three entries.
		/// </summary>
		private static List<GameLogEntryConfiguration> CreateEntriesFromLogStrings(List<GameLogStringBuilder> logStringBuilders)
		{
			cachedLogEntries.Clear();
			for (int i = 0; i < logStringBuilders.Count; i++)
			{
				GameLogStringBuilder logEntry = logStringBuilders[i];
				if (logEntry != null)
				{
					GameLogEntryConfiguration entryConfiguration = new GameLogEntryConfiguration();
					entryConfiguration.text = logEntry.ToString();
					entryConfiguration.almanacEntryId = logEntry.AlmanacEntryId;

					cachedLogEntries.Add(entryConfiguration);
				}
			}
			return cachedLogEntries;
		}

		/// <summary>
		/// Single-builder form of the helper above. A null builder gives an empty list, which the
		/// title generators return when the holder did not change.
		/// </summary>
		private static List<GameLogEntryConfiguration> CreateEntriesFromLogString(GameLogStringBuilder logEntry)
		{
			cachedLogEntries.Clear();
			if (logEntry != null)
			{
				GameLogEntryConfiguration entryConfiguration = new GameLogEntryConfiguration();
				entryConfiguration.text = logEntry.ToString();
				entryConfiguration.almanacEntryId = logEntry.AlmanacEntryId;
				cachedLogEntries.Add(entryConfiguration);
			}

			return cachedLogEntries;
		}

		/// <summary>
		/// Fallback for ids with no registered generator. It returns one entry whose text is the
		/// localized action key, with no parameters and no almanac id. It builds a new list rather
		/// than using the shared one.
		/// </summary>
		private List<GameLogEntryConfiguration> DefaultActionLogGenerator()
		{

			List<GameLogEntryConfiguration> entrys = new List<GameLogEntryConfiguration>();

			GameLogEntryConfiguration entry = new GameLogEntryConfiguration();

			entry.text = (string)GetCurrentActionString(string.Empty);
			entrys.Add(entry);
			return entrys;
		}

		/// <summary>
		/// One entry naming the player who set up the inventory.
		/// </summary>
		private List<GameLogEntryConfiguration> SetupPlayerInventoryGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			// ActionPlayerName is passed as a method group, which is a delegate, not as its
			// result. The other generators pass the name and dice helpers the same way.
			logEntry.AddParam(ActionPlayerName);
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Names the active player of the match and the sum of all dice values computed by
		/// DiceResult.
		/// </summary>
		private List<GameLogEntryConfiguration> RollDiceLogGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActivePlayerName);
			logEntry.AddParam(DiceResult);
			// CreateEntriesFromLogString copies this almanac id onto the entry.
			logEntry.AlmanacEntryId = "almanac_44";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Finds the played card in the acting player's inventory using the card id from the
		/// action. It then localizes the card's label key and adds the resulting text after the
		/// player's name.
		/// </summary>
		private List<GameLogEntryConfiguration> PlayDevelopmentCardGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			logEntry.AlmanacEntryId = "almanac_21";


			// PlayerId.Value throws InvalidOperationException when the action carries no player
			// id.
			GameCard playDevCard = InventoryOperations.GetPlayedDevCard(actionState.PlayerId.Value,
				actionState.CyrevioGameActionState.AsPlayCard.Card.Id, gameState.CyrevioGameState);
				
			GameLogStringBuilder cardName = new GameLogStringBuilder(new LString(playDevCard.GetLabelKey()));
			logEntry.AddParam(cardName.ToString());
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Builds a resource list from one player's bundle. Each card's name and color come from
		/// BaseRes when set, otherwise from CakRes, and fall back to the text Unknown in
		/// BUILDING_COLOR. The amount and name are formatted through the
		/// cyrevio_gamelog_Base_ResourceAmount key.
		/// </summary>
		private static string CreateResourceListString(KeyValuePair<int, CardBundleModel> pair)
		{
			string resourceString = string.Empty;
			List<GameCard> resources = pair.Value.Resources;
			for (int i = 0; i < resources.Count; i++)
			{
				GameCard card = resources[i];
				string resourceName = "Unknown";
				string resourceColor = CyrevioGameColor.BUILDING_COLOR;
				if (card.BaseRes.HasValue)
				{
					string baseResourceKey = "ingame_labels_" + card.BaseRes.Value.ToString().ToLower();
					resourceName = new LString(baseResourceKey).ToString();
					resourceColor = CyrevioGameColor.AsGamelogResourceColor(card.BaseRes.Value);
				}
				else if (card.CakRes.HasValue)
				{
					string cakResourceKey = "ingame_labels_" + card.CakRes.Value.ToString().ToLower();
					resourceName = new LString(cakResourceKey).ToString();
					resourceColor = CyrevioGameColor.AsGamelogResourceColor(card.CakRes.Value);
				}

				bool isMobile = GameRoot.IsDesktop();
				int fontSize = isMobile ? FONTSIZE_DESKTOP : FONTSIZE_MOBILE;

				GameLogStringBuilder resourceAmountBuilder = new GameLogStringBuilder(new LString("cyrevio_gamelog_Base_ResourceAmount"));
				resourceAmountBuilder.AddParam(new string[] { card.Amount.ToString(), resourceName });
				string resourceAmount = " " + resourceAmountBuilder.ToString();

				resourceString += resourceAmount;
				resourceString = "<b><size="+fontSize+"><color=" + resourceColor + ">" + resourceString + "</color></size></b>";
				if (i < resources.Count - 1)
				{
					resourceString += (string)new LString("cyrevio_gamelog_Base_ResourceSeparator");
				}
			}

			return resourceString;
		}

		/// <summary>
		/// Formats a card list as Unity rich text. Each card becomes
		/// &lt;b&gt;&lt;size=N&gt;&lt;color=C&gt;amount text&lt;/color&gt;&lt;/size&gt;&lt;/b&gt;,
		/// and the localized separator goes between cards but not before the first. On desktop, two
		/// cards give two size=12 segments joined by one separator. An empty list gives an empty
		/// string.
		/// </summary>
		private static string CreateResourceEntryString(List<GameCard> cardList)
		{
			StringBuilder sb = new StringBuilder();
			// The font size is 12 when IsDesktop() returns true and 32 otherwise, matching
			// CreateResourceListString.
			bool isMobile = GameRoot.IsDesktop();
			int fontSize = isMobile ? FONTSIZE_DESKTOP : FONTSIZE_MOBILE;

			bool isFirst = true;

			foreach (GameCard card in cardList)
			{
				if (!isFirst)
				{
					sb.Append((string)new LString("cyrevio_gamelog_Base_ResourceSeparator"));
				}

				// Cards with neither BaseRes nor CakRes keep BUILDING_COLOR. When both are set,
				// BaseRes decides the color.
				string resourceColor = CyrevioGameColor.BUILDING_COLOR;

				if (card.BaseRes.HasValue)
				{
					resourceColor = CyrevioGameColor.AsGamelogResourceColor(card.BaseRes.Value);
				}
				else if (card.CakRes.HasValue)
				{
					resourceColor = CyrevioGameColor.AsGamelogResourceColor(card.CakRes.Value);
				}

				sb.Append("<b><size=");
				sb.Append(fontSize);
				sb.Append("><color=");
				sb.Append(resourceColor);
				sb.Append(">");
				// The name comes from the card's own label key, while the amount and name order
				// come from the shared amount format.
				sb.Append(BuildResourceFormattedString(card.Amount, (string)new LString(card.GetLabelKey())));
				sb.Append("</color></size></b>");
				isFirst = false;

			}

			return sb.ToString();
		}

		/// <summary>
		/// Fills the cyrevio_gamelog_Base_ResourceAmount text with the amount first and the name
		/// second. It is public and static and touches no factory state, so it works before any
		/// action has been processed.
		/// </summary>
		public static string BuildResourceFormattedString(int amount, string resourceName)
		{
			GameLogStringBuilder resourceAmountBuilder = new GameLogStringBuilder(new LString("cyrevio_gamelog_Base_ResourceAmount"));
			resourceAmountBuilder.AddParam(amount.ToString());
			resourceAmountBuilder.AddParam(resourceName);
			return resourceAmountBuilder.ToString();
		}


		/// <summary>
		/// Creates one entry per player who received anything. Each entry holds that player's
		/// resources merged over all tiles, that player's HUD color by slot and almanac_10. The key
		/// comes from the current action, so base, start-phase and fog-field distributions keep
		/// separate texts. When nobody received resources, the result is a new empty list.
		/// </summary>
		private List<GameLogEntryConfiguration> DistributedResourcesGenerator()
		{
			List<GameLogEntryConfiguration> logEntries = new List<GameLogEntryConfiguration>();
			Dictionary<int, CardBundleModel> playerResources = DistributedResourcesOfPlayers();
			foreach (KeyValuePair<int, CardBundleModel> pair in playerResources)
			{
				GameLogEntryConfiguration logEntry = new GameLogEntryConfiguration();
				GameLogStringBuilder logEntryBuilder = new GameLogStringBuilder(GetCurrentActionString());
				logEntryBuilder.AddParam(PlayerNameById(pair.Key));
				string resourceEntryString = CreateResourceEntryString(pair.Value.Resources);
				logEntryBuilder.AddParam(resourceEntryString);

				logEntry.text = logEntryBuilder.ToString();
				// Setting the color here stops CreateGameLogEntries from replacing it with the
				// default color.
				logEntry.playerColor = ColorHelper.GetHudColorBySlotId(pair.Key);
				logEntry.almanacEntryId = "almanac_10";

				logEntries.Add(logEntry);
			}
			return logEntries;
		}

		/// <summary>
		/// Names the player handing over cards, followed by the string form of ResourcesToHandOver.
		/// </summary>
		private List<GameLogEntryConfiguration> HandOverResourcesToRobberGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			logEntry.AddParam(actionState.CyrevioGameActionState.AsRobbedResources.ResourcesToHandOver.ToString());
			logEntry.AlmanacEntryId = "almanac_38";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Names the player who moved the robber and links the robber almanac entry.
		/// </summary>
		private List<GameLogEntryConfiguration> MoveRobberGenerate()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			logEntry.AlmanacEntryId = "almanac_38";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// One action id covers both robber and pirate. When the selected piece type is Robber, the
		/// base robber text is used; otherwise the current action's key is used.
		/// </summary>
		private List<GameLogEntryConfiguration> MovePiratRobberGenerate()
		{
			GameLogStringBuilder logEntry;
			if (actionState.CyrevioGameActionState.AsCandidates.SelectedType == GamePieceType.Robber)
			{
				logEntry = new GameLogStringBuilder(new LString("cyrevio_gamelog_Base_Robber_Move"));
			}
			else
			{
				logEntry = new GameLogStringBuilder(GetCurrentActionString());
			}
			logEntry.AddParam(ActionPlayerName);
			logEntry.AlmanacEntryId = "almanac_38";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Chooses between the base and the pirate stealing text in the same way as the move
		/// generator. The parameters are the victim first and the actor second.
		/// </summary>
		private List<GameLogEntryConfiguration> StealPirateRobberGenerate()
		{
			GameLogStringBuilder logEntry;
			if (actionState.CyrevioGameActionState.AsCandidates.SelectedType == GamePieceType.Robber)
			{
				logEntry = new GameLogStringBuilder(new LString("cyrevio_gamelog_Base_SelectPlayerToRob"));
			}
			else
			{
				logEntry = new GameLogStringBuilder(new LString("cyrevio_gamelog_Seafarer_RobberPirat_SelectPlayer"));
			}

			// SelectedPlayer is cast to int and then used by PlayerNameById as an index into
			// CommonPlayerStates.
			int victimId = (int)actionState.CyrevioGameActionState.AsSelectAblePlayers.SelectedPlayer;
			logEntry.AddParam(PlayerNameById(victimId));
			logEntry.AddParam(ActionPlayerName);
			logEntry.AlmanacEntryId = "almanac_38";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Base rob text, with the victim first and the actor second, in the same order as the
		/// robber branch of StealPirateRobberGenerate.
		/// </summary>
		private List<GameLogEntryConfiguration> RobPlayerGenerate()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(new LString("cyrevio_gamelog_Base_SelectPlayerToRob"));
			int victimId = (int)actionState.CyrevioGameActionState.AsSelectAblePlayers.SelectedPlayer;
			logEntry.AddParam(PlayerNameById(victimId));
			logEntry.AddParam(ActionPlayerName);
			logEntry.AlmanacEntryId = "almanac_38";
			return CreateEntriesFromLogString(logEntry);
		}


		/// <summary>
		/// Always logs the fog-field reveal line. When the revealed tile is desert or water, it
		/// adds a second line under the current action key naming the player whose turn it is.
		/// While the start phase runs, that is the active start-phase player; afterwards it is the
		/// normal active player.
		/// </summary>
		private List<GameLogEntryConfiguration> ShowFogFieldTreasureGenerator()
		{

			List<GameLogStringBuilder> logEntries = new List<GameLogStringBuilder>();
			GameLogStringBuilder fogFieldGenerator = new GameLogStringBuilder(new LString("cyrevio_gamelog_Seafarer_Check_FogField"));
			logEntries.Add(fogFieldGenerator);

			FogField_GameActionState fogField = actionState.CyrevioGameActionState.AsFogField;

			if (fogField.TileType == TileTypes.Desert || fogField.TileType == TileTypes.Water)
			{
				GameLogStringBuilder generator1 = new GameLogStringBuilder(GetCurrentActionString());
				int playerId;
				if (BaseStartPhaseRule.IsStartphaseFinished(gameState.CyrevioGameState))
				{
					playerId = gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState);
				}
				else
				{
					playerId = gameState.CyrevioGameState.Match.GetActiveStartPhasePlayerId(gameState.CyrevioGameState);
				}
				generator1.AddParam(PlayerNameById(playerId));
				logEntries.Add(generator1);
			}

			// Set after the builder was added to the list, which still works because it is the
			// same object. Only the first entry gets an almanac id.
			fogFieldGenerator.AlmanacEntryId = "almanac_05";
			return CreateEntriesFromLogStrings(logEntries);
		}

		/// <summary>
		/// Uses a fixed key, so every settlement id in the table (base, start phase, Cak, Seafarer
		/// and combined) produces the same text with almanac_26.
		/// </summary>
		private List<GameLogEntryConfiguration> BuildSettlementGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder((LString)"cyrevio_gamelog_Base_BuildSettlement");
			logEntry.AddParam(ActionPlayerName);
			logEntry.AlmanacEntryId = "almanac_26";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Start-phase city placement for the Cak and combined modes. It shares almanac_27 with
		/// BuildCityGenerator but uses its own fixed text.
		/// </summary>
		private List<GameLogEntryConfiguration> StartPhaseBuildCityGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder((LString)"cyrevio_gamelog_Cak_StartPhase_BuildCity");
			logEntry.AddParam(ActionPlayerName);
			logEntry.AlmanacEntryId = "almanac_27";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Fixed key shared by the base city, the Cak city and the medicine city placement.
		/// </summary>
		private List<GameLogEntryConfiguration> BuildCityGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder((LString)"cyrevio_gamelog_Base_BuildCity");
			logEntry.AddParam(ActionPlayerName);
			logEntry.AlmanacEntryId = "almanac_27";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Names the buyer of a development card and links almanac_33.
		/// </summary>
		private List<GameLogEntryConfiguration> BuyDevCardGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			logEntry.AlmanacEntryId = "almanac_33";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Names the player who ended the turn.
		/// </summary>
		private List<GameLogEntryConfiguration> EndTurnGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			return CreateEntriesFromLogString(logEntry);
		}

		private List<GameLogEntryConfiguration> CheatGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Lists the resources taken from the bank, read from AsResourceDistributionFromBank, after
		/// the actor's name.
		/// </summary>
		private List<GameLogEntryConfiguration> InventorDistributeGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			string inventorResources = CreateResourceEntryString(actionState.CyrevioGameActionState.AsResourceDistributionFromBank.Resources.Resources);
			logEntry.AddParam(inventorResources);
			logEntry.AlmanacEntryId = "almanac_71";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Localizes the chosen resource type as ingame_labels_ plus the lowercased enum name. A
		/// type named Brick would give ingame_labels_brick.
		/// </summary>
		private List<GameLogEntryConfiguration> MonopolySelectGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			string monopolyResourceType = "ingame_labels_" + actionState.CyrevioGameActionState.AsResourceTypeToChoose.ChosenResourceType.ToString().ToLower();
			// The label is wrapped in its own builder and passed as a nested parameter instead of
			// a string.
			logEntry.AddParam(new GameLogStringBuilder(new LString(monopolyResourceType)));
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Writes one entry per player in AsResourcesFromPlayers other than the actor. Each entry
		/// holds the actor's name, the resources taken and the victim's name. It is used for both
		/// the development-card and the progress-card monopoly.
		/// </summary>
		private List<GameLogEntryConfiguration> MonopolyHandoverGenerator()
		{
			List<GameLogStringBuilder> logEntries = new List<GameLogStringBuilder>();
			foreach (var player in actionState.CyrevioGameActionState.AsResourcesFromPlayers.Resources)
			{
				// Compares int? with int. A null PlayerId never equals a key, so in that case
				// every player gets an entry.
				if(actionState.PlayerId != player.Key){ 
					GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
					logEntry.AddParam(ActionPlayerName);
					string monopolyResources = CreateResourceEntryString(player.Value.Resources);
					logEntry.AddParam(monopolyResources);
					string victimName = PlayerNameById(player.Key);
					logEntry.AddParam(victimName);
					logEntries.Add(logEntry);
				}
			}
			return CreateEntriesFromLogStrings(logEntries);
		}

		/// <summary>
		/// Fixed key shared by all road and ship placement ids mapped to it, with almanac_25.
		/// </summary>
		private List<GameLogEntryConfiguration> BuildRoadGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder((LString)"cyrevio_gamelog_Base_BuildRoad");
			logEntry.AddParam(ActionPlayerName);
			logEntry.AlmanacEntryId = "almanac_25";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Bank trade parameters are the actor, the given bundle and then the wanted bundle, all
		/// read from AsTradeFinish.Offer.
		/// </summary>
		private List<GameLogEntryConfiguration> TradeBankGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			CardBundleModel give = actionState.CyrevioGameActionState.AsTradeFinish.Offer.Give;
			string transferGive = ResourceStringFromCardBundelModel(give);
			logEntry.AddParam(transferGive);
			CardBundleModel want = actionState.CyrevioGameActionState.AsTradeFinish.Offer.Want;
			string transferWant = ResourceStringFromCardBundelModel(want);
			logEntry.AddParam(transferWant);
			logEntry.AlmanacEntryId = "almanac_16";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Same first three parameters as TradeBankGenerator. The accepting player's name is added
		/// fourth, and the entry links almanac_18.
		/// </summary>
		private List<GameLogEntryConfiguration> TradePlayerGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			CardBundleModel give = actionState.CyrevioGameActionState.AsTradeFinish.Offer.Give;
			string transferGive = ResourceStringFromCardBundelModel(give);
			logEntry.AddParam(transferGive);
			CardBundleModel want = actionState.CyrevioGameActionState.AsTradeFinish.Offer.Want;
			string transferWant = ResourceStringFromCardBundelModel(want);
			logEntry.AddParam(transferWant);

			string playerName = PlayerNameById(actionState.CyrevioGameActionState.AsTradeFinish.AcceptedPlayerId);

			logEntry.AddParam(playerName);
			logEntry.AlmanacEntryId = "almanac_18";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Chooses between three texts by comparing the previous and current holder. Previous -1
		/// and current 2 gives New, naming 2. Previous 1 and current 2 gives Change, naming 2 then
		/// 1. Previous 1 and current -1 gives Lose, naming 1. Equal ids create no builder and give
		/// an empty list.
		/// </summary>
		private List<GameLogEntryConfiguration> LongestRoadGenerator()
		{
			GameLogStringBuilder logEntry = null;
			int prevLongestRoadPlayerId = actionState.CyrevioGameActionState.AsLongestRoad.PreviousLongestRoadPlayerId;
			int curLongestRoadPlayerId = actionState.CyrevioGameActionState.AsLongestRoad.CurrentLongestRoadPlayerId;
			if (prevLongestRoadPlayerId == NO_PLAYER && curLongestRoadPlayerId != NO_PLAYER)
			{
				logEntry = new GameLogStringBuilder((LString)"cyrevio_gamelog_Base_LongestRoad_New");
				logEntry.AddParam(PlayerNameById(curLongestRoadPlayerId));
			}
			else if (prevLongestRoadPlayerId != curLongestRoadPlayerId && curLongestRoadPlayerId != NO_PLAYER)
			{
				logEntry = new GameLogStringBuilder((LString)"cyrevio_gamelog_Base_LongestRoad_Change");
				logEntry.AddParam(PlayerNameById(curLongestRoadPlayerId));
				logEntry.AddParam(PlayerNameById(prevLongestRoadPlayerId));
			}
			else if (prevLongestRoadPlayerId != curLongestRoadPlayerId && curLongestRoadPlayerId == NO_PLAYER)
			{
				logEntry = new GameLogStringBuilder((LString)"cyrevio_gamelog_Base_LongestRoad_Lose");
				logEntry.AddParam(PlayerNameById(prevLongestRoadPlayerId));
			}
			// The almanac id is set only when an entry exists. The null builder still goes to
			// CreateEntriesFromLogString, which then returns no entries.
			if (logEntry != null) logEntry.AlmanacEntryId = "almanac_37";

			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// New when the army title goes from nobody to a player, and Change, naming the new holder
		/// and then the old one, when it moves between players. Equal ids give no entry.
		/// </summary>
		private List<GameLogEntryConfiguration> LargestArmyGenerator()
		{
			GameLogStringBuilder logEntry = null;
			int prevLargestArmyPlayerId = actionState.CyrevioGameActionState.AsLargestArmy.PreviousLargestArmyPlayerId;
			int curLargestArmyPlayerId = actionState.CyrevioGameActionState.AsLargestArmy.CurrentLargestArmyPlayerId;
			if (prevLargestArmyPlayerId == NO_PLAYER && curLargestArmyPlayerId != NO_PLAYER)
			{
				logEntry = new GameLogStringBuilder((LString)"cyrevio_gamelog_Base_LargestArmy_New");
				logEntry.AddParam(PlayerNameById(curLargestArmyPlayerId));
			}
			else if (prevLargestArmyPlayerId != curLargestArmyPlayerId)
			{
				logEntry = new GameLogStringBuilder((LString)"cyrevio_gamelog_Base_LargestArmy_Change");
				logEntry.AddParam(PlayerNameById(curLargestArmyPlayerId));
				logEntry.AddParam(PlayerNameById(prevLargestArmyPlayerId));
			}
			if (logEntry != null) logEntry.AlmanacEntryId = "almanac_34";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Same New/Change pattern as the largest army, applied to the harbor master title, with
		/// almanac_52.
		/// </summary>
		private List<GameLogEntryConfiguration> HaborMasterGenerator()
		{
			GameLogStringBuilder logEntry = null;
			int prevPlayerId = actionState.CyrevioGameActionState.AsHarborMaster.PreviousHarborMasterPlayerId;
			int curPlayerId = actionState.CyrevioGameActionState.AsHarborMaster.CurrentHarborMasterPlayerId;
			if (prevPlayerId == NO_PLAYER && curPlayerId != NO_PLAYER)
			{
				logEntry = new GameLogStringBuilder((LString)"cyrevio_gamelog_Base_HarborMaster_New");
				logEntry.AddParam(PlayerNameById(curPlayerId));
			}
			else if (prevPlayerId != curPlayerId)
			{
				logEntry = new GameLogStringBuilder((LString)"cyrevio_gamelog_Base_HarborMaster_Change");
				logEntry.AddParam(PlayerNameById(curPlayerId));
				logEntry.AddParam(PlayerNameById(prevPlayerId));
			}
			if (logEntry != null) logEntry.AlmanacEntryId = "almanac_52";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// One entry per winner in AsWinLosePlayers. Each entry carries the acting player's name
		/// and the victory points that CyrevioGameUtils computes for that winner's id.
		/// </summary>
		private List<GameLogEntryConfiguration> WinGameGenerator()
		{
			List<GameLogStringBuilder> logEntries = new List<GameLogStringBuilder>();
			foreach (int winnerId in actionState.CyrevioGameActionState.AsWinLosePlayers.Winners)
			{
				GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
				logEntry.AddParam(ActionPlayerName);
				int vp = CyrevioGameUtils.GetVictoryPointsForCurrentExpansion(winnerId, gameState.CyrevioGameState, true, -1);
				logEntry.AddParam(vp.ToString());
				logEntries.Add(logEntry);
			}
			return CreateEntriesFromLogStrings(logEntries);
		}

		/// <summary>
		/// Parameters are the actor's name, the localized improvement type and the player's level
		/// for that type as stored in the inventory.
		/// </summary>
		private List<GameLogEntryConfiguration> BuyCityImprovementGenerator()
		{

			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			logEntry.AddParam(CityImpovementTypeString(actionState.CyrevioGameActionState.AsImprovementCost.Type));
			logEntry.AddParam(UpgradedCityImprovementLevel);
			logEntry.AlmanacEntryId = "almanac_59";
			return CreateEntriesFromLogString(logEntry);

		}

		/// <summary>
		/// Building and losing a metropolis both link almanac_62 and differ only by key.
		/// </summary>
		private List<GameLogEntryConfiguration> BuildMetropoleGenerator()
		{

			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			logEntry.AlmanacEntryId = "almanac_62";
			return CreateEntriesFromLogString(logEntry);

		}

		private List<GameLogEntryConfiguration> LoseMetropoleGenerator()
		{

			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			logEntry.AlmanacEntryId = "almanac_62";
			return CreateEntriesFromLogString(logEntry);

		}

		/// <summary>
		/// All knight actions link almanac_58. Build, activate and move each name only the actor.
		/// </summary>
		private List<GameLogEntryConfiguration> BuildKnightGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			logEntry.AlmanacEntryId = "almanac_58";
			return CreateEntriesFromLogString(logEntry);
		}

		private List<GameLogEntryConfiguration> ActivateKnightGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			logEntry.AlmanacEntryId = "almanac_58";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Adds the level text from UpgradedKnightLevel after the actor's name.
		/// </summary>
		private List<GameLogEntryConfiguration> UpgradeKnightGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			logEntry.AddParam(UpgradedKnightLevel);
			logEntry.AlmanacEntryId = "almanac_58";
			return CreateEntriesFromLogString(logEntry);
		}

		private List<GameLogEntryConfiguration> MoveKnightGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			logEntry.AlmanacEntryId = "almanac_58";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Fixed key shared by the Cak and combined remove-robber ids.
		/// </summary>
		private List<GameLogEntryConfiguration> RemoveRobberKnightGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder((LString)"cyrevio_gamelog_Cak_RemoveRobber");
			logEntry.AddParam(ActionPlayerName);
			logEntry.AlmanacEntryId = "almanac_58";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Names the active player first and the action's player second.
		/// </summary>
		private List<GameLogEntryConfiguration> ReplaceKnightGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
            logEntry.AddParam(ActivePlayerName);
			logEntry.AddParam(ActionPlayerName);
			logEntry.AlmanacEntryId = "almanac_58";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Names the wall builder and links almanac_61.
		/// </summary>
		private List<GameLogEntryConfiguration> BuildWallGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			logEntry.AlmanacEntryId = "almanac_61";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Used for science bonus and treasure choices. It lists the resources chosen in
		/// AsResourcesToChoose after the actor's name.
		/// </summary>
		private List<GameLogEntryConfiguration> GenericChooseResourceDistributionGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			string monopolyResources = CreateResourceEntryString(actionState.CyrevioGameActionState.AsResourcesToChoose.ChosenResources.Resources);
			logEntry.AddParam(monopolyResources);
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Starts from an empty bundle and adds each gold field's chosen resources. One entry
		/// therefore lists the total across all gold fields, not one entry per field.
		/// </summary>
		private List<GameLogEntryConfiguration> GoldfieldDistributionGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			CardBundleModel goldResources = CardBundleModel.CreateEmpty();
			foreach (ResourcesToChoose_GameActionState resourceToChoose in actionState.CyrevioGameActionState.AsGoldfield.GoldFields.Values)
			{
				goldResources.Add(resourceToChoose.ChosenResources);
			}
			string goldResourceEntryString = CreateResourceEntryString(goldResources.Resources);
			logEntry.AddParam(goldResourceEntryString);
			logEntry.AlmanacEntryId = "almanac_04";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Cak roll parameters are the actor, the sum of two dice, the localized event die and then
		/// the red die value.
		/// </summary>
		private List<GameLogEntryConfiguration> CaKRollDiceResultGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			logEntry.AddParam(CaKDiceResult);
			logEntry.AddParam(CaKEventDiceResult);
			logEntry.AddParam(CakRedDiceResult);
			logEntry.AlmanacEntryId = "almanac_42";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// One entry per player in AsProgressCardDistribution, with the player's name and the
		/// localized category of the card drawn.
		/// </summary>
		private List<GameLogEntryConfiguration> DistributeProgressCardGenerator()
		{
			List<GameLogStringBuilder> logEntries = new List<GameLogStringBuilder>();
			foreach (KeyValuePair<int, ProgressCard> progressCard in actionState.CyrevioGameActionState.AsProgressCardDistribution.ProgressCards)
			{
				GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
				logEntry.AddParam(PlayerNameById(progressCard.Key));
				logEntry.AddParam(CityImpovementTypeString(progressCard.Value.CategoryType));
				logEntries.Add(logEntry);
			}
			return CreateEntriesFromLogStrings(logEntries);
		}

		/// <summary>
		/// The count parameter is always the literal "1".
		/// </summary>
		private List<GameLogEntryConfiguration> DiscardProgressCardGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			logEntry.AddParam("1");
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Names the actor and the localized label of the played progress card.
		/// </summary>
		private List<GameLogEntryConfiguration> PlayedProgressCardGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			logEntry.AddParam(PlayedProgressCard);
			return CreateEntriesFromLogString(logEntry);
		}

		private List<GameLogEntryConfiguration> PlayProgressVictoryGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			logEntry.AlmanacEntryId = "almanac_23";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Names the actor and the total amount distributed to that player, as computed by
		/// TotalDistributedResourceAmount.
		/// </summary>
		private List<GameLogEntryConfiguration> PlayProgressMiningOrIrregationGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			logEntry.AddParam(TotalDistributedResourceAmount);
			logEntry.AlmanacEntryId = "almanac_68";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Names the active player of the match instead of the action's player.
		/// </summary>
		private List<GameLogEntryConfiguration> GenericCurrentActivePlayerNameGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			int playerId = gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState);
			logEntry.AddParam(PlayerNameById(playerId));
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Default text for many ids: the current action's key with the actor's name as its only
		/// parameter.
		/// </summary>
		private List<GameLogEntryConfiguration> GenericActionPlayerNameGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Produces the same output as GenericActionPlayerNameGenerator, adding only the actor's
		/// name.
		/// </summary>
		private List<GameLogEntryConfiguration> GenericActionPlayerNameAndPositionGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Parameters are the actor, the resources chosen and then the selected player, all read
		/// from AsMasterMerchant.
		/// </summary>
		private List<GameLogEntryConfiguration> MasterMerchantGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			string cost = CreateResourceEntryString(actionState.CyrevioGameActionState.AsMasterMerchant.ChosenResources.Resources);
			logEntry.AddParam(cost);
			logEntry.AddParam(PlayerNameById(actionState.CyrevioGameActionState.AsMasterMerchant.SelectedPlayer));
			logEntry.AlmanacEntryId = "almanac_88";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Three outcomes. When Skip is true (null counts as false), the _Skip variant names the
		/// actor. When ChoosenPlayer is -1, a fixed text with no parameters is used. Otherwise the
		/// parameters are the chosen player, the resources taken from that player and the actor.
		/// </summary>
		private List<GameLogEntryConfiguration> SelectPlayerCommercialHarborGenerator()
		{
			if (actionState.CyrevioGameActionState.AsCommercialHarbor.Skip.GetValueOrDefault(false))
			{
				GameLogStringBuilder logEntrySkip = new GameLogStringBuilder(GetCurrentActionString("_Skip"));
				logEntrySkip.AddParam(ActionPlayerName);
				logEntrySkip.AlmanacEntryId = "almanac_86";
				return CreateEntriesFromLogString(logEntrySkip);
			}else if( actionState.CyrevioGameActionState.AsCommercialHarbor.ChoosenPlayer == -1)
			{
				// This case has no almanac id, unlike the other two.
				GameLogStringBuilder logEntry2 = new GameLogStringBuilder(new LString("ingame_progresscard_commercialHarbor_noPlayer_text"));
				return CreateEntriesFromLogString(logEntry2);
			}
			else
			{ 
				GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
				logEntry.AddParam(PlayerNameById((int)actionState.CyrevioGameActionState.AsCommercialHarbor.ChoosenPlayer));
				string resource = CreateResourceEntryString(actionState.CyrevioGameActionState.AsCommercialHarbor.PlayerResource.Resources);
				logEntry.AddParam(resource);
				logEntry.AddParam(ActionPlayerName);
				logEntry.AlmanacEntryId = "almanac_86";
				return CreateEntriesFromLogString(logEntry);
			}
		}

		/// <summary>
		/// Second commercial harbor step. Parameters are the active player, the opponent's
		/// resources and then the action's player.
		/// </summary>
		private List<GameLogEntryConfiguration> SelectedCommodityCommercialHarborGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
            logEntry.AddParam(ActivePlayerName);
			string resource = CreateResourceEntryString(actionState.CyrevioGameActionState.AsCommercialHarbor.OponentResource.Resources);
			logEntry.AddParam(resource);
			logEntry.AddParam(ActionPlayerName);
			logEntry.AlmanacEntryId = "almanac_86";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// The number of lost cards is the total amount of the saboteur's chosen resources; for
		/// example, 2 and 1 give "3".
		/// </summary>
		private List<GameLogEntryConfiguration> SaboteurGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			int cardsLost = actionState.CyrevioGameActionState.AsSaboteur.ChosenResources.GetTotalAmount();
			logEntry.AddParam(cardsLost.ToString());
			logEntry.AlmanacEntryId = "almanac_81";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Parameters are the active player, the action's player and then the resources handed
		/// over.
		/// </summary>
		private List<GameLogEntryConfiguration> WeddingGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActivePlayerName);
			logEntry.AddParam(ActionPlayerName);
			string resourcesLostString = CreateResourceEntryString(actionState.CyrevioGameActionState.AsWedding.ChosenResources.Resources);
			logEntry.AddParam(resourcesLostString);
			logEntry.AlmanacEntryId = "almanac_79";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Names the player whose road was removed when DiplomatRemovedRoadPlayerId is set in the
		/// intermediate state, and the actor otherwise.
		/// </summary>
		private List<GameLogEntryConfiguration> DiplomatGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			if (gameState.CyrevioGameState.IntermediateState.DiplomatRemovedRoadPlayerId == null)
			{
				logEntry.AddParam(ActionPlayerName);
			}
			else
			{
				logEntry.AddParam(PlayerNameById((int)gameState.CyrevioGameState.IntermediateState.DiplomatRemovedRoadPlayerId ));
			}
			logEntry.AlmanacEntryId = "almanac_77";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Names the active player and then the target chosen in AsSelectAblePlayers.
		/// </summary>
		private List<GameLogEntryConfiguration> SpyGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActivePlayerName);
			int aimedPlayerId = (int)actionState.CyrevioGameActionState.AsSelectAblePlayers.SelectedPlayer;
			logEntry.AddParam(PlayerNameById(aimedPlayerId));
			logEntry.AlmanacEntryId = "almanac_82";
			return CreateEntriesFromLogString(logEntry);
		}

		/// <summary>
		/// Unlike MonopolyHandoverGenerator, no player is skipped. Each player in
		/// AsResourcesFromPlayers gets an entry with the actor's name, that player's lost resources
		/// and that player's name.
		/// </summary>
		private List<GameLogEntryConfiguration> BishopRobPlayerGenerator()
		{
			List<GameLogStringBuilder> logEntries = new List<GameLogStringBuilder>();
			foreach (var player in actionState.CyrevioGameActionState.AsResourcesFromPlayers.Resources)
			{
				GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
				logEntry.AddParam(ActionPlayerName);

				string lostResources = CreateResourceEntryString(player.Value.Resources);
				logEntry.AddParam(lostResources);
				logEntry.AddParam(PlayerNameById(player.Key));
				logEntry.AlmanacEntryId = "almanac_76";
				logEntries.Add(logEntry);

			}
			return CreateEntriesFromLogStrings(logEntries);
		}

		/// <summary>
		/// Names the active player first and the action's player second.
		/// </summary>
		private List<GameLogEntryConfiguration> DeserterSelectKnightGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActivePlayerName);
			logEntry.AddParam(ActionPlayerName);
			logEntry.AlmanacEntryId = "almanac_83";
			return CreateEntriesFromLogString(logEntry);
		}

		private List<GameLogEntryConfiguration> DeserterBuildKnightGenerator()
		{
			GameLogStringBuilder logEntry = new GameLogStringBuilder(GetCurrentActionString());
			logEntry.AddParam(ActionPlayerName);
			logEntry.AlmanacEntryId = "almanac_83";
			return CreateEntriesFromLogString(logEntry);
		}


		/// <summary>
		/// Converts a player id into a display name. It indexes CommonPlayerStates with the id and
		/// resolves that state's CommunicationId through PlayerCollection. The id must be a valid
		/// list index, so -1 makes the indexer throw.
		/// </summary>
		private static string PlayerNameById(int playerId)
		{
			return PlayerCollection.Instance.GetNameById(gameState.CommonPlayerStates[playerId].CommunicationId);
		}

		/// <summary>
		/// Name of the player whose turn it is in the match, regardless of who performed the
		/// action.
		/// </summary>
		private static string ActivePlayerName()
		{
			int playerId = gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState);
			string playerName = PlayerNameById(playerId);
			return playerName;
		}

		/// <summary>
		/// Name of the player who performed the action, or null when the action has no player id.
		/// </summary>
		private static string ActionPlayerName()
		{
			if (actionState.PlayerId != null)
			{
				string playerName = PlayerNameById((int)actionState.PlayerId);
				return playerName;
			}
			return null;
		}

		/// <summary>
		/// Name of the player recorded as the match's start player.
		/// </summary>
		private static string StartPlayerName()
		{
			string playerName = PlayerNameById(gameState.CyrevioGameState.Match.StartPlayerId);
			return playerName;
		}

		/// <summary>
		/// Sums every value in DiceValues; values 4 and 3 return "7".
		/// </summary>
		private static string DiceResult()
		{
			int sum = 0;
			foreach (int dice in actionState.CyrevioGameActionState.AsBaseRollDice.DiceValues)
			{
				sum += dice;
			}
			return sum.ToString();
		}

		/// <summary>
		/// Sums only the first two dice values. Values 2, 5 and anything after give "7". Fewer than
		/// two values throws an out-of-range exception.
		/// </summary>
		private static string CaKDiceResult()
		{
			int sum = 0;
			for (int i = 0; i < 2; i++)
			{
				sum += actionState.CyrevioGameActionState.AsBaseRollDice.DiceValues[i];
			}
			return sum.ToString();
		}

		/// <summary>
		/// Reads the event die state from the game state through BaseRollDiceRule, then localizes
		/// ingame_event_dice_ plus its enum name.
		/// </summary>
		private static string CaKEventDiceResult()
		{
			EventDiceState diceResult = BaseRollDiceRule.GetEventDiceState(gameState.CyrevioGameState);
			GameLogStringBuilder eventDiceResult = new GameLogStringBuilder(new LString("ingame_event_dice_" + diceResult.ToString()));
			return eventDiceResult.ToString();
		}

		/// <summary>
		/// Returns the value at index 1. With dice 2 and 5 this gives "5", while CaKDiceResult
		/// gives "7".
		/// </summary>
		private static string CakRedDiceResult()
		{
			return actionState.CyrevioGameActionState.AsBaseRollDice.DiceValues[1].ToString();
		}

		/// <summary>
		/// Formats the selected position as semicolon-separated numbers. A corner gives three
		/// faces, an edge two faces and a face x and y, checked in that order. When no position
		/// type is set, the result is an empty string.
		/// </summary>
		private static string SelectedPosition()
		{
			string logString = string.Empty;
			if (actionState.CyrevioGameActionState.AsCandidates.SelectedPosition.AsCornerPos != null)
			{
				logString += actionState.CyrevioGameActionState.AsCandidates.SelectedPosition.AsCornerPos.FaceA.ToString() + "; ";
				logString += actionState.CyrevioGameActionState.AsCandidates.SelectedPosition.AsCornerPos.FaceB.ToString() + "; ";
				logString += actionState.CyrevioGameActionState.AsCandidates.SelectedPosition.AsCornerPos.FaceC.ToString();

			}
			else if (actionState.CyrevioGameActionState.AsCandidates.SelectedPosition.AsEdgePos != null)
			{
				logString += actionState.CyrevioGameActionState.AsCandidates.SelectedPosition.AsEdgePos.FaceA.ToString() + "; ";
				logString += actionState.CyrevioGameActionState.AsCandidates.SelectedPosition.AsEdgePos.FaceB.ToString();
			}
			else if (actionState.CyrevioGameActionState.AsCandidates.SelectedPosition.AsFacePos != null)
			{
				logString += actionState.CyrevioGameActionState.AsCandidates.SelectedPosition.AsFacePos.X.ToString() + "; ";
				logString += actionState.CyrevioGameActionState.AsCandidates.SelectedPosition.AsFacePos.Y.ToString();
			}

			return logString;
		}

		/// <summary>
		/// Merges ResourcesPerPlayerPerTile into one bundle per player. For each tile, each
		/// player's bundle is added to that player's running total, which starts as an empty bundle
		/// the first time the player appears. A player with one card from one tile and two from
		/// another ends up with one bundle holding all three. Players on no tile are absent from
		/// the result.
		/// </summary>
		private static Dictionary<int, CardBundleModel> DistributedResourcesOfPlayers()
		{
			Dictionary<int, CardBundleModel> result = new Dictionary<int, CardBundleModel>();
			foreach (KeyValuePair<HexGridPosition, Dictionary<int, CardBundleModel>> entry in
				actionState.CyrevioGameActionState.AsResourceDistribution.ResourcesPerPlayerPerTile)
			{
				foreach (KeyValuePair<int, CardBundleModel> pair in entry.Value)
				{
					if (!result.ContainsKey(pair.Key))
					{
						result.Add(pair.Key, CardBundleModel.CreateEmpty());
					}
					result[pair.Key].Add(pair.Value);
				}
			}
			return result;
		}

		/// <summary>
		/// Wrapper that formats a bundle's card list through CreateResourceEntryString.
		/// </summary>
		private static string ResourceStringFromCardBundelModel(CardBundleModel transferGive)
		{
			string transfer = CreateResourceEntryString(transferGive.Resources);
			return transfer;
		}

		/// <summary>
		/// Localizes sur_ plus the type name plus _bonus. DistributeProgressCardGenerator also
		/// passes progress card categories here, since they use the same type.
		/// </summary>
		private static string CityImpovementTypeString(CityImprovementType improvementType)
		{
			string cityImprovement = new LString("sur_" + improvementType.ToString() + "_bonus").ToString();
			return cityImprovement;
		}

		/// <summary>
		/// Reads the acting player's stored level for the improvement type named in the action.
		/// PlayerId must be set, or the cast throws.
		/// </summary>
		private static string UpgradedCityImprovementLevel()
		{
			CityImprovementType changedImprovmentType = actionState.CyrevioGameActionState.AsImprovementCost.Type;
			return gameState.CyrevioGameState.Player[(int)actionState.PlayerId].Inventory.CityImprovements[changedImprovmentType].ToString();
		}

		/// <summary>
		/// Looks up the unit at the selected position. Knight_Strong maps to "2", and any other
		/// piece type maps to "3".
		/// </summary>
		private static string UpgradedKnightLevel()
		{
			HexGridPosition knightPosition = actionState.CyrevioGameActionState.AsCandidates.SelectedPosition;
			PositionedGamePiece knight = BoardQuery.GetUnitAtPosition(gameState.CyrevioGameState, knightPosition);
			if (knight.Piece.Type == GamePieceType.Knight_Strong)
			{
				return "2";
			}
			return "3";
		}

		/// <summary>
		/// Localizes ingame_progresscard_label_ plus the lowercased type name of the played
		/// progress card.
		/// </summary>
		private static string PlayedProgressCard()
		{
			return new LString("ingame_progresscard_label_" + actionState.CyrevioGameActionState.AsPlayCard.Card.AsProgressCard.CardType.ToString().ToLower()).ToString();
		}

		/// <summary>
		/// Recomputes the merged distribution and returns the acting player's total. If that player
		/// is missing from it, the dictionary lookup throws KeyNotFoundException.
		/// </summary>
		private static string TotalDistributedResourceAmount()
		{
			Dictionary<int, CardBundleModel> playerResources = DistributedResourcesOfPlayers();
			return playerResources[actionState.PlayerId.Value].GetTotalAmount().ToString();
		}

		/// <summary>
		/// For each player state, builds a sub-text from locakey whose parameters are the results
		/// of the given functions, called in order with that player's SlotIdx. The sub-text is then
		/// added as one parameter of entry, so with three players entry gains three parameters.
		/// </summary>
		private static void ForEachPlayer(GameLogStringBuilder entry, string locakey, params Func<int, string>[] actions)
		{
			foreach (CommonPlayerState playerState in gameState.CommonPlayerStates)
			{
				GameLogStringBuilder entryStringBuilder = new GameLogStringBuilder(new LString(locakey));
				foreach (Func<int, string> action in actions)
				{
					entryStringBuilder.AddParam(action.Invoke(playerState.SlotIdx));
				}
				entry.AddParam(entryStringBuilder);
			}
		}
    }
}
