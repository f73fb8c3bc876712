using UnityEngine;

/// <summary>
/// Game event with no data; its type alone is the message.
/// </summary>
public class EventUpdateNewNetwork : EventMessagingManager.GameEvent {

	public EventUpdateNewNetwork() {
	}
}
