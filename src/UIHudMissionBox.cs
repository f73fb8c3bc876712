/*
 * A HUD box that shows one tracked goal (a mission, life objective, story, narrative objective or
 * network condition) with a title, a type-coloured icon and a progress bar. Init must run first:
 * it creates the BoxMissionData record, wires the button, and leaves the box hidden and inactive.
 * One of the Init* methods then fills the record and the title, calls SetInitDisplay to show the
 * box and mark it active, and calls the matching Refresh* method. After that, game event handlers
 * and a once-per-second Update tick recompute progress. The button opens the mission popup with
 * this box's record selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DAO;

/// <summary>
/// Payload handed to the mission popup. Only the fields for the box's type are filled by the Init*
/// method used; the rest keep their defaults.
/// </summary>
public class BoxMissionData
{
    public UIHUDMissions.BoxType type;

    public Narrativa.EObjetivo narrativaObjective;

    public Story story;

    public KeyValuePair<string, Life_objective> lifeObjective;

    public Mission mission;
    public Mission_data mData;

    public Network net;
    public Network_user member;
}

public class UIHUDMissionsBox : MonoBehaviour
{
    [Header("Mission Info")]
    public Image icon;
    public Image lineTopImage;
    public Text descriptionText;
    public Text progressText;
    public Slider progressSlider;
    public Button button;
    /// <summary>
    /// Set in the Inspector and copied into data.type by Init; it picks the icon and colours,
    /// whether Update refreshes the box, and which event handlers react.
    /// </summary>
    public UIHUDMissions.BoxType type;

    private Animator anim;

    /// <summary>
    /// Gates Update and every Refresh* method. SetInitDisplay and DoAnimationIn_New set it, while
    /// Init, the DoAnimationOut_* methods and a met network condition clear it.
    /// </summary>
    public  bool    IsActive = false;

    private UIHUDMissions   uiParent;

    private string    title = string.Empty;
    private bool    completed;
    /// <summary>
    /// Text shown beside the slider; when it is empty, RefreshUIProgress hides both the slider and
    /// the text.
    /// </summary>
    private string    progress;
    /// <summary>
    /// Slider value, computed as current progress divided by target.
    /// </summary>
    private float   progressAmount;

    /// <summary>
    /// Time.timeSinceLevelLoad of the last periodic refresh, which Update uses to throttle
    /// refreshes.
    /// </summary>
    private float   timeCountUpdate;

    /// <summary>
    /// Created in Init, so it is null until Init has run.
    /// </summary>
    [HideInInspector] public BoxMissionData data = null;

    /// <summary>
    /// Must run before any Init* method, since those write into data.
    /// </summary>
    public void Init(UIHUDMissions _uiParent)
    {
        timeCountUpdate = 0.0f;

        uiParent = _uiParent;

        data = new BoxMissionData();
        data.type = type;

        anim = GetComponent<Animator>();
        // Clearing listeners before adding keeps a repeated Init from registering OnButtonClicked
        // twice.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(OnButtonClicked);

        // Starts hidden and inactive so Refresh* calls return early until an Init* method shows
        // the box.
        Hide();
        IsActive = false;
    }

    private void OnButtonClicked()
    {
        // Clicks are ignored while the game is paused or another popup is open.
        if (UIController.instance.IsPauseActive() || UIController.instance.IsTherePopupVisible()) return;

        UIController.instance.uiGame.fromMenuHud = false;
        // The callback runs once the popup is shown and passes this box's data to UIMissions so
        // the popup opens on the same goal; it does nothing if that component is absent.
        UIController.instance.ShowScreen(UIController.EPopup.MissionPopup, () => {
            if (UIController.instance.GetScreen(UIController.EPopup.MissionPopup).GetComponent<UIMissions>() != null)
            {
                UIController.instance.GetScreen(UIController.EPopup.MissionPopup).GetComponent<UIMissions>().selectMission(data);
            }
        });
    }

    /// <summary>
    /// Mission, LifeObjective and Network share the mission sprite and colour, Story uses the
    /// history pair and Narrativa the objective pair; any other type keeps the sprite and colours
    /// the box already had. Showing the box and setting IsActive here is what lets the Refresh*
    /// call that follows actually run.
    /// </summary>
    void SetInitDisplay()
    {
        descriptionText.text = title;
        
        if (type == UIHUDMissions.BoxType.Mission)
        {
            icon.sprite = uiParent.boxTypeSprites.missionIcon;
            icon.color = uiParent.boxTypeColors.missionColor;
            lineTopImage.color = uiParent.boxTypeColors.missionColor;
        }
        else if (type == UIHUDMissions.BoxType.LifeObjective)
        {
            icon.sprite = uiParent.boxTypeSprites.missionIcon;
            icon.color = uiParent.boxTypeColors.missionColor;
            lineTopImage.color = uiParent.boxTypeColors.missionColor;
        }
        else if (type == UIHUDMissions.BoxType.Story)
        {
            icon.sprite = uiParent.boxTypeSprites.historyIcon;
            icon.color = uiParent.boxTypeColors.historyColor;
            lineTopImage.color = uiParent.boxTypeColors.historyColor;
        }
        else if (type == UIHUDMissions.BoxType.Network)
        {
            icon.sprite = uiParent.boxTypeSprites.missionIcon;
            icon.color = uiParent.boxTypeColors.missionColor;
            lineTopImage.color = uiParent.boxTypeColors.missionColor;
        }
        else if (type == UIHUDMissions.BoxType.Narrativa)
        {
            icon.sprite = uiParent.boxTypeSprites.objectiveIcon;
            icon.color = uiParent.boxTypeColors.objectiveColor;
            lineTopImage.color = uiParent.boxTypeColors.objectiveColor;
        }

        gameObject.SetActive(true);
        IsActive = true;
    }

    void RefreshUIProgress()
    {
        // An empty progress string hides the slider and text, which is how goals without a
        // measurable count are displayed.
        if (string.IsNullOrEmpty(progress))
        {
            progressSlider.gameObject.SetActive(false);
            progressText.enabled = false;
        }
        else
        {
            progressSlider.gameObject.SetActive(true);
            progressText.enabled = true;

            progressSlider.value = progressAmount;
            progressText.text = progress;
        }

        // Reactivates the object if Hide ran while the box was still flagged active, since Hide
        // leaves IsActive unchanged.
        if (IsActive && !gameObject.activeSelf)
            gameObject.SetActive(true);
    }

    void    Update()
    {
        if (!IsActive) return;

        // Runs at most about once per second. Only Story boxes refresh here because their
        // countdown depends on the current day rather than on any event.
        if (timeCountUpdate + 1.0f <= Time.timeSinceLevelLoad)
        {
            if (type == UIHUDMissions.BoxType.Story)
                RefreshStory();

            timeCountUpdate = Time.timeSinceLevelLoad;
        }
    }

    public  void    Hide()
    {
        gameObject.SetActive(false);
    }

    public void InitMission(Mission _mission, Mission_data _mData)
    {
        data.mData = _mData;
        data.mission = _mission;
        title = LocaleManager.getLiteral(_mData.Objective + "_title");

        // SetInitDisplay has to come first because RefreshMission returns early while IsActive is
        // false.
        SetInitDisplay();
        RefreshMission();
    }
    
    public void InitObjective(KeyValuePair<string, Life_objective> obj)
    {
        data.lifeObjective = obj;
        title = LocaleManager.getLiteral(obj.Key + "_title");
        
        SetInitDisplay();
        RefreshObjective();
    }
    
    public  void    InitStory(Story _s)
    {
        data.story = _s;

        // Collects the story type ids of the three make-video stories so the story can be checked
        // against them.
        List<long>  makeVideoTypes = new List<long>();
        Story_data  storyData = StoryDAO.GetStoryData(StoryDAO.EStoryType.MakeVideoGaming);
        makeVideoTypes.Add(storyData.Id);
        storyData = StoryDAO.GetStoryData(StoryDAO.EStoryType.MakeVideoMusic);
        makeVideoTypes.Add(storyData.Id);
        storyData = StoryDAO.GetStoryData(StoryDAO.EStoryType.MakeVideoCocina);
        makeVideoTypes.Add(storyData.Id);

        // For those make-video stories, Param2 holds the video type, which supplies the title;
        // other stories use their brief text.
        if (makeVideoTypes.Contains(data.story.data.Type))
        {
                VideoMaker.VideoType    vType = (VideoMaker.VideoType)data.story.data.Param2;
                title = LocaleManager.getLiteral("history_game_coming_title") + ": " + VideoMaker.GetVideoTypeName(vType);
        }
        else
            title = data.story.GetBrief();

        progressAmount = 0.0f;
        SetInitDisplay();
        RefreshStory();
    }
    
    public  void    InitNarrativa(Narrativa.EObjetivo obj)
    {
        data.narrativaObjective = obj;
        title = Engine.Get().narrativa.GetObjectiveTitle(obj);

        SetInitDisplay();
        RefreshNarrativa();
    }

    public  void    InitNetwork(Network net, Network_user member)
    {
        data.net = net;
        data.member = member;
        title = NetworkDAO.getTitle(net);

        SetInitDisplay();
        RefreshNetwork();
    }

    public void RefreshMission() {
        if (!IsActive) return;

        // For example, a Progress of 3 against a Milestone of 10 gives the text "3 / 10" and a
        // slider value of 0.3.
        progress = LocaleManager.formatNumberShort(data.mission.Progress, 0) + " / " + 
            LocaleManager.formatNumberShort(data.mData.Milestone, 0);
        progressAmount = (float)data.mission.Progress / (float)data.mData.Milestone;

        RefreshUIProgress();
    }

    public void RefreshObjective()
    {
        if (!IsActive) return;

        LifeObjectivesDAO dao = Game.instance.GetEngine().lifeObjectives;

        // With no count record, progress becomes empty, which hides the slider and text.
        Life_objective_count data_obj = dao.GetObjectiveCount(data.lifeObjective.Key);
        if (data_obj == null) {
            progress = string.Empty;
            progressAmount = 0;
        }
        else
        {
            // Milestone holds one target per tier separated by ';', so "10;50;100" at tier 1 gives
            // "50". If parsing fails, milestoneFloat stays 0.
            string milestone = data.lifeObjective.Value.Milestone.Split(';')[Game.instance.GetEngine().lifeObjectives.GetObjectiveTier(data.lifeObjective.Key)];
            float milestoneFloat = 0.0f;  float.TryParse(milestone, out milestoneFloat);

            // The slider ratio comes from the DAO; the parsed milestone is only displayed.
            progressAmount = dao.GetObjectivePercentage(data.lifeObjective.Key);

            // Objectives with Rasgo 2 (Ricachon) are shown as money; all others as plain numbers.
            if (data.lifeObjective.Value.Rasgo == (int)YoutuberDAO.Perks.Ricachon)
                progress = LocaleManager.formatMoneyShortDigits(data_obj.Progress, 0, 5) + " / " + LocaleManager.formatMoneyShortDigits(milestoneFloat, 0, 5);
            else
                progress = LocaleManager.formatNumberShortDigits(data_obj.Progress, 0, 5) + " / " + LocaleManager.formatNumberShortDigits(milestoneFloat, 0, 5);
        }

        RefreshUIProgress();
    }

    public  void    RefreshStory()
    {
        if (!IsActive) return;

        // Computes remaining time over total duration, so the bar drains from 1 toward 0. With
        // creation 10, finish 20 and current day 15, the value is 5 / 10 = 0.5. Past the finish
        // date the ratio clamps to 0 and the text switches to the "time_right_now" literal.
        if (data != null && data.story != null)
        {
            float   timeSpan = data.story.data.Finish_date - Engine.Get().current_day;
            progressAmount = timeSpan / (data.story.data.Finish_date - data.story.data.Creation_date);
            progressAmount = Mathf.Clamp01(progressAmount);

            if (timeSpan < 0.0f)
                progress = LocaleManager.getLiteral("time_right_now");
            else
                progress = LocaleManager.formatTimeNoDecimal(timeSpan);
        }

        RefreshUIProgress();
    }

    public  void    RefreshNarrativa()
    {
        if (!IsActive) return;

        // Each known objective shows current / required values taken from the narrative engine;
        // any other objective gets empty progress, which hides the bar.
        if (data.narrativaObjective == Narrativa.EObjetivo.Casa2_100KSubs)
        {
            progress = LocaleManager.formatNumberShort(ChannelDAO.total_subscribers, 0) + " / " + LocaleManager.formatNumberShort(Engine.Get().narrativa.RequisiteSubs_EndCasa2(), 0);
            progressAmount = (float)ChannelDAO.total_subscribers / (float)Engine.Get().narrativa.RequisiteSubs_EndCasa2();
        }
        else if (data.narrativaObjective == Narrativa.EObjetivo.Casa3Colaborador_5videos)
        {
            int numVideos = 0;
            // Counts videos made with collaborators on the player's own youtuber channel.
            List<Video> vids = Engine.Get().narrativa.GetVideosDoneFromCollaborators(ChannelDAO.getYoutuberChannel(Engine.Get().youtuber.GetID()).Id,
                Engine.Get().youtuber.GetID());
            if (vids != null)
                numVideos = vids.Count;

            progress = LocaleManager.formatNumberShort(numVideos, 0) + " / " + LocaleManager.formatNumberShort(Engine.Get().narrativa.RequisiteVideos_ColabCasa3(), 0);
            progressAmount = (float)numVideos / (float)Engine.Get().narrativa.RequisiteVideos_ColabCasa3();
        }
        else if (data.narrativaObjective == Narrativa.EObjetivo.Casa3NuevoPC_10videos)
        {
            int numVideos = 0;
            Channel chann = ChannelDAO.getChannel();
            if (chann != null)
            {
                // The step whose date starts the count is 21 for Cocina and Music channels and 19
                // otherwise; only videos done since that date count toward the target.
                int idPasoNewPC = 19;
                if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
                    idPasoNewPC = 21;
                else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
                    idPasoNewPC = 21;

                float fecha = Engine.Get().narrativa.GetDateOfPaso(idPasoNewPC);

                List<Video> vids = Engine.Get().narrativa.GetVideosDoneSinceDate(chann.Id, fecha);
                if (vids != null)
                    numVideos = vids.Count;
            }

            progress = LocaleManager.formatNumberShort(numVideos, 0) + " / " + LocaleManager.formatNumberShort(Engine.Get().narrativa.RequisiteVideos_EndCasa3(), 0);
            progressAmount = (float)numVideos / (float)Engine.Get().narrativa.RequisiteVideos_EndCasa3();
        }
        else if (data.narrativaObjective == Narrativa.EObjetivo.Casa2_PublicacionesMobil)
        {
            progress = LocaleManager.formatNumberShort(Engine.Get().narrativa.SocialMediaPublishCount(), 0) + " / " + LocaleManager.formatNumberShort(Engine.Get().narrativa.RequisiteMessagePublish_Casa2(), 0);
            progressAmount = (float)Engine.Get().narrativa.SocialMediaPublishCount() / (float)Engine.Get().narrativa.RequisiteMessagePublish_Casa2();
        }
        else if (data.narrativaObjective == Narrativa.EObjetivo.Casa4_PublicacionesMobil)
        {
            progress = LocaleManager.formatNumberShort(Engine.Get().narrativa.NumSelfiesMade(), 0) + " / " + LocaleManager.formatNumberShort(Engine.Get().narrativa.RequisiteSelfies_Casa4(), 0);
            progressAmount = (float)Engine.Get().narrativa.NumSelfiesMade() / (float)Engine.Get().narrativa.RequisiteSelfies_Casa4();
        }
        else
        {
            progress = string.Empty;
            progressAmount = 0;
        }

        RefreshUIProgress();
    }

    public  void    RefreshNetwork()
    {
        if (!IsActive) return;
        if (data.net == null) return;

        // The condition code selects monthly views, events or encargos. A code other than 0, 1 or
        // 2 leaves progress and progressAmount as they were.
        int type = NetworkDAO.NetworkCondition(data.net);
        bool    completedCond = false;
        switch (type)
        {
            case 0:
                completedCond = (data.net.Cond_views_month <= data.member.Month_views);
                progress = LocaleManager.formatNumberShort(data.member.Month_views, 0) + " / " + LocaleManager.formatNumberShort(data.net.Cond_views_month, 0);
                // For example, 1200 monthly views against a 1000 condition give a ratio of 1.2.
                progressAmount = (float)data.member.Month_views / (float)data.net.Cond_views_month;
                break;
            case 1:
                completedCond =(data.net.Cond_events_month <= data.member.Month_events);
                progress = LocaleManager.formatNumberShort(data.member.Month_events, 0) + " / " + LocaleManager.formatNumberShort(data.net.Cond_events_month, 0);
                progressAmount = (float)data.member.Month_events / (float)data.net.Cond_events_month;
                break;
            case 2:
                completedCond = (data.net.Cond_encargos_month <= data.member.Month_encargos);
                progress = LocaleManager.formatNumberShort(data.member.Month_encargos, 0) + " / " + LocaleManager.formatNumberShort(data.net.Cond_encargos_month, 0);
                progressAmount = (float)data.member.Month_encargos / (float)data.net.Cond_encargos_month;
                break;
        }

        RefreshUIProgress();
        // Once the monthly condition is met, the box deactivates and hides itself, so later events
        // no longer refresh it.
        if (progressAmount >= 1.0f)
        {
            IsActive = false;
            Hide();
        }
    }

    /// <summary>
    /// Subscriber changes matter only to network and narrative boxes; other types ignore the event.
    /// </summary>
    public  void    OnChannelSubsChange(EventChannelSubsChange channelChange)
    {
        if (type == UIHUDMissions.BoxType.Network && data != null)
        {
            RefreshNetwork();
        }
        else if (type == UIHUDMissions.BoxType.Narrativa && data != null)
        {
            RefreshNarrativa();
        }
    }

    public  void    OnChannelViewsChange(EventChannelViewsChange channelChange)
    {
        if (type == UIHUDMissions.BoxType.Network && data != null)
        {
            RefreshNetwork();
        }
    }

    /// <summary>
    /// Video and social-post events only affect the counts behind narrative objectives.
    /// </summary>
    public  void    OnVideoStateChanged(int idVideo)
    {
        if (type == UIHUDMissions.BoxType.Narrativa && data != null)
        {
            RefreshNarrativa();
        }
    }

    public  void    OnVideoCompleted(int idVideo)
    {
        if (type == UIHUDMissions.BoxType.Narrativa && data != null)
        {
            RefreshNarrativa();
        }
    }

    public  void    OnSocialNetworkPost(int idPost)
    {
        if (type == UIHUDMissions.BoxType.Narrativa && data != null)
        {
            RefreshNarrativa();
        }
    }

    public void OnMisionCompleted(EventMissionComplete missionEv)
    {

    }

    public void OnMissionRefresh(EventMissionRefresh missionsRefresh)
    {
        // Mission boxes also require data.mission, which only InitMission sets.
        if (type == UIHUDMissions.BoxType.Mission && data != null && data.mission != null)
        {
            RefreshMission();
        }
        else if (type == UIHUDMissions.BoxType.LifeObjective && data != null)
        {
            RefreshObjective();
        }
    }

    public void DoAnimationIn_New()
    {
        // Setting IsActive before the "In" trigger lets refreshes resume, and the box becomes
        // visible even if Hide ran earlier.
        IsActive = true;

        gameObject.SetActive(true);
        anim.SetTrigger("In");
    }

    public void DoAnimationOut_Success()
    {
        // The out animations clear IsActive so Update and Refresh* stop, but they leave the game
        // object active.
        IsActive = false;
        anim.SetTrigger("Success");
    }

    public void DoAnimationOut_Fail()
    {
        IsActive = false;
        anim.SetTrigger("Fail");
    }

    public void DoAnimationOut_Normal()
    {
        IsActive = false;
        anim.SetTrigger("Normal");
    }
}
