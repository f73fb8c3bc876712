namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.BasicApi;

    /// <summary>
    /// Defines the common implementation methods provided by the various
    /// platform specific clients.
    /// </summary>
    internal interface IClientImpl
    {
        /// <summary>
        /// Creates the configuration used by the native client to configure
        /// the proper callback thread.
        /// </summary>
        /// <param name="clientConfig">Client config.</param>
        PlatformConfiguration CreatePlatformConfiguration(
            PlayGamesClientConfiguration clientConfig);

        TokenClient CreateTokenClient(bool reset);

        /// <summary>
        /// The result arrives through the callback; check the CommonStatusCodes value before using
        /// the PlayerStats.
        /// </summary>
        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);

        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
    }

    /// <summary>
    /// The callback's bool reports the outcome of the progress update for the given id.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
