/*
 * Holds per-turn AI analysis for one player and computes each piece lazily. The first read of a
 * property or per-player method calls a helper such as RevenuesAndAttractivenessFunctions,
 * DegreesOfFreedom, LongRoads, RobberFunctions or KnightForce, stores the result, and returns that
 * stored value until it is dropped. The constructor records the player id, builds the player and
 * opponent lists from the board, and runs UpdateCache once; callers then call UpdateCache with
 * each new game state and set of valid actions. UpdateCache asks CyrevioBoardCache which board
 * parts changed and drops only the dependent road, settlement, unit and city results. It then
 * stores a strategy and expansion value on the player and always drops the resource, robber,
 * emergency and building-project results. Several getters read other cached values through this
 * object, so one read can fill several caches.
 */
using System.Linq;
using System.Collections.Generic;
using Cyrevio.GameLogic.Controllers;
using Cyrevio.GameLogic.Controllers.AI;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;
using System.Diagnostics;

namespace Cyrevio.GameLogic.Model.Advanced
{
	using ProgressCard = Cyrevio.GameLogic.Controllers.AI.ProgressCard; // the AI's view of a progress card, not the model's card
	// ReSharper disable CompareOfFloatsByEqualityOperator
	// ReSharper disable RedundantLogicalConditionalExpressionOperand
	// ReSharper disable InconsistentNaming
	/// <summary>
	/// This contains the cache of data used by AIs.  All AIs with operate off a Data Cache rather than modify it.
	/// This allows AI to be as memory free between instances as possible.  All cached data is cleared per AI instance
	/// so there is no need to explicity free unused data in the cache.
	/// </summary>
	public class CyrevioPlayerDataCache
	{
		#region Fields

		/// <summary>
		/// Fixed at construction. It is the subject of the active-player properties, of the
		/// dirty-flag queries and of the caches that take no player argument.
		/// </summary>
		private readonly int playerId;
		/// <summary>
		/// Replaced on every UpdateCache. Board and CornerGraph are looked up by this state on each
		/// access, so they follow it.
		/// </summary>
		private CyrevioGameState gameState;
		private ActionMultiMap validActions;
		private AIBoardData board;

		/// <summary>
		/// The lazily computed fields below use null to mean not yet computed, so a helper that
		/// returns null is called again on the next read.
		/// </summary>
		private Dictionary<FacePosition, ResourceDistribution> tileResourceDistributions = null;

		private ResourceDistribution globalResourceDistribution = null;
		private Dictionary<FastCorner, ResourceDistribution> cornerResourceDistributions = null;
		private List<AIBuildingProject> buildingProjects = null;
		private List<AIBuildingProject> buildableBuildingProjects = null;
		private TradingTableData tradingTableData = null;

		private Dictionary<int, ResourceDistribution> playerDistributionPerPlayer = null;
		/// <summary>
		/// Last expected-resource vector seen for PlayerId. Unlike the other caches it is never
		/// reset, so ActivePlayerExpectedResources falls back to it when PlayerId is missing from
		/// the distribution map.
		/// </summary>
		private ResourceVector currentPlayerExpectedResources;
		private Dictionary<int, ResourceVector> playerExpectedResources = null;
		private Dictionary<int, ProbabilityDistribution> playerResourceConvolution4PerPlayer = null;
		private Dictionary<int, AttractiveList<CornerPosition>> attractiveCitiesListPerPlayer = null;

		/// <summary>
		/// Per-player maps are read with TryGetValue, so a stored null counts as computed and is
		/// reused until the map is cleared.
		/// </summary>
		private Dictionary<int, Attractive<CornerPathNode>> bestPointOfSettlementPerPlayer = null;
		private Dictionary<int, Attractive<CornerPathNode>> bestPointOfFogDiscoverPerPlayer = null;
		private Dictionary<int, Attractive<CornerPathNode>> bestAlternativePointOfSettlementPerPlayer = null;



		private Dictionary<int, Attractive<CornerPosition>> bestPointForCityPerPlayer = null;
		private Dictionary<int, Attractive<CornerPosition>> bestPointForCityWallPerPlayer = null;
		private Dictionary<int, Dictionary<FastCorner, CornerPathNode>> shortestSettlementPathMapPerPlayer = null;
		private Dictionary<int, Dictionary<FastCorner, double>> cornerAttractivenessPerPlayer = null;
		private Dictionary<int, Dictionary<FastCorner, double>> fogAttractivenessPerPlayer = null;
		private Dictionary<int, AttractiveList<CornerPathNode>> attractiveSettlementListPerPlayer = null;
		private Dictionary<int, AttractiveList<CornerPathNode>> attractiveFogDiscoverListPerPlayer = null;
		/// <summary>
		/// These five maps are static and shared by every instance. Each constructor call replaces
		/// them with new empty maps, and any instance's dirty methods clear them for all instances.
		/// </summary>
		private static Dictionary<int, Dictionary<FastCorner, CornerPathNode>> shortestRoadTargetPathMapPerPlayer = null;
		private static Dictionary<int, List<HashSet<FastCorner>>> roadClustersPerPlayer = null;
		private static Dictionary<int, CornerPathNode> longestRoadPerPlayer = null;
		private static Dictionary<int, int> longestRoadLengthPerPlayer = null;

		private static Dictionary<int, int> fogDistancePerPlayer = null;


		private Dictionary<FastCorner, Competitor> degreeOfCompetitionMap = null;
		private Attractive<CornerPathNode> activeEnd = null;
		private CornerPathNode virtualLongestRoadLink = null;
		private CornerPathNode virtualLongestRoad = null;
		private List<CornerPathNode> longestPathPerCluster = null;
		private Dictionary<CaseOfEmergencyType, CaseOfEmergency> casesOfEmergency = null;

		private Dictionary<FacePosition, double> tileDisturbanceFactor = null;
		private Dictionary<int, Dictionary<FacePosition, double>> individualTileDisturbanceFactor = null;
		private Dictionary<int, double> probabilityOfMostDemandResourcePerPlayer = null;
		private Dictionary<ProgressCardType, ProgressCard> progressCards = null;




