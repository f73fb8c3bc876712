/*
 * Game event carrying a change in channel subscribers as a long.
 */
using UnityEngine;

public class EventChannelSubsChange : EventMessagingManager.GameEvent
{

	public long deltaSubs;

	public EventChannelSubsChange(long _deltaSubs)
	{
		deltaSubs = _deltaSubs;
	}
}
