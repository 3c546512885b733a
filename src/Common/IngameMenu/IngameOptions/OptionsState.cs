namespace Common.IngameMenu.IngameOptions
{
    /// <summary>The panel the in-game options screen shows; OFF when it is closed.</summary>
    public enum OptionsState
    {
        OFF,
        OPTIONS,
        ALMANAC,
        QUITGAME,
        /// <summary>
        /// Alias of OFF: both are 0 and compare equal.
        /// </summary>
        Closed = OFF,
    }
}