		private Dictionary<FastCorner, List<KnightForce.KnightTask>> knightCornerTasks = null;
		private List<AIPlayerData> opponents;
		private List<int> playerIds;
		private List<int> opponentIds;

		private CharacterBehavior.AISkillTable skillTable;

		private AIMemoryState memoryState;
		/// <summary>
		/// These are public fields, so outside code can set them. The dirty methods reset them to
		/// null, which makes PointsOfSettlement and PointsOfSettlementAdvanced recompute.
		/// </summary>
		public HashSet<FastCorner> pointsOfSettlementAdvanced = null;
		public HashSet<FastCorner> pointsOfSettlement = null;

		#endregion

		#region Constructors

		/// <summary>
		/// memory is null on this first update, so MemoryState stays null until a later UpdateCache
		/// supplies one.
		/// </summary>
		public CyrevioPlayerDataCache(int playerId, CyrevioGameState gameState, ActionMultiMap validActions)
		{
			// Must be set before InitCache, which filters the opponent list by PlayerId.
			this.playerId = playerId;
			InitCache(gameState);
			UpdateCache(gameState, validActions, null);
		}
		#endregion

		#region Functions

		/// <summary>
		/// Allocates the per-player maps that must exist before any TryGetValue or Clear call, and
		/// builds the id and opponent lists once from the board. UpdateCache does not rebuild these
		/// lists, so the player set is fixed for the life of the cache. Caches that use null as
		/// their empty marker are left unallocated.
		/// </summary>
		private void InitCache(CyrevioGameState gameState)
		{
			// Set first because Board looks up the board through GameState.
			this.gameState = gameState;
			playerResourceConvolution4PerPlayer = new Dictionary<int, ProbabilityDistribution>();
			attractiveCitiesListPerPlayer = new Dictionary<int, AttractiveList<CornerPosition>>();
			bestPointOfSettlementPerPlayer = new Dictionary<int, Attractive<CornerPathNode>>();
			bestPointOfFogDiscoverPerPlayer = new Dictionary<int, Attractive<CornerPathNode>>();
			bestAlternativePointOfSettlementPerPlayer = new Dictionary<int, Attractive<CornerPathNode>>();
			bestPointForCityPerPlayer = new Dictionary<int, Attractive<CornerPosition>>();
			bestPointForCityWallPerPlayer = new Dictionary<int, Attractive<CornerPosition>>();
			casesOfEmergency = new Dictionary<CaseOfEmergencyType, CaseOfEmergency>();
			progressCards = new Dictionary<ProgressCardType, ProgressCard>();
			playerExpectedResources = new Dictionary<int, ResourceVector>();
			shortestSettlementPathMapPerPlayer = new Dictionary<int, Dictionary<FastCorner, CornerPathNode>>();
			cornerAttractivenessPerPlayer = new Dictionary<int, Dictionary<FastCorner, double>>();
			fogAttractivenessPerPlayer = new Dictionary<int, Dictionary<FastCorner, double>>();
			attractiveSettlementListPerPlayer = new Dictionary<int, AttractiveList<CornerPathNode>>();
			attractiveFogDiscoverListPerPlayer = new Dictionary<int, AttractiveList<CornerPathNode>>();
			shortestRoadTargetPathMapPerPlayer = new Dictionary<int, Dictionary<FastCorner, CornerPathNode>>();
			roadClustersPerPlayer = new Dictionary<int, List<HashSet<FastCorner>>>();
			longestRoadPerPlayer = new Dictionary<int, CornerPathNode>();
			longestRoadLengthPerPlayer = new Dictionary<int, int>();
			fogDistancePerPlayer = new Dictionary<int, int>();

			playerIds = new List<int>();
			foreach (KeyValuePair<int, AIPlayerData> kvp in Board.players)
			{
				playerIds.Add(kvp.Key);
			}

			opponentIds = new List<int>();
			// Example: board players 0, 1, 2 and 3 with PlayerId 2 give opponentIds 0, 1 and 3, in
			// the board's enumeration order. opponents then holds those three players' board data
			// in the same order.
			foreach (KeyValuePair<int, AIPlayerData> kvp in Board.players)
			{
				if (kvp.Key != PlayerId) opponentIds.Add(kvp.Key);
			}

			opponents = new List<AIPlayerData>();
			foreach (int oppId in OpponentIds)
			{
				opponents.Add(Board.players[oppId]);
			}
		}

