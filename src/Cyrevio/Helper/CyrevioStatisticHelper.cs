/*
 * Updates the statistics held in gameState.StatisticState in place. It keeps per-player counters
 * for builds and robberies, plus counts of resource dice sums and event die outcomes. Each method
 * changes only the state passed to it.
 */
using UnityEngine;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.Helper
{
    public static class CyrevioStatisticHelper {

        /// <summary>
        /// The counter raised depends on the piece type. Ships raise the same RoadsBuild counter as
        /// roads, and types not listed here leave the statistics unchanged.
        /// </summary>
        public static void SuccessfullBuild(CyrevioGameState gameState, GamePieceType type, int playerId)
        {
            PlayerStatisticState state = gameState.StatisticState.PlayerStatistics[playerId];


            switch (type)
            {
                case GamePieceType.Settlement:
                    state.SettlementsBuild++;
                    break;
                case GamePieceType.City:
                    state.CitiesBuild++;
                    break;
                case GamePieceType.Road:
                    state.RoadsBuild++;
                    break;
                case GamePieceType.Ship:
                    state.RoadsBuild++;
                    break;
                case GamePieceType.Knight_Weak:
                    state.KnightsBuild++;
                    break;
            }
        }

        public static void UpdateEventDice(CyrevioGameState gameState)
        {
            // The outcome is read through the rule rather than from an argument, so whatever the
            // game state holds at call time is what gets counted.
            EventDiceState state = BaseRollDiceRule.GetEventDiceState(gameState);

            // A first occurrence of an outcome inserts a count of 1, and later occurrences
            // increment it.
            if (gameState.StatisticState.EventDiceValues.ContainsKey(state))
            {
                gameState.StatisticState.EventDiceValues[state]++;
            }
            else
            {
                gameState.StatisticState.EventDiceValues.Add(state, 1);
            }
        }

        public static void UpdateDiceStatistic(CyrevioGameState gameState, CyrevioGameActionState action)
        {
            // The key is the sum of the first two dice. For example, rolls of 3 and 4 add one to
            // the count for 7.
            int value = action.AsBaseRollDice.DiceValues[0] + action.AsBaseRollDice.DiceValues[1];

            if (gameState.StatisticState.ResourceDiceValues.ContainsKey(value))
            {
                gameState.StatisticState.ResourceDiceValues[value]++;
            }
            else
            {
                gameState.StatisticState.ResourceDiceValues.Add(value, 1);
            }
        }

        /// <summary>
        /// playerId is the player who was robbed; the robber's statistics are not touched.
        /// </summary>
        public static void PlayerGetRobbedByOtherPlayer(CyrevioGameState gameState, int playerId)
        {
            PlayerStatisticState state = gameState.StatisticState.PlayerStatistics[playerId];

            state.RobbedCount++;
        }
    }
}
