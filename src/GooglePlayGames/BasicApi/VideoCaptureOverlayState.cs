namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The state of the video overlay.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        /// <summary>The state is not known.</summary>
        Unknown = -1,

        /// <summary>The overlay is being shown.</summary>
        Shown = 1,

        /// <summary>The overlay has been shown and video capture has started.</summary>
        Started = 2,

        /// <summary>The overlay has been shown and video capture has stopped.</summary>
        Stopped = 3,

        /// <summary>The overlay is dismissed.</summary>
        Dismissed = 4,
    }
}
