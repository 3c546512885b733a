namespace Cyrevio.Unity.UI.PlayerView
{
    /// <summary>
    /// The indicators of a player on the HUD; the names of the PlayerView's indicator lists are parsed to it.
    /// </summary>
    public enum IndicatorType
    {
        /// <summary>
        /// Member names must match the name strings in PlayerView's IndicatorList exactly, or
        /// Enum.Parse throws.
        /// </summary>
        LongestRoad,
        LargestArmy,
        HarborMaster,
        DefenderOfCyrevio,
        NewIslands,
        CardVictoryPoints,
        Merchant,
    }
}
