/*
 * Game event carrying a new speed factor as a float.
 */
using UnityEngine;

public class EventSpeedFactorChange : EventMessagingManager.GameEvent
{

	public float newSpeed;

	public EventSpeedFactorChange(float _newSpeed)
	{
		newSpeed = _newSpeed;
	}
}
