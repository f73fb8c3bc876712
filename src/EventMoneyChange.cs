/*
 * Game event carrying a change in money as a float.
 */
using UnityEngine;

public class EventMoneyChange : EventMessagingManager.GameEvent
{

	public float deltaMoney;

	public EventMoneyChange(float _deltaMoney)
	{
		deltaMoney = _deltaMoney;
	}
}