		/// <summary>
		/// Must be called with each new state before the cache is read again, or results for
		/// changed board parts from the old state are still returned. The steps run in this order:
		/// record the inputs, drop the dirty board-derived caches, choose a strategy from expected
		/// income, generate the skill table and expansion value, rebuild the progress cards, and
		/// finally drop every income, robber, emergency and project cache.
		/// </summary>
		public void UpdateCache(CyrevioGameState gameState, ActionMultiMap validActions, AIMemoryState memory)
		{
			this.gameState = gameState;
			this.validActions = validActions;
			memoryState = memory;

			// All four queries run even when an earlier one fired. A road, settlement or unit
			// change drops all three of the unit, road and settlement groups, while a city change
			// drops only the city group.
			if (CyrevioBoardCache.HandleRoadDirtyFlags(PlayerId))
			{
				SetDirtyUnit();
				SetDirtyRoads();
				SetDirtySettlements();
			}
			if (CyrevioBoardCache.HandleSettlementDirtyFlags(PlayerId))
			{
				SetDirtyUnit();
				SetDirtyRoads();
				SetDirtySettlements();
			}
			if (CyrevioBoardCache.HandleCityDirtyFlags(PlayerId))
			{
				SetDirtyCity();
			}
			if (CyrevioBoardCache.HandleUnitDirtyFlags(PlayerId))
			{
				SetDirtyUnit();
				SetDirtyRoads();
				SetDirtySettlements();
			}
			// setting AI Strategy
			ResourceVector resVecActPlayer = ActivePlayerExpectedResources;
			// The distribution map is only reset at the end of this method, so here it holds
			// whatever was filled since the last update, or is recomputed for the new state if
			// nothing read it. KnightForce is chosen when grain and ore each exceed both lumber
			// and brick, and LongestRoad when both are below both; anything else, ties included,
			// gives Revenue. Example: grain 0.5, ore 0.4, lumber 0.2, brick 0.3 gives KnightForce,
			// while grain 0.5, ore 0.1, lumber 0.2, brick 0.3 gives Revenue.
			if (resVecActPlayer.grain > resVecActPlayer.lumber && resVecActPlayer.grain > resVecActPlayer.brick
				&& resVecActPlayer.ore > resVecActPlayer.lumber && resVecActPlayer.ore > resVecActPlayer.brick)
			{
				// Written to the game state's player entry, which the Strategy property reads
				// back.
				gameState.Player[PlayerId].AiStrategy = AIStrategy.KnightForce;
			}
			else if (resVecActPlayer.grain < resVecActPlayer.lumber && resVecActPlayer.grain < resVecActPlayer.brick
			   && resVecActPlayer.ore < resVecActPlayer.lumber && resVecActPlayer.ore < resVecActPlayer.brick)
			{
			    gameState.Player[PlayerId].AiStrategy = AIStrategy.LongestRoad;
			}
			else
			{
				gameState.Player[PlayerId].AiStrategy = AIStrategy.Revenue;
			}
	        // skill table
	        skillTable = CharacterBehavior.GenerateSkillTable(this);

			// Stored on the player entry. FogBonusState reads it and falls back to Medium when it
			// is null.
			gameState.Player[PlayerId].AiExpansion = CharacterBehavior.GenerateExpansionValue(this);

			// Rebuilt from the new state. ClearBuildingProjects below clears and regenerates this
			// cache once more.
			progressCards.Clear();
			ProgressCards.GenerateCache(this);

			// These results are dropped on every update, regardless of dirty flags, including any
			// player distributions the strategy step computed above. They are recomputed on the
			// next read.
			playerExpectedResources.Clear();
			casesOfEmergency.Clear();
			playerResourceConvolution4PerPlayer.Clear();
			ClearBuildingProjects();
			tileResourceDistributions = null;
			cornerResourceDistributions = null;
			globalResourceDistribution = null;
			playerDistributionPerPlayer = null;
			tileDisturbanceFactor = null;
			individualTileDisturbanceFactor = null;
			probabilityOfMostDemandResourcePerPlayer = null;
		}
		#endregion


		#region Properties


		public CyrevioGameState GameState
		{
			get { return gameState; }
		}

		public ActionMultiMap ValidActions
		{
			get { return validActions; }
		}

		public int PlayerId
		{
			get { return playerId; }
		}

		/// <summary>
		/// Falls back to Default when the player's AiStrategy in the current state is null.
		/// </summary>
		public AIStrategy Strategy
		{
			get
			{
				return gameState.Player[PlayerId].AiStrategy ?? AIStrategy.Default;
			}
		}

        public CharacterBehavior.AISkillTable SkillTable
        {
            get { return skillTable; }
        }

		/// <summary>
		/// Looked up from the current board on each read, unlike OpponentPlayers, which returns the
		/// list built at construction.
		/// </summary>
		public AIPlayerData Player
		{
			get
			{
				return Board.players[playerId];
			}
		}

		public List<AIPlayerData> OpponentPlayers
		{
			get
			{
				return opponents;
			}
		}

		public List<int> PlayerIds
		{
			get
			{
				return playerIds;
			}
		}

		public AIMemoryState MemoryState
		{
			get
			{
				return memoryState;
			}
		}

		public List<int> OpponentIds
		{
			get
			{
				return opponentIds;
			}
		}

		/// <summary>
		/// Fetched from CyrevioBoardCache for the current state on every access; nothing is stored
		/// here.
		/// </summary>
		public AIBoardData Board {
			get
			{
				return CyrevioBoardCache.GetAIBoard(GameState);
			}
		}

		public CornerGraph CornerGraph
		{
			get
			{
				return CyrevioBoardCache.GetCornerGraph(GameState);
			}
		}

		/// <summary>
		/// Each Has* property reports whether a value is cached without triggering the computation.
		/// </summary>
		public bool HasTileResourceDistributions
		{
			get
			{
				return tileResourceDistributions != null;
			}
		}
		/// <summary>
		/// Computed from the state and board on first read. CornerResourceDistributions and
		/// GlobalResourceDistribution are built on top of it, so reading either one fills this
		/// cache too.
		/// </summary>
		public Dictionary<FacePosition, ResourceDistribution> TileResourceDistributions
		{
			get
			{
				if (tileResourceDistributions == null)
				{
					Stopwatch sw = new Stopwatch();
					sw.Start();
					tileResourceDistributions = RevenuesAndAttractivenessFunctions.TileResourceDistributions(gameState, Board);
					sw.Stop();
				}
				return tileResourceDistributions;
			}
		}

		public bool HasCornerResourceDistributions
		{
			get
			{
				return cornerResourceDistributions != null;
			}
		}
		public Dictionary<FastCorner, ResourceDistribution> CornerResourceDistributions
		{
			get
			{
				if (cornerResourceDistributions == null)
				{
					Stopwatch sw = new Stopwatch();
					sw.Start();
					cornerResourceDistributions = RevenuesAndAttractivenessFunctions.CornerDistributionMap(gameState, TileResourceDistributions);
					sw.Stop();
				}
				return cornerResourceDistributions;
			}
		}

		/// <summary>
		/// Computed for any player id on first request. It is reused until a road, settlement or
		/// unit change calls SetDirtyRoads or SetDirtySettlements.
		/// </summary>
		public Dictionary<FastCorner, double> CornerAttractiveness(int playerId)
		{
			Dictionary<FastCorner, double> cornerAttractiveness;
			if (!cornerAttractivenessPerPlayer.TryGetValue(playerId, out cornerAttractiveness))
			{
				cornerAttractiveness = RevenuesAndAttractivenessFunctions.CornerAttractiveness(this, playerId);
				cornerAttractivenessPerPlayer[playerId] = cornerAttractiveness;
			}
			return cornerAttractiveness;
		}
		/// <summary>
		/// A corner missing from the map scores 0.0 instead of throwing.
		/// </summary>
		public double CornerAttractiveness(int playerId, FastCorner corner)
		{
			double attractive;
			if (CornerAttractiveness(playerId).TryGetValue(corner, out attractive))
			{
				return attractive;
			}
			return 0.0;
		}

