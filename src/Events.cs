/*
 * Keeps the player's upcoming events in a list mirrored from EventDAO and decides when each one
 * starts. New events go through createEventInBD, which checks unlock state, picks a localized
 * name, saves the row, adds it to the list and writes an agenda entry; CreateBarcoEvent and
 * CheckNewEventTypes both schedule through it. Initialize must run before CheckNewEventTypes or
 * getRandomCinemaEvent, since it loads the catalog they filter. Update watches the earliest event
 * and, once its day has passed, starts the party or drops the event.
 */
using DAO;
using System.Linq;
using UnityEngine;
using System;
using System.Collections.Generic;
using Event = DAO.Event;

public class Events
{
	// Event_data types the story asks for by name: a release is a presentation event.
	public enum EventType { RELEASE = EventDAO.EType.Presentacion }
	/// <summary>
	/// Upcoming events. GetNextEvent treats index 0 as the earliest and CheckNewEventTypes treats
	/// the last entry as the latest, so the order by Day matters.
	/// </summary>
	List<Event> incomingEvents;
	Event_datas datas;
	bool didNotifiedEvent = false;

	public Events()
	{
		incomingEvents = new List<Event>();
	}

	public Event GetEvent(int id)
	{
		return incomingEvents.Find(e => e.Id == id);
	}

	public void ResetPlayerDidSetToGo()
	{
	}

	public void Initialize()
	{
		SyncEvents();
		ResetPlayerDidSetToGo();
		datas = EventDAO.GetAllEventDatas();
	}

	public void SyncEvents()
	{
		// Replaces the list with the DAO's rows in the order they are returned, without sorting
		// them by Day.
		incomingEvents.Clear();
		incomingEvents.AddRange(EventDAO.GetAllIncomingEvents().ToArray());
	}

	public void AddIncomingEvent(Event _newEvent)
	{
		if (_newEvent == null)
			return;
		incomingEvents.Add(_newEvent);
		// Re-sorts the whole list after each insert so that index 0 stays the earliest Day.
		incomingEvents.Sort((x, y) => {
			if (x == null || y == null)
				return 0;
			int comp = x.Day.CompareTo(y.Day);
			return comp;
		});
	}

	public Event GetNextEvent()
	{
		if (incomingEvents == null || incomingEvents.Count == 0)
			return null;
		return incomingEvents[0];
	}

	public void PlayerAssistedToEvent(int id)
	{
		ResetPlayerDidSetToGo();
		incomingEvents.RemoveAll(e => e.Id == id);
		incomingEvents.Sort((Event x, Event y) => { return x.Day.CompareTo(y.Day); });
	}

