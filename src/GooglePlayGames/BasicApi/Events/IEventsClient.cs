namespace GooglePlayGames.BasicApi.Events
{
    using System;
    using System.Collections.Generic;
    using GooglePlayGames.BasicApi;

    /// <summary>
    /// Event client.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Fetch all events.
        /// </summary>
        void FetchAllEvents(DataSource source,
            Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Fetch a particular event.
        /// </summary>
        void FetchEvent(DataSource source, string eventId,
            Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments an event (only valid if it's type is Incremental).
        /// </summary>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
