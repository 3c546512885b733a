namespace Cyrevio.Unity.UI.Trade
{
    /// <summary>
    /// Which line of the trade board a choose-resource state selects from: the player's own cards (bottom)
    /// or the cards of the bank or an opponent (upper).
    /// </summary>
    public enum SelectResourceType
    {
        selectBottomLine,
        selectUpperLine,
    }
}
