using Cyrevio.GameLogic.Model;
using Rivals.GameLogic.Model;

namespace Common.GameLogic.Model
{
	/// <summary>
	/// Wraps the ids of the games into the common ids: CyrevioGameActionId.Base_RollDice.AsCyrevioId()
	/// </summary>
	public static class CommonIdExtensions
	{
		public static CommonActionId AsCyrevioId(this CyrevioGameActionId actionId)
		{
			return CommonActionId.AsCyrevioId(actionId);
		}

		public static CommonContextId AsCyrevioId(this CyrevioGameActionContextId contextId)
		{
			return CommonContextId.AsCyrevioId(contextId);
		}

		public static CommonContextId AsRivalsId(this RivalsGameActionContextId contextId)
		{
			return CommonContextId.AsRivalsId(contextId);
		}
	}
}
