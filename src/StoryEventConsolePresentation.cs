/*
 * Runs a console-presentation offer, from scheduling it through its end. A static scheduler finds
 * the next platform announcement and spawns the story seven days before it. CreateStory then picks
 * a platform announced seven to eight days ahead and shows an accept/decline popup. Accepting
 * creates a Presentacion reference event on the announce date and an agenda row.
 * CheckCompleteStory then waits for attendance or for 3.5 days past Finish_date.
 */
using UnityEngine;
using DAO;
using System.Collections.Generic;

/// <summary>
/// data.Param1 = Console ID
/// </summary>
public class StoryEventConsolePresentation : Story
{
    /// <summary>
    /// Story type for the pending presentation, set by NextEventPresentation; it is null when no
    /// platform is upcoming.
    /// </summary>
    private static Story_data nextStory = null;

    private Gaming_platform platform;
    private DAO.Event evt;

    /// <summary>
    /// Game day on which the next presentation story is spawned. Zero means it has not been
    /// computed yet, and PositiveInfinity means nothing is pending.
    /// </summary>
    private static float dayNextstory;

    public StoryEventConsolePresentation()
    {
    }

    /// <summary>
    /// Like the concert story, this saves a new record only when none exists.
    /// </summary>
    public override void GenerateFirstTime(Story_data story_type, float duration)
    {
        if (data == null)
        {
            data = new DAO.Story();
            data.Type = story_type.Id;
            data.Id_savegame = Engine.GetSavegame();

            Channel channel = ChannelDAO.getChannel();
            if (channel != null)
            {
                data.Id_channel = channel.Id;
            }

            data.Save();
        }
    }


    public override void CreateStory(Story_data story_type, float duration,bool cheatMode = false)
    {
        GenerateFirstTime(story_type, duration);

        // Param1 at zero or below means no platform has been chosen yet.
        if (data.Param1 <= 0)
        {
            float presDate = Game.instance.GetEngine().current_day + 7;
            List<Gaming_platform> platforms = GamingPlatformDAO.GetAllPlatforms();
            // Keeps platforms announced seven to eight days from now. Example: current_day 50.3
            // keeps Anounce_date values from 57.3 to 58.3 and uses the first one kept. If none
            // match, nothing is shown and Param1 stays unset.
            platforms.RemoveAll(delegate (Gaming_platform o)
            { return o.Anounce_date < presDate || o.Anounce_date > presDate + 1; });

            if (platforms.Count == 0)
                return;

            platform = platforms[0];
            data.Param1 = platform.Id;
            // Reward uses 40 as the percent argument.
            data.Experience = YoutuberController.getExperecienceLevelPercent(Game.instance.GetEngine().youtuber.GetLevel(), 40);
        }
        else
        {
            platform = DAOExcel.Gaming_platform.getByid(data.Param1);
        }


        string title = LocaleManager.getLiteral("story_platform_presentation1_title");
        string brief = LocaleManager.getLiteral("_company_offer_talk_console_presentation", "companyName", GamingGameLibraryDAO.getConsoleBrand(platform.Name));
        Sprite image = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;


        UIController.instance.ShowGenericPopupBi(title, brief, image, delegate (bool ok)
        {
            if (ok)
            {
                UIController.instance.ShowMissionBrief(this);
            }
            else
            {
                CancelStory();
            }
        }, 0f);

    }

    public override void AcceptStory()
    {
        // With no platform chosen, acceptance turns into a cancel.
        if (platform == null)
        {
            CancelStory();
            return;
        }

        base.AcceptStory();

        // The event is placed on the platform's announce date, with the platform id as its
        // reference.
        evt = Engine.Get().storyFactory.CreateReferenceEvent(EventDAO.EType.Presentacion, platform.Anounce_date, "X_X_X", platform.Id, false);

        // Adds the rest of the current day: Anounce_date 57.5 with current_day 50.3 gives 58.2.
        data.Finish_date = platform.Anounce_date + (1.0f - Game.instance.GetEngine().current_day % 1f);
        data.Param3 = evt.Id;
        data.Save();

        Game.instance.GetEngine().agendaDAO.InsertNewRow(evt.Day, Mathf.FloorToInt(Game.instance.GetEngine().current_day), GetAgendaTitle(), YoutubersEnums.AgendaDAORowType.release_platform, evt.Id.ToString());

        Engine.Get().storyFactory.AcceptStory(this);
    }

    /// <summary>
    /// A refusal is logged with the platform's company only when a platform was chosen.
    /// </summary>
    public override void CancelStory()
    {
        data.Complete = 1;
        if (platform != null)
        {
            CompanyDAO.SetCompanyAction(CompanyDAO.CompanyAction.RefuseEvent, (int)platform.Id_company);
        }

        data.Save();
    }

