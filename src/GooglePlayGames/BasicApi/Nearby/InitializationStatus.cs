namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Represents the Nearby Initialization status.
    /// </summary>
    public enum InitializationStatus
    {
        /// <summary>
        /// The client is initialized.
        /// </summary>
        Success = 0,

        /// <summary>
        /// The client cannot initialize because an update to the Google Play services app is
        /// required.
        /// </summary>
        VersionUpdateRequired = 1,

        /// <summary>
        /// Initialization failed due to an internal error.
        /// </summary>
        InternalError = 2
    }
}
