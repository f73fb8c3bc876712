/*
 * Game event with no data; its type alone is the message.
 */
using UnityEngine;

public class EventEndTimeEvent : EventMessagingManager.GameEvent {

	public EventEndTimeEvent() {
	}
}
