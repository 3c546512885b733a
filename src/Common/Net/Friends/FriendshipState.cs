namespace Common.Net.Friends
{
    /// <summary>
    /// The relation of a player to the local player.
    /// </summary>
    public enum FriendshipState
    {
        /// <summary>
        /// Zero is the default of an unset field, so it means the relation is not yet known.
        /// </summary>
        UNKNOWN = 0,
        NONE = 1,
        ME = 2,
        FRIENDS = 3,
        I_REQUESTED_FRIENDSHIP_FROM = 4,
        REQUESTING_FRIENDSHIP_FROM_ME = 5,
    }
}
