// Missing project class: UIManager, popup access over UIController.
public static class UIManager
{
    /// <summary>
    /// The popup on screen (UIController.activePopup), or the one shown before it when last is
    /// true.
    /// </summary>
    public static UIGenericScreen GetCurrentPopup(bool last)
    {
        return last ? UIController.instance.lastPopup : UIController.instance.activePopup;
    }
}
