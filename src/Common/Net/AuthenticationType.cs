namespace Common.Net
{
    /// <summary>
    /// How the local player is signed in. Not signed in (AuthenticationNone) has the names none, invalid and Anonymous.
    /// The value is saved with the AuthenticationDetails.
    /// </summary>
    public enum AuthenticationType
    {
        /// <summary>
        /// Every not-signed-in name is 0, so comparing against None also matches invalid and
        /// Anonymous.
        /// </summary>
        none = 0,
        None = none,
        NONE = none,
        invalid = none,
        Invalid = none,
        Anonymous = none,
        /// <summary>
        /// The value is saved, so keep these numbers; changing one would misread stored details.
        /// </summary>
        Device = 1,
        Credentials = 2,
        Offline = 3,
        Username = 4,
    }
}
