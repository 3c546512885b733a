namespace Common.PlayerAccount.Blacklist
{
    /// <summary>
    /// Why a player is reported; sent to the server as its number.
    /// </summary>
    public enum ReportReason
    {
        /// <summary>
        /// The server reads the number, so keep these values fixed.
        /// </summary>
        UNKNOWN = 0,
        ANTI_SOCIAL = 1,
        UNSPORTSMANLIKE = 2,
    }
}
