/*
 * Runs a side story in which a befriended youtuber invites the player to a cinema or disco outing.
 * On hourly updates, CheckCreateNewEvent uses NextEvent to schedule when the next invitation is
 * created. CreateStory picks the friend and spawns or reuses their character, and StoryAcuation
 * and ExecuteTalk then show a yes/no popup that leads to AcceptStory or CancelStory. Acceptance
 * creates a linked event and an agenda row, and CheckCompleteStory succeeds once that event is
 * assisted or fails after a grace period. The chosen friend, the scheduled template and the
 * schedule day are static and shared by all instances.
 */
using System.Collections.Generic;
using UnityEngine;
using DAO;
using Event = DAO.Event;
using System.Linq;

public class StoryEventCinemaParty : Story
{
	private Event evt;
    /// <summary>
    /// Template to create when dayNextStory is reached; null when NextEvent declined to schedule
    /// one.
    /// </summary>
    private static Story_data nextStory;
    private EventDAO.EType type;

    private AI_Talk ai;

    /// <summary>
    /// Game day at which CheckCreateNewEvent next creates a story; zero means nothing has been
    /// scheduled yet.
    /// </summary>
    private static float dayNextStory = 0;

    /// <summary>
    /// Static, so the friend picked in CreateStory is still known to AcceptStory and CancelStory;
    /// it is cleared on cancel and on finish.
    /// </summary>
    private static Friend_data friend;
    private YoutuberController yFriend;

    public StoryEventCinemaParty() : base()
	{
		
	}

	public override void GenerateFirstTime(Story_data story_type, float duration)
	{
		if (this.data == null)
		{
			this.data = new DAO.Story();
			this.data.Type = story_type.Id;
			this.data.Id_savegame = Engine.GetSavegame();
			Channel c = ChannelDAO.getChannel();
			if (c != null)
				this.data.Id_channel = c.Id;
            this.data.Save();
		}
	}

	public override void CreateStory(Story_data story_type, float duration, bool cheatMode = false)
	{
        yFriend = null;
        var list = new List<EventDAO.EType>() { EventDAO.EType.Cine, EventDAO.EType.Disco };
        // Integer Random.Range excludes the upper bound, so the index is 0 or 1: Cine or Disco.
        this.type = list[UnityEngine.Random.Range(0, list.Count)];

        var allFriends = FriendData.FindEqualOrBetterThan(FriendData.EFriendRelation.Friend);

        if (allFriends == null || allFriends.Count == 0)
            return;

        friend = allFriends[UnityEngine.Random.Range(0, allFriends.Count)];
        yFriend = YoutuberDAO.GetYoutuberController((int)friend.Youtuber);

        if (friend == null || yFriend == null)
            return;

        GenerateFirstTime(story_type, duration);

        PlayerStateManager nationalStar = Game.instance.GetPlayerInSceneWithId(yFriend.GetID());
        // A friend who is already a collaborator making a video is left alone, and no invitation
        // is shown.
        if (nationalStar != null && nationalStar.isCollaborator)
            if (nationalStar.currentOrderQueue != null && nationalStar.currentOrderQueue.order == EOrderActions.OA_CreateVideo)
                return;

        // If the friend is neither in the scene nor a collaborator, their character is spawned
        // with an AI_Talk component and StoryAcuation runs when spawning completes; otherwise the
        // existing character is used at once.
        if (!nationalStar && !Engine.Get().collaborators.IsCollaborator(yFriend.GetID()))
        {
            Game.instance.StartCoroutine(Game.instance.SpawnPlayer(yFriend.data, typeof(AI_Talk), -1, -1, StoryAcuation));
        }
        else
        {
            StoryAcuation(Game.instance.GetPlayerFromId(yFriend.GetID()));
        }

    }