		/// <summary>
		/// Cleared only by SetDirtyRoads. Road, settlement and unit changes all call SetDirtyRoads,
		/// so any of them drops this map.
		/// </summary>
		public Dictionary<FastCorner, double> FogAttractiveness(int playerId)
		{
			Dictionary<FastCorner, double> fogAttractiveness;
			if (!fogAttractivenessPerPlayer.TryGetValue(playerId, out fogAttractiveness))
			{
				fogAttractiveness = RevenuesAndAttractivenessFunctions.FogAttractiveness(this, playerId);
				fogAttractivenessPerPlayer[playerId] = fogAttractiveness;
			}
			return fogAttractiveness;
		}

		public bool HasGlobalResourceDistributions
		{
			get
			{
				return globalResourceDistribution != null;
			}
		}



		/// <summary>
		/// Takes the most attractive entry of the cached fog list and caches it separately; a null
		/// result is stored and reused.
		/// </summary>
		public Attractive<CornerPathNode> BestTargetForFogDiscover(int playerId)
		{
			Attractive<CornerPathNode> target;
			if (!bestPointOfFogDiscoverPerPlayer.TryGetValue(playerId, out target))
			{
				target = BestTargetForFogDiscoverList(playerId).FindMostAttractive();
				bestPointOfFogDiscoverPerPlayer[playerId] = target;
			}
			return target;
		}



		/// <summary>
		/// Built on first request per player and also used by BestTargetForFogDiscover.
		/// </summary>
		public AttractiveList<CornerPathNode> BestTargetForFogDiscoverList(int playerId)
		{
			AttractiveList<CornerPathNode> targets;
			if (!attractiveFogDiscoverListPerPlayer.TryGetValue(playerId, out targets))
			{
				targets = RevenuesAndAttractivenessFunctions.AttractiveFogDiscoverList(this, playerId);
				attractiveFogDiscoverListPerPlayer[playerId] = targets;
			}
			return targets;
		}

		public ResourceDistribution GlobalResourceDistribution
		{
			get
			{
				if (globalResourceDistribution == null)
				{
					globalResourceDistribution = RevenuesAndAttractivenessFunctions.GlobalResourceDistribution(TileResourceDistributions);
				}
				return globalResourceDistribution;
			}
		}

		/// <summary>
		/// Refreshes the stored vector from the distribution map when PlayerId is present.
		/// Otherwise it returns the previously stored vector, which is the type's default if
		/// nothing was ever stored.
		/// </summary>
		public ResourceVector ActivePlayerExpectedResources
		{
			get
			{
				if (PlayerResourceDistribution.ContainsKey(PlayerId))
				{
					currentPlayerExpectedResources = PlayerResourceDistribution[PlayerId].Expected;
				}
				return currentPlayerExpectedResources;
			}
		}
		/// <summary>
		/// Unlike the active-player version, an id missing from the board's players throws
		/// KeyNotFoundException from the dictionary indexer.
		/// </summary>
		public ResourceVector PlayerExpectedResources(int playerId)
		{
			ResourceVector expected;
			if (!playerExpectedResources.TryGetValue(playerId, out expected))
			{
				expected = PlayerResourceDistribution[playerId].Expected;
				playerExpectedResources[playerId] = expected;
			}
			return expected;
		}

		public bool HasPlayerResourceDistributions
		{
			get
			{
				return playerDistributionPerPlayer != null;
			}
		}
		/// <summary>
		/// Built for every board player at once on first read, so a request for one player computes
		/// all of them.
		/// </summary>
		public Dictionary<int, ResourceDistribution> PlayerResourceDistribution
		{
			get
			{
				if (playerDistributionPerPlayer == null)
				{
					playerDistributionPerPlayer = new Dictionary<int, ResourceDistribution>();
					foreach (var kvp in Board.players)
					{
						int playerId = kvp.Key;
						playerDistributionPerPlayer[playerId] = RevenuesAndAttractivenessFunctions.PlayerResourceDistribution(this, playerId);
					}
				}
				return playerDistributionPerPlayer;
			}
		}

		public bool HasPlayerResourceConvolution4(int playerId)
		{
			return playerResourceConvolution4PerPlayer.ContainsKey(playerId);
		}
		/// <summary>
		/// Passes the number of players to SelfConvolution, for example 4 with four players. The
		/// result is cached per player id and only reset by UpdateCache.
		/// </summary>
		public ProbabilityDistribution PlayerResourceConvolutionRound(int playerId)
		{
			int playerCount = PlayerIds.Count;
			ProbabilityDistribution playerResourceConvolution4;
			if (!playerResourceConvolution4PerPlayer.TryGetValue(playerId, out playerResourceConvolution4))
			{
				playerResourceConvolution4 = PlayerResourceDistribution[playerId].ToProbabilityDistribution().SelfConvolution(playerCount);
				playerResourceConvolution4PerPlayer[playerId] = playerResourceConvolution4;
			}
			return playerResourceConvolution4;
		}
		public bool IsCaseOfEmergency(CaseOfEmergencyType caseOfEmergency)
		{
			return CaseOfEmergency(caseOfEmergency) != null;
		}

		/// <summary>
		/// Asks CodeRed once per type per update. A null answer is cached as well, so
		/// IsCaseOfEmergency stays false for that type until the next UpdateCache.
		/// </summary>
		public CaseOfEmergency CaseOfEmergency(CaseOfEmergencyType caseOfEmergency)
		{
			CaseOfEmergency emergency;
			if (!casesOfEmergency.TryGetValue(caseOfEmergency, out emergency))
			{
				emergency = CodeRed.HasCaseOfEmergency(this, caseOfEmergency);
				casesOfEmergency[caseOfEmergency] = emergency;
			}
			return emergency;
		}

