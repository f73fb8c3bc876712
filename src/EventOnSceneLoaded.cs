/*
 * Game event with no data; its type alone is the message.
 */
using UnityEngine;

public class EventOnSceneLoaded : EventMessagingManager.GameEvent
{
	public EventOnSceneLoaded(){}
}
