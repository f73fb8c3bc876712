// Missing project enum: ActionChangeDecoration, the ids of the circular-menu items of TChangeDecoration
// (-1 stays the cancel id of UICircularMenu).
public enum ActionChangeDecoration
{
    ChangeDecoration, OpenEventsPanel
}
