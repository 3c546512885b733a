/*
 * Provides helpers that classify a game's rule id into one of the expansion ids and derive
 * per-player victory points and summaries from a CyrevioGameState. Most boolean checks take either
 * an ExpansionId or a rule id; the rule id overloads first map through GetExpansionId, so that
 * switch decides which expansion every other check sees. GetPlayerInfos builds on
 * GetVictoryPointsForCurrentExpansion, which picks the victory point rule class from the same
 * mapping.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using Common.Net;

namespace Cyrevio.GameLogic.Utilities
{
    public static class CyrevioGameUtils
    {
        public enum ExpansionId : int
        {
            CyrevioBase = 0,
            CyrevioCak = 1,
            CyrevioBaseSea = 2,
            CyrevioCakSea = 3,
            RivalsBase = 4,
        }
        
        /// <summary>
        /// One player's summary row: the player's index plus the victory points, card count and
        /// total resource count read from the delayed game state.
        /// </summary>
        public class PlayerInfo
        {
            public int index;
            public int victoryPoints;
            public int cardsAmount;
            public int resourcesAmount;
        }

        public static CyrevioGameRuleId GetRuleId(CyrevioGameState gameState)
        {
            return gameState.StaticState.RuleId;
        }

        /// <summary>
        /// Builds one PlayerInfo per player in PlayerCollection.Instance.PlayersInCurrentGame,
        /// reading everything from delayed.CyrevioGameState.
        /// </summary>
        public static List<PlayerInfo> GetPlayerInfos(CommonGameActionState action, DelayedControllerEvent delayed)
        {
            // The local index is passed on so the local player's own points are counted in full
            // while other players get only their visible points, where the expansion makes that
            // distinction.
            int localPlayerIndex = CommonNetworking.Instance.LocalPlayer.Details.Index;

            List<PlayerInfo> list = new List<PlayerInfo>();

            foreach (KeyValuePair<int, PlayerDetails> kvp in PlayerCollection.Instance.PlayersInCurrentGame)
            {
                PlayerInfo item = new PlayerInfo();

                // The player's Index is used both as the row's identity and as the index into
                // gameState.Player, so it must be a valid slot there.
                item.index = kvp.Value.Index;
                item.victoryPoints = GetVictoryPointsForCurrentExpansion(item.index, delayed.CyrevioGameState, false, localPlayerIndex);

                PlayerInventoryState state = delayed.CyrevioGameState.Player[item.index].Inventory;

                // Resources are collapsed to one total, so the row shows how many resources a
                // player holds but not which kinds.
                item.resourcesAmount = state.Resources.GetTotalAmount();
                item.cardsAmount = state.Cards.Count;

                list.Add(item);
            }

            return list;
        }

        /// <summary>
        /// Several rule ids share one expansion id. For example, SeafarerOasis and TutorialSf both
        /// give CyrevioBaseSea, and BaseHarborMaster gives CyrevioBase. Any rule id not listed
        /// falls to the default CyrevioBase, so it is treated as a base game everywhere below.
        /// </summary>
        public static ExpansionId GetExpansionId(CyrevioGameRuleId ruleId)
        {
            switch (ruleId)
            {
                case CyrevioGameRuleId.BaseGame:
                    return ExpansionId.CyrevioBase;
                case CyrevioGameRuleId.CitiesAndKnights:
                    return ExpansionId.CyrevioCak;
                case CyrevioGameRuleId.BaseHarborMaster:
                    return ExpansionId.CyrevioBase;
                case CyrevioGameRuleId.CakTestScenario:
                    return ExpansionId.CyrevioCak;
                case CyrevioGameRuleId.Seafarer:
                    return ExpansionId.CyrevioBaseSea;
                case CyrevioGameRuleId.SeafarerOasis:
                    return ExpansionId.CyrevioBaseSea;
                case CyrevioGameRuleId.SeafarerTreasureIsland:
                    return ExpansionId.CyrevioBaseSea;
                case CyrevioGameRuleId.SeafarerFogIsland:
                    return ExpansionId.CyrevioBaseSea;
                case CyrevioGameRuleId.SeafarerGreatCyrevio:
                    return ExpansionId.CyrevioBaseSea;
                case CyrevioGameRuleId.SeafarerAndCitiesAndKnight:
                    return ExpansionId.CyrevioCakSea;
                case CyrevioGameRuleId.CakSfTestScenario:
                    return ExpansionId.CyrevioCakSea;
                case CyrevioGameRuleId.CakSfFogIsland:
                    return ExpansionId.CyrevioCakSea;
                case CyrevioGameRuleId.CakSfGreatCyrevio:
                    return ExpansionId.CyrevioCakSea;
                case CyrevioGameRuleId.CakSfTreasureIsland:
                    return ExpansionId.CyrevioCakSea;
                case CyrevioGameRuleId.TutorialBasis:
                    return ExpansionId.CyrevioBase;
                case CyrevioGameRuleId.TutorialSf:
                    return ExpansionId.CyrevioBaseSea;
                case CyrevioGameRuleId.TutorialCak:
                    return ExpansionId.CyrevioCak;
                default:
                    return ExpansionId.CyrevioBase;

            }
        }

        /// <summary>
        /// True only for CyrevioBaseSea; a combined CAK and sea game (CyrevioCakSea) returns false
        /// here, and IsSeafarerOrCakSfExpansion covers both.
        /// </summary>
        public static bool IsSeafarerExpansion(ExpansionId id)
        {
            if (id == ExpansionId.CyrevioBaseSea)
            {
                return true;
            }

            return false;
        }

        public static bool IsSeafarerExpansion(CyrevioGameRuleId ruleId)
        {
            return IsSeafarerExpansion(GetExpansionId(ruleId));
        }

        public static bool IsCakSfExpansion(CyrevioGameRuleId ruleId)
        {
            return IsCakSfExpansion(GetExpansionId(ruleId));
        }

        public static bool IsCakSfExpansion(ExpansionId id)
        {
            if (id == ExpansionId.CyrevioCakSea)
            {
                return true;
            }

            return false;
        }

        public static bool IsCakExpansion(ExpansionId id)
        {
            if (id == ExpansionId.CyrevioCak)
            {
                return true;
            }

            return false;
        }

        public static bool IsCakExpansion(CyrevioGameRuleId ruleId)
        {
            return IsCakExpansion(GetExpansionId(ruleId));
        }

        public static bool IsCakOrCakSfExpansion(ExpansionId id)
        {
            if (id == ExpansionId.CyrevioCakSea || id == ExpansionId.CyrevioCak)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Declared with this, so it can also be called as ruleId.IsCakOrCakSfExpansion().
        /// </summary>
        public static bool IsCakOrCakSfExpansion(this CyrevioGameRuleId ruleId)
        {
            return IsCakOrCakSfExpansion(GetExpansionId(ruleId));
        }

        public static bool IsSeafarerOrCakSfExpansion(ExpansionId id)
        {
            if (id == ExpansionId.CyrevioBaseSea || id == ExpansionId.CyrevioCakSea)
            {
                return true;
            }

            return false;
        }

        public static bool IsSeafarerOrCakSfExpansion(CyrevioGameRuleId ruleId)
        {
            return IsSeafarerOrCakSfExpansion(GetExpansionId(ruleId));
        }

        /// <summary>
        /// Compares the rule id itself, because GetExpansionId maps BaseHarborMaster to CyrevioBase
        /// and the expansion id alone cannot tell it apart from the base game.
        /// </summary>
        public static bool IsHarbormaster(CyrevioGameRuleId ruleId)
        {
            return ruleId == CyrevioGameRuleId.BaseHarborMaster;
        }

        public static bool IsBaseGame(ExpansionId id)
        {
            return id == ExpansionId.CyrevioBase;
        }

        public static bool IsBaseGame(CyrevioGameRuleId ruleId)
        {
            return IsBaseGame(GetExpansionId(ruleId));
        }

        /// <summary>
        /// GetExpansionId always yields one of the four ids tested here, so one branch always runs
        /// and sets points. In base and seafarer games, hidden points count only when
        /// showAllVictoryPoints is true or playerId equals localPlayerId. For example, with
        /// showAllVictoryPoints false and localPlayerId 2, player 2 gets the total and player 1
        /// gets the visible count. CAK and CAK sea games always return the total.
        /// </summary>
        public static int GetVictoryPointsForCurrentExpansion(int playerId, CyrevioGameState gameState, bool showAllVictoryPoints = true, int localPlayerId = -1)
        {
            int points = 0;

            if (IsBaseGame(gameState.StaticState.RuleId))
            {
                if (showAllVictoryPoints || localPlayerId == playerId)
                {
                    points = BaseVictoryPointsRule.GetTotalVictoryPoints(playerId, gameState);
                }
                else
                {
                    points = BaseVictoryPointsRule.GetVisibleVictoryPoints(playerId, gameState);
                }
            }
            else if (IsSeafarerExpansion(gameState.StaticState.RuleId))
            {
                if (showAllVictoryPoints || localPlayerId == playerId)
                {
                    points = SeafarerVictoryPointsRule.GetTotalVictoryPoints(playerId, gameState);
                }
                else
                {
                    points = SeafarerVictoryPointsRule.GetVisibleVictoryPoints(playerId, gameState);
                }
            }
            else if (IsCakExpansion(gameState.StaticState.RuleId))
            {
                points = CakVictoryPointsRule.GetTotalVictoryPoints(playerId, gameState);
                
            }
            else if (IsCakSfExpansion(gameState.StaticState.RuleId))
            {
                points = CakSfVictoryPointsRule.GetTotalVictoryPoints(playerId, gameState);
            }

            return points;
        }
    }
}
