namespace Common.Screens.Chat
{
    /// <summary>Where a chat line comes from; the chat panel filters and colours lines by it.</summary>
    public enum ChatType
    {
        /// <summary>
        /// None is value zero, so it is the default of an unset ChatType field.
        /// </summary>
        None,
        System,
        GameChat,
        Lobby,
        GuildChat,
        WhisperChat,
    }
}
