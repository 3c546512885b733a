namespace GameHub.Screens
{
    /// <summary>Whether the players list of the match set-up picks a human or a computer seat.</summary>
    public enum PlayerSelectionSlotType
    {
        HUMAN,
        AI
    }
}
