/*
 * Applies the merchant fleet card by turning the selected resource into a trade modifier with
 * doubled amounts. Validation checks only that the caller is the active player.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Operations;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Rules
{
	public class CakProgressCardMerchantFleetRule
	{
		public CakProgressCardMerchantFleetRule()
		{
		}

		public static bool IsValid(CyrevioGameState cyrevioGameState, CommonGameActionState actionState, bool validationBeforeApply)
		{
			//if not my turn , stop
			if (cyrevioGameState.Match.GetActivePlayerId(cyrevioGameState) != actionState.PlayerId.Value)
			{
				return false;
			}

			// Both phases give the same result once the player check has passed.
			if (!validationBeforeApply)
			{
				return true;
			}

			return true;
		}

		public static void Apply(CyrevioGameState cyrevioGameState, CommonGameActionState actionState)
		{
			CardBundleModel res = actionState.CyrevioGameActionState.AsMerchantFleet.SelectedResource;
			ResourceVector modifyer = res.ToResourceVector();
			// Doubles each amount; for example, a selection of 1 of a resource becomes 2.
			modifyer *= 2;

			CostModifyerOperations.AddModifyer(cyrevioGameState, modifyer.ToBundle(), ModifierType.TradeModifier, null, null, 1);
		}
	}
}
