// Missing project class: EventManager (EventMessagingManager.cs holds the event messages); callers
// (UIClosetScreen) only compare Event_data.Type with its EventType values.
public class EventManager
{
    /// <summary>
    /// Event_data.Type values. The three concerts are the concert events of EventDAO.EType; tuto3
    /// is the tutorial party (event id 10), a type of its own after the regular ones.
    /// </summary>
    public enum EventType
    {
        Concert = (int)EventDAO.EType.Concierto1,
        MangaConcert = (int)EventDAO.EType.Concierto2,
        animeConcert = (int)EventDAO.EType.Concierto3,
        tuto3 = (int)EventDAO.EType.Restaurante3 + 1
    }
}
