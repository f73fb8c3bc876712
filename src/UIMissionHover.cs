/*
 * Fills one shared hover window with several kinds of content: commissioned stories, network
 * membership goals, life objectives, narrative objectives and missions. The Fill methods write
 * into the same title, description, reward and progress text fields, and switch the accept,
 * cancel, assign, objective and reward boxes on or off to suit what they show. Only FillStory
 * remembers what it shows, in storyShowing. AcceptStory, AssignStory and CancelStory then act on
 * that story and clear it before closing the window. In hooks the cancel and Alt2 inputs to
 * CancelStory and AssignStory, and OnDisable unhooks them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIMissionHover : UIGenericScreen{

	public Text window_title;
	public Text title;
	public Text rewardCash;
	public Text rewardXP;
	public Text description;
	public Text objective;
	public Text progress;

 	public GameObject boxAccept;
	public GameObject boxCancel;
	public GameObject boxAssign;
	public GameObject boxObjectives;
	public GameObject boxRewards;
	public Transform rewardCashObj;
	public Transform rewardXPObj;

	/// <summary>
	/// Story shown by FillStory and awaiting a choice. The action methods clear it, so a second
	/// input cannot accept, assign or cancel the same story again.
	/// </summary>
	private Story storyShowing = null;

	/// <summary>
	/// Removes the input handlers that In adds.
	/// </summary>
	public override void OnDisable()
	{
		base.OnDisable();
		InputEventManager.OnCancel -= CancelStory;
		InputEventManager.OnAlt2 -= AssignStory;
	}

	/// <summary>
	/// Adjusts reward visibility by story subclass. A cinema party returns and leaves earlier
	/// settings as they are. Outside video types show the reward box, while concert and cooking
	/// challenge stories hide it. Any other story shows the cash reward when that object is
	/// assigned.
	/// </summary>
	void FillStoryRewards(Story s)
	{
		if (s is StoryEventCinemaParty)
		{
			return;
		}

		if (s is StoryMakeVideoOutside || s is StoryMakeVideoCocinaOutside)
		{
			Debug.Log("IS VIDEO OUTSIDE");
			this.boxRewards.SetActive(true);
		}
		else if (s is StoryEventConcert)
		{
			this.boxRewards.SetActive(false);
		}
		else if (s is StoryEventDesafioCocina)
		{
			this.boxRewards.SetActive(false);
		}
		else if (this.rewardCashObj != null)
		{
			rewardCashObj.gameObject.SetActive(true);
		}
	}

    /// <summary>
    /// Shows a story and picks its text from the story type row. With isAccepted true the window
    /// shows a countdown; with false it shows accept and cancel buttons. Returns silently when the
    /// reward box is not assigned.
    /// </summary>
    public void FillStory(Story s, bool isAccepted = true)
    {
		if (gameObject == null)
		    return;

		if (boxRewards == null)
		    return;

		gameObject.SetActive (true);
		boxRewards.SetActive (true);
		rewardXPObj.gameObject.SetActive (true);
        boxAssign.SetActive(false);

		FillStoryRewards (s);

		window_title.text = LocaleManager.getLiteral ("_encargos");
		// Loads the story type rows whose Id matches the story's type. The code reads the first
		// row, so at least one must exist.
		DAO.Story_datas story_data = new DAO.Story_datas ();
		story_data.FillData (o => o.Id == s.data.Type);
		// These stay empty when the type name matches no branch below, which leaves a blank title
		// and description.
		string t = "";
		string d = "";
        long param = s.data.Param2;
		if (story_data [0].Name == StoryDAO.EStoryType.MakeVideoGaming.ToString ()) {
			Engine.Get().storyFactory.FillStoryMakeVideoGaming (s.data, out t, out d);
            // Assign is offered for in-house video types only when there is more than one
            // collaborator and Param2 is not 16. An accepted story hides it again below.
            this.boxAssign.SetActive(Engine.Get().collaborators.Get().Count > 1 && param != 16);
        }
        else if (story_data [0].Name == StoryDAO.EStoryType.EventPresentation.ToString ()) {
			Engine.Get().storyFactory.FillStoryEventPresentation (s.data, story_data[0], out t, out d);
		}
		else if (story_data [0].Name == StoryDAO.EStoryType.MakeVideoOutside.ToString ()) {
			Engine.Get().storyFactory.FillStoryMakeVideoOutside (out t, out d);
		}
		else if (story_data [0].Name == StoryDAO.EStoryType.ConcertTelonero.ToString ()) {
			Engine.Get().storyFactory.FillStoryConcertTelonero (out t, out d);
		}
		else if (story_data[0].Name == StoryDAO.EStoryType.ConcertPublico.ToString ()) {
			Engine.Get().storyFactory.FillStoryConcertPublico(s.data, story_data[0], out t, out d);
		}
		else if (story_data [0].Name == StoryDAO.EStoryType.MakeVideoMusic.ToString ()) {
			Engine.Get().storyFactory.FillStoryMakeVideoMusic (s.data, out t, out d);
            this.boxAssign.SetActive(Engine.Get().collaborators.Get().Count > 1 && param != 16);
        }
		else if (story_data [0].Name == StoryDAO.EStoryType.MakeVideoCocina.ToString ()) {
			Engine.Get().storyFactory.FillStoryMakeVideoCocina (s.data, out t, out d);
			this.boxAssign.SetActive(Engine.Get().collaborators.Get().Count > 1 && param != 16);
        }
		else if (story_data [0].Name == StoryDAO.EStoryType.MakeVideoCocinaOutside.ToString ()) {
			Engine.Get().storyFactory.FillStoryMakeVideoCocinaOutside (out t, out d);
		}
		else if (story_data [0].Name == StoryDAO.EStoryType.DesafioCocina.ToString ()) {
			Engine.Get().storyFactory.FillStoryDesafioCocina (s.data, out t, out d);
		}

		title.text = t;
		description.text = d;
		rewardCash.text = "+" + LocaleManager.formatMoney ((int)s.data.Money, 0);
		rewardXP.text = "+" + LocaleManager.formatNumberShort (s.data.Experience, 0);

		if (isAccepted) {
			objective.text = LocaleManager.getLiteral ("_time_remaining");

			// Days left can be fractional, e.g. a finish date of 12 on day 10.5 gives 1.5. A past
			// finish date shows zero instead of a negative time.
			float missionDays = s.data.Finish_date - Game.instance.GetEngine().current_day;
			if (missionDays > 0)
				progress.text = LocaleManager.formatTime (missionDays);
			else
				progress.text = LocaleManager.formatTime (0);
			
			boxAccept.SetActive(false);
			boxCancel.SetActive(false);
            boxAssign.SetActive(false);
            boxObjectives.SetActive(true);
		}
		else {
			boxAccept.SetActive(true);
			boxCancel.SetActive(true);
			boxObjectives.SetActive(false);
		}

		storyShowing = s;
	}

    /// <summary>
    /// Lets the story accept itself, forgets it and closes the window. With nothing shown it only
    /// closes.
    /// </summary>
    public void AcceptStory()
    {
		if (storyShowing != null)
        {
			storyShowing.AcceptStory();
			storyShowing = null;
		}
        Out();
	}

    public void AssignStory()
    {
		// The Alt2 shortcut reaches here even when assigning is not offered; a hidden assign box
		// makes the call do nothing.
		if (!boxAssign.activeSelf)
			return;
		if (storyShowing != null)
        {
			// Hands the story to the assign screen instead of accepting it here.
			UIController.instance.assignEncargo.Fill(storyShowing);
			storyShowing = null;
		}
        else
        {
			Debug.LogError("Encargo to assign NULL!");
		}
        Out();
	}

    public void CancelStory()
    {
		// When GamepadGUIController reports InItem for this window, the cancel input is ignored
		// and the window stays open.
		if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(this.gameObject))
			return;
		
		// Only a story whose active flag is false is cancelled. An active story is left as it is,
		// and the window just closes.
		if (storyShowing != null && storyShowing.active == false)
        {
			storyShowing.CancelStory();
			storyShowing = null;
		}
        Out();
	}

    /// <summary>
    /// Shows a network membership goal as this month's count over the required count, e.g. 1200 /
    /// 5000 views. A condition outside the three cases leaves the progress text as it was. Rewards
    /// and choice buttons are hidden.
    /// </summary>
    public void fillNetWork(DAO.Network net, DAO.Network_user member)
    {
		switch (NetworkDAO.NetworkCondition(net))
        {
			case NetworkDAO.ECondition.VIEWS_MONTH:
				progress.text = LocaleManager.formatNumberShortDigits(member.Month_views, 0) + " / " + 
                    LocaleManager.formatNumberShortDigits(net.Cond_views_month, 0);
				break;
			case NetworkDAO.ECondition.EVENTS_MONTH:
				progress.text =  LocaleManager.formatNumberShortDigits(member.Month_events, 0) + " / " + 
                    LocaleManager.formatNumberShortDigits(net.Cond_events_month, 0);
				break;
			case NetworkDAO.ECondition.ENCARGOS_MONTH:
				progress.text = LocaleManager.formatNumberShortDigits(member.Month_encargos, 0) + " / " + 
                    LocaleManager.formatNumberShortDigits(net.Cond_encargos_month, 0);
				break;
		}

		title.text = NetworkDAO.getTitle (net);
		description.text = NetworkDAO.getDesc (net);
		objective.text = NetworkDAO.getProgress (net);

		rewardCashObj.gameObject.SetActive (false);
		rewardXPObj.gameObject.SetActive (false);

		boxAccept.SetActive (false);
		boxCancel.SetActive (false);
		boxAssign.SetActive (false);
		boxObjectives.SetActive (true);
	}

    /// <summary>
    /// Shows the life objective whose key equals id_lifeobj. If no key matches, or the match has no
    /// count record, only the window title and the reward boxes change. With _completed the
    /// completion sound plays.
    /// </summary>
    public void FillLifeObjective(string id_lifeobj, bool _completed = false)
    {
		this.window_title.text = LocaleManager.getLiteral ("_misiones");

		boxRewards.SetActive (true);
		rewardXPObj.gameObject.SetActive (true);
		LifeObjectivesDAO lifeObj = Game.instance.GetEngine().lifeObjectives;

		Dictionary<string, DAO.Life_objective> myObjectives = lifeObj.myObjectives;

		int index = 0;

		foreach (var item in myObjectives) {

			if (item.Key == id_lifeobj) {

				DAO.Life_objective_count object_count = lifeObj.GetObjectiveCount (item.Key);

				if (object_count == null) {
					continue;
				}

				this.title.text = LocaleManager.getLiteral (item.Value.Objetivo + "_title");
				this.description.text = LocaleManager.getLiteral (item.Value.Objetivo + "_desc");
				this.objective.text = LocaleManager.getLiteral (item.Value.Objetivo + "_progress");
				this.rewardCash.text = string.Empty;
				this.rewardCashObj.gameObject.SetActive (false);

				// The XP reward is a percentage of the XP between the current level and the next.
				// Thresholds of 1000 and 1500 with Rewardxp_perc 20 give 500 * 20 / 100 = 100, and
				// integer division truncates.
				long xp = YoutuberController.getExperienciePerLevel(Engine.Get().youtuber.GetLevel() + 1) - 
                    YoutuberController.getExperienciePerLevel(Engine.Get().youtuber.GetLevel());
				xp = (xp * item.Value.Rewardxp_perc) / 100;
                this.rewardXP.text = LocaleManager.formatNumberShort(xp);

				// Milestones are a semicolon list indexed by the objective's current tier:
				// "100;500;2000" at tier 1 gives 500. The tier must be below the list length and
				// the entry must parse as an int.
				string[] milestones = item.Value.Milestone.Split (';');
				string milestone = milestones [Game.instance.GetEngine().lifeObjectives.GetObjectiveTier(item.Key)];

                // Rasgo 2 formats progress and target as money; any other value formats them as
                // plain numbers.
                if (item.Value.Rasgo == 2)
                {
                    this.progress.text = LocaleManager.formatMoneyShortDigits(object_count.Progress, 0) + " / " +
                        LocaleManager.formatMoneyShortDigits(int.Parse(milestone), 0);
                }
                else
                {
                    this.progress.text = LocaleManager.formatNumberShortDigits(object_count.Progress, 0) + " / " +
                        LocaleManager.formatNumberShortDigits(int.Parse(milestone), 0);
                }

                boxAccept.SetActive (false);
				boxCancel.SetActive (false);
				boxAssign.SetActive (false);
				boxObjectives.SetActive (true);
			}

			index++;
		}

		Debug.Log ("FILL MISSION " + _completed);
		if (_completed) {
			SoundManager.playSound ("mission_complete", 0.3f);
		}
	}

	/// <summary>
	/// Shows a narrative objective with no rewards or choice buttons. Only two objectives get a
	/// progress counter; every other one hides the objectives box and clears its texts.
	/// </summary>
	public void FilObjective(Narrativa.EObjetivo o)
    {
		this.window_title.text = LocaleManager.getLiteral ("_objectives");
		
		this.title.text = Engine.Get().narrativa.GetObjectiveTitle(o);
		this.description.text = Engine.Get().narrativa.GetObjectiveDesc(o);
		this.rewardCash.text = string.Empty;
		this.rewardXP.text = string.Empty;
		
		boxAccept.SetActive (false);
		boxCancel.SetActive (false);
		boxAssign.SetActive (false);
		boxRewards.SetActive (false);

		DAO.Channel channel = ChannelDAO.getChannel ();

		if (o == Narrativa.EObjetivo.Casa3Colaborador_5videos) {

			boxObjectives.SetActive (true);
			this.objective.text = LocaleManager.getLiteral (o.ToString () + "_objetivo");

			int total_videos = 0;
			// Counts the videos made with collaborators on this channel against a fixed goal of
			// five.
			List<DAO.Video> all_video = VideoMaker.GetVideosDoneFromCollaborators (channel.Id, Engine.Get().youtuber.GetID ());
			if (all_video != null) {
				total_videos = all_video.Count;
			} 

			this.progress.text = total_videos + "/5";
		} 

		else if (o == Narrativa.EObjetivo.Casa3NuevoPC_10videos) {
			boxObjectives.SetActive (true);
			this.objective.text = LocaleManager.getLiteral (o.ToString () + "_objetivo");

			int total_videos = 0;

			// The narrative step whose date starts the count is 19 by default and 21 for cooking
			// and music channels.
			int destination_event = 19;

			if (Engine.GetChannelType () == ChannelDAO.ChannelType.Cocina)
				destination_event = 21;
			else if (Engine.GetChannelType () == ChannelDAO.ChannelType.Music)
				destination_event = 21;

			float skarlett_fecha = Engine.Get().narrativa.GetDateOfPaso (destination_event);

			// Only videos made since that step's date count, against a goal of ten.
			List<DAO.Video> all_video = VideoMaker.GetVideosDoneSinceDate (channel.Id, skarlett_fecha);
			if (all_video != null) {
				total_videos = all_video.Count;
			} 

			this.progress.text = total_videos + "/10";

		} else {

			boxObjectives.SetActive (false);
			this.objective.text = string.Empty;
			this.progress.text = string.Empty;

		}


	}

    /// <summary>
    /// Shows a mission's progress against its milestone and an XP reward worked out as in
    /// FillLifeObjective; cash is hidden.
    /// </summary>
    public void FillData(DAO.Mission mission, bool _completed = false)
    {
		this.window_title.text = LocaleManager.getLiteral ("_misiones");
		// The window and reward boxes are shown before the null check, so a null mission leaves
		// them visible with their earlier texts.
		this.gameObject.SetActive (true);

		boxRewards.SetActive (true);
		rewardXPObj.gameObject.SetActive (true);

		if (mission == null) {
			Debug.LogWarning ("LA MISSION ES NULA!!! wtf:");
			return;
		}

        DAO.Mission_data mission_data = MissionDAO.GetMissionData(mission.Id_mission);

        this.title.text = LocaleManager.getLiteral (mission_data.Objective + "_title");
        this.description.text = LocaleManager.getLiteral (mission_data.Objective + "_details");
        this.objective.text = LocaleManager.getLiteral (mission_data.Objective + "_objective");
        this.progress.text = LocaleManager.formatNumberShort(mission.Progress) + " / " + 
            LocaleManager.formatNumberShort(mission_data.Milestone);

        this.rewardCashObj.gameObject.SetActive (false);

		// XP
		long xp = YoutuberController.getExperienciePerLevel(Engine.Get().youtuber.GetLevel() + 1) - 
            YoutuberController.getExperienciePerLevel(Engine.Get().youtuber.GetLevel());

        xp = (xp * mission_data.Rewardxp_perc) / 100;
        this.rewardXP.text = LocaleManager.formatNumberShort(xp);

        boxAccept.SetActive(false);
        boxCancel.SetActive(false);
        boxAssign.SetActive(false);
        boxObjectives.SetActive (true);

		Debug.Log ("FILL MISSION " + _completed);
		if (_completed) {
			SoundManager.playSound ("mission_complete", 0.3f);
		}
	}

	#region UI_EVENTS

	/// <summary>
	/// Adds the shortcut handlers each time the window opens and puts gamepad focus on the cancel
	/// button.
	/// </summary>
	override public void In(UIGenericScreen.delegate_InFinished callback = null)
	{
		base.In ();
		InputEventManager.OnCancel += CancelStory;
		InputEventManager.OnAlt2 += AssignStory;
		GamepadGUIController.instance.SetFirstItem (this.boxCancel.GetComponent<Button>());
	}

    /// <summary>
    /// Inside the house, the HUD mission box is told the hover closed before the base transition
    /// runs. If that box is missing, the method returns without calling base.Out.
    /// </summary>
    override public void Out(UIGenericScreen.delegate_OutFinished callback = null)
    {
		if (Loader.IsInHouse())
        {
			UIHUDMissions box = UIController.instance.uiGame.uiBoxMissions;
			if (box == null)
				return;
			box.uiMissionHoverClosed();
		}
		base.Out ();
	}
		
	#endregion

}
