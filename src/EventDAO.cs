/*
 * Queries and creates saved events for the current savegame, and defines the enums for event
 * kinds, dress codes and dress colours. Each query builds a DAO.Events or DAO.Event_datas
 * collection and calls FillData with a filter lambda, an optional comparison, a row limit (1 where
 * a single result is wanted, -1 elsewhere) and false. Most filters compare Day with the engine's
 * fractional current_day, so results depend on the game clock at the moment of the call. Each
 * creator fills the fields of a new DAO.Event, calls Save and returns it, or returns null when no
 * matching event data row exists. The type-based queries first resolve event data ids through
 * GetEventsDataByType, join them into a comma-separated string and test each event's Id_event
 * against it with DAO.DAOExcel.valueInList.
 */
using UnityEngine;
using System;

public static class EventDAO
{
	/// <summary>
	/// Members 0 to 16 are the values stored in the event data Type column. Every name after
	/// Restaurante3 is an alias with the same number as an earlier member, so, for example,
	/// EventoVideojuegoStand == Presentacion is true.
	/// </summary>
	public enum EType
	{
		Disco=0,
		Cine=1,
		Feria1=2,Feria2=3,Feria3=4,
		Presentacion=5,
		Yate=6,
		JugarCasa=7,
		FiestaCasa=8,
		Boda=9,
		Premio=10,
		Concierto1 = 11,
		Concierto2 = 12,
		Concierto3 = 13,
		Restaurante1 = 14,
		Restaurante2 = 15,
		Restaurante3 = 16,
		/// <summary>
		/// Normal, Fiesta and EventoFiesta all equal Disco (0), so a switch cannot have case labels
		/// for both Disco and Fiesta, because the compiler rejects duplicate case values.
		/// </summary>
		Normal=Disco, Fiesta=Disco, EventoFiesta=Disco, EventoRedAlfombra=Cine, EventosFeria=Feria1, EventosFeria2=Feria2, EventosFeria3=Feria3,
		EventoPresentacion=Presentacion, EventoVideojuegoStand=Presentacion, EventoVisitaDesarrolladora=Presentacion,
	}
	
	/// <summary>
	/// Creators below store -1 in Dresscode when an event has no dress code, a value no member
	/// names; AddWeddingEvent stores 1, which is Formal.
	/// </summary>
	public enum Dresscodes
	{
		Nothing=0,
		Formal=1,
		Informal=2,
		Disfraz=3,
		Deporte=4
	}
	
	/// <summary>
	/// Dresscode_color uses these numbers; AddWeddingEvent stores 0 (Nada) and the generated events
	/// store -1.
	/// </summary>
	public enum Dresscolors
	{
		Nada=0,
		Blanco=1,
		Negro=2,
		Rojo=3,
		Verde=4
	}

	// Event_data.Type values that the youtuber's party and cinema checks name on this class.
	public const int Cine = (int)EType.Cine, Noche_de_fiesta = (int)EType.Disco, Cumple = (int)EType.FiestaCasa, Misteriosa_Fiesta = (int)EType.Yate;


	/// <summary>
	/// Applies no savegame or day filter of its own and returns whatever DAO.Events.GetAll loads.
	/// </summary>
	public static DAO.Events GetAll()
	{
		DAO.Events events = new DAO.Events();
		events.GetAll ();
		return events;
	}

	/// <summary>
	/// Compares against the floor of current_day, so an event earlier on the same day still counts.
	/// For example, at current_day 7.6 an event at Day 7.2 passes because 7.2 &gt;= 7, while
	/// GetIntraDayNext would skip it. The ascending sort with limit 1 keeps the earliest match.
	/// </summary>
	public static DAO.Event GetNext()
	{
		// Both branches below overwrite this placeholder, so the method returns either a stored
		// event or null.
		DAO.Event theEvent = new DAO.Event ();
		DAO.Events _events = new DAO.Events ();

		_events.FillData ((DAO.Event o) => { return o.Id_savegame == Engine.GetSavegame() && o.Day >= Mathf.Floor(Game.instance.GetEngine().current_day); },
			(DAO.Event x, DAO.Event y) => { return x.Day.CompareTo(y.Day); }, 1, false);

		
		if(_events.Count > 0)
		{
			theEvent = _events[0];
		}
		else
		{
			theEvent = null;
		}
		
		return theEvent;


	}

