namespace Common.Net
{
    /// <summary>
    /// Error codes of the online layer. The server's scripts answer with one of these numbers in "errorCode";
    /// the client's own checks (validation, maintenance, admin mode) use them too.
    /// </summary>
    public enum ErrorCode
    {
        None = 0,
        NONE = None,
        OK = None,
        Success = None,
        Unknown = 1,
        TimeOut = 2,
        NoNetwork = 3,
        NotLoggedIn = 4,
        RequestAlreadyProcessed = 5,
        MaintainanceModeActive = 6,
        AdminModeActive = 7,
        PlayerIsBlocked = 8,
        PlayerIsTemporarilyBlocked = 9,
        AccountDoesntExist = 10,
        AccountDoesntExistOrWrongPassword = 11,
        AccountNameAlreadyExists = 12,
        AccountNameIsNotAnEmail = 13,
        PlayerNameAlreadyExists = 14,
        PasswordTooShort = 15,
        PasswordTooLong = 16,
        RepeatedPasswordNotCorrect = 17,
        PasswordResetWrongCode = 18,
        UsernameTooShort = 19,
        UsernameTooLong = 20,
        AgbAndTosNotRead = 21,
        PlayerOffline = 22,
        PlayerIsIngame = 23,
        PlayerAlreadyInGame = 24,
        PlayerMissingExpansion = 25,
        PlayerWasKickedFromChallenge = 26,
        ChallengeClosed = 27,
        LeaderboardDoesntExist = 28,
        TeamDoesntExist = 29,
        NotAMember = 30,
        GuildNameTooShort = 31,
        GuildNameAlreadyExists = 32,
        AlreadyGuildMember = 33,
        GuildNameTooLong = 34,
    }
}
