/*
 * The states of the trade board; Undefined, listed first, is the zero default.
 */
namespace Cyrevio.Unity.UI.Trade
{
	public enum TradeboardStateEnum
	{
		Undefined,
		Closed,
		Initial,
		OpenState,
		Offer,
		BankTrade,
		ChoosePlayer,
		ChooseResource,
		ChooseRobbedResource,
		SelectResourceType,
		MasterMerchant,
		CommercialHarbor,
		TradePreferences,
	}
}