	/// <summary>
	/// Uses a strict comparison against the unrounded current_day, so only events later than the
	/// present moment qualify. An event at exactly the current time is excluded.
	/// </summary>
	public static DAO.Event GetIntraDayNext()
	{
		DAO.Event theEvent = new DAO.Event ();
		DAO.Events _events = new DAO.Events ();
		
		_events.FillData ((DAO.Event o) => { return o.Id_savegame == Engine.GetSavegame() && o.Day > Game.instance.GetEngine().current_day; },
			(DAO.Event p1, DAO.Event p2) => { int compareByDay = p1.Day.CompareTo(p2.Day);
											return compareByDay ;}, 1, false);


		
		if(_events.Count > 0)
		{
			theEvent = _events[0];
		}
		else
		{
			theEvent = null;
		}
		
		return theEvent;
	}

	/// <summary>
	/// The comparison is reversed (p2 against p1), which sorts by descending Day, so the single row
	/// kept is the most recent event strictly before now.
	/// </summary>
	public static DAO.Event GetLast()
	{
		DAO.Event theEvent = new DAO.Event ();
		DAO.Events _events = new DAO.Events ();
		
		_events.FillData ((DAO.Event o) => { return o.Id_savegame == Engine.GetSavegame() && o.Day < Game.instance.GetEngine().current_day; },
		                  (DAO.Event p1, DAO.Event p2) => { int compareTo = p2.Day.CompareTo(p1.Day);
														return compareTo ;}, 1, false);
		if(_events.Count > 0)
		{
			theEvent = _events[0];
		}
		else
		{
			theEvent = null;
		}
		
		return theEvent;
	}


	
	// returns n last events of the indicated event_data id
	public static DAO.Events GetPastEventsByDataId(int eventDataId, int limit = 1)
	{
		
		// The newest event comes first, so limit 1 gives the latest past occurrence. When nothing
		// matches, the result is an empty collection, not null.
		DAO.Events _events = new DAO.Events ();
		
		_events.FillData (o => { return o.Id_savegame == Engine.GetSavegame() && o.Day < Engine.Get().current_day && o.Id_event==eventDataId; },
		                  (DAO.Event p1, DAO.Event p2) => { int compareTo = p2.Day.CompareTo(p1.Day);
														return compareTo ;}, limit, false);
		
		return _events;
		
	}

	/// <summary>
	/// Works with event data id 21 directly. Returns null instead of creating a wedding when an
	/// unattended wedding naming this friend exists whose Day + 5 is still after current_day. For
	/// example, with a wedding on Day 20, current_day 24.5 blocks a new one because 25 &gt; 24.5,
	/// while at 25.0 the check no longer blocks.
	/// </summary>
	public static DAO.Event AddWeddingEvent(int _id)
	{
		
		DAO.Events _events = new DAO.Events ();

		_events.FillData ((DAO.Event o) => { return o.Id_savegame == Engine.GetSavegame() && o.Id_event == 21; }, null,-1, false);

		foreach(DAO.Event _event in _events)
		{

			// Null entries in the collection are skipped.
			if(_event == null)
				continue;
			
			if(_event.Assisted == 0 && _event.Day + 5 >  Engine.Get().current_day && _event.Friends_ids.Contains(_id.ToString()))
			{
				return null;
			}
		}

		DAO.Event _newEvent =  new DAO.Event ();

		_newEvent.Assisted = 0;
		_newEvent.Cost = 0;
		_newEvent.Dresscode = 1;
		_newEvent.Dresscode_color = 0;
		_newEvent.Id_savegame = Engine.GetSavegame ();
		_newEvent.Payed = 1;
		_newEvent.Name = LocaleManager.getLiteral ("event_name_wedding");
		// The wedding lands on a whole day ten days ahead. For example, current_day 24.5 gives Day
		// 34.
		_newEvent.Day = Mathf.FloorToInt (Game.instance.GetEngine().current_day) + 10 ;
		_newEvent.Id_event = 21;
		// Friends_ids takes the form "<id>_x", and the duplicate check above searches it with
		// Contains.
		_newEvent.Friends_ids = _id.ToString()+"_x";
		_newEvent.Read = 0;

		_newEvent.Save ();

		return _newEvent;
	}

