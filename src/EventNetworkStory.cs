/*
 * Game event carrying a Story, a title and content text, and a Sprite, each set by the
 * constructor.
 */
using UnityEngine;

public class EventNetworkStory : EventMessagingManager.GameEvent
{

	public Story story;

	public string textTitle;
	public string textcontent;
	public Sprite sp;

	public EventNetworkStory(Story _story, string _title, string _content, Sprite _sp)
	{
		textTitle = _title;
		textcontent = _content;
		story = _story;
		sp = _sp;
	}
}
