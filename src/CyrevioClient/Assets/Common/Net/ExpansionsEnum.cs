namespace Common.Net
{
    public enum ExpansionsEnum
    {
        None = 0,
        CyrevioBaseGame,
        CyrevioCitiesAndKnights,
        CyrevioSeafarer,
        CyrevioArrivalAtCyrevio,
        RivalsBaseGame,
        RivalsAgeOfDarkness,
        RivalsAgeOfEnlightenment,
    }
}