	/// <summary>
	/// Takes the first event data row of type Presentacion. Param1 keeps the id passed in and
	/// Is_game keeps whatToPresent, so readers of the event can tell what is being presented. The
	/// name is the fixed "_presentation" rather than a localized literal.
	/// </summary>
	public static DAO.Event CreatePresentation(int idGameOrConsoleOrTech, float day, int whatToPresent)
	{
		DAO.Event_datas eventsDatas = new DAO.Event_datas ();
		eventsDatas.FillData (o => { return o.Type == (int)EType.Presentacion; }, null, -1, false);
		
		if(eventsDatas != null && eventsDatas.Count > 0)
		{
		
			DAO.Event newEvent =  new DAO.Event ();
			
			newEvent.Assisted = 0;
			newEvent.Id_savegame = Engine.GetSavegame ();
			newEvent.Name = "_presentation";
			newEvent.Cost = 0;
			newEvent.Dresscode = -1;
			newEvent.Dresscode_color = -1;
			newEvent.Friends_ids = "x_x_x";
			newEvent.Id_event = eventsDatas[0].Id;
			newEvent.Payed = 1;
			newEvent.Read = 0;
			newEvent.Day = day;
			newEvent.Param1 = idGameOrConsoleOrTech;
			newEvent.Is_game = whatToPresent;
			
			newEvent.Save ();
			
			return newEvent;
		}
		
		return null;
			
		
	}

	/// <summary>
	/// Only event data rows with Regenerate 0 are used, and the first of them supplies the id and
	/// the name key.
	/// </summary>
	public static DAO.Event CreateCinema(float day)
	{
		DAO.Event_datas eventsDatas = new DAO.Event_datas ();
		eventsDatas.FillData (o => { return o.Type == (int)EType.Cine && o.Regenerate == 0; }, null, -1, false);

		if(eventsDatas != null && eventsDatas.Count > 0)
		{

			DAO.Event newEvent =  new DAO.Event ();
			
			newEvent.Assisted = 0;
			newEvent.Id_savegame = Engine.GetSavegame ();
			newEvent.Name = "_cinema";
			// Replaces the placeholder assigned just above. Random.Range with ints excludes its
			// maximum, so the suffix runs from 1 to Name_num_literals inclusive. For example, a
			// count of 3 yields key "<literal>_1", "_2" or "_3". A count of 0 gives Range(1,1),
			// which returns 1.
			newEvent.Name = LocaleManager.getLiteral(eventsDatas[0].Name_literal + "_" + UnityEngine.Random.Range(1, (int)eventsDatas[0].Name_num_literals + 1));
			newEvent.Cost = 0;
			newEvent.Dresscode = -1;
			newEvent.Dresscode_color = -1;
			newEvent.Friends_ids = "x_x_x";
			newEvent.Id_event = eventsDatas[0].Id;
			newEvent.Payed = 1;
			newEvent.Read = 0;
			newEvent.Day = day;
			
			newEvent.Save ();
			
			return newEvent;
		}
		
		return null;
	}


	/// <summary>
	/// Same flow as CreateCinema, except the localized name is looked up only when Name_literal is
	/// non-empty; otherwise "_disco_1" stays as the name.
	/// </summary>
	public static DAO.Event CreateDisco(float day)
	{
		DAO.Event_datas eventsDatas = new DAO.Event_datas ();
		eventsDatas.FillData (o => { return o.Type == (int)EType.Disco && o.Regenerate == 0; }, null, -1, false);

		if(eventsDatas != null && eventsDatas.Count > 0)
		{

			DAO.Event newEvent =  new DAO.Event ();
			
			newEvent.Assisted = 0;
			newEvent.Id_savegame = Engine.GetSavegame ();
			newEvent.Name = "_disco_1";
			if(eventsDatas[0].Name_literal != null && eventsDatas[0].Name_literal != string.Empty && !string.IsNullOrEmpty(eventsDatas[0].Name_literal))
			{
				newEvent.Name = LocaleManager.getLiteral(eventsDatas[0].Name_literal + "_" + UnityEngine.Random.Range(1, (int)eventsDatas[0].Name_num_literals + 1));
			}
			newEvent.Cost = 0;
			newEvent.Dresscode = -1;
			newEvent.Dresscode_color = -1;
			newEvent.Friends_ids = "x_x_x";
			newEvent.Id_event = eventsDatas[0].Id;
			newEvent.Payed = 1;
			newEvent.Read = 0;
			newEvent.Day = day;
			
			newEvent.Save ();
			
			return newEvent;
		}
		
		return null;
	}


