namespace Common.Net
{
    // each expansion is one bit of the account's expansion flags (Expansions.HasPlayerExpansion)
    public enum ExpansionsEnum
    {
        /// <summary>
        /// Keep new values distinct powers of two so flags can be OR-ed into one mask.
        /// </summary>
        None = 0,
        CyrevioBaseGame = 1,
        CyrevioCitiesAndKnights = 2,
        CyrevioSeafarer = 4,
        CyrevioArrivalAtCyrevio = 8,
        RivalsBaseGame = 16,
        RivalsAgeOfDarkness = 32,
        RivalsAgeOfEnlightenment = 64,
    }
}
