/*
 * Decision helpers for a computer player that turn a CyrevioPlayerDataCache snapshot into answers.
 * DevCards decides whether to play each kind of development card and which resources to name, and
 * EndGame works out victory-point standings and a few narrow ways to win. CunningPlan groups a
 * cache, a chosen action and a millisecond count. DevCards and EndGame keep no state: each method
 * reads aiData.GameState through bridge, engine and rule helpers, so a result reflects the state
 * at the time of the call. ShouldPlayDevelopmentCard dispatches to the per-card checks, and
 * ChooseResourceForMonopoly reuses ShouldPlayMonopoly, so for the same state both give the same
 * answer.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cyrevio.GameLogic.Controllers.AI
{
    using DevelopmentCard = Cyrevio.GameLogic.Model.DevelopmentCard; // the global DevelopmentCard is the card view
    /// <summary>
    /// Stateless development-card policy; every method takes the cache and answers one yes/no or
    /// choice question about a card.
    /// </summary>
    internal class DevCards
    {
        /// <summary>
        /// Runs its checks in a fixed order and returns true at the first one that passes, or false
        /// if none does. The force-deuce and opponent-draw checks are considered only after the
        /// dice roll. The robber check is conditional before the roll. The two pirate checks always
        /// run, using the current pirate position.
        /// </summary>
        public static bool ShouldPlayKnightCard(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData, bool beforeDiceRoll = false)
        {
            bool result;
            if (!beforeDiceRoll)
            {
                if (DevCards.KnightForceDeuce(aiData))
                {
                    result = true;
                    return result;
                }
                if (DevCards.HighProbabilityOfDrawingImportantResource(aiData))
                {
                    result = true;
                    return result;
                }
            }
            // Before the roll, the robber check is skipped when the AI's hand sums to exactly 7.
            // For example, beforeDiceRoll true with a 7-card hand falls through to the pirate
            // checks even if the robber blocks one of the AI's buildings.
            if (DevCards.RobberOccupiesImportantFace(aiData) && (!beforeDiceRoll || aiData.ActivePlayerResources.Sum != 7.0))
            {
                result = true;
            }
            else if (RobberFunctions.PirateBlocksEndOfShipLineToSettlement(aiData, CyrevioBoardBridge.GetPiratePosition(aiData.GameState)))
            {
                result = true;
            }
            else if (RobberFunctions.PirateBlocksEndOfShipLineToLongestRoad(aiData, CyrevioBoardBridge.GetPiratePosition(aiData.GameState)))
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Asks ResourceEngine about each opponent id in turn and stops at the first that passes;
        /// an empty opponent list gives false.
        /// </summary>
        public static bool HighProbabilityOfDrawingImportantResource(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData)
        {
            using (List<int>.Enumerator enumerator = aiData.OpponentIds.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    int current = enumerator.Current;
                    if (ResourceEngine.HighProbabilityOfDrawingImportantResource(aiData, current))
                    {
                        bool result = true;
                        return result;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True when the robber's face carries a number chip and one of the AI's buildings stands
        /// on any corner of that face.
        /// </summary>
        private static bool RobberOccupiesImportantFace(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData)
        {
            FacePosition robberPosition = CyrevioBoardBridge.GetRobberPosition(aiData.GameState);
            ValueChipTypes numberChipFromTile = CyrevioBoardBridge.GetNumberChipFromTile(aiData.GameState, robberPosition);
            // A face with no chip (Invalid) or with an N2 or N12 chip never counts, whoever has
            // built around it.
            if (numberChipFromTile != ValueChipTypes.Invalid && numberChipFromTile != ValueChipTypes.N2 && numberChipFromTile != ValueChipTypes.N12)
            {
                List<PositionedGamePiece> allPlayerBuildings = CyrevioBoardBridge.GetAllPlayerBuildings(aiData.GameState, aiData.PlayerId);
                CornerPosition[] corners = robberPosition.GetCorners();
                for (int i = 0; i < corners.Length; i++)
                {
                    CornerPosition robberCorner = corners[i];
                    // Building positions are read as corner positions and compared with Equals, so
                    // only a building on this exact corner matches.
                    if (allPlayerBuildings.Exists((PositionedGamePiece p) => p.Position.AsCornerPos.Equals(robberCorner)))
                    {
                        bool result = true;
                        return result;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compares the AI's current army size with the largest virtual army size among opponents.
        /// It is true only on exact equality: own size 2 against opponent sizes 1 and 2 gives true,
        /// while own size 3 gives false.
        /// </summary>
        private static bool KnightForceDeuce(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData)
        {
            int armySizeOfPlayer = BaseCheckLargestArmyRule.GetArmySizeOfPlayer(aiData.GameState, aiData.PlayerId);
            // Starts at int.MinValue so the first opponent always sets the maximum. With no
            // opponents it stays at int.MinValue and matches no real army size.
            int num = int.MinValue;
            using (List<int>.Enumerator enumerator = aiData.OpponentIds.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    int current = enumerator.Current;
                    num = Math.Max(num, BaseCheckLargestArmyRule.GetVirtualArmySizeOfPlayer(aiData.GameState, current));
                }
            }
            return num == armySizeOfPlayer;
        }

        /// <summary>
        /// Returns the first base resource, in ResourceVector.BaseResources order, that passes one
        /// of the threshold tests, or null when none passes. The opponents' combined hands are what
        /// the AI would collect.
        /// </summary>
        public static BaseResourceType? ShouldPlayMonopoly(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData)
        {
            List<PositionedGamePiece> allPlayerHarbors = CyrevioBoardBridge.GetAllPlayerHarbors(aiData.GameState, aiData.PlayerId);
            // True only when the first building project is an emergency. The Count check keeps
            // First from being called on an empty list.
            bool flag = aiData.BuildingProjects.Count > 0 && aiData.BuildingProjects.First<AIBuildingProject>().IsEmergency;
            ResourceVector resourceVector = ResourceEngine.MissingPrimaryResources(aiData);
            ResourceVector zero = ResourceVector.Zero;
            using (List<int>.Enumerator enumerator = aiData.OpponentIds.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    int current = enumerator.Current;
                    // Adds every opponent's hand into one vector, so each entry is the total of
                    // that resource across all opponents.
                    zero += ResourceEngine.PlayerHandResources(current, aiData.GameState);
                }
            }
            BaseResourceType[] baseResources = ResourceVector.BaseResources;
            for (int i = 0; i < baseResources.Length; i++)
            {
                BaseResourceType baseResource = baseResources[i];
                double num = zero[baseResource];
                BaseResourceType? result;
                // Thresholds fall as the AI's harbor access improves: 8 or more always qualifies,
                // 6 with a Generic harbor, and 4 with the harbor for this resource. For example,
                // opponents holding 5 of a resource qualify only if the AI owns that resource's
                // harbor.
                if (num >= 8.0)
                {
                    result = new BaseResourceType?(baseResource);
                }
                else if (num >= 6.0 && allPlayerHarbors.Exists((PositionedGamePiece p) => p.Piece.AsHarbor.HarborTypeValue == HarborType.Generic))
                {
                    result = new BaseResourceType?(baseResource);
                }
                else if (num >= 4.0 && allPlayerHarbors.Exists((PositionedGamePiece p) => p.Piece.AsHarbor.HarborTypeValue == CardBundleModel.BaseResourceToHarbor(baseResource)))
                {
                    result = new BaseResourceType?(baseResource);
                }
                else
                {
                    // Last resort: the AI's missing primary resources are all of this one type,
                    // opponents hold at least that many, and the first project is an emergency.
                    // For example, missing 2 of this resource only, with opponents holding 3 and
                    // an emergency project, selects it.
                    if (num >= resourceVector.Sum && resourceVector.Sum == resourceVector[baseResource] && flag)
                    {
                        result = new BaseResourceType?(baseResource);
                        return result;
                    }
                    // None of the tests passed for this resource, so the loop moves on to the next
                    // base resource instead of returning.
                    continue;
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// Returns the missing-primary vector when exactly two resources are short, or when exactly
        /// one is short and the primary project is an emergency; otherwise it returns null.
        /// ShouldPlayDevelopmentCard treats a non-null result as playing YearOfPlenty.
        /// </summary>
        public static ResourceVector ShouldPlayImprovementCard(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData)
        {
            ResourceVector resourceVector = ResourceEngine.MissingPrimaryResources(aiData);
            if (resourceVector.Sum == 2.0)
            {
                return resourceVector;
            }
            // PrimaryBuildingProject is checked for null before IsEmergency is read, so a missing
            // project just means the one-short case fails.
            if (resourceVector.Sum == 1.0 && aiData.PrimaryBuildingProject != null && aiData.PrimaryBuildingProject.IsEmergency)
            {
                return resourceVector;
            }
            return null;
        }

        /// <summary>
        /// Builds a vector of exactly count resources. It starts from the missing primary
        /// resources, pads with the resource ResourcesByProbability ranks first, or trims from the
        /// one it ranks last among those still held.
        /// </summary>
        public static ResourceVector ChooseResourcesFromBank(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData, int count)
        {
            ResourceVector resourceVector = ResourceEngine.MissingPrimaryResources(aiData);
            // Clears coin, paper and cloth, so only the remaining entries of the missing vector
            // carry into the choice.
            resourceVector.coin = (resourceVector.paper = (resourceVector.cloth = 0.0));
            if (resourceVector.Sum < (double)count)
            {
                // Each pass adds one unit, so the loop ends after count minus the starting sum
                // passes. For example, count 2 with one resource missing adds exactly one unit.
                while (resourceVector.Sum < (double)count)
                {
                    // Takes the first base-resource entry of the ranking; First throws
                    // InvalidOperationException if the ranking has no base resource.
                    ResourceIndex fst = ResourceEngine.ResourcesByProbability(aiData).Where((global::Cyrevio.GameLogic.Model.Advanced.Tuple<ResourceIndex, double> idx) => ResourceVector.IsBaseResource(idx.Fst)).First<global::Cyrevio.GameLogic.Model.Advanced.Tuple<ResourceIndex, double>>().Fst;
                    resourceVector[fst]++;
                }
            }
            else if (resourceVector.Sum > (double)count)
            {
                // Each pass removes one unit from an entry that is above zero, so the sum drops by
                // one and the loop ends at count.
                while (resourceVector.Sum > (double)count)
                {
                    // Filters to entries still held and to base resources, then takes the last in
                    // ranking order, so units are removed from the end of that ordering first.
                    ResourceIndex fst2 = (from resourceEntry in ResourceEngine.ResourcesByProbability(aiData).Where((global::Cyrevio.GameLogic.Model.Advanced.Tuple<ResourceIndex, double> entry) => resourceVector[entry.Fst] > 0.0)
                    where ResourceVector.IsBaseResource(resourceEntry.Fst)
                    select resourceEntry).Last<global::Cyrevio.GameLogic.Model.Advanced.Tuple<ResourceIndex, double>>().Fst;
                    resourceVector[fst2]--;
                }
            }
            return resourceVector;
        }

        /// <summary>
        /// True when any building project, not only the first, is an emergency whose type is Roads
        /// or Ships.
        /// </summary>
        public static bool ShouldPlayRoadBuilding(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData)
        {
            foreach (AIBuildingProject current in aiData.BuildingProjects)
            {
                if (current.IsEmergency)
                {
                    AIBuildingProject.BuildProjectType buildingProjectType = current.GetBuildingProjectType();
                    if (buildingProjectType == AIBuildingProject.BuildProjectType.Roads || buildingProjectType == AIBuildingProject.BuildProjectType.Ships)
                    {
                        bool result = true;
                        return result;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Maps a card to its check. Knight is tested with beforeDiceRoll false, so all its checks
        /// apply, and every other card type returns false.
        /// </summary>
        public static bool ShouldPlayDevelopmentCard(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData, DevelopmentCard card)
        {
            bool result;
            switch (card.CardType)
            {
                case DevelopmentCardType.Knight:
                    result = DevCards.ShouldPlayKnightCard(aiData, false);
                    break;
                case DevelopmentCardType.Monopoly:
                    result = DevCards.ShouldPlayMonopoly(aiData).HasValue;
                    break;
                case DevelopmentCardType.YearOfPlenty:
                    result = (DevCards.ShouldPlayImprovementCard(aiData) != null);
                    break;
                case DevelopmentCardType.RoadBuilding:
                    result = DevCards.ShouldPlayRoadBuilding(aiData);
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Same result as ShouldPlayMonopoly; null means no resource qualified.
        /// </summary>
        public static BaseResourceType? ChooseResourceForMonopoly(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData)
        {
            return DevCards.ShouldPlayMonopoly(aiData);
        }
    }

    #region END GAME Functions 


    /// <summary>
    /// Victory-point arithmetic. A "visible" count calls GetVictoryPointsForCurrentExpansion with
    /// false and a "total" count calls it with true. Comparisons use the AI's own total against
    /// opponents' visible counts.
    /// </summary>
    public class EndGame
    {
        /// <summary>
        /// Points needed to win, read from the game's static state.
        /// </summary>
        public static int MaxVP(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData)
        {
            return aiData.GameState.StaticState.VictoryPoints;
        }

        public static int LeaderVP(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData)
        {
            return EndGame.LeaderVP(aiData, aiData.PlayerIds);
        }

        /// <summary>
        /// Starts at 0, so an empty list gives 0. Every listed player is measured by visible
        /// points, including the AI if it is in the list.
        /// </summary>
        public static int LeaderVP(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData, List<int> players)
        {
            int num = 0;
            foreach (int current in players)
            {
                int visibleVP = EndGame.GetVisibleVP(aiData, current);
                num = Math.Max(num, visibleVP);
            }
            return num;
        }

        public static bool OpponentIsCloseToWinning(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData, int opponentId)
        {
            // Within two points of the target: with a target of 10, an opponent showing 8 gives 10
            // - 8 = 2 <= 2, which is true.
            return aiData.GameState.StaticState.VictoryPoints - EndGame.GetVisibleVP(aiData, opponentId) <= 2;
        }

        public static bool AnyOpponentNeedsVPToWin(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData, int vp)
        {
            return EndGame.GetOpponentsWhichNeedVPToWin(aiData, vp).Count > 0;
        }

        public static bool OpponentNeedsVPToWin(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData, int id, int vp)
        {
            return EndGame.GetOpponentsWhichNeedVPToWin(aiData, vp).Contains(id);
        }

        public static int GetVisibleVP(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData, int playerId)
        {
            return CyrevioGameUtils.GetVictoryPointsForCurrentExpansion(playerId, aiData.GameState, false, -1);
        }


        public static int GetTotalVP(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData, int playerId)
        {
            return CyrevioGameUtils.GetVictoryPointsForCurrentExpansion(playerId, aiData.GameState, true, -1);
        }

        /// <summary>
        /// Keeps opponents whose visible shortfall from the target is at most vp. With a target of
        /// 10 and vp 1, an opponent showing 9 is kept and one showing 8 is not.
        /// </summary>
        public static List<int> GetOpponentsWhichNeedVPToWin(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData, int vp)
        {
            List<int> list = new List<int>();
            foreach (int current in aiData.OpponentIds)
            {
                int victoryPoints = aiData.GameState.StaticState.VictoryPoints;
                int num = victoryPoints - EndGame.GetVisibleVP(aiData, current);
                if (num <= vp)
                {
                    list.Add(current);
                }
            }
            return list;
        }

        public static bool AnyOpponentLeadsWithVP(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData, int vp)
        {
            using (List<int>.Enumerator enumerator = aiData.OpponentIds.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    int current = enumerator.Current;
                    if (EndGame.OpponentLeadsWithVP(aiData, current, vp))
                    {
                        bool result = true;
                        return result;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True when the opponent's visible points exceed the AI's total by at least vp. For
        /// example, own total 5, opponent 8 and vp 3 gives 3 &gt;= 3, which is true.
        /// </summary>
        public static bool OpponentLeadsWithVP(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData, int opponentId, int vp)
        {
            int totalVP = EndGame.GetTotalVP(aiData, aiData.PlayerId);
            int visibleVP = EndGame.GetVisibleVP(aiData, opponentId);
            int num = visibleVP - totalVP;
            bool result;
            if (num >= vp)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// All players tied at the maximum are returned, and an empty input returns an empty list.
        /// </summary>
        public static List<int> GetLeadingPlayers(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData, List<int> players)
        {
            List<int> list = new List<int>();
            int num = EndGame.LeaderVP(aiData, players);
            foreach (int current in players)
            {
                int visibleVP = EndGame.GetVisibleVP(aiData, current);
                if (visibleVP == num)
                {
                    list.Add(current);
                }
            }
            return list;
        }

        /// <summary>
        /// Strictly greater than the AI's total; GetOpponentsWithMoreOrEqualVPThanPlayer below also
        /// keeps ties.
        /// </summary>
        public static List<int> GetOpponentsWithMoreVPThanPlayer(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData)
        {
            List<int> list = new List<int>();
            int totalVP = EndGame.GetTotalVP(aiData, aiData.PlayerId);
            foreach (int current in aiData.OpponentIds)
            {
                int visibleVP = EndGame.GetVisibleVP(aiData, current);
                if (visibleVP > totalVP)
                {
                    list.Add(current);
                }
            }
            return list;
        }

        public static List<int> GetOpponentsWithMoreOrEqualVPThanPlayer(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData)
        {
            List<int> list = new List<int>();
            int totalVP = EndGame.GetTotalVP(aiData, aiData.PlayerId);
            foreach (int current in aiData.OpponentIds)
            {
                int visibleVP = EndGame.GetVisibleVP(aiData, current);
                if (visibleVP >= totalVP)
                {
                    list.Add(current);
                }
            }
            return list;
        }

        /// <summary>
        /// The leader is measured over all PlayerIds, including the AI, but only opponents are
        /// returned. For example, with a leader at 9 and vpRange 2, opponents showing 7 or more are
        /// kept.
        /// </summary>
        public static List<int> GetLeadingPlayerAndWithLessVP(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData, int vpRange)
        {
            List<int> list = new List<int>();
            int num = EndGame.LeaderVP(aiData);
            foreach (int current in aiData.OpponentIds)
            {
                int visibleVP = EndGame.GetVisibleVP(aiData, current);
                if (visibleVP >= num - vpRange)
                {
                    list.Add(current);
                }
            }
            return list;
        }

        /// <summary>
        /// Mirror of OpponentLeadsWithVP: true when the AI's total exceeds the opponent's visible
        /// points by at least vp.
        /// </summary>
        public static bool OpponentLacksWithVP(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData, int opponentId, int vp)
        {
            int totalVP = EndGame.GetTotalVP(aiData, aiData.PlayerId);
            int visibleVP = EndGame.GetVisibleVP(aiData, opponentId);
            int num = totalVP - visibleVP;
            bool result;
            if (num >= vp)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Shortfall counted from visible points, for any player.
        /// </summary>
        public static int RemainingVPsVisible(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData, int playerId)
        {
            return aiData.GameState.StaticState.VictoryPoints - EndGame.GetVisibleVP(aiData, playerId);
        }

        /// <summary>
        /// The AI's own shortfall, counted from its total points.
        /// </summary>
        public static int RemainingVPs(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData)
        {
            return aiData.GameState.StaticState.VictoryPoints - EndGame.GetTotalVP(aiData, aiData.PlayerId);
        }
        
        /// <summary>
        /// True only when the AI is one point short, is missing exactly one resource for a
        /// settlement, still has a settlement piece, and its best settlement target is at distance
        /// 0.
        /// </summary>
        public static bool CanWinBySettlement(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData)
        {
            bool result = false;
            if (EndGame.RemainingVPs(aiData) == 1)
            {
                ResourceVector resourceVector = ResourceEngine.MissingResources(aiData, aiData.PlayerId, CyrevioBuildCostType.Base_Settlement);
                Attractive<CornerPathNode> attractive = aiData.BestTargetForSettlement(aiData.PlayerId);
                // The null check on attractive comes before Value is read, so a missing target
                // just gives false.
                if (resourceVector.Sum == 1.0 && EndGame.RemainingSettlements(aiData) > 0 && attractive != null && attractive.Value.distance == 0)
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Same one-point test for a city, without a target check, since a city goes on an existing
        /// settlement.
        /// </summary>
        public static bool CanWinByCity(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData)
        {
            bool result = false;
            if (EndGame.RemainingVPs(aiData) == 1)
            {
                ResourceVector resourceVector = ResourceEngine.MissingResources(aiData, aiData.PlayerId, CyrevioBuildCostType.Base_City);
                if (resourceVector.Sum == 1.0 && EndGame.RemainingCities(aiData) > 0)
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Applies within two points of winning while some opponent holds the longest road. It is
        /// true when the road difference, plus moreRoads, plus 2 for a road-building card, is
        /// positive. For example, a difference of -2 with moreRoads 1 and the card gives 1, which
        /// is true.
        /// </summary>
        public static bool CanWinByMoreLongestRoad(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData, int moreRoads)
        {
            bool result = false;
            if (EndGame.RemainingVPs(aiData) <= 2)
            {
                int? num = LongRoads.OpponentWithLongestRoad(aiData);
                if (num.HasValue)
                {
                    int num2 = LongRoads.LongestRoadDifference(aiData);
                    int num3 = CodeRed.OwnsRoadBuildingCard(aiData) ? 2 : 0;
                    if (num2 + moreRoads + num3 > 0)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Needs a positive virtual road difference and a virtual road link whose distance fits
        /// within moreRoads plus 2 when a road-building card is owned.
        /// </summary>
        public static bool CanWinByCompletingVirtualLongestRoad(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData, int moreRoads)
        {
            bool result = false;
            if (EndGame.RemainingVPs(aiData) <= 2)
            {
                int? num = LongRoads.OpponentWithLongestRoad(aiData);
                if (num.HasValue && LongRoads.VirtualLongestRoadDifference(aiData, aiData.PlayerId) > 0)
                {
                    int num2 = CodeRed.OwnsRoadBuildingCard(aiData) ? 2 : 0;
                    if (aiData.VirtualLongestRoadLink.distance <= moreRoads + num2)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Counts settlement pieces the inventory helper returns for this player; the city and road
        /// helpers below do the same for their types.
        /// </summary>
        private static int RemainingSettlements(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData)
        {
            return InventoryOperations.GetGamePiecesOfType(GamePieceType.Settlement, aiData.PlayerId, aiData.GameState).Count;
        }

        private static int RemainingCities(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData)
        {
            return InventoryOperations.GetGamePiecesOfType(GamePieceType.City, aiData.PlayerId, aiData.GameState).Count;
        }

        private static int RemainingRoads(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData)
        {
            return InventoryOperations.GetGamePiecesOfType(GamePieceType.Road, aiData.PlayerId, aiData.GameState).Count;
        }

        /// <summary>
        /// Opening phase while the leader's visible points are below half the target. Dividing as
        /// doubles avoids integer truncation: 4 / 10 = 0.4 is opening, and 5 / 10 = 0.5 is not.
        /// </summary>
        public static bool IsOpeningPhase(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData)
        {
            bool result;
            if ((double)EndGame.LeaderVP(aiData) / (double)EndGame.MaxVP(aiData) < 0.5)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Exact complement of IsOpeningPhase.
        /// </summary>
        public static bool IsSecondPhase(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache AIDataCache)
        {
            bool result;
            if (EndGame.IsOpeningPhase(AIDataCache))
            {
                result = false;
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Among opponents whose visible points exceed the AI's total, it picks the highest visible
        /// points. A tie goes to the lower sympathy value than the one held so far, and the method
        /// returns -1 when no opponent qualifies.
        /// </summary>
        public static int GetLeadingOpponent(global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData)
        {
            int result = -1;
            int num = 0;
            double num2 = 10.0;
            foreach (int current in EndGame.GetOpponentsWithMoreVPThanPlayer(aiData))
            {
                double num3 = Sympathy.GenerateSympathyForOpponent(aiData, current);
                int visibleVP = EndGame.GetVisibleVP(aiData, current);
                if (visibleVP > num || (visibleVP == num && num3 < num2))
                {
                    num = visibleVP;
                    num2 = num3;
                    result = current;
                }
            }
            return result;
        }
    }
    #endregion

    /// <summary>
    /// Plain holder with public fields and no behaviour; callers fill and read it.
    /// </summary>
    public class CunningPlan
    {
        public global::Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache aiData;

        public CommonGameActionState selectedAction;

        /// <summary>
        /// A millisecond figure as a long; nothing in this class sets or reads it.
        /// </summary>
        public long stopWatchMs;
    }
}
