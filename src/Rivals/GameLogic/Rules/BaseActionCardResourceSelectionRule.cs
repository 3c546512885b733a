/*
 * Tests whether an opponent's regions hold at least two resources of a given type, since the
 * comparison is strictly greater than one.
 */
using Common.GameLogic;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
	public static class BaseActionCardResourceSelectionRule
	{
		public static bool HasOpponentResourceLeft(RivalsPrincipalityState opponentPrincipality, RivalsCardAttribute resourceType)
		{
			return RivalsPrincipalityManager.regions.GetAttributeAmount(opponentPrincipality, resourceType) > 1;
		}
	}
}
