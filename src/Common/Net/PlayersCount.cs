namespace Common.Net
{
    /// <summary>How many players a scenario map is made for (ScenarioSetup.PlayersCount).</summary>
    public enum PlayersCount
    {
        /// <summary>
        /// The numbers are set explicitly; 0 is play_with_3_or_4_players, which is therefore also
        /// the value of an unset field.
        /// </summary>
        play_with_3_or_4_players = 0,
        play_with_3_players = 1,
        play_with_4_players = 2,
    }
}
