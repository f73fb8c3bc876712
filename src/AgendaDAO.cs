/*
 * Keeps a per-savegame agenda of dated rows and turns each due row into a one-time on-screen
 * notice. Init loads the unnotified future rows into agendasDAO sorted by Day, so the earliest row
 * sits at index 0. InsertNewRow saves new rows and re-sorts to keep that order. HourlyUpdate looks
 * only at index 0, shows a notice when that row falls within daysAdvise days, then marks it
 * notified, saves it and removes it. GetNextTen and GetNext query storage afresh and do not use
 * the in-memory list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DAO;
using Event = DAO.Event;


public class AgendaDAO
{
    /// <summary>
    /// In-memory queue of pending rows in ascending Day order, consumed from the front by
    /// HourlyUpdate.
    /// </summary>
    public    Agendas agendasDAO;

    /// <summary>
    /// Lead time in days: a row is announced once its Day is less than current_day plus this value.
    /// </summary>
    public const float daysAdvise = 2;

    /// <summary>
    /// The list starts empty, so HourlyUpdate has nothing to announce until Init has filled it.
    /// </summary>
    public AgendaDAO(Engine eng,float today)
    {
        engineRef = eng;

        this.agendasDAO = new Agendas();
       
    }

    private Engine engineRef;

    public void Init()
    {
        // Trending-topic rows of this savegame are deleted from storage when current_house is
        // above zero, before the reload below, so in that case they never enter the list.
        if (Engine.Get().current_house>0)
        {
            DAO.DAOExcel.Agenda.DeleteData(o => o.Type == (long)YoutubersEnums.AgendaDAORowType.trending_topic && o.Id_savegame == Engine.GetSavegame());
        }

        // Loads only unnotified rows of this savegame whose Day is at or after current_day, sorted
        // ascending; on current_day 10, a row on Day 9.5 is left out.
        agendasDAO.FillData(o => o.Notificado == 0 && o.Day >= Game.instance.GetEngine().current_day && o.Id_savegame == Engine.GetSavegame(), (p1, p2) => { int result = p1.Day.CompareTo(p2.Day); return result; });
    }

    public void HourlyUpdate()
    {

        if (agendasDAO != null)
        {
            // At most one row is handled per call. With current_day 10, a head row on Day 11.5
            // passes (11.5 < 12), while one on Day 12 waits for a later hour.
            if (agendasDAO.Count > 0 && agendasDAO[0].Day < Game.instance.GetEngine().current_day + daysAdvise)
            {
                Agenda a = agendasDAO[0];

                YoutubersEnums.AgendaDAORowType type = (YoutubersEnums.AgendaDAORowType)a.Type;
                // Game and platform releases are announced only on a Gaming channel; on other
                // channels the row falls through and is marked and removed without a notice.
                if (type == YoutubersEnums.AgendaDAORowType.release_game && Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming)
                {                    
                        // Extra_data holds the game id; int.Parse throws on a non-numeric value,
                        // and with no catch in this branch the exception leaves HourlyUpdate
                        // before the row is marked.
                        Gaming_game myGame = GamingGameLibraryDAO.GetGameForID( int.Parse( a.Extra_data ) );

                        if ( myGame != null )
                        {
                            // The cover arrives through a callback, so the notice can be enqueued
                            // after this row has already been marked and removed below.
                            CaratulaGenerator.Instance.GetCaratulaForGame( myGame, null, delegate ( Texture tex, object data ) {
                            // The rectangle starts at the texture's bottom-left and is 28 pixels
                            // shorter than the texture, so the top 28 rows of the cover are left
                            // out; the pivot is bottom-left at 128 pixels per unit.
                            Sprite my_sprite = Sprite.Create( ( Texture2D )tex, new Rect( 0, 0, tex.width, tex.height - 28 ), new Vector2( 0.0f, 0.0f ), 128);
                            UINotification.Data data1 = new UINotification.Data( UINotification.EType.AGENDA );
                            data1.des = LocaleManager.getLiteral( "_game_release_advise_agenda", "game", myGame.Name );
                            data1.sprite = my_sprite;
                            data1.resting = 2;
                            UIController.instance.uiNotificationsManager.EnqueueNotification( data1 );
                        } );
                    }
                }
                else if (type == YoutubersEnums.AgendaDAORowType.release_platform && Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming)
                {
                // Extra_data holds the platform id here; when no platform is found, no notice is
                // shown, but the row is still consumed.
                Gaming_platform platform = GamingPlatformDAO.GetPlatformById( int.Parse( a.Extra_data ) );

                if ( platform != null )
                {
                    string text = LocaleManager.getLiteral("_console_release_advise_agenda", "platform", GamingGameLibraryDAO.getConsoleFullName(platform.Name));

                    UINotification.Data data = new UINotification.Data(UINotification.EType.AGENDA);
                    data.des = text;
                    data.sprite = GamingPlatformDAO.GetPlatformImage( platform );
                    data.resting = 2;
                    UIController.instance.uiNotificationsManager.EnqueueNotification( data );
                }
            }
            else if (type == YoutubersEnums.AgendaDAORowType.exam)
            {
                // Exams are announced on any channel type, with a fixed text and icon.
                UINotification.Data data = new UINotification.Data(UINotification.EType.AGENDA);
                data.des = LocaleManager.getLiteral("_exam_advise_agenda");
                data.sprite = AssetsLoader.Instance.GetImage("GUI2.0/IconsEvents", "icon_64_examen").sprite;
                data.resting = 2;
                UIController.instance.uiNotificationsManager.EnqueueNotification(data);
            }
            else if (type == YoutubersEnums.AgendaDAORowType.evento )
            {
                // Any exception during event lookup or display is only logged; control then
                // reaches the marking below, so a failing event row is dropped and not retried.
                try
                {
                    // Extra_data is the Event id, and the matching Event_data is found through the
                    // event's Id_event.
                    Event evento = DAO.DAOExcel.Event.getByid(long.Parse(a.Extra_data));
                    Event_data ev_data = DAO.DAOExcel.Event_data.getByid(evento.Id_event);
                    
                    EventDAO.EType type_evento = EventDAO.EType.Disco;
                    if (ev_data != null)
                    {
                        if(type_evento != EventDAO.EType.Boda)
                            type_evento = (EventDAO.EType)ev_data.Type;
                    }

                    Sprite spriteRef = null;

                    EventDAO.EType thistype = (EventDAO.EType)ev_data.Type;
                    if (thistype == EventDAO.EType.Cine || thistype == EventDAO.EType.Normal)
                    {
                        // Unpaid cinema and normal events are marked notified and dropped with no
                        // message, and the row leaves the list.
                        if (evento.Payed == 0)
                        {
                            a.Notificado = 1;
                            a.Save();
                            agendasDAO.RemoveAt(0);
                            return;
                        }
                    }

                    // The icon is chosen by event type: the three restaurant variants share one
                    // icon, and any other type reuses the normal-event icon.
                    if (thistype == EventDAO.EType.Cine)
                    {
                        spriteRef = AssetsLoader.Instance.GetImage("GUI2.0/IconsEvents", "icon_64_event_cine").sprite;
                    }
                    else if (thistype == EventDAO.EType.Normal)
                    {
                        spriteRef = AssetsLoader.Instance.GetImage("GUI2.0/IconsEvents", "icon_64_event_normal").sprite;
                    }
                    else if (thistype == EventDAO.EType.Feria1)
                    {
                        spriteRef = AssetsLoader.Instance.GetImage("GUI2.0/IconsEvents", "icon_64_event_gameworld").sprite;
                    }
                    else if (thistype == EventDAO.EType.Feria2)
                    {
                        spriteRef = AssetsLoader.Instance.GetImage("GUI2.0/IconsEvents", "icon_64_event_kanto").sprite;
                    }
                    else if (thistype == EventDAO.EType.Feria3)
                    {
                        spriteRef = AssetsLoader.Instance.GetImage("GUI2.0/IconsEvents", "icon_64_event_vg").sprite;
                    }
                    else if (thistype == EventDAO.EType.Boda)
                    {
                        spriteRef = AssetsLoader.Instance.GetImage("GUI2.0/IconsEvents", "icon_64_event_boda").sprite;
                    }
                    else if (thistype == EventDAO.EType.Restaurante1 || thistype == EventDAO.EType.Restaurante2 || thistype == EventDAO.EType.Restaurante3)
                    {
                        spriteRef = AssetsLoader.Instance.GetImage("GUI2.0/IconsEvents", "icon_64_event_restaurante").sprite;
                    }
                    else
                    {
                        spriteRef = AssetsLoader.Instance.GetImage("GUI2.0/IconsEvents", "icon_64_event_normal").sprite;
                    }
                    UINotification.Data data = new UINotification.Data(UINotification.EType.AGENDA);
                    // The row's own Literal fills the event name in the notice text.
                    data.des = LocaleManager.getLiteral("_evento_advise_agenda", "evento", a.Literal);
                    data.sprite = spriteRef;
                    data.resting = 2;
                    UIController.instance.uiNotificationsManager.EnqueueNotification(data);

                }
                catch (Exception error)
                { 
                    Debug.Log(error.Message);
                }
            }
            // Every path that does not throw or return early ends here. The saved flag keeps Init
            // from reloading the row, and the removal brings the next-earliest row to the front.
            a.Notificado = 1;
            a.Save();
            agendasDAO.RemoveAt(0);
            }
        }
    }


    /// <summary>
    /// Inserta un item en la agenda
    /// </summary>
    /// <param name="globalDay"></param>
    /// <param name="appear_day"></param>
    /// <param name="literal"></param>
    /// <param name="type"></param>
    /// <param name="extra"></param>
    public void InsertNewRow(float globalDay, int appear_day, string literal, YoutubersEnums.AgendaDAORowType type, string extra)
    {
        // Rows dated more than 0.1 day in the past are ignored: on current_day 5, globalDay 4.95
        // is stored and 4.9 is not.
        if (engineRef.current_day - 0.1f<globalDay)
        {
            // Only one wedding row may be pending in the list for this savegame; any later wedding
            // insert returns here, whatever its extra data.
            if (agendasDAO.Find(a => a.Id_savegame == Engine.GetSavegame() && a.Type == (int)type && type == YoutubersEnums.AgendaDAORowType.wedding) != null)
            {
                Debug.LogWarning("Ibamos a volver añadir wedding en la agenda, no hace falta");
                return;
            }

            // A row is a duplicate when a pending row shares its type and its non-empty extra.
            // Rows with null or empty extra never count as duplicates, and only the in-memory list
            // is checked, so already-notified rows do not block a new one.
            if (agendasDAO.Find(a => a.Id_savegame == Engine.GetSavegame() && a.Type == (int)type && a.Extra_data == extra && a.Extra_data != string.Empty) == null)
            {
                Agenda agenda_row = new Agenda();
                agenda_row.Id_savegame = Engine.GetSavegame();
                agenda_row.Day = globalDay;
                agenda_row.Appear_day = appear_day;
                agenda_row.Literal = literal;
                agenda_row.Type = (long)type;
                // A null extra is stored as an empty string.
                agenda_row.Extra_data = (extra == null) ? string.Empty : extra;
                agenda_row.Notificado = 0;
                agenda_row.Save();
                agendasDAO.Add(agenda_row);
                // Re-sorting keeps the earliest row at index 0 for HourlyUpdate.
                agendasDAO.Sort((x, y) => { return x.Day.CompareTo(y.Day); });
            }
        }
    }
    

    /// <summary>
    /// Reads storage directly, so notified rows are included. It returns rows already visible
    /// (Appear_day at or before current_day) whose Day is at most one day old, earliest first, ten
    /// at most. For current_day 20, a row on Day 19.5 is returned and one on Day 18.9 is not.
    /// </summary>
    public List<Agenda> GetNextTen(float current_day)
    {

        Agendas agenda = new Agendas();
        agenda.FillData(o => o.Id_savegame == Engine.GetSavegame() && o.Appear_day <= current_day && o.Day >= (current_day - 1), (p1, p2) => { int result = p1.Day.CompareTo(p2.Day); return result; },10);

        return agenda;
    }

    /// <summary>
    /// Runs the same query as GetNextTen with the engine's current day and a limit of one, and
    /// returns null when nothing matches.
    /// </summary>
    public Agenda GetNext()
    {

        Agendas agenda = new Agendas();
        agenda.FillData(o => o.Id_savegame == Engine.GetSavegame() && o.Appear_day <= Engine.Get().current_day && o.Day >= (Engine.Get().current_day - 1), (p1, p2) => { int result = p1.Day.CompareTo(p2.Day); return result; }, 1);

        if (agenda != null && agenda.Count > 0)
        {
            return agenda[0];
        }

        return null;
    }

    public int GetMonthFromDate(float date)
    {
        // The month comes from LocaleManager's conversion of the day number to a date.
        return LocaleManager.getDateTime(date).Month;
    }

    public int GetYearFromDate(float date)
    {
        // Years are plain 365-day blocks with no leap years: date 800 gives 800/365 ≈ 2.19,
        // floored to 2.
        return (int)Mathf.Floor(date/365);
    }
}
