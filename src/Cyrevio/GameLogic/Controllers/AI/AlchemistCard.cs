/*
 * Decides whether the AI plays the Alchemist card and which number to fix the dice to. The
 * constructor scores every chip value by comparing the AI's resource row for that chip with the
 * largest row among opponents, and it also checks whether that row would solve the first project.
 * It stores the winning chip in bestChip. SetupAction later turns bestChip into the two dice
 * values for the action.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Common.GameLogic.Model;
using System;
using System.Linq;

namespace Cyrevio.GameLogic.Controllers.AI
{
	public class AlchemistCard : ProgressCard
	{
		/// <summary>
		/// Used by SetupAction when no tier picks a chip, because ShouldPlay is only set when a
		/// tier has a candidate.
		/// </summary>
		private ValueChipTypes bestChip = ValueChipTypes.N2;

		public AlchemistCard(CyrevioPlayerDataCache aiData) : base(aiData)
		{
			DecisionNr = 15;
			ChooseHighest<ValueChipTypes> veryGoodChip = new ChooseHighest<ValueChipTypes>(ValueChipTypes.None);
			ChooseHighest<ValueChipTypes> goodChip = new ChooseHighest<ValueChipTypes>(ValueChipTypes.None);
			ChooseHighest<ValueChipTypes> mediumChip = new ChooseHighest<ValueChipTypes>(ValueChipTypes.None);

			Type = ProgressCardType.Alchemist;

			// Each chip goes into up to three tiers. Medium means the AI's row sum beats every
			// opponent's. Good means it is more than double the best opponent's. Very good means
			// the row alone can solve the first project. For example, an own sum of 3 against an
			// opponent best of 1 is medium and good, while against 2 it is only medium.
			foreach (ValueChipTypes chip in Enum.GetValues(typeof(ValueChipTypes)).Cast<ValueChipTypes>())
			{
				ResourceVector RequiredResources = aiData.PlayerResourceDistribution[aiData.Player.playerId].GetRow(chip);
				// Starting at 0 means that with no opponents, any positive own sum counts as
				// medium and good.
				double MaxOpponentValue = 0;
				foreach (int opponentId in aiData.OpponentIds)
				{
					ResourceDistribution OpponentResourceDistribution = aiData.PlayerResourceDistribution[opponentId];
					MaxOpponentValue = Math.Max(MaxOpponentValue, OpponentResourceDistribution.GetRow(chip).Sum);
				}
				if (RequiredResources.Sum > MaxOpponentValue)
				{
					mediumChip.Add(chip, RequiredResources.Sum, double.MaxValue, double.MaxValue);
					if (RequiredResources.Sum > (MaxOpponentValue * 2))
					{
						goodChip.Add(chip, RequiredResources.Sum, double.MaxValue, double.MaxValue);
					}
				}
                if (ResourceEngine.CanSolveFirstProjectWithResources(aiData, RequiredResources, true))
                {
					veryGoodChip.Add(chip, RequiredResources.Sum, double.MaxValue, double.MaxValue);
                }
			}

			// Easy AI settles for the medium tier. Other levels use only the very good tier and
			// then the good tier, so the medium tier never triggers a play for them.
			if (aiData.Difficulty == AIDifficulty.Easy)
			{
				if (mediumChip.HasHighest)
				{
					ShouldPlay = true;
					bestChip = mediumChip.Highest;
				}
			}
			else
			{
				if (veryGoodChip.HasHighest)
				{
					ShouldPlay = true;
					bestChip = veryGoodChip.Highest;
				}
				else if (goodChip.HasHighest)
				{
					ShouldPlay = true;
					bestChip = goodChip.Highest;
				}
			}
		}

		public override void SetupAction(ref CommonGameActionState action)
		{
			// The chip's number is split into two dice values. If the number is 8, whiteDice is
			// max(1, 2) = 2, so RedDice is set to 2 and WhiteDice to 6. If it is 5, the values
			// become 1 and 4.
			int redDice = NumberChipRules.ToInt(bestChip);
			int whiteDice = Math.Max(1, redDice - 6);

			action.CyrevioGameActionState.AsSelectDices.RedDice = whiteDice;
			action.CyrevioGameActionState.AsSelectDices.WhiteDice = redDice - whiteDice;
		}
	}
}
