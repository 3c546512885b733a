/*
 * AI trade priorities; NoPriority is 0, the enum's default value.
 */
namespace Rivals.AI
{
	public enum RivalsTradePriority
	{
		NoPriority,
		TradeShip,
		GoldShip,
		Goldsmith,
		MerchantCaravan,
		GenericTrade,
	}
}
