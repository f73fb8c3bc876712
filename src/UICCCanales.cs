/*
 * Runs a channel selection screen. Awake fills each box as available or not, resets
 * Engine.InitialChannelType to Undefined, disables Next and replays clicks on the default boxes.
 * onChannelTypeSelected, also run by OnEnable, refreshes every box against
 * Engine.InitialChannelType. SetInitialChannel replays a click on the stored channel's box.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UICCCanales : MonoBehaviour 
{
	public UICCCanalesBox[] boxes;
	public InputField inputChannelName;
	public Button buttonNext;

	/// <summary>
	/// Channel types this screen offers; a box whose channel is missing from this list is filled as
	/// unavailable and is never made interactable by the refresh.
	/// </summary>
	List<ChannelDAO.ChannelType> available_channels;

	void Awake()
	{
		available_channels = new List<ChannelDAO.ChannelType>();
		available_channels.Add(ChannelDAO.ChannelType.Gaming);
		available_channels.Add(ChannelDAO.ChannelType.Music);
		available_channels.Add(ChannelDAO.ChannelType.Cocina);
		
		Engine.InitialChannelType = ChannelDAO.ChannelType.Undefined;
		buttonNext.interactable = false;
		
		foreach( UICCCanalesBox box in boxes)
		{
			ChannelDAO.ChannelType type = box.channel;
			box.Fill( this, available_channels.Contains(type));
		}
		
		SetFirstSelected();
	}

	void OnEnable()
	{
		onChannelTypeSelected();
	}
	
	void SetFirstSelected()
	{
		foreach( UICCCanalesBox box in boxes)
		{
			if (box.selectedByDefault)
			{
				// Every box flagged selectedByDefault gets its click invoked, in array order, so
				// with several flagged boxes the last one's handler runs last.
				box.button.onClick.Invoke();
			}
		}
	}
	
	public void onChannelTypeSelected()
	{
		// Next becomes interactable on every refresh, including the one from OnEnable.
		buttonNext.interactable = true;
		
		foreach( UICCCanalesBox box in boxes)
		{
			// The box for the current channel is made non-interactable and shown with OnHover, so
			// the chosen channel cannot be clicked again.
			if (box.channel == Engine.InitialChannelType)
			{
				box.button.interactable = false;
				box.OnHover();
			}
			else if (available_channels.Contains(box.channel))
			{
				box.button.interactable = true;
			}
			else
			{
				box.button.interactable = false;
			}
		}
	}

	public void SetInitialChannel()
	{
		foreach( UICCCanalesBox box in boxes)
		{
			// If InitialChannelType matches no box's channel, for example while it is still
			// Undefined, no click is replayed.
			if (box.channel == Engine.InitialChannelType)
			{
				// Simula un click
				box.button.onClick.Invoke();
			}
		}
	}
}
