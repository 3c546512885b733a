/*
 * Keeps the AI's stored sympathy for each opponent on a -10 to +10 scale and combines it with
 * situational adjustments. Increase and Decrease change the stored value in the game state and
 * clamp it to those limits, and NextRound lets negative values drift back toward zero.
 * GenerateSympathyForOpponent adds GenerateBaseSympathy's CodeRed and EndGame adjustment to the
 * stored value. CreateSympathyIfNull builds the stored map lazily, so each public method can run
 * before any sympathy exists.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;

namespace Cyrevio.GameLogic.Controllers.AI
{
    /// <summary>
    /// A value between -10 for not favoured players and +10 for best friends
    /// </summary>
    public class Sympathy
    {
        /// <summary>
        /// Share of a negative sympathy forgiven each round: -8 becomes -8 + 2 = -6.
        /// </summary>
        const double SYMPATHY_FORGET_PERCENT = 0.25; // 25 %

        public const double MAX_SYMPATHY = 10;
        public const double MIN_SYMPATHY = -10;
        public const double DEFAULT_SYMPATHY = 0;

        /// <summary>
        /// Adjustment from -4 (emergency plus a VP lead) to +1 (only the VP lag), added on top of
        /// the stored value.
        /// </summary>
        private static int GenerateBaseSympathy(CyrevioPlayerDataCache aiData, int opponentId)
        {
            int result = 0;

            if (CodeRed.HasAnyCaseOfEmergencyWithOpponent(aiData, opponentId))
                result -= 3;

            if (EndGame.OpponentLeadsWithVP(aiData, opponentId, 2))
                result--;

            if (EndGame.OpponentLacksWithVP(aiData, opponentId, 3))
                result++;

            return result;
        }

        public static void NextRound(CyrevioPlayerDataCache aiData)
        {
            foreach (int opponentId in aiData.OpponentIds)
            {
                CreateSympathyIfNull(aiData.GameState, aiData.PlayerId);
                double oldSympathy = aiData.GameState.Player[aiData.PlayerId].Sympathy[opponentId];
                double forgetSympathy = Math.Abs(oldSympathy * SYMPATHY_FORGET_PERCENT);
                // Positive values are left unchanged; only negative ones fade.
                if (oldSympathy < 0)
                    Increase(aiData.GameState, aiData.PlayerId, opponentId, forgetSympathy);
            }
        }

        public static void Increase(CyrevioGameState gameState, int playerId, int opponentId, double value)
        {
            CreateSympathyIfNull(gameState, playerId);
            double oldSympathy = gameState.Player[playerId].Sympathy[opponentId];
            // Capped at MAX_SYMPATHY; Decrease mirrors this at MIN_SYMPATHY.
            gameState.Player[playerId].Sympathy[opponentId] = Math.Min(MAX_SYMPATHY, oldSympathy + value);
        }

        public static void Decrease(CyrevioGameState gameState, int playerId, int opponentId, double value)
        {
            CreateSympathyIfNull(gameState, playerId);
            double oldSympathy = gameState.Player[playerId].Sympathy[opponentId];
            gameState.Player[playerId].Sympathy[opponentId] = Math.Max(MIN_SYMPATHY, oldSympathy - value);
        }

        #region GetBestFriend;

        public static int GetMostSympathicOpponent(CyrevioPlayerDataCache aiData, List<int> opponentIds)
        {
            ChooseHighest<int> result = new ChooseHighest<int>(0);
            foreach (int opponentId in opponentIds)
            {
                double opponentSympathy = GenerateSympathyForOpponent(aiData, opponentId);
                result.Add(opponentId, opponentSympathy, double.MaxValue, double.MaxValue);
            }
            // Returns -1 when ChooseHighest reports no highest; GetLessSympathicOpponent does the
            // same with ChooseLowest.
            return result.HasHighest ? result.Highest : -1;
        }

        public static int GetLessSympathicOpponent(CyrevioPlayerDataCache aiData, List<int> opponentIds)
        {
            ChooseLowest<int> result = new ChooseLowest<int>(0);
            foreach (int opponentId in opponentIds)
            {
                double opponentSympathy = GenerateSympathyForOpponent(aiData, opponentId);
                result.Add(opponentId, opponentSympathy, double.MaxValue, double.MaxValue);
            }
            return result.HasLowest ? result.Lowest : -1;
        }

        public static double GenerateSympathyForOpponent(CyrevioPlayerDataCache aiData, int opponentId)
        {
            CreateSympathyIfNull(aiData.GameState, aiData.PlayerId);
            // The sum is not clamped, so it can reach -14 (stored -10 plus base -4) or 11.
            return GenerateBaseSympathy(aiData, opponentId) + aiData.GameState.Player[aiData.PlayerId].Sympathy[opponentId];
        }

        #endregion

        private static void CreateSympathyIfNull(CyrevioGameState gameState, int playerId)
        {
            if (gameState.Player[playerId].Sympathy == null)
            {
                gameState.Player[playerId].Sympathy = new Dictionary<int, double>();
                // Entries are keyed 0 to Player.Count - 1, so reading an opponent id outside that
                // range throws KeyNotFoundException.
                for (int i = 0; i < gameState.Player.Count; i++)
                {
                    gameState.Player[playerId].Sympathy.Add(i, DEFAULT_SYMPATHY);
                }
            }
        }
    }
}