		public bool HasBuildingProjects
		{
			get
			{
				return buildingProjects != null;
			}
		}
		/// <summary>
		/// Built by DecisionTable on first read. ClearBuildingProjects drops it along with the
		/// buildable list and the trading table.
		/// </summary>
		public List<AIBuildingProject> BuildingProjects
		{
			get
			{
				if (buildingProjects == null)
				{
					Stopwatch sw = new Stopwatch();
					sw.Start();
					buildingProjects = DecisionTable.GenerateRowOfDecision(this);
					sw.Stop();
				}
				return buildingProjects;
			}
		}

		/// <summary>
		/// Reset to null by every board-group dirty method except SetDirtyCity.
		/// </summary>
		public HashSet<FastCorner> PointsOfSettlementAdvanced
		{
			get
			{
				if (pointsOfSettlementAdvanced == null)
				{
					pointsOfSettlementAdvanced = RevenuesAndAttractivenessFunctions.AdvancedPointsOfSettlement(this);
				}
				return pointsOfSettlementAdvanced;
			}
		}

		public HashSet<FastCorner> PointsOfSettlement
		{
			get
			{
				if (pointsOfSettlement == null)
				{
					Stopwatch sw = new Stopwatch();
					sw.Start();
					pointsOfSettlement = RevenuesAndAttractivenessFunctions.PointsOfSettlement(this);
					sw.Stop();
				}
				return pointsOfSettlement;
			}
		}
		/// <summary>
		/// Kept separately from BuildingProjects but dropped together with it.
		/// </summary>
		public List<AIBuildingProject> BuildableBuildingProjects
		{
			get
			{
				if (buildableBuildingProjects == null)
				{
					Stopwatch sw = new Stopwatch();
					sw.Start();
					buildableBuildingProjects = DecisionTable.GenerateBuildableProjects(this);
					sw.Stop();
				}
				return buildableBuildingProjects;
			}
		}
		/// <summary>
		/// Takes the first project in the list, or the type's default when the list is empty.
		/// </summary>
		public AIBuildingProject PrimaryBuildingProject
		{
			get
			{
				return BuildingProjects.FirstOrDefault();
			}
		}

		public bool HasTradingTableData
		{
			get
			{
				return tradingTableData != null;
			}
		}
		/// <summary>
		/// Generated from this cache on first read and dropped by ClearBuildingProjects.
		/// </summary>
		public TradingTableData TradingTableData
		{
			get
			{
				if (tradingTableData == null)
				{
					Stopwatch sw = new Stopwatch();
					sw.Start();
					tradingTableData = TradingTable.GenerateTradingTable(this);
					sw.Stop();
				}
				return tradingTableData;
			}
		}

		/// <summary>
		/// Stored per player in an instance map, cleared by road, settlement and unit changes.
		/// </summary>
		public Dictionary<FastCorner, CornerPathNode> SettlementPathMap(int playerId)
		{
			Dictionary<FastCorner, CornerPathNode> settlementPathMap;
			if (!shortestSettlementPathMapPerPlayer.TryGetValue(playerId, out settlementPathMap))
			{
				settlementPathMap = DegreesOfFreedom.PointOfSettlementPathMap(this, playerId);
				shortestSettlementPathMapPerPlayer[playerId] = settlementPathMap;
			}
			return settlementPathMap;
		}

		/// <summary>
		/// Uses one of the static shared maps, so every instance sees and clears the same entries.
		/// </summary>
		public Dictionary<FastCorner, CornerPathNode> RoadTargetPathMap(int playerId)
		{
			Dictionary<FastCorner, CornerPathNode> roadTargetPathMap;
			if (!shortestRoadTargetPathMapPerPlayer.TryGetValue(playerId, out roadTargetPathMap))
			{
				roadTargetPathMap = DegreesOfFreedom.PointOfRoadTargetPathMap(this, playerId);
				shortestRoadTargetPathMapPerPlayer[playerId] = roadTargetPathMap;
			}
			return roadTargetPathMap;
		}
		/// <summary>
		/// Stored in a static shared map and cleared only by SetDirtyRoads.
		/// </summary>
		public int FogDistance(int playerId)
		{
			int distance;
			if (!fogDistancePerPlayer.TryGetValue(playerId, out distance))
			{
				distance = DegreesOfFreedom.CalculateFogDistance(this, playerId);
				fogDistancePerPlayer[playerId] = distance;
			}
			return distance;
		}

		public AttractiveList<CornerPathNode> AttractiveSettlementList(int playerId)
		{
			AttractiveList<CornerPathNode> attractiveSettlementList;
			if (!attractiveSettlementListPerPlayer.TryGetValue(playerId, out attractiveSettlementList))
			{
				attractiveSettlementList = RevenuesAndAttractivenessFunctions.AttractivePointOfSettlementList(this, playerId);
				attractiveSettlementListPerPlayer[playerId] = attractiveSettlementList;
			}
			return attractiveSettlementList;
		}

		/// <summary>
		/// Cleared by settlement and city changes.
		/// </summary>
		public AttractiveList<CornerPosition> AttractiveCitiesList(int playerId)
		{
			AttractiveList<CornerPosition> cityList;
			if (!attractiveCitiesListPerPlayer.TryGetValue(playerId, out cityList))
			{
				Stopwatch sw = new Stopwatch();
				sw.Start();
				cityList = RevenuesAndAttractivenessFunctions.AttractiveCitiesList(this, playerId);
				attractiveCitiesListPerPlayer[playerId] = cityList;
				sw.Stop();
			}
			return cityList;
		}

		/// <summary>
		/// Takes the most attractive entry of the cached settlement list; a null result is cached
		/// as well.
		/// </summary>
		public Attractive<CornerPathNode> BestTargetForSettlement(int playerId)
		{
			Attractive<CornerPathNode> target;
			if (!bestPointOfSettlementPerPlayer.TryGetValue(playerId, out target))
			{
				target = AttractiveSettlementList(playerId).FindMostAttractive();
				bestPointOfSettlementPerPlayer[playerId] = target;
			}
			return target;
		}