    public override void AcceptStory()
    {
        // Without a chosen friend there is nothing to accept, so no event or agenda row is made.
        if (friend == null || friend.Youtuber == 0)
            return;
        
        base.AcceptStory();

        evt = Engine.Get().storyFactory.CreateReferenceEvent(type, Engine.Get().current_day, friend.Youtuber.ToString() + "_X_X", 0, false);
        
        // Adds the unused part of the current day, which moves the deadline to a day boundary: if
        // evt.Day equals current_day 12.25, Finish_date is 12.25 + 0.75 = 13.0.
        this.data.Finish_date = evt.Day + (1f - (Game.instance.GetEngine().current_day % 1f)) ;
		this.data.Param3 = evt.Id;  //Importante actualizar para poder cancelarlo.
        this.data.Experience = YoutuberController.getExperecienceLevelPercent(Game.instance.GetEngine().youtuber.GetLevel(), 20);
        this.data.Save();

        Engine.Get().storyFactory.AcceptStory(this);

        // The agenda row refers to the story by its Id and uses the same deadline as the story.
        Engine.Get().agendaDAO.InsertNewRow(this.data.Finish_date, (int)Engine.Get().current_day, GetAgendaTitle(), YoutubersEnums.AgendaDAORowType.mision, this.data.Id.ToString());
    }

	public override void CancelStory()
    {
        if (friend == null || friend.Youtuber == 0)
            return;

        FriendData.DecrementRelationLevel(friend, 0.2f);
        friend = null;
    }

	public override void UpdateStory()
	{
	}

    public override bool CheckCompleteStory(StoryEvent eventTrigger, object refObject, ref bool isSuccess)
    {
        // Checked only on entering the house or on hourly ticks, and only while inside the house.
        if (eventTrigger != StoryEvent.EnterHouse && eventTrigger != StoryEvent.HourlyUpdate)
            return false;

        if (!Loader.IsInHouse())
            return false;

        // A story with no linked event or no record reports finished without setting the finished
        // or success flags.
        if (evt == null)
            return true;

        if (data == null)
            return true;

        evt = EventDAO.GetEvent(evt.Id);

        if (evt != null && evt.Assisted == 1)
        {            
            Engine.Get().youtuber.AddMainExp(data.Experience);
            data.Complete = 1;
            data.Save();
            isSuccess = true;
            _finished = true;
        }
        else if (Engine.Get().current_day > this.data.Finish_date + 3.5f)
        {
            // The story fails once current_day is more than 3.5 days past the deadline; a
            // Finish_date of 13.0 fails after day 16.5.
            data.Complete = 1;
            data.Save();
            isSuccess = false;
            _finished = true;

            PlayerStateManager player = Game.instance.player[0];
            if (player != null)
                if (player.actionQueue != null)
                    if (player.IsOrderEnqueued(EOrderActions.OA_GoParty))
                        if (player.actionQueue != null)
                        {
                            // A party order still in the queue is cancelled and the go flag is
                            // reset; the event is then marked assisted with Payed set to 0.
                            player.CancelAllOrders();
                            Engine.Get().events.ResetPlayerDidSetToGo();
                            if (evt != null)
                            {
                                evt.Assisted = 1;
                                evt.Payed = 0;
                                evt.Save();
                            }
                        }
        }

        if (_finished)
            friend = null;

        _success = isSuccess;
        return _finished;
    }

    public override void SaveStory()
	{
	}

	public override void LoadStory(DAO.Story story)
	{
		base.LoadStory(story);
		this.data = story;
		// Param3 holds the event id saved in AcceptStory, so the linked event is restored here.
		if (data.Param3 > 0)
		{
			this.evt = EventDAO.GetEvent(data.Param3);
        }
    }

    public override string GetBrief()
    {
        switch (this.type)
        {
            case EventDAO.EType.Cine:
                return LocaleManager.getLiteral("_cinema_1");
            case EventDAO.EType.Disco:
            default:
                return LocaleManager.getLiteral("_disco_1");
        }
    }

    public override string GetAgendaTitle()
    {

        switch (this.type)
        {
            case EventDAO.EType.Cine:
                return LocaleManager.getLiteral("story_platform_cinema_title");
            case EventDAO.EType.Disco:
            default:
                return LocaleManager.getLiteral("story_platform_disco_title");
        }
    }

