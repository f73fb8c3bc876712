namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Represents the configured video quality.
    /// </summary>
    public enum VideoQualityLevel
    {
        /// <summary>The video quality level is not known.</summary>
        Unknown = -1,

        /// <summary>The video resolution is set to SD 480p.</summary>
        SD = 0,

        /// <summary>The video resolution is set to HD 720p.</summary>
        HD = 1,

        /// <summary>The video resolution is set to XHD 1080p.</summary>
        XHD = 2,

        /// <summary>The video resolution is set to FullHD 2160p.</summary>
        FullHD = 3,
    }
}