		/// <summary>
		/// Returns the first entry of the settlement list that is neither the best target nor
		/// blocked.
		/// </summary>
		public Attractive<CornerPathNode> BestTargetForAlternativeSettlement(int playerId)
		{
			Attractive<CornerPathNode> target;
			if (!bestAlternativePointOfSettlementPerPlayer.TryGetValue(playerId, out target))
			{
				Stopwatch sw = new Stopwatch();
				sw.Start();
				Attractive<CornerPathNode> bestPointForSettlement = BestTargetForSettlement(playerId);
				foreach (Attractive<CornerPathNode> attractive in AttractiveSettlementList(playerId))
				{
					// Skips the best target itself and any corner whose knight tasks include
					// IsBlocked. KnightCornerTasks is read with its indexer, so every listed
					// corner needs an entry there.
					if (attractive.Value == bestPointForSettlement.Value
						|| KnightCornerTasks[attractive.Value.cornerPosition].Contains(KnightForce.KnightTask.IsBlocked))
					{
						continue;
					}
					// Only a found alternative is cached. When none qualifies, nothing is stored
					// and null is returned, so the search reruns on every call.
					bestAlternativePointOfSettlementPerPlayer[playerId] = attractive;
					return attractive;
				}
				sw.Stop();
			}
			return target;
		}

		/// <summary>
		/// Returns the corner of the best settlement target, or null when there is no target.
		/// </summary>
		public FastCorner BestPointForSettlement(int playerId)
		{
			Attractive<CornerPathNode> attractive = BestTargetForSettlement(playerId);
			if (attractive != null)
			{
				return attractive.Value.cornerPosition;
			}
			return null;
		}

		/// <summary>
		/// Cleared by settlement and city changes. The city wall point below is cleared only by
		/// city changes.
		/// </summary>
		public Attractive<CornerPosition> BestPointForCity(int playerId)
		{
			Attractive<CornerPosition> point;
			if (!bestPointForCityPerPlayer.TryGetValue(playerId, out point))
			{
				point = DegreesOfFreedom.BestPointForCity(this, playerId);
				bestPointForCityPerPlayer[playerId] = point;
			}
			return point;
		}

		public Attractive<CornerPosition> BestPointForCityWall(int playerId)
		{
			Attractive<CornerPosition> point;
			if (!bestPointForCityWallPerPlayer.TryGetValue(playerId, out point))
			{
				Stopwatch sw = new Stopwatch();
				sw.Start();
				point = DegreesOfFreedom.BestPointForCityWall(this, playerId);
				bestPointForCityWallPerPlayer[playerId] = point;
				sw.Stop();
			}
			return point;
		}
    
		/// <summary>
		/// Stored in a static shared map and cleared by road, settlement and unit changes.
		/// </summary>
		public List<HashSet<FastCorner>> RoadClusters(int playerId)
		{
			List<HashSet<FastCorner>> clusters;
			if (!roadClustersPerPlayer.TryGetValue(playerId, out clusters))
			{
				Stopwatch sw = new Stopwatch();
				sw.Start();
				clusters = LongRoads.RoadClusters(this, playerId);
				roadClustersPerPlayer[playerId] = clusters;
				sw.Stop();
			}
			return clusters;
		}

		/// <summary>
		/// A single map computed from this cache rather than per player, and cleared by unit, road
		/// and settlement changes.
		/// </summary>
		public Dictionary<FastCorner, Competitor> DegreeOfCompetitionMap
		{
			get
			{
				if (degreeOfCompetitionMap == null)
				{
					degreeOfCompetitionMap = DegreesOfFreedom.DegreeOfCompetitionMap(this);
				}
				return degreeOfCompetitionMap;
			}
		}




		/// <summary>
		/// Computed only for PlayerId. A null result is recomputed on each read.
		/// </summary>
		public Attractive<CornerPathNode> ActiveEndTarget
		{
			get
			{
				if (activeEnd == null)
				{
					activeEnd = LongRoads.BestActiveEndTarget(this, PlayerId);
				}
				return activeEnd;
			}
		}



		/// <summary>
		/// Stored in a static shared map.
		/// </summary>
		public CornerPathNode LongestRoad(int playerId)
		{
			CornerPathNode longest;
			if (!longestRoadPerPlayer.TryGetValue(playerId, out longest))
			{
				longest = LongRoads.LongestRoad(this, playerId);
				longestRoadPerPlayer[playerId] = longest;
			}
			return longest;
		}
		/// <summary>
		/// Filled from LongRoads.UpdateLongestRoads and cached apart from LongestRoad. Every method
		/// that clears one map also clears the other.
		/// </summary>
		public int LongestRoadLength(int playerId)
		{
			int longestLength;
			if (!longestRoadLengthPerPlayer.TryGetValue(playerId, out longestLength))
			{
				longestLength = LongRoads.UpdateLongestRoads(this, playerId);
				longestRoadLengthPerPlayer[playerId] = longestLength;
			}
			return longestLength;
		}



		/// <summary>
		/// Computed for PlayerId. Both virtual road properties pass this list to their helpers, so
		/// reading either one fills it first.
		/// </summary>
		public List<CornerPathNode> LongestPathPerCluster
		{
			get
			{
				if (longestPathPerCluster == null)
				{
					Stopwatch sw = new Stopwatch();
					sw.Start();
					longestPathPerCluster = LongRoads.LongestPathPerCluster(this, PlayerId);
					sw.Stop();
				}
				return longestPathPerCluster;
			}
		}
		public CornerPathNode VirtualLongestRoadLink
		{
			get
			{
				if (virtualLongestRoadLink == null)
				{
					virtualLongestRoadLink = LongRoads.VirtualLongestRoadLink(this, PlayerId, LongestPathPerCluster);
				}
				return virtualLongestRoadLink;
			}
		}

		public CornerPathNode VirtualLongestRoad
		{
			get
			{
				if (virtualLongestRoad == null)
				{
					Stopwatch sw = new Stopwatch();
					sw.Start();
					virtualLongestRoad = LongRoads.VirtualLongestRoad(this, PlayerId, LongestPathPerCluster);
					sw.Stop();
				}
				return virtualLongestRoad;
			}
		}

