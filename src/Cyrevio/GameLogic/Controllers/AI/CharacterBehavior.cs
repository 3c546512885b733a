/*
 * Holds fixed tables of decision numbers and derives per-player values from the player's cached
 * data: GenerateSkillTable builds three 13-entry tables from the chosen strategy, and
 * GenerateExpansionValue picks an expansion level.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Controllers.AI
{
	public class CharacterBehavior
	{
		/// <summary>
		/// The knight-force, longest-road and revenue tables for both phases each hold 13 entries;
		/// the walls table holds 3.
		/// </summary>
		public static int[] CAK_DECISION_NUMBER_KNIGHT_FORCE_PHASE1 = new int[] { 16, 16, 16, 16, 16, 16, 13, 9, 6, 4, 4, 4, 4 };
		public static int[] CAK_DECISION_NUMBER_LONGEST_ROAD_PHASE1 = new int[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
		public static int[] CAK_DECISION_NUMBER_REVENUE_PHASE1 = new int[] { 14, 14, 14, 14, 14, 14, 14, 11, 8, 7, 5, 5, 5 };

		public static int[] CAK_DECISION_NUMBER_KNIGHT_FORCE_PHASE2 = new int[] { 15, 15, 15, 15, 15, 15, 13, 13, 13, 5, 5, 1, 1 };
		public static int[] CAK_DECISION_NUMBER_LONGEST_ROAD_PHASE2 = new int[] { 3, 3, 3, 9, 9, 9, 9, 7, 7, 3, 3, 3, 3 };
		public static int[] CAK_DECISION_NUMBER_REVENUE_PHASE2 = new int[] { 14, 14, 14, 14, 14, 14, 14, 11, 8, 6, 4, 2, 2 };

		public static int[] CAK_DECISION_NUMBER_WALLS = new int[] { 12, 10, 7 };	

		public static int CAK_KNIGHT_DECISION_DEFAULT = 16;
		public static int CAK_KNIGHT_DECISION_PREV = 5;

		public struct AISkillTable
		{
			public int[] decisionNumberKnightForce;
			public int[] decisionNumberLongestRoad;
			public int[] decisionNumberRevenue;
		}

		/// <summary>
		/// New arrays are built on every call, so a caller can change its table without affecting
		/// other tables. Strategies other than the three listed get the same numbers as Revenue.
		/// </summary>
		public static AISkillTable GenerateSkillTable(CyrevioPlayerDataCache data)
		{
			var strat = data.Strategy;
			var res = new AISkillTable();
			switch (strat)
			{
				case AIStrategy.Revenue:
					res.decisionNumberKnightForce = new int[] { 3, 3, 3, 3, 3, 3, 3, 3, 2, 2, 1, 1, 1 };
					res.decisionNumberLongestRoad = new int[] { 10, 10, 10, 10, 10, 10, 10, 8, 8, 5, 5, 5, 5 };
					res.decisionNumberRevenue = new int[] { 11, 11, 11, 10, 10, 10, 10, 10, 8, 8, 6, 6, 6 };
					break;
				case AIStrategy.KnightForce:
					res.decisionNumberKnightForce = new int[] { 3, 3, 3, 11, 11, 11, 11, 8, 8, 4, 4, 1, 1 };
					res.decisionNumberLongestRoad = new int[] { 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2 };
					res.decisionNumberRevenue = new int[] { 9, 9, 9, 10, 10, 10, 10, 10, 8, 6, 4, 4, 4 };
					break;
				case AIStrategy.LongestRoad:
					res.decisionNumberKnightForce = new int[] { 2, 2, 2, 2, 2, 2, 2, 2 , 2, 2, 2, 2, 2 };
					res.decisionNumberLongestRoad = new int[] { 6, 6, 9, 9, 11, 11, 11, 11, 9, 9, 2, 2, 2 };
					res.decisionNumberRevenue = new int[] { 9, 9, 9, 10, 10, 10, 10, 10, 8, 6, 4, 4, 4 };
					break;
				default:
					res.decisionNumberKnightForce = new int[] { 3, 3, 3, 3, 3, 3, 3, 3, 2, 2, 1, 1, 1 };
					res.decisionNumberLongestRoad = new int[] { 10, 10, 10, 10, 10, 10, 10, 8, 8, 5, 5, 5, 5 };
					res.decisionNumberRevenue = new int[] { 11, 11, 11, 10, 10, 10, 10, 10, 8, 8, 6, 6, 6 };
					break;
			}
			return res;
		}

		/// <summary>
		/// During the start phase the level comes from the fog distance: 2 or less is High, 3 or 4
		/// is Medium, anything larger is Low, so a distance of 3 gives Medium.
		/// </summary>
		public static AIExpansion GenerateExpansionValue(CyrevioPlayerDataCache aiData)
		{
			if (RevenuesAndAttractivenessFunctions.IsStartPhase(aiData.GameState))
			{
				int fogDist = aiData.FogDistance(aiData.PlayerId);
				if (fogDist <= 2)
				{
					return AIExpansion.High;
				}
				else if (fogDist <= 4)
				{
					return AIExpansion.Medium;
				}
				else
				{
					return AIExpansion.Low;
				}
			}
			else
			{
				// After the start phase the player's stored expansion is used, with Medium when
				// none is stored.
				return aiData.GameState.Player[aiData.PlayerId].AiExpansion ?? AIExpansion.Medium;
			}
		}
	}
}