	/// <summary>
	/// The first event data row whose Type equals typeConcert supplies the id and the localized
	/// name. The bool parameter shares the method's name and only controls whether concert data is
	/// generated.
	/// </summary>
	public static DAO.Event CreateConcert(EventDAO.EType typeConcert, float day, bool CreateConcert = true)
	{
		DAO.Event_datas eventsDatas = new DAO.Event_datas ();
		eventsDatas.FillData (o => { return o.Type == (int)typeConcert; }, null, -1, false);
		
		if(eventsDatas != null && eventsDatas.Count > 0)
		{
			
			DAO.Event newEvent =  new DAO.Event ();
			
			newEvent.Assisted = 0;
			newEvent.Id_savegame = Engine.GetSavegame ();
			string name = LocaleManager.getLiteral(eventsDatas[0].Name_literal);
			newEvent.Name = name;
			newEvent.Cost = 0;
			newEvent.Dresscode = -1;
			newEvent.Dresscode_color = -1;
			newEvent.Friends_ids = "x_x_x";
			newEvent.Id_event = eventsDatas[0].Id;
			newEvent.Payed = 1;
			newEvent.Read = 0;
			newEvent.Day = day;
			newEvent.Is_game = 0;

			// The value passed to CreateConcertData is 1 for Concierto1, 3 for Concierto2 and 5
			// for Concierto3. Any other type also gets 1.
			int maximo_minuto_inicio = 1;
			if(typeConcert == EventDAO.EType.Concierto2)
			{
				maximo_minuto_inicio = 3;
			}else
			if(typeConcert == EventDAO.EType.Concierto3)
			{
				maximo_minuto_inicio = 5;
			}

			// The value returned by CreateConcertData is stored in Param1 before Save, which links
			// the event to its concert data. When the flag is false, Param1 keeps its default.
			if(CreateConcert)
				newEvent.Param1 = ConcertDAO.CreateConcertData(newEvent,maximo_minuto_inicio, 0, 0);
			
			newEvent.Save ();
			
			return newEvent; 
		}
		
		return null;
	}

	/// <summary>
	/// Same flow as CreateConcert with no extra data created, so Param1 is not set here. The bool
	/// parameter is not read in this method.
	/// </summary>
	public static DAO.Event CreateDesafioCocina(EventDAO.EType typeDesafio, float day, bool CreateDesafio = true)
	{
		DAO.Event_datas eventsDatas = new DAO.Event_datas ();
		eventsDatas.FillData (o => { return o.Type == (int)typeDesafio; }, null, -1, false);
		
		if(eventsDatas != null && eventsDatas.Count > 0)
		{
			
			DAO.Event newEvent =  new DAO.Event ();
			
			newEvent.Assisted = 0;
			newEvent.Id_savegame = Engine.GetSavegame ();
			string name = LocaleManager.getLiteral(eventsDatas[0].Name_literal);
			newEvent.Name = name;
			newEvent.Cost = 0;
			newEvent.Dresscode = -1;
			newEvent.Dresscode_color = -1;
			newEvent.Friends_ids = "x_x_x";
			newEvent.Id_event = eventsDatas[0].Id;
			newEvent.Payed = 1;
			newEvent.Read = 0;
			newEvent.Day = day;
			newEvent.Is_game = 0;
			
			newEvent.Save ();
			
			return newEvent; 
		}
		
		return null;
	}

	
	public static DAO.Event_datas GetAllEventDatas()
	{
		DAO.Event_datas events = new DAO.Event_datas();
		events.GetAll();
		return events;
	}

