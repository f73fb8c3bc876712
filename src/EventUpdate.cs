/*
 * Game event with no data; its type alone is the message.
 */
using UnityEngine;

public class EventUpdate : EventMessagingManager.GameEvent {

	public EventUpdate() {
	}
}
