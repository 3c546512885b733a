/*
 * Scores board corners and players' current holdings so the AI can choose where to settle, upgrade
 * or explore. Each numbered resource tile becomes a distribution by number chip. Unnumbered tiles
 * off the start island count as chip N4. Tile distributions are merged per corner, and per player
 * from that player's buildings, with cities counted twice and the robber tile left out.
 * AttractivenessFunction turns a distribution into one score using resource weights for scarcity,
 * opening phase, CaK commodities, harbors and gold. A corner's value is its gain over the player's
 * current score, plus Seafarer bonuses. The list builders scale that value by distance and read
 * their inputs from the CyrevioPlayerDataCache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Queries;
using UnityEngine;

// This CLASS contains all Functions for calculation of revenues and attractivenesses for AI decision taking.
// It must work with the AIPlayerData Cache versus various IEnumerable lists and dictionaries which are calculated and stored in the AIPlayerData Cache instance.

namespace Cyrevio.GameLogic.Controllers.AI
{

	public class RevenuesAndAttractivenessFunctions
	{
		/// <summary>
		/// Weight for a base resource whose expected yield on the whole board lies below the mean
		/// yield (see GeneralFrequencyFactor); only used during the start phase.
		/// </summary>
		private const double SCARCE_RESOURCE_FACTOR = 1.2;
		private const double BRICK_AND_WOOD_BONUS = 1.2;
		private const double HARBOR_RESOURCE_BONUS = 1.2; // SAME BONI AS SCARCE
		/// <summary>
		/// Small weight a generic harbor gives every base resource; always below
		/// HARBOR_RESOURCE_BONUS, so a specific harbor wins when both apply.
		/// </summary>
		private const double HARBOR_BONUS = 1.05;
		private const double GOLD_BONUS_FACTOR = 1.3;
		/// <summary>
		/// With 0.8, distance 1 gives 0.8, distance 2 gives 0.64 and distance 3 gives 0.512 as the
		/// multiplier in the settlement and fog lists.
		/// </summary>
		public const double DISTANCE_FACTOR_BASE = 0.8; // Means a lot. Bigger values favor nearer points. This is an exponential base: If this is 0.9, a point 3 roads away has (0.9^3 => ) 0.729, so attractivenes is lowered by about 25% ( 1 - 0.729 ) for this node.
		public const double SEAFARER_FOG_BONUS_LOW = 0.01; // bonus factor for discovering fog islands
		public const double SEAFARER_FOG_BONUS_MEDIUM = 0.04; // bonus factor for discovering fog islands
		public const double SEAFARER_FOG_BONUS_HIGH = 0.08; // bonus factor for discovering fog islands
		private const double SEAFARER_TREASURE_BONUS = 0.12; // bonus factor for treasures ( this is almost like 2 times a scarce resource )
		private const double SEAFARER_NEW_ISLAND_BONUS = 0.15; // bonus factor for nearby corners which make an AI conquer new islands, especially the very first settlement
		/// <summary>
		/// CaK weights on the commodity-related entries, raised to
		/// CAK_COMODITY_STARTPHASE_RESOURCE_BONUS when the start-phase piece to place is a city.
		/// </summary>
		private const double CAK_COMODITY_SOURCE_BONUS = 1.2;
		private const double CAK_COMODITY_STARTPHASE_RESOURCE_BONUS = 2.0;
		private const double CAK_GRAIN_BONUS = 1.2; // because it is an upcoming advantage...
		public static bool IsStartPhase(CyrevioGameState gameState)
		{
			return ! global::Cyrevio.GameLogic.Rules.BaseStartPhaseRule.IsStartphaseFinished(gameState);
		}
		public static bool IsStartphaseDoubleMove(CyrevioGameState gameState)
		{
			return global::Cyrevio.GameLogic.Rules.BaseStartPhaseRule.IsLastPlayersFirstStartphaseMove(gameState);
		}
		/// <summary>
		/// True when CakStartPhaseRule reports a city as this player's next start-phase piece.
		/// </summary>
		public static bool IsStartphaseBuildCity(CyrevioGameState gameState, int playerId)
		{
			return global::Cyrevio.GameLogic.Rules.CakStartPhaseRule.GetCurrentBuildItem(playerId, gameState) == GamePieceType.City;
		}
		/// <summary>
		/// Returns one distribution per resource tile, keyed by tile. Tiles with chip N0 on the
		/// start island are left out, so corners touching them get nothing from them. Tiles with
		/// chip N0 elsewhere are valued as if they carried N4.
		/// </summary>
		public static Dictionary<FacePosition, ResourceDistribution> TileResourceDistributions(CyrevioGameState gameState, AIBoardData board)
		{
			// tile resource distributions
			Dictionary<FacePosition, ResourceDistribution> tileResourceDistributions = new Dictionary<FacePosition, ResourceDistribution>();
			foreach (var kvp in board.resourceTiles)
			{
				FacePosition facePosition = kvp.Key;
				ResourceIndex resource = kvp.Value;
				if (CyrevioBoardBridge.GetNumberChipFromTile(gameState, facePosition) == ValueChipTypes.N0)
				{
					// The start-island lookup only runs for unnumbered tiles; numbered
					// start-island tiles keep their real chip.
					bool isStartIsland = CyrevioBoardBridge.GetAllStartIslandTiles(gameState).Contains(facePosition);
					if (!isStartIsland)
					{
						tileResourceDistributions[facePosition] = new ResourceDistribution(ValueChipTypes.N4, resource);
					}
				}
				else
				{
					tileResourceDistributions[facePosition] = new ResourceDistribution(CyrevioBoardBridge.GetNumberChipFromTile(gameState, facePosition), resource);
				}
			}
			return tileResourceDistributions;
		}
		/// <summary>
		/// Unlike TileResourceDistributions, this keeps every resource tile with its raw chip,
		/// including N0 and start-island tiles.
		/// </summary>
		public static Dictionary<FacePosition, ResourceTile> TileRevenuesof(CyrevioGameState gameState, AIBoardData boardPieces)
		{
			Dictionary<FacePosition, ResourceTile> result = new Dictionary<FacePosition, ResourceTile>();
			foreach (var kvp in boardPieces.resourceTiles)
			{
				FacePosition face = kvp.Key;
				ResourceIndex resource = kvp.Value;
				ResourceTile rtile = new ResourceTile();
				rtile.position = face;
				rtile.resource = resource;
				rtile.valueChip = CyrevioBoardBridge.GetNumberChipFromTile(gameState, face);
				result[face] = rtile;
			}
			return result;
		}
		/// <summary>
		/// Merges all tile distributions into one board-wide distribution; with no tiles the result
		/// is an empty distribution.
		/// </summary>
		public static ResourceDistribution GlobalResourceDistribution(Dictionary<FacePosition, ResourceDistribution> tileResourceDistributions)
		{
			ResourceDistribution globalResourceDistribution = new ResourceDistribution();
			foreach (var kvp in tileResourceDistributions)
			{
				globalResourceDistribution.Combine(kvp.Value);
			}
			return globalResourceDistribution;
		}
		/// <summary>
		/// Only strictly scarcer base resources are raised. For example, with a mean expected yield
		/// of 0.6, a resource expected at 0.5 gets 1.2, while one at exactly 0.6 keeps 1.
		/// </summary>
		public static ResourceVector GeneralFrequencyFactor(CyrevioPlayerDataCache aiData)
		{
			ResourceVector factor = ResourceVector.Ones;
			ResourceVector expected = aiData.GlobalResourceDistribution.Expected;
			double expMean = expected.Mean;
			foreach (BaseResourceType resource in ResourceVector.BaseResources)
			{
				if (expected[resource] < expMean)
				{
					factor[resource] = SCARCE_RESOURCE_FACTOR;
				}
			}
			return factor;
		}
		/// <summary>
		/// Builds one distribution per corner from the up to three tiles around it. Tiles missing
		/// from the tile map, such as unnumbered start-island tiles, add nothing. A corner touching
		/// no resource tile gets an empty distribution. Face A is dereferenced without a null
		/// check, so every corner needs one.
		/// </summary>
		public static Dictionary<FastCorner, ResourceDistribution> CornerDistributionMap(CyrevioGameState gameState, Dictionary<FacePosition, ResourceDistribution> tileResourceDistributions)
		{
			Dictionary<FastCorner, ResourceDistribution> result = new Dictionary<FastCorner, ResourceDistribution>();
			foreach (FastCorner corner in CyrevioBoardCache.GetAllFastCorners(gameState).Values)
			{
				ResourceDistribution cornerResourceDistribution = new ResourceDistribution();
				// The same out variable is reused for all three faces; each lookup overwrites it
				// before Combine reads it.
				ResourceDistribution faceA = null;
				if (tileResourceDistributions.TryGetValue(corner.GetFaceA().position, out faceA))
				{
					cornerResourceDistribution.Combine(faceA);
				}
				if (corner.GetFaceB() != null && tileResourceDistributions.TryGetValue(corner.GetFaceB().position, out faceA))
				{
					cornerResourceDistribution.Combine(faceA);
				}
				if (corner.GetFaceC() != null && tileResourceDistributions.TryGetValue(corner.GetFaceC().position, out faceA))
				{
					cornerResourceDistribution.Combine(faceA);
				}
				result[corner] = cornerResourceDistribution;
			}
			return result;
		}
		/// <summary>
		/// Builds per-resource weights by multiplying the active bonuses together. If a resource is
		/// scarce in the start phase and also gets the opening bonus, its weight becomes 1.2 × 1.2
		/// = 1.44; a harbor for it makes that 1.728.
		/// </summary>
		public static ResourceVector PlayerResourceFactors(CyrevioPlayerDataCache aiData, int playerId)
		{
			ResourceVector factors = ResourceVector.Ones;
			if (IsStartPhase(aiData.GameState))
			{
				factors *= GeneralFrequencyFactor(aiData);
			}
			if (IsBrickAndWoodPhase(aiData))
			{
				ResourceVector brickAndWoodBoni = new ResourceVector(
											BRICK_AND_WOOD_BONUS, // lumber
											BRICK_AND_WOOD_BONUS // brick
											, 1f, 1f, 1f, 1f, 1f, 1f, 1f
											);
				factors *= brickAndWoodBoni;
			}
			if (aiData.IsCaK)
			{
				// A start-phase city placement doubles the commodity-related entries. Otherwise
				// they get 1.2, and the grain entry gets 1.2 in both cases.
				if (IsStartPhase(aiData.GameState) && IsStartphaseBuildCity(aiData.GameState, aiData.PlayerId))
				{
					factors *= new ResourceVector(
													CAK_COMODITY_STARTPHASE_RESOURCE_BONUS, // paper
													1f, // cloth
													CAK_COMODITY_STARTPHASE_RESOURCE_BONUS, // coin
													CAK_GRAIN_BONUS, // grain
													CAK_COMODITY_STARTPHASE_RESOURCE_BONUS, // ore
													1f, 1f, 1f, 1f); // lumber, wool, 
				}
				else
				{
					factors *= new ResourceVector(
													CAK_COMODITY_SOURCE_BONUS, // paper
													1f, // cloth
													CAK_COMODITY_SOURCE_BONUS, // coin
													CAK_GRAIN_BONUS, // grain
													CAK_COMODITY_SOURCE_BONUS, // ore
													1f, 1f, 1f, 1f); // lumber, wool, 
				}
			}
			// Weights resources for which the player already owns a harbor, so holdings that can
			// be traded well count more.
			factors *= HarborResourceBoni(aiData.GameState, playerId, aiData.Board);
			return factors;
		}
		/// <summary>
		/// Scores what the player already produces; PlayerResourceDistribution must already contain
		/// an entry for playerId.
		/// </summary>
		public static double PlayerAttractiveness(CyrevioPlayerDataCache aiData, int playerId)
		{
			ResourceVector factors = PlayerResourceFactors(aiData, playerId);
			return AttractivenessFunction(aiData.PlayerResourceDistribution[playerId], factors);
		}
		/// <summary>
		/// Subtracts a tenth of the deviation from the expected yield per resource, then sums the
		/// Rooted vector times the weights and the gold bonus. For example, an expected 0.5 with
		/// deviation 0.4 enters Rooted as 0.46.
		/// </summary>
		public static double AttractivenessFunction(ResourceDistribution distribution, ResourceVector resourceFactors)
		{
			ResourceVector expected = distribution.Expected - distribution.Deviation / 10.0; // use an internally 90% secure factor
			ResourceVector goldBonus = ResourceVector.Ones;
			// Only the gold entry is raised; every other entry stays 1.
			goldBonus[ResourceIndex.Gold] = GOLD_BONUS_FACTOR;
			double attractivenessFunction = (expected.Rooted * resourceFactors * goldBonus).Sum;
			return attractivenessFunction;
		}
		/// <summary>
		/// Gives each corner its marginal value. The corner's distribution is added to the
		/// player's, scored with the player's weights times the corner's harbor bonus, and the
		/// player's current score is subtracted. The Seafarer bonus is then added. Every corner
		/// needs an entry in CornerResourceDistributions, or the indexer throws
		/// KeyNotFoundException.
		/// </summary>
		public static Dictionary<FastCorner, double> CornerAttractiveness(CyrevioPlayerDataCache aiData, int playerId)
		{
			Dictionary<FastCorner, ResourceDistribution> cornerDistributions = aiData.CornerResourceDistributions;
			ResourceDistribution playerDistribution = aiData.PlayerResourceDistribution[playerId];
			ResourceVector factors = PlayerResourceFactors(aiData, playerId);
			double attractivenessBase = AttractivenessFunction(playerDistribution, factors);
			Dictionary<FastCorner, double> cornerAttractiveness = new Dictionary<FastCorner, double>();
			foreach (FastCorner corner in CyrevioBoardCache.GetAllFastCorners(aiData.GameState).Values)
			{
				// Copy keeps Combine from changing the cached corner distribution that later calls
				// and other corners reuse.
				ResourceDistribution newDistribution = cornerDistributions[corner].Copy();
				newDistribution.Combine(playerDistribution);
				ResourceVector harborBoni = HarborBonus(aiData, playerId, corner);
				double attractiveness = AttractivenessFunction(newDistribution, factors * harborBoni);
				double seafarerBonus = SeafarerCornerBonus(aiData, corner);
				cornerAttractiveness[corner] = attractiveness - attractivenessBase + seafarerBonus;
			}
			return cornerAttractiveness;
		}
		/// <summary>
		/// Adds fixed Seafarer bonuses. A corner on an unsettled island that also holds a treasure
		/// gets 0.15 + 0.12 = 0.27, plus its fog value if it is fog. Outside Seafarer games the
		/// result is 0.
		/// </summary>
		public static double SeafarerCornerBonus(CyrevioPlayerDataCache aiData, FastCorner corner)
		{
			double isSeafarerBonus = 0.0;
			if (aiData.IsSeafarer)
			{
				// Negative island groups get no new-island bonus; only groups the player has not
				// settled yet count.
				if (corner.islandGroup >= 0 && !aiData.Player.settledGroups.Contains(corner.islandGroup))
				{
					isSeafarerBonus += SEAFARER_NEW_ISLAND_BONUS;
				}
				if (corner.isTreasure)
				{
					isSeafarerBonus += SEAFARER_TREASURE_BONUS; // 2 times a scarce resource...
				}
				if (corner.isFog)
				{
					// Fog scores are read for aiData.PlayerId rather than for any passed player.
					Dictionary<FastCorner, double> fogAttractiveness = aiData.FogAttractiveness(aiData.PlayerId);
					isSeafarerBonus += fogAttractiveness[corner];
				}
			}
			return isSeafarerBonus;
		}
		/// <summary>
		/// Returns an extra multiplier that applies on top of weights already holding the player's
		/// own harbor bonuses. A specific harbor only counts if the player lacks a bonus for that
		/// resource. A generic harbor adds 1.05 only to resources still at 1, so an owner of a
		/// generic harbor gains nothing from another one.
		/// </summary>
		public static ResourceVector HarborBonus(CyrevioPlayerDataCache aiData, int playerId, FastCorner corner) // NOTE corner must be valid for a settlement, otherwise it could be a problem because the road path map does not access this corner for harbors
		{
			ResourceVector boni = HarborResourceBoni(aiData.GameState, playerId, aiData.Board);
			if (corner.isHarbor)
			{
				HarborType harborType = corner.harbor.Piece.AsHarbor.HarborTypeValue;
				if (harborType != HarborType.Generic)
				{
					BaseResourceType baseResource = CardBundleModel.HarborToBaseResource(harborType);
					// Exact comparison with 1 works because HarborResourceBoni only ever stores 1,
					// HARBOR_BONUS or HARBOR_RESOURCE_BONUS.
					if (boni[baseResource] == 1)
					{
						ResourceVector bonus = ResourceVector.Ones;
						bonus[baseResource] = HARBOR_RESOURCE_BONUS;
						return bonus;
					}
				}
				else
				{
					ResourceVector bonus = ResourceVector.Ones;
					foreach (BaseResourceType baseResource in ResourceVector.BaseResources)
					{
						if (boni[baseResource] == 1)
						{
							bonus[baseResource] = HARBOR_BONUS; // a generic harbor is worth 1/4 port only
						}
					}
					return bonus;
				}
			}
			return ResourceVector.Ones;
		}
		/// <summary>
		/// Collects harbor weights from the corners of all the player's buildings. Specific harbors
		/// set 1.2 and generic ones raise entries to at least 1.05. Since 1.2 &gt; 1.05, the result
		/// is the same in any building order. Players missing from boardData.players get all ones.
		/// </summary>
		public static ResourceVector HarborResourceBoni(CyrevioGameState gameState, int playerId, AIBoardData boardData)
		{
			ResourceVector bonusByOwnHarbors = ResourceVector.Ones;
			AIPlayerData playerData;
			if (boardData.players.TryGetValue(playerId, out playerData))
			{
				List<PositionedGamePiece> allPlayerBuildings = CyrevioBoardBridge.GetAllPlayerBuildings(gameState, playerId);
				foreach (PositionedGamePiece building in allPlayerBuildings)
				{
					FastCorner corner = CyrevioBoardCache.GetAllFastCorners(gameState)[building.Position.AsCornerPos];
					if (corner.harbor != null)
					{
						HarborType harborType = corner.harbor.Piece.AsHarbor.HarborTypeValue;
						if (harborType != HarborType.Generic)
						{
							BaseResourceType baseResource = CardBundleModel.HarborToBaseResource(harborType);
							bonusByOwnHarbors[baseResource] = HARBOR_RESOURCE_BONUS;
						}
						else // Generic harbors bonus all resources a little bit
						{
							foreach (BaseResourceType baseResource in ResourceVector.BaseResources)
							{
								// take the maximum between an already existing higher specific harbor type bonus
								// and the current generic bonus -> avoids decreasing the value set by a specific harbor..
								bonusByOwnHarbors[baseResource] = Math.Max(bonusByOwnHarbors[baseResource], HARBOR_BONUS);
							}
						}
					}
				}
			}
			return bonusByOwnHarbors;
		}
		/// <summary>
		/// Counts fog neighbors per corner and scales the count by aiData.FogBonus. One and two fog
		/// neighbors both end up as 2 × FogBonus, and none gives 0.
		/// </summary>
		public static Dictionary<FastCorner, double> FogAttractiveness(CyrevioPlayerDataCache aiData, int playerId)
		{
			Dictionary<FastCorner, double> attractiveness = new Dictionary<FastCorner, double>();
			foreach (FastCorner corner in CyrevioBoardCache.GetAllFastCorners(aiData.GameState).Values)
			{
				List<FastCorner> neighbors = corner.neighbors;
				IEnumerable<FastCorner> fogNeighbors = from n in neighbors where n != null && n.isFog select n;
				int fogCount = fogNeighbors.Count();
				if (fogNeighbors.Count() == 1)
				{
					fogCount = 2; // 3 fog is impossible because of the way fog is distributed
								  // and one fog (= outside coast) is only a bad harbor within an island group,
								  // it is like half a fog in the middle of nowhere so act like it.
				}
				attractiveness.Add(corner, fogCount * aiData.FogBonus);
			}
			return attractiveness;
		}
		/// <summary>
		/// The brick-and-wood weighting is active exactly while EndGame.IsOpeningPhase holds.
		/// </summary>
		public static bool IsBrickAndWoodPhase(CyrevioPlayerDataCache aiData)
		{
			return EndGame.IsOpeningPhase(aiData);
		}
		/// <summary>
		/// Sums the yield of all the player's buildings per number chip. Settlements add the corner
		/// vector once. Outside CaK, cities add it twice. A CaK city adds the vector plus a
		/// commodity per unit of lumber, wool and ore, and a second unit of brick, grain and gold.
		/// For example, one ore becomes one ore plus one coin.
		/// </summary>
		public static ResourceDistribution PlayerResourceDistribution(CyrevioPlayerDataCache aiData, int playerId)
		{
			ResourceDistribution resourceDistribution = new ResourceDistribution();
			Dictionary <FastCorner, ResourceDistribution> cornerResourceDistributions = aiData.CornerResourceDistributions;
			foreach (PositionedGamePiece buildingEntry in CyrevioBoardBridge.GetAllPlayerBuildings(aiData.GameState, playerId))
			{
				FastCorner corner = CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[buildingEntry.Position.AsCornerPos];
				FacePosition robberPos = CyrevioBoardBridge.GetRobberPosition(aiData.GameState);
				{
					// The robber tile yields no resource for this player, the other tiles of the corner still do
					ResourceDistribution distr = null;
					if (CornerDistributionWithoutRobber(aiData, corner, robberPos, cornerResourceDistributions, out distr))
					{
						// Runs once per number-chip row, so the city doubling and commodity
						// additions stay tied to the chip that produces them.
						distr.ForEachRow((ValueChipTypes numberChip, ResourceVector vector)
							=>
						{
							if (BoardQuery.IsCity(buildingEntry.Piece.Type))
							{
								if (aiData.IsCaK)
								{
									ResourceVector cityBonusAdditions =
										ResourceVector.Paper * vector[ResourceIndex.Lumber] +
										ResourceVector.Cloth * vector[ResourceIndex.Wool] +
										ResourceVector.Coin * vector[ResourceIndex.Ore] +
										new ResourceVector(ResourceIndex.Brick, 1) * vector[ResourceIndex.Brick] +
										new ResourceVector(ResourceIndex.Grain, 1) * vector[ResourceIndex.Grain] +
										new ResourceVector(ResourceIndex.Gold, 1) * vector[ResourceIndex.Gold];
									resourceDistribution.AddVector(numberChip, vector + cityBonusAdditions);
								}
								else
								{
									resourceDistribution.AddVector(numberChip, vector * 2);
								}
							}
							else
							{
								resourceDistribution.AddVector(numberChip, vector);
							}
						});
					}
				}
			}
			return resourceDistribution; 
		}
		/// <summary>
		/// Corners off the robber tile use the cached corner distribution, and the result reports
		/// whether it was found. Corners on it are rebuilt from fresh tile distributions without
		/// the robber face. That path always returns true, with an empty distribution if no other
		/// tile yields.
		/// </summary>
		private static bool CornerDistributionWithoutRobber(CyrevioPlayerDataCache aiData, FastCorner corner, FacePosition robberPos, Dictionary<FastCorner, ResourceDistribution> cornerResourceDistributions, out ResourceDistribution distr)
		{
			if (!robberPos.GetCorners().Contains(corner.position))
			{
				return cornerResourceDistributions.TryGetValue(corner, out distr);
			}
			Dictionary<FacePosition, ResourceDistribution> tiles = TileResourceDistributions(aiData.GameState, aiData.Board);
			distr = new ResourceDistribution();
			ResourceDistribution faceDistr = null;
			foreach (var face in new[] { corner.GetFaceA(), corner.GetFaceB(), corner.GetFaceC() })
			{
				if (face != null && !face.position.Equals(robberPos) && tiles.TryGetValue(face.position, out faceDistr))
				{
					distr.Combine(faceDistr);
				}
			}
			return true;
		}

		/// <summary>
		/// Weights each reachable corner by its attractiveness times 0.8^distance. Attractiveness
		/// 0.5 at distance 3 becomes 0.5 × 0.512 = 0.256. Corners without an attractiveness entry
		/// are skipped.
		/// </summary>
		public static AttractiveList<CornerPathNode> AttractivePointOfSettlementList(CyrevioPlayerDataCache aiData, int playerId)
		{

			AttractiveList<CornerPathNode> list = new AttractiveList<CornerPathNode>();
			Dictionary<FastCorner, double> attractiveness = aiData.CornerAttractiveness(playerId);

			foreach (KeyValuePair<FastCorner, CornerPathNode> entry in aiData.SettlementPathMap(playerId))
			{
				double distanceFactor = Math.Pow(DISTANCE_FACTOR_BASE, entry.Value.distance);

				double weight;
				if (attractiveness.TryGetValue(entry.Key, out weight))
				{
					list.Add(entry.Value, weight * distanceFactor);
				}
			}

			return list;
		}

		/// <summary>
		/// Weights each of the player's buildings by its corner attractiveness, without distance
		/// scaling. The player's distribution already holds that corner, so the score reflects
		/// adding its yield once more, as an upgrade does.
		/// </summary>
		public static AttractiveList<CornerPosition> AttractiveCitiesList(CyrevioPlayerDataCache aiData, int playerId)
		{
			AttractiveList<CornerPosition> list = new AttractiveList<CornerPosition>();

			Dictionary<FastCorner, double> attractiveness = aiData.CornerAttractiveness(playerId);

			List<PositionedGamePiece> positionedSettlements = CyrevioBoardBridge.GetAllPlayerBuildings(aiData.GameState, playerId).ToList<PositionedGamePiece>();
			foreach (PositionedGamePiece positionedGamePiece in positionedSettlements)
			{
				double weight = 0.0;
				if (attractiveness.TryGetValue(CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[positionedGamePiece.Position.AsCornerPos], out weight))
				{
					list.Add(positionedGamePiece.Position.AsCornerPos, weight);
				}
			}

			return list;
		}
		/// <summary>
		/// Same distance weighting as the settlement list, but over road targets and only for nodes
		/// whose corner is fog.
		/// </summary>
		public static AttractiveList<CornerPathNode> AttractiveFogDiscoverList(CyrevioPlayerDataCache aiData, int playerId)
		{
			AttractiveList<CornerPathNode> list = new AttractiveList<CornerPathNode>();

			Dictionary<FastCorner, double> attractiveness = aiData.CornerAttractiveness(playerId);

			foreach (KeyValuePair<FastCorner, CornerPathNode> entry in aiData.RoadTargetPathMap(playerId))
			{
				if (entry.Value.cornerPosition.isFog)
				{
					double distanceFactor = Math.Pow(DISTANCE_FACTOR_BASE, entry.Value.distance);

					double weight;
					if (attractiveness.TryGetValue(entry.Key, out weight))
					{
						list.Add(entry.Value, weight * distanceFactor);
					}
				}
			}

			return list;
		}
		/// <summary>
		/// Maps each piece to its FastCorner; a position missing from the corner cache makes the
		/// indexer throw.
		/// </summary>
		public static HexGridPosition ChooseBestStartingSettlement(CyrevioPlayerDataCache aiData, List<PositionedGamePiece> items)
		{
			List<FastCorner> validPositions = items.Select(item => CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[item.Position.AsCornerPos]).ToList();
			return ChooseBestStartingSettlement(aiData, validPositions);
		}
		public static HexGridPosition ChooseBestStartingSettlement(CyrevioPlayerDataCache aiData, List<HexGridPosition> validPositions)
		{
			List<FastCorner> validCornerPositions = validPositions.Select(hexPosition => CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[hexPosition.AsCornerPos]).ToList();
			return ChooseBestStartingSettlement(aiData, validCornerPositions);
		}
		/// <summary>
		/// Returns the valid position with the highest attractiveness, and the first one on ties.
		/// validPositions must be non-empty and every entry must be scored, or indexing throws.
		/// Starting at int.MinValue lets any real score replace the first entry. The elapsed time
		/// is logged through Unity's Debug.Log.
		/// </summary>
		public static HexGridPosition ChooseBestStartingSettlement(CyrevioPlayerDataCache aiData, List<FastCorner> validPositions)
		{
			Stopwatch SW = new Stopwatch();
			SW.Start();
			Dictionary<FastCorner, double> attractiveness = aiData.CornerAttractiveness(aiData.PlayerId);

			FastCorner bestCornerFastPos = validPositions[0];
			double bestValue = int.MinValue;
			foreach (FastCorner fcornerPos in validPositions)
			{
				FastCorner fastCornerPos = fcornerPos;
				double value = attractiveness[fastCornerPos];
				if (value > bestValue)
				{
					bestValue = value;
					bestCornerFastPos = fcornerPos;
				}
			}
			SW.Stop();
			UnityEngine.Debug.Log(string.Format("AI:ChooseBestSettlement took: {0} ms for player {1}", SW.ElapsedMilliseconds, aiData.PlayerId));
			return bestCornerFastPos.hexGridPosition;
		}
		/// <summary>
		/// Copies the board's settlement points, then drops each corner holding one of the player's
		/// units whose knight tasks include IsBlocked. Every unit corner needs a KnightCornerTasks
		/// entry. The copy leaves data.Board.pointsOfSettlement unchanged.
		/// </summary>
		public static HashSet<FastCorner> AdvancedPointsOfSettlement(CyrevioPlayerDataCache data)
		{
			HashSet<FastCorner> result = new HashSet<FastCorner>(data.Board.pointsOfSettlement);
			List<PositionedGamePiece> unitPieces = CyrevioBoardBridge.GetAllPlayerUnits(data.GameState, data.PlayerId);
			foreach (PositionedGamePiece unitPiece in unitPieces)
			{
				FastCorner unitCorner = CyrevioBoardCache.GetAllFastCorners(data.GameState)[unitPiece.Position.AsCornerPos];
				if (data.KnightCornerTasks[unitCorner].Contains(KnightForce.KnightTask.IsBlocked))
				{
					result.Remove(unitCorner);
				}
			}
			return result;
		}
		/// <summary>
		/// Returns a new set, so callers may change it without touching the board's own set.
		/// </summary>
		public static HashSet<FastCorner> PointsOfSettlement(CyrevioPlayerDataCache data)
		{
			return new HashSet<FastCorner>(data.Board.pointsOfSettlement);
		}

	}

}
