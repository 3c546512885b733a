/*
 * The line of the trade board that a clicked card belongs to.
 */
namespace Cyrevio.Unity.UI.Trade
{
	public enum SelectedCardType
	{
		NONE,
		PLAYER_INVENTORY,
		PLAYER_GIVE,
		OPPONENT_INVENTORY,
		OPPONENT_WANT,
	}
}