		public bool HasTileDisturbanceFactor
		{
			get
			{
				return tileDisturbanceFactor != null;
			}
		}
		/// <summary>
		/// Reset on every UpdateCache, together with the individual factors and the most-demand
		/// probabilities below.
		/// </summary>
		public Dictionary<FacePosition, double> TileDisturbanceFactor
		{
			get
			{
				if (tileDisturbanceFactor == null)
				{
					Stopwatch sw = new Stopwatch();
					sw.Start();
					tileDisturbanceFactor = RobberFunctions.GenerateDisturbanceFactor(this, -1);
					sw.Stop();
				}
				return tileDisturbanceFactor;
			}
		}
		public bool HasIndividualTileDisturbanceFactor
		{
			get
			{
				return individualTileDisturbanceFactor != null;
			}
		}
		/// <summary>
		/// Keyed by player id and built for all players in one call.
		/// </summary>
		public Dictionary<int, Dictionary<FacePosition, double>> IndividualTileDisturbanceFactor
		{
			get
			{
				if (individualTileDisturbanceFactor == null)
				{
					Stopwatch sw = new Stopwatch();
					sw.Start();
					individualTileDisturbanceFactor = RobberFunctions.GenerateIndividualDisturbanceFactors(this);
					sw.Stop();
				}
				return individualTileDisturbanceFactor;
			}
		}
		public bool HasProbabilityOfMostDemandResourcePerPlayer { get { return probabilityOfMostDemandResourcePerPlayer != null; } }
		public Dictionary<int, double> ProbabilityOfMostDemandResourcePerPlayer
		{
			get
			{
				if (probabilityOfMostDemandResourcePerPlayer == null)
				{
					Stopwatch sw = new Stopwatch();
					sw.Start();
					probabilityOfMostDemandResourcePerPlayer = RobberFunctions.ProbabilitiesOfMostImportantResource(this);
					sw.Stop();
				}
				return probabilityOfMostDemandResourcePerPlayer;
			}
		}




		/// <summary>
		/// Read from the game state on every access; not cached.
		/// </summary>
		public ResourceVector ActivePlayerResources
		{
			get
			{
				return ResourceEngine.PlayerHandResources(PlayerId, GameState);
			}
		}
		/// <summary>
		/// Decided from the static rule id on each read; not cached.
		/// </summary>
		public bool IsSeafarer
		{
			get
			{
				return CyrevioGameUtils.IsSeafarerOrCakSfExpansion(GameState.StaticState.RuleId);
			}
		}
		public bool IsCaK
		{
			get
			{
				return CyrevioGameUtils.IsCakOrCakSfExpansion(GameState.StaticState.RuleId);
			}
		}
		/// <summary>
		/// Creates and stores a card on first request. UpdateCache and ClearBuildingProjects clear
		/// and regenerate the card cache.
		/// </summary>
		public ProgressCard CreateProgressCard(ProgressCardType cardType)
		{
			ProgressCard progressCard;
			if (!progressCards.TryGetValue(cardType, out progressCard))
			{
				progressCard = ProgressCards.CreateProgressCard(this, cardType);
				progressCards[cardType] = progressCard;
			}
			return progressCard;
		}

		/// <summary>
		/// Only reads the cache, returning null for a card type not yet created.
		/// </summary>
		public ProgressCard ProgressCard(ProgressCardType cardType)
		{
			ProgressCard progressCard;
			if (progressCards.TryGetValue(cardType, out progressCard))
			{
				return progressCard;
			}
			return null;
		}

		/// <summary>
		/// Falls back to Normal when the player's AiDifficulty is null.
		/// </summary>
		public AIDifficulty Difficulty
		{
			get
			{
				return gameState.Player[PlayerId].AiDifficulty ?? AIDifficulty.Normal;
			}
		}

		/// <summary>
		/// Returns High for every player and state.
		/// </summary>
		public AIRiscDisposition RiscDisposition
		{
			get
			{
				return AIRiscDisposition.High;
			}
		}

		/// <summary>
		/// Returns false for every player and state.
		/// </summary>
		public bool IsAggressiv
		{
			get { return false; }
		}

		/// <summary>
		/// The base value depends on FogBonusState: Low 0.01, Medium 0.04, High 0.08, and 0.04 for
		/// any other value. It is doubled when the AI options set DoubleFogAttraction to true; a
		/// missing option state or a null flag leaves the multiplier at 1. Example: High with
		/// doubling gives 0.16.
		/// </summary>
		public double FogBonus
		{
			get
			{
				double fogMultiplier=1.0;
				if ((GameState.AiOptionState != null) && (GameState.AiOptionState.DoubleFogAttraction != null))
				{
					if (GameState.AiOptionState.DoubleFogAttraction.GetValueOrDefault(false))
						fogMultiplier = 2.0;
				}

				switch (FogBonusState)
				{
					case AIExpansion.Low:
						return 0.01*fogMultiplier;
					case AIExpansion.Medium:
						return 0.04 * fogMultiplier;
					case AIExpansion.High:
						return 0.08 * fogMultiplier;
					default:
						return 0.04 * fogMultiplier;
				}
			}
		}
		public AIExpansion FogBonusState
		{
			get
			{
				return gameState.Player[PlayerId].AiExpansion ?? AIExpansion.Medium;
			}
		}

		public Dictionary<CityImprovementType, int> ActivePlayerImprovements
		{
			get
			{
				return PlayerImprovements(PlayerId);
			}
		}
		/// <summary>
		/// Read from the player's inventory in the current state on every call.
		/// </summary>
		public Dictionary<CityImprovementType, int> PlayerImprovements(int playerId)
		{
			return InventoryOperations.GetPlayerState(playerId, GameState).Inventory.CityImprovements;
		}




