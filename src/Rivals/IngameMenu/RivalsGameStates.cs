namespace Rivals.IngameMenu
{
    /// <summary>The names of the in-game menu states of Rivals, as GameRoot registers and removes them.</summary>
    public enum RivalsGameStates
    {
        /// <summary>
        /// Renaming this value changes the state name that GameRoot registers and removes.
        /// </summary>
        RivalsIngame,
    }
}
