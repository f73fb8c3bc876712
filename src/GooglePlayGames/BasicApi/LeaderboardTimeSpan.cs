namespace GooglePlayGames.BasicApi
{
    /// <summary>The period of time shown by the leaderboard.</summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>Represents a 24-hour period.</summary>
        Daily = 1,

        /// <summary>Represents a 7-day period.</summary>
        Weekly = 2,

        /// <summary>Represents a lifetime period.</summary>
        AllTime = 3,
    }
}
