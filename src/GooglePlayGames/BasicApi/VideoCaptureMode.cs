namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Represents the configured video capture mode.
    /// </summary>
    public enum VideoCaptureMode
    {
        /// <summary>The capture mode is not known.</summary>
        Unknown = -1,

        /// <summary>The capture mode is set to capture to a file.</summary>
        File = 0,

        /// <summary>The capture mode is set to stream the video.</summary>
        Stream = 1,
    }
}
