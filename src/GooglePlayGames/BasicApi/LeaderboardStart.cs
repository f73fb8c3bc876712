namespace GooglePlayGames.BasicApi
{
    /// <summary>Selects the scope of scores to be returned in leaderboard.</summary>
    public enum LeaderboardStart
    {
        /// <summary>Results are returned starting at the top of the leaderboard.</summary>
        TopScores = 1,

        /// <summary>Results are returned starting at the player's score.</summary>
        PlayerCentered = 2,
    }
}
