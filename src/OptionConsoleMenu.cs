// Missing project enum: OptionConsoleMenu, the ids of the circular-menu items of TCollectionConsoles
// (-1 stays the cancel id of UICircularMenu).
public enum OptionConsoleMenu
{
    Collection, Shop
}