		/// <summary>
		/// Cleared by unit, road and settlement changes. BestTargetForAlternativeSettlement indexes
		/// it directly.
		/// </summary>
		public Dictionary<FastCorner, List<KnightForce.KnightTask>> KnightCornerTasks
		{
			get
			{
				if (knightCornerTasks == null)
				{
					Stopwatch sw = new Stopwatch();
					sw.Start();
					knightCornerTasks = KnightForce.GenerateKnightCornerTasks(this);
					sw.Stop();
				}
				return knightCornerTasks;
			}
		}

		/// <summary>
		/// Returns null when no owner is recorded for the improvement.
		/// </summary>
		public int? MetropolisOwner(CityImprovementType improvement)
		{
			int owner;
			if (GameState.MetropolsOwner.TryGetValue(improvement, out owner))
			{
				return owner;
			}
			return null;
		}
		/// <summary>
		/// This and the following wrappers read the valid actions passed to the latest UpdateCache.
		/// </summary>
		public bool TryGetAction(CyrevioGameActionId actionId, out CommonGameActionState action)
		{
			return ValidActions.TryGetFirst(actionId, out action);
		}

		public CommonGameActionState GetAction(CyrevioGameActionId actionId)
		{
			return ValidActions.GetFirst(actionId);
		}

		public List<CommonGameActionState> GetAllActions(CyrevioGameActionId actionId)
		{
			return ValidActions.GetAll(actionId);
		}

		public bool IsActionAvailable(CyrevioGameActionId actionId)
		{
			return ValidActions.ContainsKey(actionId);
		}

		/// <summary>
		/// Returns true as soon as any id is present; an empty array gives false.
		/// </summary>
		public bool IsActionAvailable(CyrevioGameActionId[] actionIds)
		{
			foreach (CyrevioGameActionId id in actionIds)
			{
				if (ValidActions.ContainsKey(id)) return true;
			}
			return false;
		}
		#endregion

		#region Helpers

		/// <summary>
		/// Drops settlement points, path maps, road and longest-road results, settlement and fog
		/// target lists, knight tasks and the competition map. Unlike SetDirtyRoads it keeps fog
		/// distance and corner and fog attractiveness.
		/// </summary>
		public void SetDirtyUnit()
		{
			pointsOfSettlement = null;
			pointsOfSettlementAdvanced = null;
			longestRoadPerPlayer.Clear();
			longestRoadLengthPerPlayer.Clear();
			roadClustersPerPlayer.Clear();
			shortestRoadTargetPathMapPerPlayer.Clear();
			shortestSettlementPathMapPerPlayer.Clear();
			bestPointOfSettlementPerPlayer.Clear();
			bestPointOfFogDiscoverPerPlayer.Clear();
			bestAlternativePointOfSettlementPerPlayer.Clear();
			attractiveFogDiscoverListPerPlayer.Clear();
			attractiveSettlementListPerPlayer.Clear();
			knightCornerTasks = null;
			degreeOfCompetitionMap = null;
			longestPathPerCluster = null;
			virtualLongestRoadLink = null;
			virtualLongestRoad = null;
			activeEnd = null;
		}

		/// <summary>
		/// Besides the unit group, this also clears fog distance, fog attractiveness and corner
		/// attractiveness. The static maps it clears are shared, so the reset reaches every
		/// instance.
		/// </summary>
		public void SetDirtyRoads()
		{
			shortestRoadTargetPathMapPerPlayer.Clear();
			shortestSettlementPathMapPerPlayer.Clear();
			bestPointOfSettlementPerPlayer.Clear();
			bestPointOfFogDiscoverPerPlayer.Clear();
			bestAlternativePointOfSettlementPerPlayer.Clear();
			longestRoadPerPlayer.Clear();
			fogDistancePerPlayer.Clear();
			fogAttractivenessPerPlayer.Clear();
			longestRoadLengthPerPlayer.Clear();
			roadClustersPerPlayer.Clear();
			cornerAttractivenessPerPlayer.Clear();
			attractiveFogDiscoverListPerPlayer.Clear();
			attractiveSettlementListPerPlayer.Clear();
			pointsOfSettlement = null;
			pointsOfSettlementAdvanced = null;
			knightCornerTasks = null;
			degreeOfCompetitionMap = null;
			longestPathPerCluster = null;
			virtualLongestRoadLink = null;
			virtualLongestRoad = null;
			activeEnd = null;
		}

		/// <summary>
		/// Like SetDirtyRoads, but it keeps fog distance and fog attractiveness and also drops the
		/// best city point and the city list.
		/// </summary>
		public void SetDirtySettlements()
		{
			shortestSettlementPathMapPerPlayer.Clear();
			bestPointOfSettlementPerPlayer.Clear();
			bestPointOfFogDiscoverPerPlayer.Clear();
			bestAlternativePointOfSettlementPerPlayer.Clear();
			longestRoadPerPlayer.Clear();
			longestRoadLengthPerPlayer.Clear();
			roadClustersPerPlayer.Clear();
			cornerAttractivenessPerPlayer.Clear();
			shortestRoadTargetPathMapPerPlayer.Clear();
			bestPointForCityPerPlayer.Clear();
			attractiveCitiesListPerPlayer.Clear();
			attractiveFogDiscoverListPerPlayer.Clear();
			attractiveSettlementListPerPlayer.Clear();
			pointsOfSettlement = null;
			pointsOfSettlementAdvanced = null;
			knightCornerTasks = null;
			degreeOfCompetitionMap = null;
			longestPathPerCluster = null;
			virtualLongestRoadLink = null;
			virtualLongestRoad = null;
			activeEnd = null;
		}
		/// <summary>
		/// Drops only city-related results. The city wall cache is cleared nowhere else.
		/// </summary>
		public void SetDirtyCity()
		{
			bestPointForCityWallPerPlayer.Clear();
			bestPointForCityPerPlayer.Clear();
			attractiveCitiesListPerPlayer.Clear();
		}

		/// <summary>
		/// Drops both project lists and the trading table, then clears and regenerates progress
		/// cards. It can also be called outside UpdateCache.
		/// </summary>
		public void ClearBuildingProjects()
		{
			buildingProjects = null;
			buildableBuildingProjects = null;
			tradingTableData = null;
			progressCards.Clear();
			ProgressCards.GenerateCache(this);
		}
		#endregion
	}
}
