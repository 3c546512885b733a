namespace GameHub.Screens
{
    /// <summary>What a seat of the match set-up holds (MatchPlayersPanel, MatchPlayerEntry).</summary>
    public enum SlotState
    {
        none,
        host,
        ai,
        invited,
        ready,
        not_ready,
        add_player
    }
}
