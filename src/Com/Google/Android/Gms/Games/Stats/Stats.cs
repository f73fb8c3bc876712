namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    ///  An object for accessing stats data for a given player.
    ///  <p>
    ///  Instances of this interface are thread-safe.
    ///  </p>
    /// </summary>
    public interface Stats
    {
        /// <summary>
        ///  Retrieves the stats for the current player. If forceReload is called, it will
        ///  retrieve the data remotely. Otherwise, it will return the cached data if it is
        ///  recent enough.
        /// </summary>
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);

    }

    /// <summary>
    /// Extends Result, so getStatus() reports whether the load succeeded; check it before relying
    /// on getPlayerStats().
    /// </summary>
    public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
    {
        /// <summary>
        ///  Returns the player stats.
        /// </summary>
        PlayerStats getPlayerStats();
    }
}
