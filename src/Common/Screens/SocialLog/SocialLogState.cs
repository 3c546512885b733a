namespace Common.Screens.SocialLog
{
    /// <summary>The panel the social log shows; OFF when it is closed.</summary>
    public enum SocialLogState
    {
        OFF,
        CHAT,
        GAME_LOG,
        /// <summary>
        /// An alias, not a fourth state: CLOSED and OFF share one value, so a switch can list only
        /// one of them.
        /// </summary>
        CLOSED = OFF,
    }
}
