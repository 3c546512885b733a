/*
 * Bundles the context of an AI emergency (an opponent id, a corner, a metropolis improvement type
 * and a path to a corner), with static factories that each fill only the fields they take and
 * leave the rest at their defaults.
 */
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;

namespace Cyrevio.GameLogic.Controllers.AI
{
	public class CaseOfEmergency
	{
		public static CaseOfEmergency Simple
		{
			get
			{
				return new CaseOfEmergency();
			}
		}

		public static CaseOfEmergency WithOpponent(int opponentId)
		{
			return new CaseOfEmergency() { Opponent = opponentId};
		}

		public static CaseOfEmergency WithOpponentAndMetropolis(int opponentId, CityImprovementType improvementType)
		{
			return new CaseOfEmergency() { Opponent = opponentId, Metropolis = improvementType };
		}

		public static CaseOfEmergency WithCompetitor(Competitor competitor)
		{
			return new CaseOfEmergency(){Opponent=competitor.PlayerId, Corner=competitor.Corner, PathToCorner=competitor.PathToCorner};
		}

		public static CaseOfEmergency WithCorner(FastCorner corner)
		{
			return new CaseOfEmergency() { Corner = corner };
		}

		/// <summary>
		/// -1 means no opponent was set.
		/// </summary>
		public int Opponent = -1;
		public FastCorner Corner;
		public CityImprovementType? Metropolis;
		public CornerPathNode PathToCorner;
	}
}
