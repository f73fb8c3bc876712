namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The scope levels of leaderboards supported by the API.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// Represents all the scores across all players visible to the user.
        /// </summary>
        Public = 1,

        /// <summary>
        /// Represents all the scores across the friends of the logged in user.
        /// </summary>
        Social = 2,
    }
}
