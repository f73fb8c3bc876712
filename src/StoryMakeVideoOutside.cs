/*
 * Runs a mission in which the player's youtuber goes out to make a video with another gaming
 * channel's youtuber and is paid on returning home. CheckCreateNewEvent, fed by video end and
 * publish events, first schedules a random future day and later asks the story factory to create
 * the story. CreateStory stores a DAO.Story row through GenerateFirstTime, picks the partner and
 * the rewards, and shows an accept or refuse popup. Accepting queues a walk to the door for the
 * first player. CheckCompleteStory then waits for that youtuber to enter the house before paying
 * out; the inherited data row is the state all steps share, and CancelStory deletes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DAO;

public class StoryMakeVideoOutside : Story
{
    private const float MIN_REWARD = 50.0f;
    public StoryMakeVideoOutside(){

    }

    /// <summary>
    /// Builds and saves a row only when none is attached, so a story restored through LoadStory
    /// keeps its own row; Id_channel stays unset when the player has no channel.
    /// </summary>
    public override void GenerateFirstTime(DAO.Story_data story_type, float duration){

        if(data == null){
            data = new DAO.Story();
            data.Type = story_type.Id;
            data.Id_savegame = (long)Engine.GetSavegame();

            DAO.Channel chTemp = ChannelDAO.getChannel();
            if(chTemp != null){
                data.Id_channel = chTemp.Id;
            }
            data.Save();
        }
    }

    /// <summary>
    /// Both gates, the Capitulos talent and the narrative's permission for errands, must pass;
    /// otherwise nothing is stored or shown.
    /// </summary>
    public override void CreateStory(DAO.Story_data story_type, float duration, bool cheatMode = false){
        if (!Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.Capitulos))
        {
            return;
        }
        if (!Engine.Get().narrativa.CanAccessEncargos())
        {
            return;
        }
        GenerateFirstTime(story_type, duration);

        DAO.Channel channel = null;
        // A row with no partner yet (id <= 0) is filled in here; a row that already has one only
        // looks its channel up again.
        if(data.Id_youtuber <= 0){
            channel = ChannelDAO.GetRandomOtherChannel(ChannelDAO.ChannelType.Gaming);
            if(channel == null){
                // Without another gaming channel there is nobody to pair with, so the stored row is
                // removed rather than left half filled.
                data.Delete();
                return;
            }

            data.Creation_date = Engine.Get().current_day;
            data.Id_youtuber = channel.Id_youtuber;
            data.Experience = (long)GetReward();
            // Pay is 25 times the player's level, e.g. level 4 gives 5 * (4 * 5) = 100.
            data.Money = 5 * (Game.instance.GetEngine().youtuber.GetLevel() * 5); 
            data.Complete = 0;
        }else{
            channel = ChannelDAO.getChannel( ChannelDAO.ChannelType.Gaming, data.Id_youtuber);
        }

        // A negative duration means the story type's own default duration is used.
        if(duration < 0) duration = story_type.Duration;
        // Adds the rest of the current day so the deadline falls on a day boundary: day 10.25 with
        // duration 3 gives 10.25 + 3 + 0.75 = 14.0, while a whole day 10 gives 10 + 3 + 1 = 14.
        data.Finish_date = Engine.Get().current_day + duration + (1 - Engine.Get().current_day%1);

        YoutuberController youtuberCont = YoutuberDAO.GetYoutuberController(data.Id_youtuber);

        string textTitle = "";
        string textcontent = "";

        textTitle =  LocaleManager.getLiteral("story_make_videogame_outside_title");
        textcontent = LocaleManager.getLiteral("story_make_videogame_outside", "name", Engine.Get().youtuber.name);

        // The popup waits for the partner's photo to load; accepting opens the mission brief and
        // refusing calls CancelStory, which deletes the stored row.
        Game.instance.youtubeGen.GetPhoto(youtuberCont, delegate(Sprite sp, UnityEngine.Object data) {
            UIController.instance.ShowGenericPopupBi(textTitle, textcontent, sp, delegate(bool ok) {
                if(ok){
                    UIController.instance.ShowMissionBrief(this);
                }else{
                    CancelStory();
                }
            });
        });

    }

    /// <summary>
    /// After the base class runs, an OA_VideoOutside order aimed at the first TDoor in the scene is
    /// queued for player 0, then the row is saved and handed to the story factory.
    /// </summary>
    public override void AcceptStory(){
        base.AcceptStory();

        OrderQueue o = new OrderQueue(EOrderActions.OA_VideoOutside, Game.instance.player[0], Game.instance.tObjects.Find(obj => obj is TDoor ) );
        Game.instance.player[0].EnqueueAction(o);

        data.Save();
        Engine.Get().storyFactory.AcceptStory(this);
    }

    public override void CancelStory(){
        data.Delete();
    }

    public override void UpdateStory(){

    }

    /// <summary>
    /// Returns false, leaving the story open, for any event but EnterHouse, outside the house, or
    /// when the object entering is not the player's own youtuber; the row is marked complete and
    /// saved before any reward is given.
    /// </summary>
    public override bool CheckCompleteStory(Story.StoryEvent eventTrigger, System.Object refObject, ref bool isSuccess){
        if(eventTrigger != Story.StoryEvent.EnterHouse) return false;

        if(!Loader.IsInHouse()) return false;

        if(!(refObject is PlayerStateManager)) return false;

        PlayerStateManager p = (PlayerStateManager)refObject;
        if(p.youtuberID != Engine.Get().youtuber.GetID()){
            return false;
        }

        data.Complete = 1;
        data.Save();

        string textTitle = "";
        string textcontent = "";

        textTitle =  LocaleManager.getLiteral("story_make_videogame_outside_title");

        DAO.Channel channel = ChannelDAO.getChannel(ChannelDAO.ChannelType.Gaming, data.Id_youtuber);
        DAO.Channel channelPlayer = ChannelDAO.getChannel(ChannelDAO.ChannelType.Gaming);

        // This random value is applied to no channel; it only shows up in the message when either
        // channel is missing.
        int subs = UnityEngine.Random.Range(-100, 10);
        if(channel != null && channelPlayer != null){
            // Subscriber change is 10% of the partner's lead, scaled by 0.6 to 1.4 and floored at
            // -10000: partner 50000 and player 20000 give 3000, times 1.2 is 3600; a bigger player
            // gets a negative value and loses subscribers.
            subs = (int)((channel.Subscribers - channelPlayer.Subscribers) * 0.1f);
            subs = (int)(subs * UnityEngine.Random.Range(0.6f, 1.4f));
            //Lose at most 10.000 subscribers
            subs = Mathf.Max(-10000, subs);
            ChannelDAO.IncreaseChannelSubscribers(channelPlayer, subs);

            ChannelDAO.checkChannelScores(channelPlayer);
        }

        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("money", LocaleManager.formatMoney((float)data.Money));
        args.Add("subs", LocaleManager.formatNumber(subs));

        textcontent = LocaleManager.getLiteral("story_make_videogame_outside_complete", args);
        YoutuberController youtuberCont = YoutuberDAO.GetYoutuberController((int)data.Id_youtuber);

        // Money is added at once, while the card reward and experience wait until the popup is
        // closed.
        Game.instance.GetEngine().AddMoney((float)data.Money);

        UIController.instance.ShowGenericPopupHomoYoutuber(textTitle, textcontent, youtuberCont, delegate(bool ok) {
            CardsDAO.rewardNewCardIfAvailable( Engine.GetSavegame(), Engine.Get().youtuber.mainLevel, 40, "CardOrder");
            Game.instance.GetEngine().youtuber.AddMainExp(data.Experience);
        });

        _finished = true;
        isSuccess = true;
        _success = isSuccess;
        return _finished;

    }

    public override void SaveStory(){

    }

    public override void LoadStory(DAO.Story s){
        base.LoadStory(s);
        data = s;
    }

    public override string GetBrief(){
        return LocaleManager.getLiteral("story_video_outside_agenda_brief");
    }
    public override string GetAgendaTitle(){
        return LocaleManager.getLiteral("story_video_outside_agenda");
    }

    /// <summary>
    /// Day on which the next story may be created, shared by all instances; zero or below means no
    /// day is scheduled.
    /// </summary>
    private static float nextStory = -1;   

    /// <summary>
    /// Checks the random story events.
    /// </summary>
    /// <param name="eventTrigger">Event trigger.</param>
    public static void CheckCreateNewEvent(StoryEvent eventTrigger, float current_day){
        // Only video end or publish events inside the house, with Capitulos unlocked, move the
        // timer along.
        if(!Loader.IsInHouse()) return;
        if(eventTrigger != StoryEvent.VideoEnd && eventTrigger != StoryEvent.VideoPublish) return;
        bool talentValue = Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.Capitulos);
        if (!talentValue) return;
        if(nextStory <= 0){
            // Lerp clamps level / 30 to 0..1, so the extra delay grows from 3 days at level 0 to
            // 4.5 at level 15 and 6 from level 30, for a total wait of 10 to 18 days.
            float chOptionV = UnityEngine.Mathf.Lerp(3.0f, 6.0f, Engine.Get().youtuber.GetLevel() / 30.0f ); 
            nextStory = current_day + UnityEngine.Random.Range(7.0f, 12.0f) + chOptionV;
        }else if (Loader.IsInHouse() && Game.instance.player[0] != null && Game.instance.player[0].gameObject.activeInHierarchy && current_day > nextStory ) {
            DAO.Storys sm = new DAO.Storys();
            sm.GetAll();

            //Find if this story is already created
            List<long> stids = new List<long>();

            //Just get the mission that hasn't been created yet
            foreach(DAO.Story story in sm){
                stids.Add(story.Type);
            }

            DAO.Story_datas ss = new Story_datas();
            // Keeps MakeVideoOutside types that are repeatable, or non-repeatable ones not yet
            // stored in any saved story.
            ss.FillData(o => ((o.Can_repeat == 0 && !stids.Contains(o.Id)) || o.Can_repeat == 1 ) && o.Name == "MakeVideoOutside" );

            if(ss != null && ss.Count > 0) {
                DAO.Story_data st = ss[UnityEngine.Random.Range(0,ss.Count)];
                Engine.Get().storyFactory.createStory(st);
            }

            //Reset the timer.
            nextStory = -1;
        }  
    }

}