	public Event createEventInBD(Event_data eventToCreate, float day, int cost = -1)
	{
		// Type 0 needs the Disco progress element, type 1 the Cinema one and type 5 presentation
		// access from the narrative. A locked type yields null and nothing is stored.
		if(eventToCreate.Type == 0 && !Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.Disco))
			return null;
		if(eventToCreate.Type == 1 && !Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.Cinema))
			return null;
		if(eventToCreate.Type == 5 && !Engine.Get().narrativa.CanAccessPresentations())
			return null;

		// Random.Range with ints excludes the upper bound, so with Name_num_literals of 3 the
		// suffix is 1, 2 or 3.
		string text = LocaleManager.getLiteral(eventToCreate.Name_literal + "_" + UnityEngine.Random.Range(1, (int)eventToCreate.Name_num_literals + 1));

		DAO.Event result = EventDAO.CreateEvent(eventToCreate, day, "x_x_x", text, cost);
		AddIncomingEvent(result);
		Game.instance.GetEngine().agendaDAO.InsertNewRow(day, (int)Game.instance.GetEngine().current_day, text, YoutubersEnums.AgendaDAORowType.evento, result.Id.ToString());
		return result;
	}

	/// <summary>
	/// Picks a random type 6, non-regenerating catalog entry and marks the created event paid. The
	/// inviting friend is stored as the first token of Friends_ids, which letsParty later parses. A
	/// negative forceDAte means a free day is searched for.
	/// </summary>
	public Event CreateBarcoEvent(long invitingFriend, float forceDAte = -1)
	{
		Event_datas datas = new Event_datas();
		datas.FillData(o => o.Type == 6 && o.Regenerate == 0);
		if (datas != null && datas.Count > 0)
		{
			float date = forceDAte;
			if (date < 0)
			{
				date = Engine.Get().current_day + 3.0f;
				int checks = 30;
				// Moves one day forward while any upcoming event falls on the same whole day. From
				// day 10.4 the first try is 13.4, and an event at 13.9 pushes it to 14.4. After 30
				// clashes it returns null.
				while (incomingEvents.Find(ev => Mathf.Floor(ev.Day) == Mathf.Floor(date)) != null)
				{
					date++;
					checks--;
					if (checks <= 0)
						return null;
				}
			}

			Event_data data = datas[UnityEngine.Random.Range(0, datas.Count)];
			DAO.Event created = createEventInBD(data, date);
			if (created != null)
			{
				created.Friends_ids = invitingFriend + "_x_x";
				created.Payed = 1;
				created.Save();
				return created;
			}
		}  
		return null;
	}
		
	public Event_data getRandomCinemaEvent()
	{
		var events = datas.FindAll(d => d.Type == 1);
		return events[UnityEngine.Random.Range(0, events.Count)];
	}


	public void CheckNewEventTypes()
	{
		int actual_channelType = (int)Engine.GetChannelType();

		// Check if we have to schedule any Fixed type event
		if(Engine.Get().narrativa.CanAccessFerias())
		{
			// These events are OUTSIDE and TEMPORAL, keeping in mind seasons!
			var fixed_datas = datas.FindAll(d => (d.Enum_channel_type == -1 || d.Enum_channel_type == actual_channelType) && 
				d.Type != 5 &&
                d.Type != 6 &&
                d.Type != 9 &&
                d.Fixed_day > 0 &&
				d.Fixed_day - 15 < Game.instance.GetEngine().current_day % 365 &&  // start planned for the event, 15 days before
				Engine.Get().current_day % 365 < d.Fixed_day &&  // end planned for the event is today, I mean to say that has to be the day, no after
				!(d.Level_req > Game.instance.GetEngine().youtuber.mainLevel)
			);
			if (fixed_datas.Count > 0)
			{
				foreach (var fixedE in fixed_datas)
				{
					// Check if its already scheduled
					var e = incomingEvents.Find(incoming => incoming.Id_event == fixedE.Id);
					if(e == null)
					{
						// A fixed event qualifies while current_day % 365 lies strictly between
						// Fixed_day - 15 and Fixed_day, and only if no upcoming event uses its
						// data id. With Fixed_day 100 and current_day 451 (day 86 of the year), it
						// is created for day 1 * 365 + 100 = 465.
						int season = Mathf.FloorToInt(Engine.Get().current_day / 365.0f);
						createEventInBD(fixedE, season * 365 + fixedE.Fixed_day);
					}
				}
			}
		}

		// Check if we need to schedule any fame events
		float lastDayScheduled = 0f;
		if (incomingEvents.Count > 0)
			lastDayScheduled = incomingEvents[incomingEvents.Count - 1].Day;

		lastDayScheduled = Mathf.Max(Game.instance.GetEngine().current_day, lastDayScheduled);

		// Example: with today at 50 and the last event at 62, only 12 days are planned, so one
		// more event is added between days 65 and 68.
		if(lastDayScheduled - Game.instance.GetEngine().current_day < 20)
		{
			var data = datas.FindAll(dat=> (dat.Enum_channel_type == -1 || dat.Enum_channel_type == actual_channelType) &&
                dat.Type != 5 &&
                dat.Type != 7 &&
                dat.Type != 6 &&
                dat.Type != 9 &&
                dat.Fixed_day < 0 && // if there is a fixed day, it is an ephimeral event
				dat.Level_req <= Game.instance.GetEngine().youtuber.mainLevel &&
				dat.Regenerate == 1
			);
			// Removes catalog entries that are already scheduled. The i-- revisits the index that
			// the removal shifted into.
			for (int i=0; i<data.Count; i++)
			{
				for (int j=0; j<incomingEvents.Count; j++)
				{
					if (incomingEvents[j].Id_event == data[i].Id)
					{
						data.Remove(data[i]);
						i--;
						break;
					}
				}
			}
				
			Event_data rand = data.Count > 0 ? data[UnityEngine.Random.Range(0, data.Count)] : null;
			if (rand != null)
			{
				createEventInBD(rand, lastDayScheduled + UnityEngine.Random.Range(3f, 6f));
			}
		}
	}

	public void Update()
	{
		if (!Engine.Get().tutorial.istutorialActive)
		{
			if (Loader.IsInHouse())
			{
				Event nextEvent = GetNextEvent();
				if (nextEvent != null)
				{
					if (Game.instance.GetEngine().current_day > nextEvent.Day)
					{
						if (!Game.instance.player[0].IsOrderEnqueued(EOrderActions.OA_GoParty) 
							&& Game.instance.player[0].currentStateEnum != EPlayerStates.PS_Bronca
							&& Engine.Get().youtuber.action != YoutuberController.YoutuberAction.WaitingForPC
							&& Game.instance.player[0].currentStateEnum != EPlayerStates.PS_Paga)
						{
							// A paid, unattended event starts the party. Any other event is
							// removed, and the narrative is told whether it had been paid.
							if (nextEvent.Payed == 1 && nextEvent.Assisted == 0)
							{
								letsParty(nextEvent);
							}
							else
							{
								incomingEvents.RemoveAll(e => e.Id == nextEvent.Id);
								incomingEvents.Sort((Event x, Event y) => { return x.Day.CompareTo(y.Day); });
								Engine.Get().narrativa.OnEventNotGoingEvent(nextEvent.Payed == 1);
							}
						}
					}
				}
			}
		}
	}

	public void letsParty(Event eventToDo)
	{
		if (!Loader.IsInHouse())
			return;

		var data = EventDAO.GetEventData((int)eventToDo.Id_event);
		var type = (EventDAO.EType)data.Type;
		// For a wedding with guests, the first '_' token is parsed as the friend's youtuber id. If
		// that friend's Relation is not 6, the event is deleted, the list is reloaded and no party
		// starts. The popup is shown only when Relation is not 8.
		if (type == EventDAO.EType.Boda && eventToDo.Friends_ids != String.Empty)
		{
			var friendsIds = eventToDo.Friends_ids.Split('_');
			if(friendsIds.Length > 0)
			{
				var weddingFriend = friendsIds[0];
				int id = -1;
				if(int.TryParse(weddingFriend, out id))
				{
					Friend_data friend_data = FriendData.GetByYoutuber(id);
					if(friend_data != null && friend_data.Relation != 6)
					{
						eventToDo.Delete();
						SyncEvents();
						if(friend_data.Relation != 8)
							UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("planton_title"), LocaleManager.getLiteral("planton_des"), Engine.Get().youtuber, null, 0f, false);
						return ;
					}
				}
			}
		}

		PlayerStateManager player = Game.instance.player[0];
		// With three or more queued actions, cancels each one that is not creating a video, going
		// to an exam or waiting on a video.
		if(player.actionQueue != null &&  player.actionQueue.Count >= 3)
		{
			for (int i = 0; i < player.actionQueue.Count; i++)
			{
				if(player.actionQueue[i].order != EOrderActions.OA_CreateVideo && player.actionQueue[i].order != EOrderActions.OA_GoExam && player.actionQueue[i].order != EOrderActions.OA_WaitVideo)
					player.CancelCurrentAction(player.actionQueue[i].id);
			}
		}

		Game.instance.InitParty(eventToDo);
	}
}
