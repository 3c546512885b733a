namespace Cyrevio.Unity.UI.Hud
{
    /// <summary>
    /// What the player turn button offers: nothing yet (INIT), nothing (NONE), rolling the dice,
    /// ending the turn, or going back to a pending trade on the trade board.
    /// </summary>
    public enum TurnState
    {
        /// <summary>
        /// First member, so a new PlayerTurnButton starts with currentState INIT.
        /// </summary>
        INIT,
        NONE,
        ROLL_DICE,
        END_TURN,
        TRADEBOARD_PENDING,
    }
}
