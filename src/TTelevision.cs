/*
 * TV object whose group and label come from the TConsole that references it. Its menu offers
 * creating or continuing a gaming video. The click menu and CheckOutline test the same channel,
 * tutorial and video conditions.
 */
using System.Collections.Generic;
using UnityEngine;

public class TTelevision : TActionObject
{
	/// <summary>
	/// Group of the linked console; stays 0 when no console references this TV.
	/// </summary>
	private int group;

	private List<string> actions;

	public override void Start()
	{
		base.Start();
		if (!(Game.instance == null))
		{
			TObject tObject = Game.instance.tObjects.Find(delegate(TObject o)
			{
				return o is TConsole && (o as TConsole).associatedTelevision == this;
			});
			if (!(tObject == null))
			{
				// The label is one-based: group 0 gives TV 1.
				literalName = "TV " + (tObject.GetGroup() + 1);
				group = tObject.GetGroup();
			}
		}
	}

	public override int GetGroup()
	{
		return group;
	}

	public override void ClickedObject(Vector3 world)
	{
		base.ClickedObject(world);
		if (!canDoClick)
		{
			return;
		}
		List<UICircularMenu.MenuData> list = new List<UICircularMenu.MenuData>();
		if (ChannelDAO.getChannel(ChannelDAO.ChannelType.Gaming) != null && !Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.SeleccionarColaborador))
		{
			VideoMaker myYoutuberWorkingVideo = Engine.Get().GetMyYoutuberWorkingVideo();
			// Offers create when no video is in progress or its status allows a new one; otherwise
			// offers continue, unless a create-video order is already queued.
			if (myYoutuberWorkingVideo == null || VideoMaker.CanCreateNewVideo(myYoutuberWorkingVideo.status))
			{
				list.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("create_video_gaming"), 0));
			}
			else if (!Game.instance.player[0].IsOrderEnqueued(EOrderActions.OA_CreateVideo))
			{
				list.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("continue_video"), 1));
			}
		}
		UISpawner.CreateMenu(world, list.ToArray(), delegate(int index)
		{
			// Runs for every result, including a dismissed menu.
			UIGamesCollection.MultiplayerGamePending = false;
			if (index == 0)
			{
				// The order targets the first TCollectionGames in tObjects, not this TV.
				Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Collection, Game.instance.player[0], Game.instance.tObjects.Find(delegate(TObject o)
				{
					return o is TCollectionGames;
				}), Engine.Get().youtuberSelected));
			}
			else if (index == 1)
			{
				// Group 0 is used regardless of this TV's own group.
				UIController.instance.pc_group_selected = 0;
				Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_CreateVideo, Game.instance.player[0], Engine.Get().youtuberSelected));
			}
			NotClickedObject();
		}, this);
	}

	private void OnActionClicked(int index)
	{
		NotClickedObject();
	}

	public override bool CheckOutline()
	{
		if (Engine.Get() == null || !canDoClick)
		{
			return false;
		}
		if (ChannelDAO.getChannel(ChannelDAO.ChannelType.Gaming) != null && !Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.SeleccionarColaborador))
		{
			VideoMaker myYoutuberWorkingVideo = Engine.Get().GetMyYoutuberWorkingVideo();
			if (myYoutuberWorkingVideo == null || VideoMaker.CanCreateNewVideo(myYoutuberWorkingVideo.status))
			{
				return true;
			}
			if (!Game.instance.player[0].IsOrderEnqueued(EOrderActions.OA_CreateVideo))
			{
				return true;
			}
			return false;
		}
		return false;
	}
}