    public static void CheckCreateNewEvent(StoryEvent eventTrigger, float current_day)
    {
        if (eventTrigger != StoryEvent.HourlyUpdate)
            return;

        if (!Loader.IsInHouse())
            return;

        // On the first hourly check, while dayNextStory is still zero, a story is only scheduled,
        // not created.
        if (dayNextStory <= 0)
        {
            nextStory = NextEvent();
        }
        else
        {
            if (dayNextStory <= current_day)
            {
                // When the scheduled day is reached, the stored template is created if there is
                // one, and the next story is scheduled.
                if (nextStory != null)
                    Engine.Get().storyFactory.createStory(nextStory, -1, false);
                nextStory = NextEvent();
            }
        }
    }

    private void StoryAcuation(PlayerStateManager psm)
    {
        // If spawning produced no character, there is no one to talk to, so the story is declined,
        // which also lowers the friendship.
        if (psm == null || psm.gameObject == null)
        {
            CancelStory();
            return;
        }

        ai = psm.gameObject.GetComponent<AI_Talk>();
        // With an AI_Talk component present, the popup waits until its callback fires; otherwise
        // it shows at once.
        if (ai != null)
        {
            ai.callback += () => { ExecuteTalk(); };
        }
        else
        {
            ExecuteTalk();
        }
    }

    private void ExecuteTalk()
    {
        Game.instance.youtubeGen.GetPhoto(yFriend, (sp, data2) =>
        {
            string title = type == EventDAO.EType.Cine ? LocaleManager.getLiteral("story_platform_cinema_title") : LocaleManager.getLiteral("story_platform_disco_title");
            string text = type == EventDAO.EType.Cine ? LocaleManager.getLiteral("story_platform_cinema_text", "name", Engine.Get().youtuber.name)
                                                    : LocaleManager.getLiteral("story_platform_disco_text", "name", Engine.Get().youtuber.name);

            UIController.instance.ShowGenericPopupBi(title, text, sp, (ok) =>
            {
                if (ok)
                {
                    AcceptStory();
                }
                else
                {
                    CancelStory();
                }

                if (ai != null)
                {
                    ai.CancelTalk();
                }

            });
        });
    }

    private static DAO.Story_data NextEvent()
    {
        // Works out the bounds of the current calendar month in game-day units, then counts this
        // month's cinema-party stories by Creation_date.
        float day = Game.instance.GetEngine().current_day;
        System.DateTime currentDate = LocaleManager.getDateTime(day);
        System.DateTime month_begin = new System.DateTime(currentDate.Year, currentDate.Month, 1);
        System.DateTime month_end = month_begin.AddMonths(1);
        month_end = month_end.AddSeconds(-1);
        float init_month = LocaleManager.DeFormatDate(month_begin);
        float end_month = LocaleManager.DeFormatDate(month_end);
        Story_datas type = StoryDAO.GetStorydatas(StoryDAO.EStoryType.EventCinemaParty);
        // Needs at least one EventCinemaParty template, because type[0] is indexed.
        Storys current_stories = StoryDAO.GetStorys(type[0].Id);
        List<DAO.Story> st_month = current_stories.FindAll(o => o.Creation_date >= init_month && o.Creation_date <= end_month);

        // Default retry five days ahead; this value stays in effect whenever the method returns
        // null.
        dayNextStory = day + 5;

        var allFriends = FriendData.FindEqualOrBetterThan(FriendData.EFriendRelation.Friend);
        var numAllFriends = allFriends.Count;

        if (numAllFriends == 0) return null;

        // One story per ten friends plus one, capped at 5: 23 friends give 3, and 40 or more give
        // 5.
        int maxStoriesPerMonth = Mathf.Min((numAllFriends / 10) + 1, 5);

        // When this month already holds exactly that many stories, nothing is scheduled until the
        // five-day retry.
        if (maxStoriesPerMonth == st_month.Count)
            return null;

        float pixel_interval = (end_month - init_month) / maxStoriesPerMonth;

        // Picks a random day from five days ahead up to the end of the next equal slot of the
        // month, but at least day + 6. With a 30-day month, 3 allowed and 1 already made, the slot
        // ends at init_month + 20.
        dayNextStory = UnityEngine.Random.Range(day + 5, Mathf.Max(day+6, init_month + pixel_interval * (st_month.Count + 1)));
        return type[0];
    }
}
