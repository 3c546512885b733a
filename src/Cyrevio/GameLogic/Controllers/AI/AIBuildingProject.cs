/*
 * Models one AI building goal: a primary project type and target position plus, for settlements,
 * roads and ships, the chain of road and ship pieces to place on the way. The constructor runs its
 * steps in a fixed order. It resolves the path from the player's path maps or from a supplied
 * path, picks candidate game actions for the first step, and sets PartialPosition to that step. It
 * then prices both the whole goal and the next chunk of it. Callers later use GetMostCommonAction
 * to choose an available action and SetupAction to fill that action's selection with the next
 * step's position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Controllers.AI
{
	public class AIBuildingProject
	{
		public enum BuildProjectType
		{
			Settlement,
			City,
			Roads,
			Ships,
			DevCard,
			CityUpgradeScience,
			CityUpgradeTrade,
			CityUpgradePolitics,
			BuildKnight,
			UpgradeKnight,
			ActivateKnight,
			MoveKnight,
			CityWall
		}

		/// <summary>
		/// One road or ship placement on the way to the primary target; position is the edge the
		/// piece goes on.
		/// </summary>
		public struct PathItem
		{
			public BuildProjectType type;
			public HexGridPosition position;
		}

		public HexGridPosition PrimaryPosition { get; private set; }

		/// <summary>
		/// Position of the next step: the first path item's edge when a path exists, otherwise
		/// PrimaryPosition.
		/// </summary>
		public HexGridPosition PartialPosition { get; private set; }

		/// <summary>
		/// Corner a knight is moved from; only set when a from position is passed, and then
		/// FromUnit holds the piece found on that corner.
		/// </summary>
		public HexGridPosition FromPosition { get; private set; }
		public PositionedGamePiece FromUnit { get; private set; }

		/// <summary>
		/// Road and ship steps in the order of the source node's Path; empty when no path was found
		/// or the project type never looks one up.
		/// </summary>
		public List<PathItem> Path { get; private set; }

		public bool IsEmergency { get; private set; }

		public BuildProjectType PrimaryProjectType { get; private set; }

		/// <summary>
		/// Sum of all path step costs plus the primary project's cost, except that Roads and Ships
		/// goals add no separate primary cost.
		/// </summary>
		public ResourceVector CompleteCosts { get; private set; }

		/// <summary>
		/// Only the path costs when a path exists and ForceFullProject is false; otherwise equal to
		/// CompleteCosts, for example whenever the path is empty.
		/// </summary>
		public ResourceVector PartialCosts { get; private set; }

		public double DecisionNr { get; private set; }

		/// <summary>
		/// Candidate actions for the next step in priority order; GetMostCommonAction returns the
		/// first one available.
		/// </summary>
		public CyrevioGameActionId[] GameActions { get; private set; }

		public CaseOfEmergencyType? EmergencyType { get; private set; }

		public bool ForceFullProject { get; private set; }

		/// <summary>
		/// GeneratePath must run before GenerateGameActions, PartialPosition and both cost
		/// calculations, since all of them read Path. Example: a settlement two roads away gets
		/// Path = [road, road], the Roads actions, PartialPosition on the first road's edge,
		/// CompleteCosts = 2 × road + settlement and PartialCosts = 2 × road unless
		/// forceFullProject is set.
		/// </summary>
		public AIBuildingProject(CyrevioPlayerDataCache aiData, HexGridPosition targetPosition, BuildProjectType type, double decNr, CornerPathNode preCalculatedPath = null, CaseOfEmergencyType? emergencyType = null, HexGridPosition from=null, bool forceFullProject=false)
		{
			this.Path = new List<PathItem>();
			PrimaryPosition = targetPosition;
			IsEmergency = emergencyType.HasValue;
			PrimaryProjectType = type;
			DecisionNr = decNr;
			EmergencyType = emergencyType;
			FromPosition = from;
			ForceFullProject = forceFullProject;
			// The piece on the from corner is captured here so SetupAction can later hand it over
			// as the moved knight.
			if (FromPosition != null)
				FromUnit = CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[FromPosition.AsCornerPos].piece;
			DebugChecks();
			GeneratePath(aiData, preCalculatedPath);
			GenerateGameActions(aiData);
			PartialPosition = Path.Count > 0 ? Path[0].position : this.PrimaryPosition;
			CompleteCosts = CalcCosts(aiData, true);
			PartialCosts = CalcCosts(aiData, this.ForceFullProject);
		}

		/// <summary>
		/// Only logs a warning and lets construction go on; DevCard and the three city upgrades are
		/// not checked.
		/// </summary>
		private void DebugChecks()
		{
			if (PrimaryProjectType == BuildProjectType.ActivateKnight ||
				PrimaryProjectType == BuildProjectType.BuildKnight ||
				PrimaryProjectType == BuildProjectType.City ||
				PrimaryProjectType == BuildProjectType.CityWall ||
				PrimaryProjectType == BuildProjectType.MoveKnight ||
				PrimaryProjectType == BuildProjectType.Roads||
				PrimaryProjectType == BuildProjectType.Settlement ||
				PrimaryProjectType == BuildProjectType.Ships||
				PrimaryProjectType == BuildProjectType.UpgradeKnight)
			{
				if (PrimaryPosition == null)
				{
					UnityEngine.Debug.logger.LogWarning("AI", "Added Positioned Build Project with no position! Please check Project setup.");
				}
			}
		}

		/// <summary>
		/// Resolves one CornerPathNode and flattens its chain into road and ship items. A supplied
		/// path takes precedence; otherwise only Settlement, Roads and Ships look one up, so every
		/// other type ends with an empty Path.
		/// </summary>
		private void GeneratePath(CyrevioPlayerDataCache aiData, CornerPathNode preCalulatedPath = null)
		{
			this.Path.Clear();
			CornerPathNode p = null;
			if (preCalulatedPath == null)
			{
				if (PrimaryProjectType == BuildProjectType.Settlement)
				{
					// A target corner missing from the map leaves p null and the path empty.
					var lDic = aiData.SettlementPathMap(aiData.PlayerId);
					var corner = CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[this.PrimaryPosition.AsCornerPos];
					if (lDic.ContainsKey(corner))
					{
						p = lDic[corner];
					}
				}
				if (PrimaryProjectType == BuildProjectType.Roads || PrimaryProjectType == BuildProjectType.Ships)
				{
					var lDic = aiData.RoadTargetPathMap(aiData.PlayerId);
					// A road target may be a corner or an edge; any other position type finds no
					// path.
					if (PrimaryPosition.PosType == HexGridPositionType.Corner)
					{
						var corner = CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[this.PrimaryPosition.AsCornerPos];
						if (lDic.ContainsKey(corner))
						{
							p = lDic[corner];
						}
					}
					else if (PrimaryPosition.PosType == HexGridPositionType.Edge)
					{
						// For an edge target both end corners are tried and the path with the
						// smaller distance is kept. On a tie the first corner stays, because the
						// test is strictly greater. For example, distances 3 and 2 keep the
						// distance-2 path.
						var lCorners = CyrevioBoardCache.GetAllFastEdges(aiData.GameState)[this.PrimaryPosition.AsEdgePos].corners;
						foreach (var c in lCorners)
						{
							if (lDic.ContainsKey(c))
							{
								if (p == null || (p != null && p.distance > lDic[c].distance))
								{
									p = lDic[c];
								}
							}
						}
						// take just shortest path...
					}
				}
			}
			else
			{
				p = preCalulatedPath;
			}
			if (p != null)
			{
				foreach (var node in p.Path)
				{
					// Nodes reached by anything other than a ship or a road, such as a node with
					// no viaPiece, add no item.
					if (node.viaPiece != null && node.viaPiece.Value == GamePieceType.Ship)
					{
						PathItem item = new PathItem();
						item.position = node.viaEdge.hexGridPosition;
						item.type = BuildProjectType.Ships;
						Path.Add(item);
					}
					else if (node.viaPiece != null && node.viaPiece.Value == GamePieceType.Road)
					{
						PathItem item = new PathItem();
						item.position = node.viaEdge.hexGridPosition;
						item.type = BuildProjectType.Roads;
						Path.Add(item);
					}
				}
			}
		}

		/// <summary>
		/// With complete false and a non-empty path this stops at the path costs, so the next
		/// purchase is priced without the final project.
		/// </summary>
		private ResourceVector CalcCosts(CyrevioPlayerDataCache aiData, bool complete)
		{
			var res = ResourceVector.Zero;
			if (Path.Count > 0)
			{
				res = CalcPathCosts(aiData);
				if (!complete)
				{
					return res;
				}
			}
			// For Roads and Ships goals the primary type adds nothing; their cost comes only from
			// the path items.
			if (PrimaryProjectType != BuildProjectType.Roads && PrimaryProjectType != BuildProjectType.Ships)
			{
				res += CalcProjectCosts(aiData, PrimaryProjectType);
			}
			return res;
		}

		/// <summary>
		/// Maps a project type to its price through ResourceEngine; MoveKnight and any unlisted
		/// value cost nothing.
		/// </summary>
		public static ResourceVector CalcProjectCosts(CyrevioPlayerDataCache aiData, BuildProjectType type)
		{
			switch (type)
			{
				case BuildProjectType.Settlement:
					return ResourceEngine.BuildCost(aiData, CyrevioBuildCostType.Base_Settlement);
				case BuildProjectType.City:
					return ResourceEngine.BuildCost(aiData, CyrevioBuildCostType.Base_City);
				case BuildProjectType.Roads:
					return ResourceEngine.BuildCost(aiData, CyrevioBuildCostType.Base_Road);
				case BuildProjectType.Ships:
					return ResourceEngine.BuildCost(aiData, CyrevioBuildCostType.Sea_Ship);
				case BuildProjectType.DevCard:
					return ResourceEngine.BuildCost(aiData, CyrevioBuildCostType.Base_DevelopmentCard);
				case BuildProjectType.BuildKnight:
					return ResourceEngine.BuildCost(aiData, CyrevioBuildCostType.CaK_BuyKnight);
				case BuildProjectType.UpgradeKnight:
					return ResourceEngine.BuildCost(aiData, CyrevioBuildCostType.CaK_UpgradeKnight);
				case BuildProjectType.ActivateKnight:
					return ResourceEngine.BuildCost(aiData, CyrevioBuildCostType.CaK_ActivateKnight);
				case BuildProjectType.CityWall:
					return ResourceEngine.BuildCost(aiData, CyrevioBuildCostType.CaK_CityWall);
				case BuildProjectType.CityUpgradePolitics:
					return ResourceEngine.BuildCost(aiData, aiData.PlayerId, CityImprovementType.Politics);
				case BuildProjectType.CityUpgradeScience:
					return ResourceEngine.BuildCost(aiData, aiData.PlayerId, CityImprovementType.Science);
				case BuildProjectType.CityUpgradeTrade:
					return ResourceEngine.BuildCost(aiData, aiData.PlayerId, CityImprovementType.Trade);
				default:
					return ResourceVector.Zero;
			}
		}	

		/// <summary>
		/// Prices each step on its own, so three road items cost three road builds.
		/// </summary>
		public ResourceVector CalcPathCosts(CyrevioPlayerDataCache aiData)
		{
			var res = ResourceVector.Zero;
			foreach (var item in this.Path)
			{
				res += CalcProjectCosts(aiData, item.type);
			}
			return res;
		}

		/// <summary>
		/// Science and Trade map to their own types; any other improvement, Politics included, maps
		/// to CityUpgradePolitics.
		/// </summary>
		public static BuildProjectType ImprovementToBuildProject(CityImprovementType improvementType)
		{
			switch (improvementType)
			{
				case CityImprovementType.Science:
					return BuildProjectType.CityUpgradeScience;
				case CityImprovementType.Trade:
					return BuildProjectType.CityUpgradeTrade;
				default:
					return BuildProjectType.CityUpgradePolitics;
			}
		}

		/// <summary>
		/// The type of the next thing to build: the first path step when there is one, otherwise
		/// the primary type. A settlement that needs a road first therefore reports Roads.
		/// </summary>
		public BuildProjectType GetBuildingProjectType()
		{
			if (Path.Count > 0)
			{
				return Path[0].type;
			}
			else
			{
				return PrimaryProjectType;
			}
		}

		private void GenerateGameActions(CyrevioPlayerDataCache aiData)
		{
			GameActions = GetGameActionsForProjectType(aiData, GetBuildingProjectType());
		}

		/// <summary>
		/// Returns the first action in GameActions that the player can take now, so the array order
		/// sets the priority; null when none is available.
		/// </summary>
		public CyrevioGameActionId? GetMostCommonAction(CyrevioPlayerDataCache aiData)
		{
			foreach (var item in GameActions)
			{
				if (aiData.IsActionAvailable(item))
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// True when the corner lies on any path step or on the primary target, matched as an edge
		/// or a corner according to each step's type.
		/// </summary>
		public bool PositionIncludesCorner(CyrevioPlayerDataCache aiData, CornerPosition corner)
		{
			foreach (var p in Path)
			{
				if (AIBoardData.PositionIncludesCorner(CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[corner], GetHexGridPositionTypeByProjectType(p.type), p.position))
				{
					return true;
				}
			}
			return AIBoardData.PositionIncludesCorner(CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[corner], GetHexGridPositionTypeByProjectType(PrimaryProjectType), PrimaryPosition);
		}

		/// <summary>
		/// Lists the action ids that can carry out a project type, in the order GetMostCommonAction
		/// tries them; every enum member has a case, so the EndTurn default only applies to values
		/// outside the enum.
		/// </summary>
		public static CyrevioGameActionId[] GetGameActionsForProjectType(CyrevioPlayerDataCache aiData, BuildProjectType type)
		{
			switch (type)
			{
				case BuildProjectType.Settlement:
					return new CyrevioGameActionId[]
					{
						CyrevioGameActionId.Base_BuildSettlement,
						CyrevioGameActionId.Base_StartPhase_BuildSettlement,
						CyrevioGameActionId.Cak_StartPhase_BuildSettlement,
						CyrevioGameActionId.Seafarer_BuildSettlement,
						CyrevioGameActionId.Seafarer_StartPhase_BuildSettlement,
						CyrevioGameActionId.CakSf_StartPhase_BuildSettlement
					};
				case BuildProjectType.Roads:
					return new CyrevioGameActionId[]
						{
							CyrevioGameActionId.Base_BuildRoad,
							CyrevioGameActionId.Base_BuildFreeRoad,
							CyrevioGameActionId.Seafarer_BuildFreeRoad,
							CyrevioGameActionId.Cak_PlayProgressCard_Diplomat_PlaceRoad,
							CyrevioGameActionId.CakSf_PlayProgressCard_Diplomat_PlaceRoad
						};
				case BuildProjectType.Ships:
					return new CyrevioGameActionId[]
						{
							CyrevioGameActionId.Seafarer_BuildShip,
							CyrevioGameActionId.Seafarer_BuildFreeRoad,
							CyrevioGameActionId.CakSf_PlayProgressCard_Diplomat_PlaceRoad
						};
				case BuildProjectType.City:
					return new CyrevioGameActionId[]{ CyrevioGameActionId.Base_BuildCity,
						CyrevioGameActionId.Cak_BuildCity, 
						CyrevioGameActionId.Cak_StartPhase_BuildCity,
						CyrevioGameActionId.CakSf_StartPhase_BuildCity,
						CyrevioGameActionId.Cak_Medicine_BuildCity
					};
				case BuildProjectType.DevCard:
					return new CyrevioGameActionId[] { CyrevioGameActionId.Base_BuyDevelopmentCard };
				case BuildProjectType.BuildKnight:
					return new CyrevioGameActionId[]{CyrevioGameActionId.Cak_BuildKnight};

				case BuildProjectType.UpgradeKnight:
					return new CyrevioGameActionId[]{CyrevioGameActionId.Cak_UpgradeKnight};
				case BuildProjectType.ActivateKnight:
					return new CyrevioGameActionId[]{CyrevioGameActionId.Cak_ActivateKnight};
				case BuildProjectType.CityUpgradeScience:
				case BuildProjectType.CityUpgradeTrade:
				case BuildProjectType.CityUpgradePolitics:
					return new CyrevioGameActionId[] { CyrevioGameActionId.Cak_BuyCityImprovement };
				case BuildProjectType.CityWall:
					return new CyrevioGameActionId[]{CyrevioGameActionId.Cak_BuildWall};
				case BuildProjectType.MoveKnight:
					return new CyrevioGameActionId[]{CyrevioGameActionId.Cak_MoveKnight};
				default:
					return new CyrevioGameActionId[]{CyrevioGameActionId.Base_EndTurn};
			}
		}

		/// <summary>
		/// Only Roads and Ships sit on edges; every other type, including those without a position,
		/// is treated as a corner.
		/// </summary>
		public static HexGridPositionType GetHexGridPositionTypeByProjectType(BuildProjectType type)
		{
			switch (type)
			{
				case BuildProjectType.Roads:
				case BuildProjectType.Ships:
					return HexGridPositionType.Edge;
				case BuildProjectType.Settlement:
				case BuildProjectType.City:
				case BuildProjectType.DevCard:
				case BuildProjectType.CityUpgradeScience:
				case BuildProjectType.CityUpgradeTrade:
				case BuildProjectType.CityUpgradePolitics:
				case BuildProjectType.BuildKnight:
				case BuildProjectType.UpgradeKnight:
				case BuildProjectType.ActivateKnight:
				case BuildProjectType.MoveKnight:
				case BuildProjectType.CityWall:
				default:
					return HexGridPositionType.Corner;
			}
		}

		/// <summary>
		/// Fills the selection of an already prepared action state for the next step and reports
		/// success. It returns false when the next step's position or knight is not among those the
		/// state offers.
		/// </summary>
		public bool SetupAction(ref CommonGameActionState action)
		{
			var type = GetBuildingProjectType();

			switch (type)
			{
				case BuildProjectType.Settlement:
				case BuildProjectType.City:
				case BuildProjectType.BuildKnight:
				case BuildProjectType.CityWall:
					if (action.CyrevioGameActionState.AsCandidates.ValidPositions.Contains(this.PartialPosition))
					{
						action.CyrevioGameActionState.AsCandidates.SelectedPosition = this.PartialPosition;
						return true;
					}
					break;
				case BuildProjectType.CityUpgradeScience:
				case BuildProjectType.CityUpgradeTrade:
				case BuildProjectType.CityUpgradePolitics:
					// City improvements and development cards need no position, so they succeed
					// without touching the state.
					return true;

				case BuildProjectType.Ships:
					if (action.CyrevioGameActionState.AsCandidates.ValidPositions.Contains(this.PartialPosition))
					{
						action.CyrevioGameActionState.AsCandidates.SelectedPosition = this.PartialPosition;
						// The piece type is set along with the edge: Ship here, Road in the next
						// case.
						action.CyrevioGameActionState.AsCandidates.SelectedType = GamePieceType.Ship;
						return true;
					}
					break;
				case BuildProjectType.Roads:
					if (action.CyrevioGameActionState.AsCandidates.ValidPositions.Contains(this.PartialPosition))
					{
						action.CyrevioGameActionState.AsCandidates.SelectedPosition = this.PartialPosition;
						action.CyrevioGameActionState.AsCandidates.SelectedType = GamePieceType.Road;
						return true;
					}
					break;
				case BuildProjectType.UpgradeKnight:
					if (action.CyrevioGameActionState.AsUsingKnight.PossibleKnights.Contains(PartialPosition))
					{
						action.CyrevioGameActionState.AsCandidates.SelectedPosition = this.PartialPosition;
						return true;
					}
					break;
				case BuildProjectType.MoveKnight:
					// Moving checks the from corner, not the target. The candidate selection is
					// replaced by a fresh one whose valid positions are that knight's move
					// positions, and then the target is selected. FromUnit must have been set by
					// passing a from position to the constructor.
					if (action.CyrevioGameActionState.AsUsingKnight.PossibleKnights.Contains(FromPosition))
					{
						var strength = FromUnit.Piece.Type;
						action.CyrevioGameActionState.AsUsingKnight.SelectedKnight = FromPosition;
						action.CyrevioGameActionState.AsUsingKnight.KnightStrenght = strength;
						action.CyrevioGameActionState.AsCandidates =  CandidateSelection_GameActionState.CreateEmpty();
						action.CyrevioGameActionState.AsCandidates.ValidPositions = action.CyrevioGameActionState.AsUsingKnight.PossibleMovePositionsPerKnight[FromPosition];
						action.CyrevioGameActionState.AsCandidates.MovedGamePiece = FromUnit;
						action.CyrevioGameActionState.AsCandidates.SelectedPosition = this.PartialPosition;
						return true;
					}
					break;
				case BuildProjectType.ActivateKnight:
					if (action.CyrevioGameActionState.AsUsingKnight.PossibleKnights.Contains(this.PartialPosition))
					{
						action.CyrevioGameActionState.AsUsingKnight.SelectedKnight = this.PartialPosition;
						return true;
					}
					break;
				case BuildProjectType.DevCard:
					return true;
			}
			return false;
		}
	}
}