    /// <summary>
    /// Unlike the concert story, a missing event sets isSuccess to false before returning true.
    /// </summary>
    public override bool CheckCompleteStory( StoryEvent eventTrigger,object refObject, ref bool isSuccess)
    {

        if (eventTrigger != StoryEvent.EnterHouse && eventTrigger != StoryEvent.HourlyUpdate)
        {
            return false;
        }

        if (!Loader.IsInHouse())
        {
            return false;
        }
        
        if (data == null)
        {
            return true;
        }

        if (evt == null)
        {
            isSuccess = false;
            return true;
        }

        // Re-read from the database so that the current Assisted flag is seen.
        evt = EventDAO.GetEvent(evt.Id);
        // Comprobar que completa el evento en fecha.
        if (evt != null && evt.Assisted == 1)
        {
            Sprite image = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;
            string title = LocaleManager.getLiteral("story_presentation_console_title");
            string brief = string.Empty;

            if (data == null)
            {
                isSuccess = false;
                _finished = true;
                return _finished;
            }

            // The platform is re-read from Param1 to get the brand name for the completion text.
            platform = GamingPlatformDAO.GetPlatformById((int)data.Param1);

            if (platform == null)
            {
                isSuccess = false;
                _finished = true;
                return _finished;
            }

            brief = LocaleManager.getLiteral("story_presentation_console_complete",
            "name", Game.instance.GetEngine().youtuber.name,
            "companyName", GamingGameLibraryDAO.getConsoleBrand(platform.Name));

            // Experience is added when the popup is closed, whatever ok is.
            UIController.instance.ShowGenericPopupHomo(title, brief, image, delegate (bool ok) {
                Game.instance.GetEngine().youtuber.AddMainExp(data.Experience);
            }, 0, false);



            data.Complete = 1;
            data.Save();
            isSuccess = true;
            _finished = true;
        }
        else if (Game.instance.GetEngine().current_day > data.Finish_date + 3.5f)
        {
            // Expired: there is no attendance and more than 3.5 days have passed since
            // Finish_date. The failure popup is always shown, and no company action is recorded
            // here.
            data.Complete = 1;
            data.Save();
            isSuccess = false;
            _finished = true;


            Sprite image = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;
            string title = LocaleManager.getLiteral("story_presentation_console_title");
            string brief = LocaleManager.getLiteral("story_presentation_console_incomplete",
            "name", Game.instance.GetEngine().youtuber.name,
            "companyName", platform != null ? GamingGameLibraryDAO.getConsoleBrand(platform.Name) : string.Empty);

            UIController.instance.ShowGenericPopupHomo(title, brief, image, null, 0, false);


            // Clears a queued OA_GoParty order, along with every other order, once the event has
            // expired.
            PlayerStateManager player = Game.instance.player[0];
            if (player != null && player.actionQueue != null)
            {
                if (player.IsOrderEnqueued(EOrderActions.OA_GoParty) && player.actionQueue != null)
                {
                    player.CancelAllOrders();
                }
            }
        }

        _success = isSuccess;

        return _finished;
    }

    public override void LoadStory(DAO.Story story)
    {
        base.LoadStory(story);

        // The platform comes from the passed record's Param1; the event is loaded from Param3 once
        // the story has been accepted.
        platform = GamingPlatformDAO.GetPlatformById(story.Param1);

        if (data == null)
        {
            data = story;
        }
        if (data.Param3 > 0)
        {
            evt = EventDAO.GetEvent((long)data.Param3);
        }
    }

    public override void SaveStory()
    {
    }

    public override void UpdateStory()
    {
    }

    public override string GetBrief()
    {
        // Looked up again from Param1 when the cached platform is null.
        if (platform == null)
        {
            platform = GamingPlatformDAO.GetPlatformById((int)data.Param1);
        }

        string platformName = string.Empty;
        if (platform != null)
        {
            platformName = GamingGameLibraryDAO.getConsoleFullName(platform.Name);
        }
        string date = string.Empty;
        if (evt != null)
        {
            date = LocaleManager.formatDate(evt.Day);
        }
        else
        {
            date = LocaleManager.getLiteral("event_in_the_past");
        }

        return LocaleManager.getLiteral("story_platform_presentation1_brief", "platformname", platformName, "fecha_evento", date);
    }


    /// <summary>
    /// Accepts daily and hourly triggers. The first call only schedules, because dayNextstory is 0.
    /// Later calls spawn the story once the scheduled day arrives and then schedule the next one.
    /// Example: an announce date of 120 spawns the story on day 113.
    /// </summary>
    public static void CheckCreateNewEvent(StoryEvent eventTrigger, float current_day)
    {
        if (!Loader.IsInHouse())
        {
            return;
        }

        if (eventTrigger != StoryEvent.DailyUpdate && eventTrigger != StoryEvent.HourlyUpdate)
        {
            return;
        }

        if (!Engine.Get().narrativa.CanAccessPresentations())
        {
            return;
        }


        if (dayNextstory == 0)
        {
            nextStory = NextEventPresentation();
        }
        else if (dayNextstory <= current_day)
        {
            Engine.Get().storyFactory.createStory(nextStory, -1, false);
            nextStory = NextEventPresentation();
        }
    }

    /// <summary>
    /// Sets dayNextstory to seven days before the next platform's announce date, so that
    /// CreateStory's seven-to-eight-day window contains it. It returns the first story data of this
    /// type.
    /// </summary>
    static Story_data NextEventPresentation()
    {
        Story_datas storyDatas = StoryDAO.GetStorydatas(StoryDAO.EStoryType.EventConsolePresentation);

        Gaming_platform platform = GamingPlatformDAO.GetNextPlatformPresentation();
        if (platform == null)
        {
            // PositiveInfinity means the day check in CheckCreateNewEvent can never pass, so no
            // more stories are spawned while it is set.
            dayNextstory = float.PositiveInfinity;
            return null;
        }


        dayNextstory = platform.Anounce_date - 7;

        return storyDatas[0];
    }

    public override string GetAgendaTitle()
    {
        return LocaleManager.getLiteral("story_platform_presentation_agenda", "platformnamename", GamingGameLibraryDAO.getConsoleFullName(platform.Name));
    }
}
