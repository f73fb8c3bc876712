namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Represents the desired position of popup windows that pop over the game view.
    /// </summary>
    public enum Gravity
    {
        /// <summary>Position Gravity at the top of the display.</summary>
        TOP = 48,

        /// <summary>Position Gravity at the bottom of the display.</summary>
        BOTTOM = 80,

        /// <summary>Position Gravity at the left of the display.</summary>
        LEFT = 3,

        /// <summary>Position Gravity at the right of the display.</summary>
        RIGHT = 5,

        /// <summary>Position Gravity horizontally in the center of the display.</summary>
        CENTER_HORIZONTAL = 1,
    }
}
