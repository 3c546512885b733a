/*
 * Detects AI emergency situations for one player from the state held in a CyrevioPlayerDataCache,
 * returning a CaseOfEmergency when a situation applies and null when it does not.
 * HasCaseOfEmergency maps a CaseOfEmergencyType to its check, trying Cities and Knights and
 * Seafarer cases first when those modes are active and then the base cases. Most base checks take
 * a target path (best settlement target, active road end, own or virtual longest road), pick a
 * corner on it, and use HasCompetition to ask whether the degree-of-competition map holds a
 * competitor there with one of a few listed values. ActiveCasesOfEmergency asks the cache for
 * every enum value, and HasAnyCaseOfEmergencyWithOpponent filters that result by opponent.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;

namespace Cyrevio.GameLogic.Controllers.AI
{
    public class CodeRed
    {
        /// <summary>
        /// Attractiveness strictly below this counts as unattractive, so 0.05 is unattractive while
        /// exactly 0.1 is not; shared by NotAnAttractivePointOfSettlement and
        /// NoAttractivePointOfSettlementEmergency.
        /// </summary>
        public const double UNATTRACTIVE_SETTLEMENT_THRESHOLD = 0.1;

        /// <summary>
        /// Looks at the best settlement target's own corner, at any distance, and fires only when a
        /// competitor there has exactly DegreesOfFreedom.SAME_COMPETITION_VALUE; with no target it
        /// returns null.
        /// </summary>
        public static CaseOfEmergency BestBuildingPointEmergencyI(CyrevioPlayerDataCache aiData)
        {
            Attractive<CornerPathNode> att = aiData.BestTargetForSettlement(aiData.PlayerId);
            if (att != null)
                return HasCompetition(aiData, att.Value.cornerPosition, DegreesOfFreedom.SAME_COMPETITION_VALUE);
            return null;
        }
        /// <summary>
        /// Applies only to a target one step away: the corner GetCornerOfPath yields for step 1
        /// must be a point of settlement, and its competitor must have competition 1, 0 or -1.
        /// </summary>
        public static CaseOfEmergency BestBuildingPointEmergencyII(CyrevioPlayerDataCache aiData)
        {
            Attractive<CornerPathNode> att = aiData.BestTargetForSettlement(aiData.PlayerId);
            if (att != null && att.Value.distance == 1)
            {
                List<CornerPathNode> path = att.Value.Path;
                FastCorner pos = DegreesOfFreedom.GetCornerOfPath(path, 1);
                if (IsPointOfSettlement(aiData, pos))
                    return HasCompetition(aiData, pos, 1, 0, -1);
            }
            return null;
        }
        /// <summary>
        /// Applies to a target two steps away whose step-1 corner is not a point of settlement; it
        /// fires on competition -1 or -2 there.
        /// </summary>
        public static CaseOfEmergency BestBuildingPointEmergencyIII(CyrevioPlayerDataCache aiData)
        {
            Attractive<CornerPathNode> att = aiData.BestTargetForSettlement(aiData.PlayerId);
            if (att != null && att.Value.distance == 2)
            {
                List<CornerPathNode> path = att.Value.Path;
                FastCorner pos = DegreesOfFreedom.GetCornerOfPath(path, 1);
                if (!IsPointOfSettlement(aiData, pos))
                    return HasCompetition(aiData, pos, -1, -2);
            }
            return null;
        }
        /// <summary>
        /// For a target two steps away, checks the step-2 corner; it needs that corner to be a
        /// point of settlement and a Road Building card in hand before testing for competition -2.
        /// </summary>
        public static CaseOfEmergency BestBuildingPointEmergencyV(CyrevioPlayerDataCache aiData)
        {
            Attractive<CornerPathNode> att = aiData.BestTargetForSettlement(aiData.PlayerId);
            if (att != null && att.Value.distance == 2)
            {
                List<CornerPathNode> path = att.Value.Path;
                FastCorner pos = DegreesOfFreedom.GetCornerOfPath(path, 2);
                if (IsPointOfSettlement(aiData, pos) && OwnsRoadBuildingCard(aiData))
                    return HasCompetition(aiData, pos, -2);
            }
            return null;
        }
        /// <summary>
        /// For a target three steps away, checks the step-2 corner with competition -2, -1 or 0;
        /// unlike the cases above it does not require a point of settlement, only a Road Building
        /// card.
        /// </summary>
        public static CaseOfEmergency BestBuildingPointEmergencyVI(CyrevioPlayerDataCache aiData)
        {
            Attractive<CornerPathNode> att = aiData.BestTargetForSettlement(aiData.PlayerId);
            if (att != null && att.Value.distance == 3)
            {
                List<CornerPathNode> path = att.Value.Path;
                FastCorner pos = DegreesOfFreedom.GetCornerOfPath(path, 2);
                if (OwnsRoadBuildingCard(aiData))
                    return HasCompetition(aiData, pos, -2, -1, 0);
            }
            return null;
        }
        
        /// <summary>
        /// Uses the root corner of the active road-end target rather than a step along its path;
        /// fires only when that corner is a point of settlement and its competitor has competition
        /// 10.
        /// </summary>
        public static CaseOfEmergency LongestRoadEmergencyI(CyrevioPlayerDataCache aiData)
        {
            Attractive<CornerPathNode> att = aiData.ActiveEndTarget;
            if (att != null)
            {
                FastCorner pos = att.Value.Root.cornerPosition;
                if (IsPointOfSettlement(aiData, pos))
                    return HasCompetition(aiData, pos, 10);
            }
            return null;
        }

        /// <summary>
        /// Same root corner as LongestRoadEmergencyI, but also requires the corner to be
        /// unattractive for settling and matches competition 1 or 2 instead of 10.
        /// </summary>
        public static CaseOfEmergency LongestRoadEmergencyIa(CyrevioPlayerDataCache aiData)
        {
            Attractive<CornerPathNode> att = aiData.ActiveEndTarget;
            if (att != null)
            {
                FastCorner pos = att.Value.Root.cornerPosition;
                if (IsPointOfSettlement(aiData, pos) && NotAnAttractivePointOfSettlement(aiData, pos))
                    return HasCompetition(aiData, pos, 1, 2);
            }
            return null;
        }
        
        /// <summary>
        /// Scores the corner for the AI's own player; a score of 0.09 gives true, 0.1 or more gives
        /// false.
        /// </summary>
        public static bool NotAnAttractivePointOfSettlement(CyrevioPlayerDataCache aiData, FastCorner cornerPosition)
        {
            return aiData.CornerAttractiveness(aiData.PlayerId, cornerPosition) < UNATTRACTIVE_SETTLEMENT_THRESHOLD;
        }

        /// <summary>
        /// Road-end target one step away: a point of settlement at step 1 with competition -1
        /// raises the case.
        /// </summary>
        public static CaseOfEmergency LongestRoadEmergencyII(CyrevioPlayerDataCache aiData)
        {
            Attractive<CornerPathNode> att = aiData.ActiveEndTarget;
            if (att != null && att.Value.distance == 1)
            {
                List<CornerPathNode> path = att.Value.Path;
                FastCorner pos = DegreesOfFreedom.GetCornerOfPath(path, 1);
                if (IsPointOfSettlement(aiData, pos))
                    return HasCompetition(aiData, pos, -1);
            }
            return null;
        }
        /// <summary>
        /// Road-end target two steps away: step 1 must be a point of settlement that is also
        /// unattractive, with competition -1.
        /// </summary>
        public static CaseOfEmergency LongestRoadEmergencyIIa(CyrevioPlayerDataCache aiData)
        {
            Attractive<CornerPathNode> att = aiData.ActiveEndTarget;
            if (att != null && att.Value.distance == 2)
            {
                List<CornerPathNode> path = att.Value.Path;
                FastCorner pos = DegreesOfFreedom.GetCornerOfPath(path, 1);
                if (IsPointOfSettlement(aiData, pos) && NotAnAttractivePointOfSettlement(aiData, pos))
                    return HasCompetition(aiData, pos, -1);
            }
            return null;
        }
        /// <summary>
        /// Road-end target two steps away whose step-1 corner is not a point of settlement;
        /// competition 1, 0 or -1 there raises the case.
        /// </summary>
        public static CaseOfEmergency LongestRoadEmergencyIII(CyrevioPlayerDataCache aiData)
        {
            Attractive<CornerPathNode> att = aiData.ActiveEndTarget;
            if (att != null && att.Value.distance == 2)
            {
                List<CornerPathNode> path = att.Value.Path;
                FastCorner pos = DegreesOfFreedom.GetCornerOfPath(path, 1);
                if (!IsPointOfSettlement(aiData, pos))
                    return HasCompetition(aiData, pos, 1, 0, -1);
            }
            return null;
        }
        /// <summary>
        /// Road-end target three steps away: step 2 must be a point of settlement and a Road
        /// Building card must be held; competition must be -2.
        /// </summary>
        public static CaseOfEmergency LongestRoadEmergencyV(CyrevioPlayerDataCache aiData)
        {
            Attractive<CornerPathNode> att = aiData.ActiveEndTarget;
            if (att != null && att.Value.distance == 3)
            {
                List<CornerPathNode> path = att.Value.Path;
                FastCorner pos = DegreesOfFreedom.GetCornerOfPath(path, 2);
                if (IsPointOfSettlement(aiData, pos) && OwnsRoadBuildingCard(aiData))
                    return HasCompetition(aiData, pos, -2);
            }
            return null;
        }
        /// <summary>
        /// Tests two different corners: the settlement conditions run on path[1] taken straight
        /// from the list, while the competition test (-1 or 0) runs on the step-2 corner from
        /// GetCornerOfPath.
        /// </summary>
        public static CaseOfEmergency LongestRoadEmergencyVa(CyrevioPlayerDataCache aiData)
        {
            Attractive<CornerPathNode> att = aiData.ActiveEndTarget;
            if (att != null && att.Value.distance == 3)
            {
                List<CornerPathNode> path = att.Value.Path;
                FastCorner settlementPos = path[1].cornerPosition;
                FastCorner competitionPos = DegreesOfFreedom.GetCornerOfPath(path, 2);
                if (IsPointOfSettlement(aiData, settlementPos) && OwnsRoadBuildingCard(aiData) &&
                    NotAnAttractivePointOfSettlement(aiData, settlementPos))
                    return HasCompetition(aiData, competitionPos, -1, 0);
            }
            return null;
        }
        /// <summary>
        /// Runs only when the own longest road has distance 4 or more and the longest-road
        /// difference is at least -5 (so -3 passes, -6 does not). Nodes are scanned in path order
        /// and the first one with competition 10, 1 or 2 wins, so earlier nodes take priority.
        /// </summary>
        public static CaseOfEmergency DisconnectRoadEmergency(CyrevioPlayerDataCache aiData)
        {
            CornerPathNode longestRoad = aiData.LongestRoad(aiData.PlayerId);
            if (longestRoad != null && longestRoad.distance >= 4 &&
                LongRoads.LongestRoadDifference(aiData) >= -5)
            {
                List<CornerPathNode> path = longestRoad.Path;
                foreach (CornerPathNode node in path)
                {
                    CaseOfEmergency emergency = HasCompetition(aiData, node.cornerPosition,
                        10, 1, 2);
                    if (emergency != null)
                        return emergency;
                }
            }
            return null;
        }
        /// <summary>
        /// Walks the virtual longest road in path order, skipping corners that are not points of
        /// settlement, and returns the first with competition 10, 1 or 2.
        /// </summary>
        public static CaseOfEmergency VirtualLongestRoadEmergency(CyrevioPlayerDataCache aiData)
        {
            CornerPathNode vlr = aiData.VirtualLongestRoad;
            if (vlr != null)
            {
                List<CornerPathNode> path = vlr.Path;
                foreach (CornerPathNode node in path)
                {
                    if (IsPointOfSettlement(aiData, node.cornerPosition))
                    {
                        CaseOfEmergency emergency = HasCompetition(aiData, node.cornerPosition,
                            10, 1, 2);
                        if (emergency != null)
                            return emergency;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A corner missing from the competition map never matches. When it is present and its
        /// competition equals a, the competitor is wrapped in the result, so callers can read which
        /// opponent is involved.
        /// </summary>
        private static CaseOfEmergency HasCompetition(CyrevioPlayerDataCache aiData, FastCorner corner, int a)
        {
            Dictionary<FastCorner, Competitor> map = aiData.DegreeOfCompetitionMap;
            Competitor competitor;
            if (map.TryGetValue(corner, out competitor))
                if (competitor.Competition == a)
                    return CaseOfEmergency.WithCompetitor(competitor);
            return null;
        }
        /// <summary>
        /// Two-value form: matches when the competition equals either a or b.
        /// </summary>
        private static CaseOfEmergency HasCompetition(CyrevioPlayerDataCache aiData, FastCorner corner, int a, int b)
        {
            Dictionary<FastCorner, Competitor> map = aiData.DegreeOfCompetitionMap;
            Competitor competitor;
            if (map.TryGetValue(corner, out competitor))
                if (competitor.Competition == a || competitor.Competition == b)
                    return CaseOfEmergency.WithCompetitor(competitor);
            return null;
        }
        /// <summary>
        /// Three-value form: any one of a, b or c matching is enough.
        /// </summary>
        private static CaseOfEmergency HasCompetition(CyrevioPlayerDataCache aiData, FastCorner corner, int a, int b, int c)
        {
            Dictionary<FastCorner, Competitor> map = aiData.DegreeOfCompetitionMap;
            Competitor competitor;
            if (map.TryGetValue(corner, out competitor))
                if (competitor.Competition == a || competitor.Competition == b || competitor.Competition == c)
                    return CaseOfEmergency.WithCompetitor(competitor);
            return null;
        }
        /// <summary>
        /// Pure membership test on the board's set of points of settlement, with no attractiveness
        /// check.
        /// </summary>
        public static bool IsPointOfSettlement(CyrevioPlayerDataCache aiData, FastCorner corner)
        {
            return aiData.Board.pointsOfSettlement.Contains(corner);
        }
        /// <summary>
        /// True only for a point of settlement whose attractiveness is 0.1 or more, the inverse of
        /// the unattractive test on the same corner.
        /// </summary>
        private static bool IsAttractivePointOfSettlement(CyrevioPlayerDataCache aiData, FastCorner corner)
        {
            return IsPointOfSettlement(aiData, corner) && !NotAnAttractivePointOfSettlement(aiData, corner);
        }

        /// <summary>
        /// Cities and Knights games search every card in the inventory as a progress card;
        /// otherwise only development cards the rule reports as playable now count, so a card that
        /// cannot be played yet is ignored.
        /// </summary>
        public static bool OwnsRoadBuildingCard(CyrevioPlayerDataCache aiData)
        {
            if (aiData.IsCaK)
            {
                List<GameCard> cards = GameLogic.Operations.InventoryOperations.GetCards(aiData.PlayerId, aiData.GameState);
                foreach (GameCard card in cards)
                    if (card.AsProgressCard.CardType == ProgressCardType.RoadBuilding)
                        return true;
            }
            else
            {
                List<GameCard> playableCards = Rules.BasePlayDevelopmentCardRule.GetPlayableDevelopementCards(aiData.GameState, aiData.PlayerId);
                foreach (GameCard card in playableCards)
                    if (card.AsDevelopmentCard.CardType == DevelopmentCardType.RoadBuilding)
                        return true;
            }
            return false;
        }
        
        /// <summary>
        /// Raised without a competitor when the inventory holds no settlement piece.
        /// </summary>
        public static CaseOfEmergency NoSettlementEmergency(CyrevioPlayerDataCache aiData)
        {
            if (!GameLogic.Operations.InventoryOperations.HasGamePieceOfType(GamePieceType.Settlement, aiData.PlayerId, aiData.GameState))
                return CaseOfEmergency.Simple;
            return null;
        }
        /// <summary>
        /// Needs a target to exist: a best target scoring 0.05 with 3 victory points still missing
        /// gives Simple, but with only 1 point missing it gives null.
        /// </summary>
        private static CaseOfEmergency NoAttractivePointOfSettlementEmergency(CyrevioPlayerDataCache aiData)
        {
            Attractive<CornerPathNode> att = aiData.BestTargetForSettlement(aiData.PlayerId);
            if (att != null && att.Attraction < UNATTRACTIVE_SETTLEMENT_THRESHOLD && EndGame.RemainingVPs(aiData) > 1)
                return CaseOfEmergency.Simple;
            return null;
        }
        /// <summary>
        /// Raised when no settlement target exists at all, which the unattractive-target case above
        /// never reports.
        /// </summary>
        private static CaseOfEmergency NoPointOfSettlementEmergency(CyrevioPlayerDataCache aiData)
        {
            if (aiData.BestTargetForSettlement(aiData.PlayerId) == null)
                return CaseOfEmergency.Simple;
            return null;
        }
        /// <summary>
        /// Needs some opponent to hold longest road. It fires when 2 or fewer victory points remain
        /// and the virtual longest road difference is positive, or when that opponent is close to
        /// winning, holds longest road and the same difference is positive.
        /// </summary>
        public static CaseOfEmergency ConnectVirtualLongestRoadEmergency(CyrevioPlayerDataCache aiData)
        {
            int? opponent = LongRoads.OpponentWithLongestRoad(aiData);
            if (opponent != null)
            {
                if (EndGame.RemainingVPs(aiData) <= 2
                    && LongRoads.VirtualLongestRoadDifference(aiData, aiData.PlayerId) > 0)
                    return CaseOfEmergency.Simple;
                if (EndGame.OpponentIsCloseToWinning(aiData, opponent.Value)
                    && LongRoads.PlayerHasLongestRoad(aiData, opponent.Value)
                    && LongRoads.VirtualLongestRoadDifference(aiData, aiData.PlayerId) > 0)
                    return CaseOfEmergency.Simple;
            }
            return null;
        }

        /// <summary>
        /// Handles only the first opponent, in OpponentIds order, that is close to winning and
        /// holds longest road; the break stops later opponents from being checked even if none of
        /// that road's corners matched. Matches points of settlement with competition -1 or 10.
        /// </summary>
        private static CaseOfEmergency DisruptLongestRoadSpecialCase(CyrevioPlayerDataCache aiData)
        {
            foreach (int opponent in aiData.OpponentIds)
                if (EndGame.OpponentIsCloseToWinning(aiData, opponent)
                    && LongRoads.PlayerHasLongestRoad(aiData, opponent))
                {
                    CornerPathNode longestRoad = aiData.LongestRoad(opponent);
                    List<CornerPathNode> path = longestRoad.Path;
                    foreach (CornerPathNode node in path)
                    {
                        if (IsPointOfSettlement(aiData, node.cornerPosition))
                        {
                            CaseOfEmergency emergency = HasCompetition(aiData, node.cornerPosition, -1, 10);
                            if (emergency != null)
                                return emergency;
                        }
                    }
                    break;
                }
            return null;
        }
        /// <summary>
        /// Mode-specific types are tried first; a type that no mode switch handles falls to the
        /// base switch, and any type not handled there, including mode types in a game without that
        /// mode, returns null.
        /// </summary>
        public static CaseOfEmergency HasCaseOfEmergency(CyrevioPlayerDataCache aiData,
                                                         CaseOfEmergencyType caseOfEmergency)
        {
            if (aiData.IsCaK)
            {
                switch (caseOfEmergency)
                {
                    case CaseOfEmergencyType.CaK_Barbarians:
                        return CitiesAndKnightsCodeRed.BarbarianEmergency(aiData);

                    case CaseOfEmergencyType.Cak_No_City_Built:
                        return CitiesAndKnightsCodeRed.NoCityBuiltEmergency(aiData);
                }

                // Metropolis cases are checked only when Difficulty is not 0; at 0 they fall
                // through and end up returning null.
                if (aiData.Difficulty != 0)
                    switch (caseOfEmergency)
                    {
                        case CaseOfEmergencyType.CaK_Metropol_Race:
                            return CitiesAndKnightsCodeRed.MetropolisRaceEmergency(aiData);

                        case CaseOfEmergencyType.CaK_Metropol_TakeOver:
                            return CitiesAndKnightsCodeRed.MetropolisTakeoverEmergency(aiData);
                
                        case CaseOfEmergencyType.CaK_Metropol_Defense:
                            return CitiesAndKnightsCodeRed.MetropolisDefenseEmergency(aiData);
                    }
            }

            if (aiData.IsSeafarer)
            {
                switch (caseOfEmergency)
                {
                    case CaseOfEmergencyType.Seafarer_BuildSettlementForShipping:
                        return SeafarerCodeRed.BuildSettlementForShipping(aiData);

                    case CaseOfEmergencyType.Seafarer_BuildSettlementForLanding:
                        return SeafarerCodeRed.BuildSettlementForLanding(aiData);

                    case CaseOfEmergencyType.Seafarer_BuildSettlementForShipping_ToBestBuildingPoint:
                        return SeafarerCodeRed.BuildSettlementForShippingToBestBuildingPoint(aiData);
                }
            }
                    
            switch (caseOfEmergency)
            {
                case CaseOfEmergencyType.BestBuildingPointEmergencyI:
                    return BestBuildingPointEmergencyI(aiData);
                case CaseOfEmergencyType.BestBuildingPointEmergencyII:
                    return BestBuildingPointEmergencyII(aiData);
                case CaseOfEmergencyType.BestBuildingPointEmergencyIII:
                    return BestBuildingPointEmergencyIII(aiData);
                case CaseOfEmergencyType.BestBuildingPointEmergencyV:
                    return BestBuildingPointEmergencyV(aiData);
                case CaseOfEmergencyType.BestBuildingPointEmergencyVI:
                    return BestBuildingPointEmergencyVI(aiData);
                
                case CaseOfEmergencyType.LongestRoadEmergencyI:
                    return LongestRoadEmergencyI(aiData);
                case CaseOfEmergencyType.LongestRoadEmergencyIa:
                    return LongestRoadEmergencyIa(aiData);
                case CaseOfEmergencyType.LongestRoadEmergencyII:
                    return LongestRoadEmergencyII(aiData);
                case CaseOfEmergencyType.LongestRoadEmergencyIIa:
                    return LongestRoadEmergencyIIa(aiData);
                case CaseOfEmergencyType.LongestRoadEmergencyIII:
                    return LongestRoadEmergencyIII(aiData);
                case CaseOfEmergencyType.LongestRoadEmergencyV:
                    return LongestRoadEmergencyV(aiData);
                case CaseOfEmergencyType.LongestRoadEmergencyVa:
                    return LongestRoadEmergencyVa(aiData);
                
                case CaseOfEmergencyType.DisconnectRoadEmergency:
                    return DisconnectRoadEmergency(aiData);
                case CaseOfEmergencyType.VirtualLongestRoadEmergency:
                    return VirtualLongestRoadEmergency(aiData);
                case CaseOfEmergencyType.ConnectVirtualLongestRoadEmergency:
                    return ConnectVirtualLongestRoadEmergency(aiData);

                case CaseOfEmergencyType.NoSettlementEmergency:
                    return NoSettlementEmergency(aiData);
                case CaseOfEmergencyType.NoPointOfSettlementEmergency:
                    return NoPointOfSettlementEmergency(aiData);
                case CaseOfEmergencyType.NoAttractivePointOfSettlementEmergency:
                    return NoAttractivePointOfSettlementEmergency(aiData);
                
                case CaseOfEmergencyType.DisruptLongestRoadSpecialCase:
                    return DisruptLongestRoadSpecialCase(aiData);
                
                // End-game cases carry no corner or competitor: each returns Simple when its
                // EndGame predicate holds and otherwise breaks to null.
                case CaseOfEmergencyType.EndGameWinBySettlement:
                    if (EndGame.CanWinBySettlement(aiData))
                        return CaseOfEmergency.Simple;
                    break;
                case CaseOfEmergencyType.EndGameWinByCity:
                    if (EndGame.CanWinByCity(aiData))
                        return CaseOfEmergency.Simple;
                    break;
                case CaseOfEmergencyType.EndGameWinBy1MoreLongestRoad:
                    if (EndGame.CanWinByMoreLongestRoad(aiData, 1))
                        return CaseOfEmergency.Simple;
                    break;
                case CaseOfEmergencyType.EndGameWinBy2MoreLongestRoad:
                    if (EndGame.CanWinByMoreLongestRoad(aiData, 2))
                        return CaseOfEmergency.Simple;
                    break;
                case CaseOfEmergencyType.EndGameWinByConnecting1MoreVirtualLongestRoad:
                    if (EndGame.CanWinByCompletingVirtualLongestRoad(aiData, 1))
                        return CaseOfEmergency.Simple;
                    break;
                case CaseOfEmergencyType.EndGameWinByConnecting2MoreVirtualLongestRoad:
                    if (EndGame.CanWinByCompletingVirtualLongestRoad(aiData, 2))
                        return CaseOfEmergency.Simple;
                    break;
                case CaseOfEmergencyType.EndGameWinByConnecting3MoreVirtualLongestRoad:
                    if (EndGame.CanWinByCompletingVirtualLongestRoad(aiData, 3))
                        return CaseOfEmergency.Simple;
                    break;

                // Fires when the robber rule reports more than 0 resources to hand over.
                case CaseOfEmergencyType.RobberSpecialCase:
                    if (Rules.BaseRobberRule.GetCaKAmountOfHandOverResources(aiData.GameState, aiData.PlayerId) > 0)
                        return CaseOfEmergency.Simple;
                    break;
            }
            return null;
        }

        /// <summary>
        /// Each enum value is queried through the cache rather than through HasCaseOfEmergency
        /// directly, and only non-null results are kept, so an empty dictionary means no emergency
        /// is active.
        /// </summary>
        public static Dictionary<CaseOfEmergencyType, CaseOfEmergency> ActiveCasesOfEmergency(CyrevioPlayerDataCache aiData)
        {
            Dictionary<CaseOfEmergencyType, CaseOfEmergency> emergencys = new Dictionary<CaseOfEmergencyType, CaseOfEmergency>();
            foreach (CaseOfEmergencyType type in System.Enum.GetValues(typeof(CaseOfEmergencyType)))
            {
                CaseOfEmergency emergency = aiData.CaseOfEmergency(type);
                if (emergency != null)
                    emergencys.Add(type, emergency);
            }
            return emergencys;
        }

        /// <summary>
        /// Builds the full set of active cases on every call and returns true on the first case
        /// whose Opponent matches; cases without an opponent simply fail the comparison.
        /// </summary>
        public static bool HasAnyCaseOfEmergencyWithOpponent(CyrevioPlayerDataCache aiData, int opponentId)
        {
            Dictionary<CaseOfEmergencyType, CaseOfEmergency> activeCasesOfEmergency = ActiveCasesOfEmergency(aiData);
            foreach (CaseOfEmergencyType type in activeCasesOfEmergency.Keys)
                if (activeCasesOfEmergency[type].Opponent == opponentId)
                    return true;
            return false;
        }
    }

    /// <summary>
    /// Seafarer cases that report a corner where a settlement would open shipping or landing.
    /// </summary>
    internal class SeafarerCodeRed 
    { 

        /// <summary>
        /// Returns the first road start, in roadStarts order, that is a virtual shipping point, and
        /// only while the player has at least one ship left; with no ships it always returns null.
        /// </summary>
        public static CaseOfEmergency BuildSettlementForShipping(CyrevioPlayerDataCache aiData)
        {
            foreach (Model.Advanced.FastCorner c in aiData.Player.roadStarts)
            {
                int remainingShips = aiData.Board.players[aiData.PlayerId].remainingShips;
                if (aiData.Board.virtualShippingPoints.Contains(c) && remainingShips > 0)
                {
                    return CaseOfEmergency.WithCorner(c);
                }
            }
            return null;
        }

        /// <summary>
        /// Fires when the path to the best settlement target is blocked by a missing port, as
        /// reported by the non-null corner from IsPathBlockedByMissingPort, and ships remain.
        /// </summary>
        public static CaseOfEmergency BuildSettlementForShippingToBestBuildingPoint(CyrevioPlayerDataCache aiData)
        {
            Attractive<CornerPathNode> att = aiData.BestTargetForSettlement(aiData.PlayerId);
            if (att != null)
            {
                FastCorner c = DegreesOfFreedom.IsPathBlockedByMissingPort(aiData, att.Value);
                int remainingShips = aiData.Board.players[aiData.PlayerId].remainingShips;
                if (c != null && remainingShips > 0)
                {
                    return CaseOfEmergency.WithCorner(c); 
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the cached result of the best-building-point shipping case instead of recomputing
        /// it.
        /// </summary>
        public static bool IsPortMissingForShipsToBPP(CyrevioPlayerDataCache aiData)
        {
            return aiData.IsCaseOfEmergency(CaseOfEmergencyType.Seafarer_BuildSettlementForShipping_ToBestBuildingPoint);      
        }
        

        /// <summary>
        /// Takes the best settlement point at distance 1 and reports it only when it is a virtual
        /// shipping point whose island group the player has not settled yet.
        /// </summary>
        public static CaseOfEmergency BuildSettlementForLanding(CyrevioPlayerDataCache aiData)
        {
            HashSet<int> settledGroups = aiData.Player.settledGroups;
            FastCorner bestLandingPoint = DegreesOfFreedom.FindBestPointForSettlementInDistance(aiData, aiData.PlayerId, 1, null);

            // Check if there is a settlement point on this landing area, if not, then start building one
            if (aiData.Board.virtualShippingPoints.Contains(bestLandingPoint))
            {
                int bestIslandGroup = bestLandingPoint.islandGroup;
                if(!settledGroups.Contains(bestIslandGroup))
                    return CaseOfEmergency.WithCorner(bestLandingPoint);
            }
        
            return null;
        }
    }

    /// <summary>
    /// Cities and Knights cases for barbarians, cities and metropolis contests.
    /// </summary>
    internal class CitiesAndKnightsCodeRed
    {
        /// <summary>
        /// For the preferred improvement type, fires on the first opponent holding 3 or more
        /// improvements of that type: an opponent with 3 triggers it, one with 2 does not.
        /// </summary>
        public static CaseOfEmergency MetropolisRaceEmergency(CyrevioPlayerDataCache aiData)
        {
            CityImprovementType? ciType = Metropolis.PreferredMetropolis(aiData);
            if (ciType != null)
            {
                foreach (int opponent in aiData.OpponentIds)
                {
                    Dictionary<CityImprovementType, int> map = aiData.PlayerImprovements(opponent);
                    if (map[ciType.Value] >= 3)
                        return CaseOfEmergency.WithOpponentAndMetropolis(opponent, ciType.Value);
                }
            }
            return null;
        }

        /// <summary>
        /// Scans improvement types in CityImprovementTypes order and returns the first type that
        /// ShouldDefendMetropolis pairs with an opponent.
        /// </summary>
        public static CaseOfEmergency MetropolisDefenseEmergency(CyrevioPlayerDataCache aiData)
        {
            foreach (CityImprovementType ciType in Metropolis.CityImprovementTypes)
            {
                int? opponentId = Metropolis.ShouldDefendMetropolis(aiData, ciType);
                if (opponentId != null)
                    return CaseOfEmergency.WithOpponentAndMetropolis(opponentId.Value, ciType);
            }
            return null;
        }

        /// <summary>
        /// Same scan as the defense case, but driven by ShouldTakeOverMetropolis.
        /// </summary>
        public static CaseOfEmergency MetropolisTakeoverEmergency(CyrevioPlayerDataCache aiData)
        {
            foreach (CityImprovementType ciType in Metropolis.CityImprovementTypes)
            {
                int? opponentId = Metropolis.ShouldTakeOverMetropolis(aiData, ciType);
                if (opponentId != null)
                    return CaseOfEmergency.WithOpponentAndMetropolis(opponentId.Value, ciType);
            }
            return null;
        }

        /// <summary>
        /// Requires both a positive barbarian defence value and the AI's own player among the
        /// barbarian victims.
        /// </summary>
        public static CaseOfEmergency BarbarianEmergency(CyrevioPlayerDataCache aiData)
        {
            if (KnightForce.BarbarianDefenceValue(aiData) > 0 && KnightForce.BarbarianVictims(aiData).Contains(aiData.PlayerId))
                return CaseOfEmergency.Simple;
            return null;
        }

        /// <summary>
        /// Fires only while the player owns zero cities and a best city point exists; the
        /// CornerPosition is converted to its FastCorner through the board cache lookup so the
        /// result carries a FastCorner like the Seafarer cases.
        /// </summary>
        public static CaseOfEmergency NoCityBuiltEmergency(CyrevioPlayerDataCache aiData)
        {
            Attractive<CornerPosition> att = aiData.BestPointForCity(aiData.PlayerId);
            if (Cyrevio.GameLogic.Queries.BoardQuery.GetAllCitiesByPlayer(aiData.GameState, aiData.PlayerId).Count == 0 && att != null)
                if (att.Value != null)
                {
                    return CaseOfEmergency.WithCorner(CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[att.Value]);
                }
            return null;
        }
    }
}
