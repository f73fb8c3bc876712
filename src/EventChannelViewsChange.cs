/*
 * Game event carrying a change in channel views as a long.
 */
using UnityEngine;

public class EventChannelViewsChange : EventMessagingManager.GameEvent
{

	public long deltaViews;

	public EventChannelViewsChange(long _deltaViews)
	{
		deltaViews = _deltaViews;
	}
}
