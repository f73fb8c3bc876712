// Missing project enum: OptionConsoleGame, the ids of the circular-menu items of TCollectionGames
// (-1 stays the cancel id of UICircularMenu).
public enum OptionConsoleGame
{
    Collection, Shop
}
