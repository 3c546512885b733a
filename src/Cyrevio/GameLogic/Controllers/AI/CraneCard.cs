/*
 * Decides whether the AI should play the Crane progress card and prepares its action. The
 * constructor sets DecisionNr from the first matching case, with a near-winning opponent checked
 * before a metropolis emergency. It then picks a city improvement that is exactly one resource
 * short of its next level, and SetupAction writes that improvement into the action.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Common.GameLogic.Model;
using System;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Controllers.AI
{
	public class CraneCard : ProgressCard
	{
		private CityImprovementType? improvementType;

		public CraneCard(CyrevioPlayerDataCache aiData) : base(aiData)
		{
			DecisionNr = 19;
			if (OpponentIsAboutToWin(aiData))
			{
				DecisionNr = 61;
			}
			else if (ProgressCards.HasMetropolisEmergency(aiData))
			{
				DecisionNr = 45;
			}

			Type = ProgressCardType.Crane;
			SequenceNr = 610;
			improvementType = MissingResourceForCityUpgrade(aiData);
			ShouldPlay = improvementType != null;
		}

		private bool OpponentIsAboutToWin(CyrevioPlayerDataCache aiData)
		{
			foreach (int opponentId in aiData.OpponentIds)
			{
				if (EndGame.OpponentIsCloseToWinning(aiData, opponentId))
				{
					return true;
				}
			}
			return false;
		}

		private CityImprovementType? MissingResourceForCityUpgrade(CyrevioPlayerDataCache aiData)
		{
			foreach (KeyValuePair<CityImprovementType, int> improvementTypes in aiData.ActivePlayerImprovements)
			{
				// Asks for the cost of the level above the current one, so an improvement at level
				// 2 is checked against level 3. The first improvement short by exactly one
				// resource in total, and not ignored for metropolis reasons, is returned, so
				// dictionary order decides between several.
				double Missing = ResourceEngine.MissingResources(aiData, aiData.PlayerId, improvementTypes.Key, improvementTypes.Value + 1).Sum;
				if (Missing == 1 && !Metropolis.ShouldIgnoreImprovement(aiData, improvementTypes.Key))
				{
					return improvementTypes.Key;
				}
			}
			return null;
		}

		public override void SetupAction(ref CommonGameActionState action)
		{
			if (improvementType != null)
			{
				action.CyrevioGameActionState.AsImprovementCost.Type = (CityImprovementType)improvementType;
			}
		}
	}
}