	/// <summary>
	/// Several events in one save can share a Param1. In that case the loop returns the first
	/// concert-type event while the channel type is Music, or the first restaurant-type event while
	/// it is Cocina. Otherwise the first row is returned, and null when none match.
	/// </summary>
	public static DAO.Event GetEventByParam1(int param1)
	{
		DAO.Events events = new DAO.Events();
		// Only the current save is searched.
		events.FillData( o => o.Id_savegame == Engine.GetSavegame() && o.Param1 == param1,null,-1,false);

		if(events.Count > 1)
		{
			Debug.Log("Hay mas de un evento con param1 = "+param1);
			for(int i = 0; i < events.Count; i++)
			{
				DAO.Event_data eventData = DAO.DAOExcel.Event_data.getByid(events[i].Id_event);
				EType type = (EType)eventData.Type;
				if(type == EType.Concierto1 || type == EType.Concierto2 || type == EType.Concierto3)
				{
					if(Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
						return events[i];
				}
				if(type == EType.Restaurante1 || type == EType.Restaurante2 || type == EType.Restaurante3)
				{
					if(Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
						return events[i];
				}
			}
		}

		if(events.Count > 0)
		{

			return events[0];
		}
		
		return null;
	}

	/// <summary>
	/// Matches on the event data Id only. The result is null when no row has that Id.
	/// </summary>
	public static DAO.Event_data GetEventData(int _id)
	{
		DAO.Event_datas eventsDatas = new DAO.Event_datas ();
		eventsDatas.FillData (e => e.Id == _id, null, -1, false);
		
		if(eventsDatas.Count > 0)
		{
			return eventsDatas[0];
		}
		
		return null;
	}

	/// <summary>
	/// Keeps events strictly after the present moment that have Assisted 0, in ascending Day order
	/// with no row limit.
	/// </summary>
	public static DAO.Events GetNoAssistedIncomingEvents()
	{
		
		DAO.Events _events = new DAO.Events ();
		
		_events.FillData ((DAO.Event o) => { return o.Id_savegame == Engine.GetSavegame() && o.Day > Game.instance.GetEngine().current_day && o.Assisted == 0; },
			(DAO.Event p1, DAO.Event p2) => { int compareByDay = p1.Day.CompareTo(p2.Day);
											return compareByDay ;}, -1, false);

		
		
		return _events;
		
	}

	/// <summary>
	/// Same as GetNoAssistedIncomingEvents but without the Assisted filter.
	/// </summary>
	public static DAO.Events GetAllIncomingEvents()
	{
		
		DAO.Events _events = new DAO.Events ();
		
		_events.FillData ((DAO.Event o) => { return o.Id_savegame == Engine.GetSavegame() && o.Day > Game.instance.GetEngine().current_day; },
			(DAO.Event p1, DAO.Event p2) => { int compareByDay = p1.Day.CompareTo(p2.Day);
											return compareByDay ;}, -1, false);


		
		return _events;
		
	}
	
	/// <summary>
	/// Both sides are floored, so day 12 matches events from Day 12.0 up to just under 13. When
	/// several match, the earliest is kept.
	/// </summary>
	public static DAO.Event GetEventByDay(int day)
	{
		DAO.Event theEvent = new DAO.Event ();
		DAO.Events _events = new DAO.Events ();
		
		_events.FillData ((DAO.Event o) => { return o.Id_savegame == Engine.GetSavegame() && Mathf.Floor(o.Day) == Mathf.Floor(day); },
			(DAO.Event x, DAO.Event y) => { return x.Day.CompareTo(y.Day); }, 1, false);
		
		
		if(_events.Count > 0)
		{
			theEvent = _events[0];
		}
		else
		{
			theEvent = null;
		}
		
		return theEvent;
		
		
	}

	
	/// <summary>
	/// Ids that are null or not positive are left out of the list. For example, ids 4, 9 and 15
	/// become "4,9,15". Events on or after the unrounded current_day are returned newest first. The
	/// result is null when there is no event data or no usable id, and an empty collection when no
	/// event matches.
	/// </summary>
	public static DAO.Events GetEventsByType(int type)
	{
		
		DAO.Event_datas eventsDatas = GetEventsDataByType(type);
		bool firstTime = true;
		if(eventsDatas != null && eventsDatas.Count > 0)
		{
			string idsEdatas = string.Empty;
			foreach(DAO.Event_data eData in eventsDatas)
			{
				if(eData != null && eData.Id > 0)
				{
					if(firstTime)
					{
						idsEdatas = eData.Id.ToString();
						firstTime = false;
					}
					else
					{
						idsEdatas += ","+eData.Id;
					}
				}
			}
			
			if(!string.IsNullOrEmpty(idsEdatas))
			{
				DAO.Events _events = new DAO.Events ();
				
				_events.FillData (o => o.Id_savegame == Engine.GetSavegame() && o.Day >= Game.instance.GetEngine().current_day && DAO.DAOExcel.valueInList(o.Id_event,idsEdatas),
                                  (DAO.Event p1, DAO.Event p2) => { int compareTo = p2.Day.CompareTo(p1.Day);
																	return compareTo ;}, -1, false);
				
				
				return _events;
			}
		}
		
		return null;
		
		
	}
	
	/// <summary>
	/// Uses the same id list as GetEventsByType, but keeps only events strictly before now, sorted
	/// newest first, with limit 1. Returns null when nothing qualifies.
	/// </summary>
	public static DAO.Event GetLastEventByType(int type)
	{
		DAO.Event_datas eventsDatas = GetEventsDataByType(type);
		bool firstTime = true;
		if(eventsDatas != null && eventsDatas.Count > 0)
		{
			string idsEdatas = string.Empty;
			foreach(DAO.Event_data eData in eventsDatas)
			{
				if(eData != null && eData.Id > 0)
				{
					if(firstTime)
					{
						idsEdatas = eData.Id.ToString();
						firstTime = false;
					}
					else
					{
						idsEdatas += ","+eData.Id;
					}
				}
			}
			
			if(!string.IsNullOrEmpty(idsEdatas))
			{
				DAO.Events _events = new DAO.Events ();
				
				_events.FillData (o => o.Id_savegame == Engine.GetSavegame() && o.Day < Game.instance.GetEngine().current_day && DAO.DAOExcel.valueInList(o.Id_event,idsEdatas),
                                  (DAO.Event p1, DAO.Event p2) => 
				                                 { 	int compareTo = p2.Day.CompareTo(p1.Day);
													return compareTo ;}, 1, false);
				
				if(_events.Count > 0)
				{
					return _events[0];
				}
			}
		}
		
		return null;
		
		
	}
	
	/// <summary>
	/// Same id list, but with no day filter, so past and future events of the type come back
	/// together, newest first.
	/// </summary>
	public static DAO.Events GetAllEventsByType(int type)
	{
		
		DAO.Event_datas eventsDatas = GetEventsDataByType(type);
		bool firstTime = true;
		if(eventsDatas != null && eventsDatas.Count > 0)
		{
			string idsEdatas = string.Empty;
			foreach(DAO.Event_data eData in eventsDatas)
			{
				if(eData != null && eData.Id > 0)
				{
					if(firstTime)
					{
						idsEdatas = eData.Id.ToString();
						firstTime = false;
					}
					else
					{
						idsEdatas += ","+eData.Id;
					}
				}
			}
			
			if(!string.IsNullOrEmpty(idsEdatas))
			{
				DAO.Events _events = new DAO.Events ();
				
				_events.FillData (o => o.Id_savegame == Engine.GetSavegame() && DAO.DAOExcel.valueInList(o.Id_event,idsEdatas),
                                 (DAO.Event p1, DAO.Event p2) => { int compareByDay = p2.Day.CompareTo(p1.Day);
																return compareByDay ;}, -1, false);
				
				
				return _events;
			}
		}
		
		return null;
		
		
	}

	/// <summary>
	/// Newest first with limit 10, so the result holds at most the ten most recent events before
	/// current_day.
	/// </summary>
	public static DAO.Events GetLastTenPastEvents()
	{

		DAO.Events _events = new DAO.Events ();
		
		_events.FillData (o => o.Id_savegame == Engine.GetSavegame() && o.Day < Engine.Get().current_day, 
		                  (DAO.Event p1, DAO.Event p2) => { int compareTo = p2.Day.CompareTo(p1.Day);
														return compareTo ;}, 10, false);
		
		
		return _events;
		
		
	}

	
	/// <summary>
	/// Same as GetEventsByType except that only events strictly before current_day are kept, all of
	/// them, newest first.
	/// </summary>
	public static DAO.Events GetPastEventsByType(int type)
	{
		
		DAO.Event_datas eventsDatas = GetEventsDataByType(type);
		bool firstTime = true;
		if(eventsDatas != null && eventsDatas.Count > 0)
		{
			string idsEdatas = string.Empty;
			foreach(DAO.Event_data eData in eventsDatas)
			{
				if(eData != null && eData.Id > 0)
				{
					if(firstTime)
					{
						idsEdatas = eData.Id.ToString();
						firstTime = false;
					}
					else
					{
						idsEdatas += ","+eData.Id;
					}
				}
			}
			
			if(!string.IsNullOrEmpty(idsEdatas))
			{
				DAO.Events _events = new DAO.Events ();
				
				_events.FillData (o => o.Id_savegame == Engine.GetSavegame() && o.Day < Engine.Get().current_day && DAO.DAOExcel.valueInList(o.Id_event,idsEdatas),
				                  (DAO.Event p1, DAO.Event p2) => { int compareTo = p2.Day.CompareTo(p1.Day);
																	return compareTo ;}, -1, false);
				
				
				return _events;
			}
		}
		
		return null;
		
		
	}


	
	/// <summary>
	/// Keeps rows of the given type whose Level_req does not exceed the youtuber's mainLevel; a
	/// requirement equal to the level passes. Returns null instead of an empty collection, which
	/// the type-based queries above check for.
	/// </summary>
	public static DAO.Event_datas GetEventsDataByType(int type)
	{
		DAO.Event_datas eventsDatas = new DAO.Event_datas ();
		eventsDatas.FillData (o => o.Type == type && !(o.Level_req > Game.instance.GetEngine().youtuber.mainLevel), null, -1, false);
		
		if(eventsDatas.Count > 0)
		{
			return eventsDatas;
		}
		
		return null;
	}
	
	
	/// <summary>
	/// Unlike the creators above, this sets Payed to 0 and copies the dress code, dress colour and
	/// base cost from eventRef. A cost of -1 works as a sentinel that selects Cost_base, so -1
	/// itself can never be stored as a cost.
	/// </summary>
	public static DAO.Event CreateEvent(DAO.Event_data eventRef, float day, string friendsIds,string nameEvent,int cost = -1)
	{
		DAO.Event anEvent = new DAO.Event ();
		anEvent.Id_savegame = Engine.GetSavegame ();
		anEvent.Day = day;
		anEvent.Payed = 0;
		anEvent.Id_event = eventRef.Id;
		anEvent.Friends_ids = "x_x_x";
		anEvent.Name = nameEvent;
		anEvent.Dresscode = eventRef.Dresscode;
		anEvent.Dresscode_color = eventRef.Dresscode_color;
		anEvent.Assisted = 0;
		anEvent.Read = 0;
		if(cost != -1)
		{
			anEvent.Cost = cost;
		}
		else
		{
			anEvent.Cost = eventRef.Cost_base;
		}
		
		anEvent.Save ();
		
		return anEvent;
	}
	
	/// <summary>
	/// Returns the event only when exactly one row has this Id. Zero matches or several matches
	/// both give null. No savegame filter is applied.
	/// </summary>
	public static DAO.Event GetEvent(long _id)
	{
		DAO.Events _events = new DAO.Events ();
		
		_events.FillData (o => o.Id == _id, null, -1, false);
		
		if(_events.Count == 1)
		{
			
			return _events[0];
		}
		
		return null;
	}
	
	/// <summary>
	/// Loads the event through DAO.DAOExcel.Event.getByid, marks it as paid and saves it.
	/// </summary>
	public static void SetHasPayed(int idEvent)
	{
		DAO.Event _event = DAO.DAOExcel.Event.getByid((long)idEvent);
		_event.Payed = 1;
		_event.Save ();
	}
}
