/*
 * Builds the AI player's ranked list of building projects for one turn. GenerateRowOfDecision does
 * nothing in the start phase; otherwise it compares the player with its opponents on revenue,
 * knight force and longest road, clamps each difference into a table index, and reads a decision
 * number from the skill table or the CaK tables. Each Generate* helper adds candidates to one
 * shared list through AddProject, which drops projects with no free pieces or a non-positive
 * number and lets a higher number replace an entry of the same type. Emergency cases from the
 * static table add projects at fixed numbers, the list is sorted in descending order, and the
 * memory state can then narrow it to a single alternative or partial project. CanBuild separately
 * decides whether a project type may be built without taking resources from the first planned
 * project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Controllers.AI
{
    /// <summary>
    /// Holds only static members, so calls share no instance state; the one shared mutable piece is
    /// the Frth slot of each EmergencyProjects entry, which GenerateEmergencyProjects overwrites.
    /// </summary>
    public class DecisionTable
    {
        /// <summary>
        /// Each entry maps an emergency case (Fst) to the project type to build (Snd) and its fixed
        /// decision number (Thrd). Frth starts null and receives the chosen target position on
        /// every run, so this static array is written by each call. Order matters:
        /// GenerateEmergencyProjects walks it from the top, stops at the first Metropolis case and
        /// returns at CaK_Barbarians. When two active cases share a type and a number, such as the
        /// first two Settlement entries at 30, the earlier one stays, because AddProject only
        /// replaces on a strictly higher number.
        /// </summary>
        public static Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>[] EmergencyProjects =
        new []{
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.BestBuildingPointEmergencyI, Snd = AIBuildingProject.BuildProjectType.Settlement, Thrd = 30d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.BestBuildingPointEmergencyII, Snd = AIBuildingProject.BuildProjectType.Settlement, Thrd = 30d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.BestBuildingPointEmergencyIII, Snd = AIBuildingProject.BuildProjectType.Roads, Thrd = 30d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.LongestRoadEmergencyI, Snd = AIBuildingProject.BuildProjectType.Settlement, Thrd = 31d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.LongestRoadEmergencyIa, Snd = AIBuildingProject.BuildProjectType.Roads, Thrd = 30d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.LongestRoadEmergencyII, Snd = AIBuildingProject.BuildProjectType.Settlement, Thrd = 31d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.LongestRoadEmergencyIIa, Snd = AIBuildingProject.BuildProjectType.Roads, Thrd = 30d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.LongestRoadEmergencyIII, Snd = AIBuildingProject.BuildProjectType.Roads, Thrd = 31d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.LongestRoadEmergencyV, Snd = AIBuildingProject.BuildProjectType.Settlement, Thrd = 31d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.LongestRoadEmergencyVa, Snd = AIBuildingProject.BuildProjectType.Roads, Thrd = 30d},

            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.DisconnectRoadEmergency, Snd = AIBuildingProject.BuildProjectType.Settlement, Thrd = 32d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.VirtualLongestRoadEmergency, Snd = AIBuildingProject.BuildProjectType.Settlement, Thrd = 33d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.ConnectVirtualLongestRoadEmergency, Snd = AIBuildingProject.BuildProjectType.Roads, Thrd = 34d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.NoSettlementEmergency, Snd = AIBuildingProject.BuildProjectType.City, Thrd = 40d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.DisruptLongestRoadSpecialCase, Snd = AIBuildingProject.BuildProjectType.Settlement, Thrd = 21d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.EndGameWinBySettlement, Snd = AIBuildingProject.BuildProjectType.Settlement, Thrd = 52d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.EndGameWinByCity, Snd = AIBuildingProject.BuildProjectType.City, Thrd = 51d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.EndGameWinBy1MoreLongestRoad, Snd = AIBuildingProject.BuildProjectType.Roads, Thrd = 55d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.EndGameWinBy2MoreLongestRoad, Snd = AIBuildingProject.BuildProjectType.Roads, Thrd = 50d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.EndGameWinByConnecting1MoreVirtualLongestRoad, Snd = AIBuildingProject.BuildProjectType.Roads, Thrd = 55d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.EndGameWinByConnecting2MoreVirtualLongestRoad, Snd = AIBuildingProject.BuildProjectType.Roads, Thrd = 50d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.EndGameWinByConnecting3MoreVirtualLongestRoad, Snd = AIBuildingProject.BuildProjectType.Roads, Thrd = 45d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.Seafarer_BuildSettlementForShipping, Snd = AIBuildingProject.BuildProjectType.Settlement, Thrd = 20d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.Seafarer_BuildSettlementForLanding, Snd = AIBuildingProject.BuildProjectType.Settlement, Thrd = 25d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.Seafarer_BuildSettlementForShipping_ToBestBuildingPoint, Snd = AIBuildingProject.BuildProjectType.Settlement, Thrd = 31.5d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.CaK_Metropol_Race, Snd = AIBuildingProject.BuildProjectType.CityUpgradeScience, Thrd = 40d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.CaK_Metropol_Defense, Snd = AIBuildingProject.BuildProjectType.CityUpgradeScience, Thrd = 44d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.CaK_Metropol_TakeOver, Snd = AIBuildingProject.BuildProjectType.CityUpgradeScience, Thrd = 42d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.CaK_Barbarians, Snd = AIBuildingProject.BuildProjectType.ActivateKnight, Thrd = 54d},
            new Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition>{Fst = CaseOfEmergencyType.Cak_No_City_Built, Snd = AIBuildingProject.BuildProjectType.City, Thrd = 54d}
        };

        /// <summary>
        /// Keeps the cached building projects whose game actions are available right now, in their
        /// original order; it returns a new list, which is empty when none qualify.
        /// </summary>
        public static List<AIBuildingProject> GenerateBuildableProjects(CyrevioPlayerDataCache aiData)
        {
            var gameActions = new List<AIBuildingProject>();
            foreach (var project in aiData.BuildingProjects) {
                if (aiData.IsActionAvailable(project.GameActions))
                    gameActions.Add(project);
            }
            return gameActions;
        }

        /// <summary>
        /// Returns an empty list during the start phase. The normal projects go in first, so
        /// emergency and CaK projects can displace same-type entries by carrying a higher number.
        /// Sorting comes before filtering because FilterProjects treats index 0 as the best
        /// project.
        /// </summary>
        public static List<AIBuildingProject> GenerateRowOfDecision(CyrevioPlayerDataCache aiData)
        {
            var result = new List<AIBuildingProject>();

            if (!RevenuesAndAttractivenessFunctions.IsStartPhase(aiData.GameState)) {
                // Revenue difference is own revenue minus the best opponent's, so a positive value
                // means the player leads.
                var revenueDecision = GetDecisionNumberRevenue(aiData, GenerateDifferenceRevenue(aiData));
                var knightForceDecision = GetDecisionNumberKnightForce(aiData, GetDifferenceKnightForce(aiData));
                var longestRoadDecision = GetDecisionNumberLongestRoad(aiData, LongRoads.LongestRoadDifference(aiData));

                GenerateRevenueProject(aiData, revenueDecision, result);
                GenerateKnightForceProject(aiData, knightForceDecision, result);
                GenerateLongestRoadProject(aiData, longestRoadDecision, result);
                // Emergency projects compete with the projects already in the list only through
                // AddProject's same-type, higher-number replacement.
                GenerateEmergencyProjects(aiData, result);
                GenerateCaKProjects(aiData, knightForceDecision, result);
                // List.Sort is not stable, so projects with equal decision numbers can come out in
                // any order.
                SortByDecision(result);

                // Without a memory state the sorted list is returned unchanged.
                if (aiData.MemoryState != null) {
                    FilterProjects(aiData, result);
                }
            }

            return result;
        }

        /// <summary>
        /// Narrows the sorted list according to the remembered think phase. The difficulty checks
        /// cast to int, so "Normal or higher" and "Hard or higher" depend on the enum's declaration
        /// order. The list is left untouched in any other phase or on a lower difficulty.
        /// </summary>
        private static void FilterProjects(CyrevioPlayerDataCache aiData, List<AIBuildingProject> result)
        {
            if (aiData.MemoryState.currentThinkPhase == ThinkPhase.AlternativeProject && (int)aiData.Difficulty >= (int)AIDifficulty.Normal) {

                // Knight projects are removed first, so the alternative is never a knight build,
                // activation or upgrade.
                result.RemoveAll(delegate (AIBuildingProject p)
                {
                    return p.PrimaryProjectType == AIBuildingProject.BuildProjectType.BuildKnight
                        || p.PrimaryProjectType == AIBuildingProject.BuildProjectType.ActivateKnight
                        || p.PrimaryProjectType == AIBuildingProject.BuildProjectType.UpgradeKnight;
                });

                // If only knight projects were present, the list stays empty.
                if (result.Count > 0) {
                    // Drops the current best project, since this phase looks for something other
                    // than it. Example: [City 40, Settlement 30, Roads 23] becomes [Settlement 30,
                    // Roads 23].
                    result.RemoveAt(0);
                    AIBuildingProject bettertProject = null;
                    foreach (AIBuildingProject project in result) {
                        // The missing resources are measured against the resources remembered for
                        // spending, not the current hand.
                        var missingResources = ResourceEngine.MissingResources(aiData.MemoryState.resourcesToSpendMemory, project);
                        // At most one card missing qualifies. Continuing the example, if
                        // Settlement lacks 2 cards and Roads lacks 1, Roads is chosen and the list
                        // becomes [Roads].
                        if (missingResources.Sum <= 1) {
                            bettertProject = project;
                            break;
                        }
                    }
                    // If no project qualifies, the list keeps every remaining project in
                    // descending order.
                    if (bettertProject != null) {
                        result.Clear();
                        result.Add(bettertProject);
                    }
                }
            } else if (aiData.MemoryState.currentThinkPhase == ThinkPhase.PartialProject && (int)aiData.Difficulty >= (int)AIDifficulty.Hard) {

                // Only the top project is used; every other candidate is discarded.
                var project = result.FirstOrDefault();
                if (project != null) {
                    result.Clear();
                    // A top project with an empty Path leaves the list empty.
                    if (project.Path.Count > 0) {
                        // The replacement targets the top project's partial position and uses the
                        // type of its first path step, keeping its number, emergency type and
                        // origin, with forceFullProject set to false.
                        result.Add(new AIBuildingProject(aiData, project.PartialPosition, project.Path[0].type, project.DecisionNr, null, project.EmergencyType, project.FromPosition, forceFullProject: false));
                    }
                }
            }
        }

        /// <summary>
        /// Central insertion point for candidates. An ActivateKnight request is ignored while a
        /// Warlord progress card is about to be played. The project object is always constructed,
        /// but it joins the list only if its building type has a free piece and decisionNr is above
        /// 0. An existing entry of the same primary type is replaced only by a strictly higher
        /// number: for example, Settlement 30 replaces Settlement 25, but a second Settlement 30 is
        /// dropped. The replacement goes to the end of the list, and SortByDecision restores the
        /// ranking later.
        /// </summary>
        private static void AddProject(List<AIBuildingProject> list, CyrevioPlayerDataCache aiData, AIBuildingProject.BuildProjectType type, 
                                       double decisionNr, HexGridPosition targetPosition = null, 
                                       CornerPathNode preCalculatedPath = null, CaseOfEmergencyType? emergencyType = null,
                                       HexGridPosition from = null, bool forceFullProject = false)
        {
            if (type == AIBuildingProject.BuildProjectType.ActivateKnight && ProgressCards.IsAboutToPlayProgressCardOfType(aiData, ProgressCardType.Warlord)) {
                return;
            }

            var project = new AIBuildingProject(aiData, targetPosition, type, decisionNr, preCalculatedPath, emergencyType, from, forceFullProject);
            var projectOfSameType = list.Where(p => p.PrimaryProjectType == type).FirstOrDefault();

			// The piece check uses the type the project reports for itself, while the same-type
			// lookup above compares against the requested type.
			if (HasFreePieces(aiData, project.GetBuildingProjectType()) && decisionNr > 0) {
                if (projectOfSameType != null) {
                    if (projectOfSameType.DecisionNr < decisionNr) {
                        list.Remove(projectOfSameType);
                        list.Add(project);
                    }
                } else {
                    list.Add(project);
                }
            }
        }

		/// <summary>
		/// Maps the project types that consume a board piece to their inventory piece type;
		/// BuildKnight needs a weak knight. Every other type, such as DevCard, MoveKnight or an
		/// improvement, returns true.
		/// </summary>
		private static bool HasFreePieces(CyrevioPlayerDataCache aiData, AIBuildingProject.BuildProjectType type){
			switch (type) {
				case AIBuildingProject.BuildProjectType.City:
					return InventoryOperations.HasGamePieceOfType(GamePieceType.City, aiData.PlayerId, aiData.GameState);
				case AIBuildingProject.BuildProjectType.Settlement:
					return InventoryOperations.HasGamePieceOfType(GamePieceType.Settlement, aiData.PlayerId, aiData.GameState);
				case AIBuildingProject.BuildProjectType.BuildKnight:
					return InventoryOperations.HasGamePieceOfType(GamePieceType.Knight_Weak, aiData.PlayerId, aiData.GameState);
				case AIBuildingProject.BuildProjectType.Ships:
					return InventoryOperations.HasGamePieceOfType(GamePieceType.Ship, aiData.PlayerId, aiData.GameState);
				case AIBuildingProject.BuildProjectType.Roads:
					return InventoryOperations.HasGamePieceOfType(GamePieceType.Road, aiData.PlayerId, aiData.GameState);
				case AIBuildingProject.BuildProjectType.CityWall:
					return InventoryOperations.HasGamePieceOfType(GamePieceType.Wall, aiData.PlayerId, aiData.GameState);
				default:
					return true;
			}
		}

        private static void SortByDecision(List<AIBuildingProject> result)
        {
            // Compares b to a, so the highest number comes first, for example 54, 40, 23.
            result.Sort((a, b) => b.DecisionNr.CompareTo(a.DecisionNr));
        }

        /// <summary>
        /// Adds at most one of a settlement or a road at the best revenue position, plus a city
        /// project. The out parameters come from CalculateBestRevenuePosition; attractiveness is
        /// the value that the city's attraction is compared with below.
        /// </summary>
        private static void GenerateRevenueProject(CyrevioPlayerDataCache aiData, double decisionRevenue, List<AIBuildingProject> projects)
        {
            CornerPathNode bestSettlementPoint = null, bestRoadPoint = null;
            bool ok = false;
            double attractiveness = 0;

            DegreesOfFreedom.CalculateBestRevenuePosition(aiData, out bestSettlementPoint, out bestRoadPoint, out ok, out attractiveness);

            bool noAttractivePointEmergency = aiData.IsCaseOfEmergency(CaseOfEmergencyType.NoAttractivePointOfSettlementEmergency);
            // When the no-attractive-point emergency is set, ok is forced to true, so the
            // settlement branch is skipped and only a road toward bestRoadPoint can be added.
            ok |= noAttractivePointEmergency;

            if (bestSettlementPoint != null && !ok) {
                var decisionNumber = noAttractivePointEmergency ? 0 : decisionRevenue;
                var corner = bestSettlementPoint.cornerPosition;
                AddProject(projects, aiData, AIBuildingProject.BuildProjectType.Settlement, decisionNumber, corner.hexGridPosition);
				// In CaK, if the chosen settlement corner holds a piece,
				// ShouldLeaveCornerForSettlement may name another corner for the knight. If the
				// unit at that corner is inactive, an activation is added at decisionNumber+2,
				// because ActivateKnightIfInactive adds one more; otherwise a move from the
				// settlement corner to that corner is added at decisionNumber+1. With revenue 25
				// this gives a settlement at 25 and an activation at 27 or a move at 26.
				if(aiData.IsCaK){
					var pieceOfCorner = corner.piece;
					if(pieceOfCorner != null){
						var bestFreeCornerForKnight = KnightForce.ShouldLeaveCornerForSettlement(aiData, corner);
						if (bestFreeCornerForKnight != null && !ActivateKnightIfInactive(aiData, decisionNumber+1d, CaseOfEmergencyType.None, projects, bestFreeCornerForKnight)){
							AddProject(projects, aiData, AIBuildingProject.BuildProjectType.MoveKnight, decisionNumber+1d, bestFreeCornerForKnight.ToHexGridPosition, null, null, corner.hexGridPosition);
						}
					}
				}
            }
            else if (ok && bestRoadPoint != null) {
                var corner = bestRoadPoint.cornerPosition;
                AddProject(projects, aiData, AIBuildingProject.BuildProjectType.Roads, decisionRevenue, corner.hexGridPosition);
            }

            // A city is only proposed when KnightForce allows building cities. Its number is
            // revenue ±0.5: with revenue 20 the city gets 20.5 if its attraction beats the
            // settlement/road attractiveness, or 19.5 otherwise, so it lands just above or just
            // below a settlement at 20.
            var bestCity = aiData.BestPointForCity(aiData.PlayerId);
            if (bestCity != null && KnightForce.IsCityBuildingOk(aiData)) {
                var corner = bestCity.Value;
                var cityModifier = bestCity.Attraction > attractiveness ? 0.5 : -0.5;
                var targetDecisionNr = decisionRevenue;
                AddProject(projects, aiData, AIBuildingProject.BuildProjectType.City, targetDecisionNr + cityModifier, corner.ToHexGridPosition);
            }
        }

        private static void GenerateKnightForceProject(CyrevioPlayerDataCache aiData, double knightForce, List<AIBuildingProject> projects)
        {
            // Development cards are never proposed in CaK games and only while the deck still has
            // a next card; they use the knight-force decision number.
            if (!aiData.IsCaK && BuyDevelopmentCardRule.HasNextDevCard(aiData.GameState)) {
                AddProject(projects, aiData, AIBuildingProject.BuildProjectType.DevCard, knightForce);
            }
        }

        /// <summary>
        /// Needs an active end target with a root corner. Both best points are computed first, then
        /// only the one matching the chosen type is used; if it is null, nothing is added.
        /// </summary>
        private static void GenerateLongestRoadProject(CyrevioPlayerDataCache aiData, double longestRoad, List<AIBuildingProject> projects)
        {
            var target = aiData.ActiveEndTarget;
            if (target != null) {
                var startCorner = target.Value.Root.cornerPosition;
                if (startCorner != null) {
                    var bestForShip = DegreesOfFreedom.BestPointForShip(aiData, aiData.PlayerId);
                    var bestForLongestRoad = DegreesOfFreedom.BestPointForLongestRoad(aiData, aiData.PlayerId);
                    var projectType = ChooseShipOrRoadForLongestRoadCorner(aiData, startCorner);
                    switch (projectType) {
                        case AIBuildingProject.BuildProjectType.Ships:
                            if (bestForShip != null) {
                                AddProject(projects, aiData, AIBuildingProject.BuildProjectType.Ships, longestRoad, bestForShip.hexGridPosition);
                            }
                            break;
                        case AIBuildingProject.BuildProjectType.Roads:
                            if (bestForLongestRoad != null) {
                                AddProject(projects, aiData, AIBuildingProject.BuildProjectType.Roads, longestRoad, bestForLongestRoad.hexGridPosition);
                            }
                            break;
                    }
                }
            }
        }

        private static AIBuildingProject.BuildProjectType ChooseShipOrRoadForLongestRoadCorner(CyrevioPlayerDataCache aiData, FastCorner startCorner)
        {
            // Ships are chosen only in Seafarer games when the target's root corner is one of the
            // player's ship starts; every other case builds roads.
            if (aiData.IsSeafarer) {
                if (aiData.Player.shipStarts.Contains(startCorner)) {
                    return AIBuildingProject.BuildProjectType.Ships;
                }
            }
            return AIBuildingProject.BuildProjectType.Roads;
        }

        private static void GenerateCaKProjects(CyrevioPlayerDataCache aiData, double knightDecision, List<AIBuildingProject> projects)
        {
            if (aiData.IsCaK) {
                // The current wall count indexes the wall decision table, so 2 existing walls read
                // CAK_DECISION_NUMBER_WALLS[2].
                var playerWalls = Model.Advanced.CyrevioBoardBridge.GetAllPlayerWalls(aiData.GameState, aiData.PlayerId).Count();
                var bestCityWallPoint = aiData.BestPointForCityWall(aiData.PlayerId);
                if (bestCityWallPoint != null && CakBuildWallRule.IsBuildable(aiData.PlayerId, aiData.GameState)) {
                    AddProject(projects, aiData, AIBuildingProject.BuildProjectType.CityWall,
                               CharacterBehavior.CAK_DECISION_NUMBER_WALLS[playerWalls], bestCityWallPoint.Value.ToHexGridPosition);
                }
                // City upgrades and knight projects are added even when no wall project is.
                GenerateCityUpgradeProject(aiData, projects);
                GenerateKnightProject(aiData, knightDecision, projects);
            }
        }
            
		/// <summary>
		/// Adds at most one knight project, chosen in this priority: activate, then build, then
		/// upgrade. Activation uses its own number from GetActivateDecisionNumber and ignores the
		/// decision argument.
		/// </summary>
		private static void GenerateKnightProject(CyrevioPlayerDataCache aiData, double decision, List<AIBuildingProject> projects)
        {
			var buyKnightPosition = KnightForce.ChooseBestBuyKnightPosition(aiData, BuildOperations.GetKnightPositions(aiData.PlayerId, aiData.GameState));
			var upgradeKnightPosition = KnightForce.ChooseBestUpgradeKnightPosition(aiData, CakKnightUpgradeRule.CreatePossibleKnightList(aiData.GameState, aiData.PlayerId));
			var activateKnightPosition = KnightForce.ChooseBestActivateKnightPosition(aiData, CakKnightActivateRule.GetValidKnightList(aiData.GameState, aiData.PlayerId));

            // A valid activation target is not enough; ShouldActivateKnight must also agree,
            // otherwise building or upgrading is tried.
            if (activateKnightPosition != null && KnightForce.ShouldActivateKnight(aiData)) {
                AddProject(projects, aiData, AIBuildingProject.BuildProjectType.ActivateKnight, GetActivateDecisionNumber(aiData), activateKnightPosition);
            }
            else if (buyKnightPosition != null && CakBuildKnightRule.HasAvailableGamePieces(aiData.PlayerId, aiData.GameState)) {
                AddProject(projects, aiData, AIBuildingProject.BuildProjectType.BuildKnight, decision, buyKnightPosition);
            }
            else if (upgradeKnightPosition != null) {
                AddProject(projects, aiData, AIBuildingProject.BuildProjectType.UpgradeKnight, decision, upgradeKnightPosition);
            }
        }

        /// <summary>
        /// On Easy only the barbarian defence value matters: above 0 gives 54, anything else gives
        /// 23. On other difficulties, above 0 gives 54; exactly 0 in the opening phase gives 15 for
        /// a high risk disposition, otherwise 23; below 0 gives 15 for an aggressive player.
        /// Everything else gives 23. Example: a value of -2 for a player who is not aggressive
        /// gives 23.
        /// </summary>
        public static double GetActivateDecisionNumber(CyrevioPlayerDataCache aiData)
        {
            var activityValue = KnightForce.BarbarianDefenceValue(aiData);
            if (aiData.Difficulty == AIDifficulty.Easy) {
                return activityValue > 0 ? BARBARIAN_ACTIVITY_EMERCENCY_HIGH : BARBARIAN_ACTIVITY_EMERCENCY_LOW;
            }
            if (activityValue > 0) {
                return BARBARIAN_ACTIVITY_EMERCENCY_HIGH;
            }
            if (activityValue == 0 && EndGame.IsOpeningPhase(aiData)) {
                return aiData.RiscDisposition == AIRiscDisposition.High ? BARBARIAN_ACTIVITY_RISCY : BARBARIAN_ACTIVITY_EMERCENCY_LOW;
            }
            if (activityValue < 0 && aiData.IsAggressiv) {
                return BARBARIAN_ACTIVITY_RISCY;
            }
            return BARBARIAN_ACTIVITY_EMERCENCY_LOW;
        }
        
        /// <summary>
        /// With an emergency, the improvement named by the emergency's Metropolis value is added at
        /// the entry's fixed number; callers pass an emergency only when that value is present.
        /// Without one, every improvement type the hand can already pay for is added at 100, above
        /// every number in EmergencyProjects, unless Metropolis says to ignore it.
        /// </summary>
        private static void GenerateCityUpgradeProject(CyrevioPlayerDataCache aiData, List<AIBuildingProject> projects, Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition> emergency = null)
        {
            if (emergency != null) {
                var caseOfEmergency = aiData.CaseOfEmergency(emergency.Fst);
                var projectType = AIBuildingProject.ImprovementToBuildProject(caseOfEmergency.Metropolis.Value);
                if (!Metropolis.ShouldIgnoreImprovement(aiData, caseOfEmergency.Metropolis.Value)) {
                    AddProject(projects, aiData, projectType, emergency.Thrd);
                }
            }
            else {
                var handResource = ResourceEngine.PlayerHandResources(aiData.PlayerId, aiData.GameState);
                // Enum.GetValues lists every CityImprovementType, and each one is costed
                // separately for this player.
                foreach (CityImprovementType cityImprovement in Enum.GetValues(typeof(CityImprovementType))) {
                    var cost = ResourceEngine.BuildCost(aiData, aiData.PlayerId, cityImprovement);
                    if (handResource.Contains(cost)) {
                        var projectType = AIBuildingProject.ImprovementToBuildProject(cityImprovement);
                        if (!Metropolis.ShouldIgnoreImprovement(aiData, cityImprovement)) {
                            AddProject(projects, aiData, projectType, 100d);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each active emergency case, in table order, resolves a target position and adds the
        /// entry's project at its fixed number. If the case has no corner of its own, the best
        /// point for the project type is used, and the entry is skipped when there is none. A
        /// Metropolis case ends the loop after its upgrade project, and CaK_Barbarians ends the
        /// method after its knight project.
        /// </summary>
        private static void GenerateEmergencyProjects(CyrevioPlayerDataCache aiData, List<AIBuildingProject> projects)
        {
            var noAttractivePointEmergency = aiData.IsCaseOfEmergency(CaseOfEmergencyType.NoAttractivePointOfSettlementEmergency);
            foreach (var emergency in EmergencyProjects) {
                var caseOfEmergency = aiData.CaseOfEmergency(emergency.Fst);
                if (caseOfEmergency != null) {
                    if (caseOfEmergency.Metropolis != null) {
                        GenerateCityUpgradeProject(aiData, projects, emergency);
                        // break leaves the loop, so no entry after the first Metropolis case is
                        // considered.
                        break;
                    }
                    if (emergency.Fst == CaseOfEmergencyType.CaK_Barbarians) {
                        // Passes 54 as the decision, which applies to building or upgrading; an
                        // activation takes its number from GetActivateDecisionNumber instead.
                        GenerateKnightProject(aiData, emergency.Thrd, projects);
                        return;
                    }
                    var hexPosition = caseOfEmergency.Corner != null ? caseOfEmergency.Corner.hexGridPosition : null;
                    if (hexPosition == null) {
                        if (emergency.Snd == AIBuildingProject.BuildProjectType.Roads) {
                            // The connect cases pass true to BestPointForLongestRoad, while the
                            // other road cases pass false.
                            if (emergency.Fst == CaseOfEmergencyType.ConnectVirtualLongestRoadEmergency ||
                                emergency.Fst == CaseOfEmergencyType.EndGameWinByConnecting1MoreVirtualLongestRoad ||
                                emergency.Fst == CaseOfEmergencyType.EndGameWinByConnecting2MoreVirtualLongestRoad ||
                                emergency.Fst == CaseOfEmergencyType.EndGameWinByConnecting3MoreVirtualLongestRoad) {
                                var bestForLongestRoad = DegreesOfFreedom.BestPointForLongestRoad(aiData, aiData.PlayerId, true);
                                if (bestForLongestRoad == null) {
                                    continue;
                                }
                                hexPosition = bestForLongestRoad.hexGridPosition;
                            }
                            else {
                                var bestForLongestRoad = DegreesOfFreedom.BestPointForLongestRoad(aiData, aiData.PlayerId, false);
                                if (bestForLongestRoad == null) {
                                    continue;
                                }
                                hexPosition = bestForLongestRoad.hexGridPosition;
                            }
                        }
                        else if (emergency.Snd == AIBuildingProject.BuildProjectType.Ships) {
                            var bestForShip = DegreesOfFreedom.BestPointForShip(aiData, aiData.PlayerId);
                            if (bestForShip == null) {
                                continue;
                            }
                            hexPosition = bestForShip.hexGridPosition;
                        }
                        else if (emergency.Snd == AIBuildingProject.BuildProjectType.Settlement) {
                            var bestForSettlement = DegreesOfFreedom.BestPointForSettlement(aiData, aiData.PlayerId);
                            // Settlement cases are skipped entirely while the no-attractive-point
                            // emergency is set.
                            if (noAttractivePointEmergency || bestForSettlement == null) {
                                continue;
                            }
                            hexPosition = bestForSettlement.hexGridPosition;
                        }
                        else if (emergency.Snd == AIBuildingProject.BuildProjectType.City) {
                            var bestForCity = DegreesOfFreedom.BestPointForCity(aiData, aiData.PlayerId);
                            if (bestForCity == null) {
                                continue;
                            }
                            hexPosition = bestForCity.Value.ToHexGridPosition;
                        }
                        else if (emergency.Snd == AIBuildingProject.BuildProjectType.ActivateKnight) {
							hexPosition = KnightForce.ChooseBestActivateKnightPosition(aiData, CakKnightActivateRule.GetValidKnightList(aiData.GameState, aiData.PlayerId));
                        }
                    }
                    else if (emergency.Fst == CaseOfEmergencyType.DisconnectRoadEmergency) {
                        // Moves the target to the neighbouring corner with the highest
                        // attractiveness, counting only neighbours where a settlement is possible
                        // and only when they strictly beat the current corner. Example: a corner
                        // at 3.0 with neighbours at 4.5 and 4.0 moves to the 4.5 one. Only direct
                        // neighbours are checked.
                        var corner = CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[hexPosition.AsCornerPos];
                        var attractiveness = aiData.CornerAttractiveness(aiData.PlayerId);
                        var bestValue = attractiveness[corner];
                        foreach (var neighbor in corner.neighbors) {
                            if (CodeRed.IsPointOfSettlement(aiData, neighbor)) {
                                if (attractiveness[neighbor] > bestValue) {
                                    hexPosition = neighbor.hexGridPosition;
                                    bestValue = attractiveness[neighbor];
                                }
                            }
                        }
                    }
                    // A settlement target is dropped when the no-attractive-point emergency is
                    // set, when no position was found, or when the corner's knight tasks mark it
                    // as blocked.
                    if (emergency.Snd == AIBuildingProject.BuildProjectType.Settlement &&
                        (noAttractivePointEmergency || 
                         hexPosition == null || 
                         aiData.KnightCornerTasks[CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[hexPosition.AsCornerPos]].Contains(KnightForce.KnightTask.IsBlocked))) {
                        continue;
                    }

                    // Stores the resolved position in the shared static entry;
                    // HandleKnightProtection reads it through Frth.
                    emergency.Frth = hexPosition;
                    // Knight support projects are added before the emergency project itself.
                    HandleKnightProtection(aiData, emergency, projects);
                    AddProject(projects, aiData, emergency.Snd, emergency.Thrd, hexPosition, caseOfEmergency.PathToCorner, emergency.Fst);
                }
            }
        }

        /// <summary>
        /// Maps the clamped road-length difference to a decision number: the CaK phase-1 or phase-2
        /// table in CaK games, the skill table otherwise. A difference of -2 reads index 4.
        /// </summary>
        public static int GetDecisionNumberLongestRoad(CyrevioPlayerDataCache aiData, int differenceToBest)
        {
            int index = GetDecisionIndexFromDifference(differenceToBest);
            if (aiData.IsCaK) {
                return EndGame.IsOpeningPhase(aiData) ? CharacterBehavior.CAK_DECISION_NUMBER_LONGEST_ROAD_PHASE1[index] 
                    : CharacterBehavior.CAK_DECISION_NUMBER_LONGEST_ROAD_PHASE2[index];
            }
            return aiData.SkillTable.decisionNumberLongestRoad[index];
        }

        /// <summary>
        /// First, for Cak_No_City_Built when city building is not allowed: with no units, a knight
        /// is bought at Thrd+1; otherwise the best activatable knight is activated at Thrd+1, since
        /// ActivateKnightIfInactive adds the one. Then, in CaK above Easy, the target corner is
        /// checked in turn for saving, leaving or fighting. Each of these tries activation at the
        /// target first and falls back to a knight move, or in the last case a knight upgrade.
        /// Returns the ok flag from ShouldFightForBlockedCorner when the corner is found, otherwise
        /// true.
        /// </summary>
        static bool HandleKnightProtection(CyrevioPlayerDataCache aiData, Tuple4<CaseOfEmergencyType, AIBuildingProject.BuildProjectType, double, HexGridPosition> targetProject, List<AIBuildingProject> projects)
        {
            if (targetProject.Fst == CaseOfEmergencyType.Cak_No_City_Built && !KnightForce.IsCityBuildingOk(aiData)) {
                var listOfUnits = BoardQuery.GetAllUnitsByPlayer(aiData.GameState, aiData.PlayerId);
                if (listOfUnits.Count == 0) {
                    var corner = KnightForce.ChooseBestBuyKnightPosition(aiData, BuildOperations.GetKnightPositions(aiData.PlayerId, aiData.GameState));
                    if (corner != null) {
                        AddProject(projects, aiData, AIBuildingProject.BuildProjectType.BuildKnight, targetProject.Thrd + 1d, corner, null, targetProject.Fst);
                    }
                }
                else {
					var asCornerPos = KnightForce.ChooseBestActivateKnightPosition(aiData, CakKnightActivateRule.GetValidKnightList(aiData.GameState, aiData.PlayerId));
					if (asCornerPos != null) {
						ActivateKnightIfInactive(aiData, targetProject.Thrd, targetProject.Fst, projects, asCornerPos.AsCornerPos);
                    }
                }
            }

            if (aiData.IsCaK &&
                aiData.Difficulty != AIDifficulty.Easy &&
                targetProject.Frth.AsCornerPos != null) {

                bool ok = true;
                bool upgrade = false;

                var targetCorner = CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[targetProject.Frth.AsCornerPos];
                if (targetCorner != null) {
                    var saveCorner = KnightForce.ShouldSaveCornerWithKnight(aiData, targetCorner);
                    var leaveCorner = KnightForce.ShouldLeaveCornerForSettlement(aiData, targetCorner);
                    // Evaluated before the branches, so ok and upgrade are always set, even when
                    // an earlier branch wins.
                    var fightForBlockedCorner = KnightForce.ShouldFightForBlockedCorner(aiData, targetCorner, out ok, out upgrade);

                    if (saveCorner != null) {
                        if (!ActivateKnightIfInactive(aiData, targetProject.Thrd, targetProject.Fst, projects, targetCorner.position)) {
                            var movedKnight = CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[saveCorner].piece;
                            var canMoveKnight = CakKnightMoveRule.CanMoveKnight(aiData.GameState, movedKnight);
                            var moveList = CakKnightMoveRule.GetPossibleKnightMoves(aiData.GameState, aiData.PlayerId, movedKnight, false);
                            // The move from saveCorner into the target is added only if that
                            // knight may move and the target is among its legal moves; it gets
                            // Thrd-1, one below the emergency project.
                            if (canMoveKnight && moveList.Contains(targetProject.Frth)) {
                                AddProject(projects, aiData, AIBuildingProject.BuildProjectType.MoveKnight, targetProject.Thrd - 1d, targetProject.Frth, null, targetProject.Fst, saveCorner.ToHexGridPosition);
                            }
                        }
                    }
                    else if (leaveCorner != null) {
                        if (!ActivateKnightIfInactive(aiData, targetProject.Thrd, targetProject.Fst, projects, targetCorner.position)) {
                            var movedKnight = CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[targetProject.Frth.AsCornerPos].piece;
                            var canMoveKnight = CakKnightMoveRule.CanMoveKnight(aiData.GameState, movedKnight);
                            if (canMoveKnight) {
                                // Moves the knight standing on the target corner to leaveCorner at
                                // Thrd+1, which ranks it above the project that needs the corner.
                                AddProject(projects, aiData, AIBuildingProject.BuildProjectType.MoveKnight, targetProject.Thrd + 1d, leaveCorner.ToHexGridPosition, null, targetProject.Fst, targetProject.Frth);
                            }
                        }
                    }
                    else if (fightForBlockedCorner != null && ok) {
                        if (!ActivateKnightIfInactive(aiData, targetProject.Thrd, targetProject.Fst, projects, targetCorner.position)) {
                            var movedKnight = CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[fightForBlockedCorner].piece;
                            var canMoveKnight = CakKnightMoveRule.CanMoveKnight(aiData.GameState, movedKnight);
                            if (canMoveKnight) {
                                // Moves the knight from fightForBlockedCorner onto the target at
                                // Thrd+1.
                                AddProject(projects, aiData, AIBuildingProject.BuildProjectType.MoveKnight, targetProject.Thrd + 1d, targetProject.Frth, null, targetProject.Fst, fightForBlockedCorner.ToHexGridPosition);
                            } 
                        }
                    }
                    else if (fightForBlockedCorner != null && upgrade) {
                        // Reached only when fighting was not judged ok but an upgrade was
                        // suggested.
                        AddProject(projects, aiData, AIBuildingProject.BuildProjectType.UpgradeKnight, targetProject.Thrd+1d, fightForBlockedCorner.ToHexGridPosition, null, targetProject.Fst);
                    }
                    return ok;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Adds an activation at decision+1 and returns true only if a unit stands at the corner
        /// and its IsActive is not true. It returns false when there is no unit or the unit is
        /// already active, which lets callers fall back to moving a knight.
        /// </summary>
        private static bool ActivateKnightIfInactive(CyrevioPlayerDataCache aiData, double decision, CaseOfEmergencyType emergencyType, List<AIBuildingProject> projects, CornerPosition knightCorner)
        {
            var knight = CyrevioBoardBridge.GetUnitAtPosition(aiData.GameState, knightCorner);
            if (knight != null && knight.Piece.IsActive != true) {
                AddProject(projects, aiData, AIBuildingProject.BuildProjectType.ActivateKnight, decision+1d, knightCorner.ToHexGridPosition, null, emergencyType);
                return true;
            }
            return false;
        }

        /// <summary>
        /// In the CaK opening phase, the number comes from the knight shortfall against cities
        /// instead of the difference index: no shortfall gives CAK_KNIGHT_DECISION_PREV, and a
        /// shortfall of 2 gives 2 * CAK_KNIGHT_DECISION_DEFAULT. Later CaK phases use the phase-2
        /// table, and other games use the skill table.
        /// </summary>
        private static int GetDecisionNumberKnightForce(CyrevioPlayerDataCache aiData, int differenceToBest)
        {
            int index = GetDecisionIndexFromDifference(differenceToBest);
            if (aiData.IsCaK) {
                if (EndGame.IsOpeningPhase(aiData)) {
                    var diff = GetKnightDifferenceToCities(aiData);
                    return diff == 0 ? CharacterBehavior.CAK_KNIGHT_DECISION_PREV : diff * CharacterBehavior.CAK_KNIGHT_DECISION_DEFAULT;
                }
                return CharacterBehavior.CAK_DECISION_NUMBER_KNIGHT_FORCE_PHASE2[index];
            }
            return aiData.SkillTable.decisionNumberKnightForce[index];
        }

        /// <summary>
        /// The same index picks from the CaK phase-1 or phase-2 revenue table, or from the skill
        /// table outside CaK.
        /// </summary>
        private static int GetDecisionNumberRevenue(CyrevioPlayerDataCache aiData, int differenceToBest)
        {
            int index = GetDecisionIndexFromDifference(differenceToBest);

            if (aiData.IsCaK) {
                if (EndGame.IsOpeningPhase(aiData)) {
                    return CharacterBehavior.CAK_DECISION_NUMBER_REVENUE_PHASE1[index];
                }
                return CharacterBehavior.CAK_DECISION_NUMBER_REVENUE_PHASE2[index];
            }
            return aiData.SkillTable.decisionNumberRevenue[index];
        }

        /// <summary>
        /// Clamps the difference to [-6, 6] and shifts it to [0, 12], so every table read with it
        /// needs at least 13 entries. Examples: -9 gives 0, 2 gives 8, 10 gives 12.
        /// </summary>
        public static int GetDecisionIndexFromDifference(int differenceToBest)
        {
            differenceToBest = Math.Max(-MAX_DIFFERENCE_TO_BEST, differenceToBest);
            differenceToBest = Math.Min(MAX_DIFFERENCE_TO_BEST, differenceToBest);
            return differenceToBest + MAX_DIFFERENCE_TO_BEST;
        }
        
        /// <summary>
        /// Cities built minus hypothetical knight strength, floored at 0; 3 cities against strength
        /// 1 gives 2.
        /// </summary>
        private static int GetKnightDifferenceToCities(CyrevioPlayerDataCache aiData)
        {
            var citiesBuild = BoardQuery.GetAllCitiesByPlayer(aiData.GameState, aiData.PlayerId).Count;
            var knightStrength = CakBarbarianRule.GetKnightStrengthByPlayer(aiData.GameState, aiData.PlayerId, isHypotheticalStrength: true);
            return Math.Max(0, citiesBuild - knightStrength);
        }
        
        /// <summary>
        /// In CaK, returns own hypothetical knight strength minus the weakest opponent's. With no
        /// opponents and a non-negative own strength, the minimum stays int.MaxValue, and the
        /// strongly negative result clamps to index 0. Otherwise, returns own army plus virtual
        /// army minus the largest opposing army; 2 + 1 - 3 gives 0, which is index 6.
        /// </summary>
        private static int GetDifferenceKnightForce(CyrevioPlayerDataCache aiData)
        {
            if (aiData.IsCaK) {
                var smallestEnemyForce = int.MaxValue;
                var myForce = CakBarbarianRule.GetKnightStrengthByPlayer(aiData.GameState, aiData.PlayerId, isHypotheticalStrength: true);

                foreach (var opponent in aiData.OpponentPlayers) {
                    var enemyForce = CakBarbarianRule.GetKnightStrengthByPlayer(aiData.GameState, opponent.playerId, true);
                    smallestEnemyForce = Math.Min(smallestEnemyForce, enemyForce);
                }
                return myForce - smallestEnemyForce;
            }

            var armySize = BaseCheckLargestArmyRule.GetArmySizeOfPlayer(aiData.GameState, aiData.PlayerId);
            var virtualArmySize = BaseCheckLargestArmyRule.GetVirtualArmySizeOfPlayer(aiData.GameState, aiData.PlayerId);
            var bestEnemyArmySize = 0;

            foreach (var opponentId in aiData.OpponentIds) {
                bestEnemyArmySize = Math.Max(bestEnemyArmySize, BaseCheckLargestArmyRule.GetArmySizeOfPlayer(aiData.GameState, opponentId));
            }
            return armySize + virtualArmySize - bestEnemyArmySize;
        }

        /// <summary>
        /// Both values start at 0, so a player missing from the distribution counts as 0 revenue,
        /// and the best opponent is never taken as below 0. The int cast truncates toward zero: 7.8
        /// - 5.1 = 2.7 becomes 2, and -2.7 becomes -2.
        /// </summary>
        private static int GenerateDifferenceRevenue(CyrevioPlayerDataCache aiData)
        {
            double revenueOfOwnAi = 0;
            double revenuesOfOtherAi = 0;
            foreach (var kv in aiData.PlayerResourceDistribution) {
                double rev = kv.Value.Revenue.Sum;
                if (kv.Key == aiData.PlayerId) {
                    revenueOfOwnAi = rev;
                }
                else {
                    revenuesOfOtherAi = Math.Max(rev, revenuesOfOtherAi);
                }
            }
            return (int)(revenueOfOwnAi - revenuesOfOtherAi);
        }

        /// <summary>
        /// True when nothing is planned or when the first planned project has the requested type.
        /// Otherwise, later projects are scanned in order: the first one of the requested type
        /// answers with whether the spending limit covers its partial costs. A non-matching project
        /// before it whose partial costs overlap the first project's complete costs answers false
        /// straight away. If no project matches, the answer is false. Example: with [City, Roads],
        /// asking for Roads depends only on whether maximumToSpend contains the road's partial
        /// costs.
        /// </summary>
        public static bool CanBuild(CyrevioPlayerDataCache aiData, AIBuildingProject.BuildProjectType buildingProjectType)
        {
            var buildingProjects = aiData.BuildingProjects;
            if (buildingProjects.Count > 0) {
                var first = buildingProjects[0];
                var firstCompleteCosts = first.CompleteCosts;
                if (first.GetBuildingProjectType() == buildingProjectType) {
                    return true;
                }

                foreach (var project in buildingProjects) {
                    if (project == first) continue;

                    var type = project.GetBuildingProjectType();
                    if (type == buildingProjectType) {
                        return aiData.TradingTableData.maximumToSpend.Contains(project.PartialCosts);
                    }

                    else {
                        if (firstCompleteCosts.Overlaps(project.PartialCosts)) {
                            return false;
                        }
                    }
                }
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// FilterProjects reacts only to AlternativeProject and PartialProject; Normal and Finish
        /// leave the sorted list as it is.
        /// </summary>
        public enum ThinkPhase
        {
            Normal,
            AlternativeProject,
            PartialProject,
            Finish
        }

        /// <summary>
        /// Bound for the difference clamp in GetDecisionIndexFromDifference, which gives table
        /// indices 0 to 12.
        /// </summary>
        private const int MAX_DIFFERENCE_TO_BEST = 6;
        private const int CASE_OF_EMERGENCY_DECISION_NUMBER_THRESHOLD = 20;
        private const double CITY_CORRECTION_FACTOR = 0.5;
        /// <summary>
        /// Activation numbers from GetActivateDecisionNumber; the high value matches the fixed
        /// number of the CaK_Barbarians entry.
        /// </summary>
        private const int BARBARIAN_ACTIVITY_EMERCENCY_HIGH = 54;
        private const int BARBARIAN_ACTIVITY_EMERCENCY_LOW = 23;
        private const int BARBARIAN_ACTIVITY_RISCY = 15;
    }
}
