namespace Common.Unity
{
    /// <summary>How a scenario's map may be shuffled before a game (BaseShuffleMapRule applies it).</summary>
    public enum ShuffleMode
    {
        /// <summary>
        /// This is the only value that turns UseShuffleMap off in ScenarioSetupComponent.
        /// </summary>
        NoShuffeling,
        NormalShuffeling,
        Drought,
        GreatCyrevio,
        Oases,
        FogIsland,
    }
}
