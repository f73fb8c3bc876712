namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>Possible visibility settings for events.</summary>
    public enum EventVisibility
    {
        /// <summary>The event is hidden from view.</summary>
        Hidden = 1,

        /// <summary>The event is visible.</summary>
        Revealed = 2,
    }
}
