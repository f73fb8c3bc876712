/*
 * Fills a group of child HUD boxes (active mission, life objectives, stories, social networks and
 * narrative objectives) from game data in Init, then keeps them current as game events arrive.
 * OnEnable subscribes the handlers and OnDisable removes the same ones. The messaging-event
 * handlers do nothing until Init has set the initialized flag. Boxes are picked by their type when
 * first filled and by data.type afterwards. Replacing a box's content runs as a coroutine: play an
 * exit animation, wait the matching time in animationtimes, hide the box, then re-initialise it
 * and play an entry animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DAO;
using System;

public class UIHUDMissions : MonoBehaviour
{
	/// <summary>
	/// Container that is switched on in Init and Show and switched off in Hide, alongside the
	/// Animator "in" and "out" triggers.
	/// </summary>
	public GameObject verticalGameobject;
	public ColorsDefinition boxTypeColors;
	public SpritesDefinition boxTypeSprites;
	/// <summary>
	/// Durations in seconds that the coroutines wait after an exit or entry animation. extiFail is
	/// used for failed stories, exitNormal for network boxes and entryNew after a life objective
	/// comes back in.
	/// </summary>
	public AnimationTimes animationtimes;
	
	private Animator _animator;
	/// <summary>
	/// Built once in Init from the child boxes, and searched or iterated by every handler after
	/// that.
	/// </summary>
	private List<UIHUDMissionsBox> missionBoxes;

	/// <summary>
	/// Set only at the end of Init, so events that arrive before the boxes are filled are ignored
	/// by the handlers that check it.
	/// </summary>
	private bool initialized = false;

	private void OnEnable()
	{
		EventMessagingManager.AddListener<EventUpdateNewNetwork>(RefreshNetwork);
		EventMessagingManager.AddListener<EventChannelSubsChange>(OnChannelSubsChange);
		EventMessagingManager.AddListener<EventChannelViewsChange>(OnChannelViewsChange);
		EventMessagingManager.AddListener<EventStoryRefresh>(OnRefreshStory); //Datos generales de una historia cambiado.
		EventMessagingManager.AddListener<EventNarrativaObjectivesRefresh>(OnRefreshNarrativa);
		EventMessagingManager.AddListener<EventStoryEnded>(OnStoryEnded);
		EventMessagingManager.AddListener<EventMissionRefresh>(OnRefreshMissions);
		EventMessagingManager.AddListener<EventMissionComplete>(OnCompleteMissions);
		Engine.eventVideoStateChanged += OnVideoStateChanged;
		Engine.eventVideoCompleted += OnVideoCompleted;
		Engine.eventSocialNetworkPost += OnSocialNetworkPost;
	}

	/// <summary>
	/// Removes exactly the subscriptions added in OnEnable, so a disabled HUD is no longer called
	/// by the messaging system or the Engine events.
	/// </summary>
	private void OnDisable()
	{
		EventMessagingManager.RemoveListener<EventUpdateNewNetwork>(RefreshNetwork);
		EventMessagingManager.RemoveListener<EventChannelSubsChange>(OnChannelSubsChange);
		EventMessagingManager.RemoveListener<EventChannelViewsChange>(OnChannelViewsChange);
		EventMessagingManager.RemoveListener<EventStoryRefresh>(OnRefreshStory); //Datos generales de una historia cambiado.
		EventMessagingManager.RemoveListener<EventNarrativaObjectivesRefresh>(OnRefreshNarrativa);
		EventMessagingManager.RemoveListener<EventStoryEnded>(OnStoryEnded);
		EventMessagingManager.RemoveListener<EventMissionRefresh>(OnRefreshMissions);
		EventMessagingManager.RemoveListener<EventMissionComplete>(OnCompleteMissions);
		Engine.eventVideoStateChanged -= OnVideoStateChanged;
		Engine.eventVideoCompleted -= OnVideoCompleted;
		Engine.eventSocialNetworkPost -= OnSocialNetworkPost;
	}
	
	/// <summary>
	/// Matched against a box's type in Init and against its data.type in the handlers. None is the
	/// zero default.
	/// </summary>
	public enum BoxType
	{
		None = 0,
		Story,
		Mission,
		LifeObjective,
		Network,
		Narrativa
	}

	/// <summary>
	/// Each Color32 default converts to a Color in the 0 to 1 range, so for example 255, 167, 0
	/// becomes roughly (1, 0.655, 0, 1).
	/// </summary>
	[System.Serializable]
	public class ColorsDefinition
	{
		public Color objectiveColor = new Color32(255, 167, 0, 255);
		public Color historyColor = new Color32(0, 149, 53, 255);
		public Color missionColor = new Color32(0, 183, 255, 255);
	}

	[System.Serializable]
	public class SpritesDefinition
	{
		public Sprite objectiveIcon;
		public Sprite historyIcon;
		public Sprite missionIcon;
	}

	/// <summary>
	/// Every duration defaults to 2 seconds.
	/// </summary>
	[System.Serializable]
	public class AnimationTimes
	{
		public float entryNew = 2;
		public float exitCompleteOK = 2;
		public float extiFail = 2;
		public float exitNormal = 2;
	}
	
	/// <summary>
	/// Fills each box group in turn: mission, life objectives, stories, networks, narrative
	/// objectives. Each group is assigned in order, so the Nth shown item goes into the Nth box of
	/// that type.
	/// </summary>
	public void Init()
	{ 
		_animator = GetComponent<Animator>();
		// Switching the Animator off and on again resets it to its entry state before the boxes
		// are filled.
		_animator.enabled = false;
		_animator.enabled = true;
		
		verticalGameobject.SetActive(true);
		int i = 0;

		// Passing true includes inactive children, so boxes that are currently hidden are
		// collected too. Each box is given this HUD through Init(this).
		missionBoxes = new List<UIHUDMissionsBox>(GetComponentsInChildren<UIHUDMissionsBox>(true));
        for (i = 0; i < missionBoxes.Count; ++i)
        {
            missionBoxes[i].Init(this);
        }
		
		Mission_datas missionsData = MissionDAO.GetActiveMissionDatas();
        // When there is no active mission data, the engine reloads missions and the query runs
        // once more. The second result is used as it is.
        if(missionsData == null)
        {
            Engine.Get().missions.ReloadMissions();
            missionsData = MissionDAO.GetActiveMissionDatas();
        }

        DAO.Missions missions = MissionDAO.GetActiveMissions();

        // Only the first Mission box is filled, using index 0 of both the missions list and the
        // mission data list.
        UIHUDMissionsBox missionBox = missionBoxes.Find(mb => mb.type == BoxType.Mission);

        if(missions.Count > 0 && missionsData.Count > 0)
            missionBox.InitMission(missions[0],missionsData[0]);
		
		LifeObjectivesDAO lifeObjectivesDAO = Engine.Get().lifeObjectives;
		Dictionary<string, Life_objective> myObjectives = lifeObjectivesDAO.myObjectives;
		
		List<UIHUDMissionsBox> lifeObjectivesBoxes = missionBoxes.FindAll(mb => mb.type == BoxType.LifeObjective);
		
		i = 0;

		// Objectives that pass every filter fill the LifeObjective boxes in order. For example, if
		// two of five objectives have all tiers done, the other three go into boxes 0, 1 and 2.
		foreach(KeyValuePair<string, Life_objective> item in myObjectives)
		{
			// Skips objectives whose tiers are all completed.
			if(lifeObjectivesDAO.areAllTiersCompleted(item.Key)) continue;
			
            //No mostramos el de cursos en la casa por defecto.
            if (item.Key == "obj_cursos" && Engine.Get().current_house == (int)default(Youtuber.EHouse)) continue;

            //El de examen solo se muestra en la casa por defecto.
            if (item.Key == "obj_examen" && Engine.Get().current_house != (int)default(Youtuber.EHouse)) continue;

			// Objectives without a count record are skipped and do not use up a box.
			Life_objective_count lifeObjectives = lifeObjectivesDAO.GetObjectiveCount(item.Key);
			if(lifeObjectives == null) continue;
			
			lifeObjectivesBoxes[i].InitObjective(item);
			i++;
		}
		
		// Stories are loaded on demand if the factory has not loaded them yet.
		if(!Engine.Get().storyFactory.hasInited)
			Engine.Get().storyFactory.LoadStories();
		
		List<UIHUDMissionsBox> storyBoxes = missionBoxes.FindAll(mb => mb.type == BoxType.Story);
		int j_story = 0;
		// Example: five active stories, one of them a StoryEventCinemaParty, and three story
		// boxes. The first three of the other four stories are shown and j_story stops at 3.
		for(i = 0; i < Engine.Get().storyFactory.activeStories.Count; ++i)
		{
            //Saltarnos la historia de la party.
            if (Engine.Get().storyFactory.activeStories[i] is StoryEventCinemaParty || Engine.Get().storyFactory.activeStories[i] is StoryMakeVideoOutside)
                continue;

			if(j_story < storyBoxes.Count)
            {
                storyBoxes[j_story].InitStory(Engine.Get().storyFactory.activeStories[i]);
                ++j_story;
            }
		}
		
		Network_users networkUsers = new Network_users();
		// Only network accounts of the current youtuber in the current savegame that are not
		// banned are listed.
		networkUsers.FillData(o => o.Id_youtuber == Engine.Get().youtuber.GetID() && o.Id_savegame == Engine.GetSavegame() && o.Banned == 0);
		
		List<UIHUDMissionsBox> networkBoxes = missionBoxes.FindAll(mb => mb.type == BoxType.Network);
		
		i = 0;
		foreach(Network_user networkUser in networkUsers)
		{
			Network network = NetworkDAO.GetNetwork(networkUser.Id_network);
			networkBoxes[i].InitNetwork(network, networkUser);
			i++;
		}

		// Walks the objective enum in declaration order and fills Narrativa boxes with the active
		// ones, stopping as soon as every box is used.
		List<Narrativa.EObjetivo> allNarrativaObjectives = EnumUtil.GetValueList<Narrativa.EObjetivo>();
        List<UIHUDMissionsBox> narrativaBoxes = missionBoxes.FindAll(mb => mb.type == BoxType.Narrativa);
		Narrativa.EObjetivo narrativaObjective;
		int j_narr = 0;
		for (i = 0; i < allNarrativaObjectives.Count; i++) {
			narrativaObjective = allNarrativaObjectives[i];
			if (Engine.Get().objetivos.IsActive(narrativaObjective)) {
				narrativaBoxes[j_narr].InitNarrativa(narrativaObjective);
				j_narr++;
				if (j_narr >= narrativaBoxes.Count) break;
			}
		}
        
        initialized = true;
    }

	void Update () 
	{
	}
	
	public void uiMissionHoverClosed()
	{
	}	
	/// <summary>
	/// While any screen is visible the HUD is hidden, and when none is visible it is shown again.
	/// Each branch fires its trigger only when the Animator is not in a transition and is in the
	/// opposite state, so repeated calls do not set the same trigger again and again.
	/// </summary>
	public void EvaluateVisibility()
	{
		if (_animator != null)
		{
			AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
			if (UIController.instance.IsThereScreenVisible())
			{
				if (_animator.isInitialized && !stateInfo.IsName("UIMissionsOut") && !_animator.IsInTransition(0))
				{
					Hide();
				}
				
			}
			else
			{
				if (_animator.isInitialized && stateInfo.IsName("UIMissionsOut") && !_animator.IsInTransition(0))
				{
					Show();
				}
			}
		}
	}
	
	/// <summary>
	/// Turns the container on before setting the "in" trigger.
	/// </summary>
	public void Show()
	{
		verticalGameobject.SetActive(true);
		_animator.SetTrigger("in");
	}
	
	/// <summary>
	/// Turns the container off and sets the "out" trigger.
	/// </summary>
	public void Hide()
	{
		verticalGameobject.SetActive(false);
		_animator.SetTrigger("out");
	}
	
	/// <summary>
	/// Passes the change to every non-null box, and each box decides whether it applies.
	/// </summary>
	private void OnChannelSubsChange(EventChannelSubsChange channelChange)
	{
		if(!initialized) return;

        for (int i = 0; i < missionBoxes.Count; i++)
        {
            if (missionBoxes[i] != null)
            {
                missionBoxes[i].OnChannelSubsChange(channelChange);
            }
        }
	}
	
	private void OnChannelViewsChange(EventChannelViewsChange channelChange)
	{
		if(!initialized) return;

        for (int i = 0; i < missionBoxes.Count; i++)
        {
            if (missionBoxes[i] != null)
            {
                missionBoxes[i].OnChannelViewsChange(channelChange);
            }
        }
    }

	/// <summary>
	/// After passing the refresh to every box, finds the box holding mission data. If the active
	/// mission is gone or has a different Id, it is swapped out, but only while the box is active.
	/// </summary>
	private void OnRefreshMissions(EventMissionRefresh missionsRefresh)
    {
        if(!initialized) return;

        for (int i = 0; i < missionBoxes.Count; i++)
        {
            if (missionBoxes[i] != null)
            {
                missionBoxes[i].OnMissionRefresh(missionsRefresh);
            }
        }

        UIHUDMissionsBox missionBox = missionBoxes.Find(b => b.data != null && b.data.type == BoxType.Mission);
        if (missionBox == null) return;

        Mission mission = MissionDAO.GetActiveMission();
        if (mission == null || missionBox.data.mission.Id != mission.Id)
        {
            if(missionBox.IsActive)
                StartCoroutine(DoChangeMission());
        }
    }

    /// <summary>
    /// Reads the active mission again after the wait, so the box shows whatever mission is active
    /// at that moment. If there is none, the box stays hidden.
    /// </summary>
    private IEnumerator DoChangeMission()
    {
        UIHUDMissionsBox box = missionBoxes.Find(b => b.data != null && b.data.type == BoxType.Mission);
        if (box == null) yield break;
        box.DoAnimationOut_Success();
        // With the default of 2 seconds, the box hides and is refilled about 2 seconds after the
        // success animation starts.
        yield return new WaitForSeconds(animationtimes.exitCompleteOK);
        box.Hide();
        Mission mision = MissionDAO.GetActiveMission();
        if(mision != null)
        {
            Mission_data data = MissionDAO.GetMissionData(mision.Id_mission);

            box.InitMission(mision, data);
            box.DoAnimationIn_New();
        }
    }

    /// <summary>
    /// Runs the mission refresh first, passing a null event on to the boxes. It then replays the
    /// life objective box whose key matches the completed objective id.
    /// </summary>
    private void OnCompleteMissions(EventMissionComplete missionsComplete)
    {
        if(!initialized) return;

        OnRefreshMissions(null);

        UIHUDMissionsBox objectiveCompleted = missionBoxes.Find(b => b.data != null && b.data.type == BoxType.LifeObjective && b.data.lifeObjective.Key == missionsComplete.lifeObjectiveId);
        if (objectiveCompleted != null && objectiveCompleted.IsActive)
        {
            objectiveCompleted.RefreshObjective();
            StartCoroutine(DoChangeLifeObjective(objectiveCompleted));
        }
    }

    /// <summary>
    /// The reward is claimed only after the exit animation. That call moves the objective to its
    /// next tier, which the refresh then loads before the box re-enters.
    /// </summary>
    private IEnumerator DoChangeLifeObjective(UIHUDMissionsBox box)
    {
        if (box == null) yield break;

        box.DoAnimationOut_Success();
        yield return new WaitForSeconds(animationtimes.exitCompleteOK);
        
        //Cuando ha acabado la animacion no es que este focelistamente minimizado, sino que esta en la posicion de minimizado.
        //Entonces le decimos al motor que se lo ha tomado. Pero cargamos los datos antes que nada para no joder aqui.
        Engine.Get().lifeObjectives.ClaimReward(box.data.lifeObjective.Key); //Efecto secundario que busca el siguiente tier 

        // The box is marked active again before it is refreshed, hidden and played back in with
        // the next tier's data.
        box.IsActive = true;
        box.RefreshObjective(); //Necesitamos refrescar para cargar datos del question (tier, titulo, maximo, imagen,etc..
        box.Hide();
        box.DoAnimationIn_New();

        yield return new WaitForSeconds(animationtimes.entryNew);
        //Pequeño timeout para mostrar datos del siguiente tier en la siguiente animación.

        //Check if objective complete despues de la animacion de entrada, con la mision del siguiente tier ya cargada.
        Game.instance.GetEngine().lifeObjectives.CheckObjective(box.data.lifeObjective.Key, 0);
    }
	
	/// <summary>
	/// Refreshes the boxes that already show an active story and collects the stories that have no
	/// box.
	/// </summary>
	private void OnRefreshStory(EventStoryRefresh storyrefresh)
	{
		if(!initialized) return;

		// Returns when no box holds story data, so new stories are not added in that case either.
		List<UIHUDMissionsBox> storyBoxes = missionBoxes.FindAll(b => b.data != null && b.data.type == BoxType.Story);
		if(storyBoxes.Count <= 0)
			return;

        List<Story> stories = Engine.Get().storyFactory.activeStories;
        List<Story> news = new List<Story>();

        for (var i = 0; i < stories.Count; i++)
        {
            if (storyBoxes.Exists(b => b.data.story == stories[i]))
            {
                storyBoxes.Find(b => b.data.story == stories[i]).RefreshStory();
            }
            else
            {
                news.Add(stories[i]);
            }
        }

        // Free boxes are story boxes with no story assigned. New stories are paired with them by
        // index. For example, three new stories and one free box means only the first new story is
        // added.
        List<UIHUDMissionsBox> freeBoxes = missionBoxes.FindAll(b => b.data != null && b.data.type == BoxType.Story && b.data.story == null);

        for (var i = 0; i < freeBoxes.Count; i++)
        {
            if (i >= news.Count) break;
            DoAddStory(freeBoxes[i], news[i]);
        }
        
    }

	/// <summary>
	/// Fills the box with the story and plays its entry animation. A null box is ignored.
	/// </summary>
	private void DoAddStory(UIHUDMissionsBox box, Story s)
	{
        if (box == null) return;

        box.InitStory(s);

        box.DoAnimationIn_New();
    }

	/// <summary>
	/// An active story box is closed when its story is null, is no longer in the active list, or is
	/// finished.
	/// </summary>
	private void OnStoryEnded(EventStoryEnded storyrefresh)
	{
		if(!initialized) return;

		List<UIHUDMissionsBox> storyBoxes = missionBoxes.FindAll(b => b.data != null && b.data.type == BoxType.Story && b.IsActive);
		if(storyBoxes.Count <= 0)
			return;

      List<Story> stories = Engine.Get().storyFactory.activeStories;

        UIHUDMissionsBox storyBox;
        for (var i = 0; i < storyBoxes.Count; i++)
        {
            storyBox = storyBoxes[i];
            if (storyBox.data.story == null || !stories.Contains(storyBox.data.story) || storyBox.data.story.IsFinished)
            {
                // A null or unsuccessful story gets the fail exit and waits extiFail, while a
                // successful one gets the success exit and waits exitCompleteOK. For example, a
                // finished story with IsSuccess true is hidden after about 2 seconds by default.
                if (storyBox.data.story == null || !storyBox.data.story.IsSuccess)
                {

                    storyBox.DoAnimationOut_Fail();

                    StartCoroutine(HideStoryBox(storyBox, animationtimes.extiFail));
                }
                else
                {

                    storyBox.DoAnimationOut_Success();

                    StartCoroutine(HideStoryBox(storyBox, animationtimes.exitCompleteOK));
                }
            }
        }
    }

    /// <summary>
    /// Hides the box once the given number of seconds has passed, giving its exit animation time to
    /// play.
    /// </summary>
    private IEnumerator HideStoryBox(UIHUDMissionsBox box, float animationTime)
    {
        yield return new WaitForSeconds(animationTime);
        box.Hide();
    }

	/// <summary>
	/// Boxes count as expired when they are active but their objective is no longer visually active
	/// in the narrative.
	/// </summary>
	private void OnRefreshNarrativa(EventNarrativaObjectivesRefresh narrativaRefresh)
	{
		if(!initialized) return;

		List<UIHUDMissionsBox> narrativaBoxes = missionBoxes.FindAll(b => b.data != null && b.data.type == BoxType.Narrativa);
		if (narrativaBoxes.Count <= 0)
			return;

		// Primero buscamos objetivos expirados
		List<UIHUDMissionsBox> expiredBox = new List<UIHUDMissionsBox>();
		for (int i = 0; i < narrativaBoxes.Count; i++) {
			Narrativa.EObjetivo objective = narrativaBoxes[i].data.narrativaObjective;
			if (narrativaBoxes[i].IsActive && !Engine.Get().narrativa.IsVisualObjectiveActive((int)objective)) 
				expiredBox.Add(narrativaBoxes[i]);
		}  


		//If there are expired objectives, replace them with new ones. Otherwise add more narrativa ojectives if there is free space.
		if (expiredBox.Count > 0) {

            // Only the first expired box gets a popup. It shows as completed when the event's
            // assist flag is set and as failed otherwise.
            if(expiredBox[0].data != null) {
                Debug.Log("OnRefreshNarrativa");
                if (narrativaRefresh.assist)
                    UISpawner.ShowMissionComplete(Engine.Get().narrativa.GetObjectiveTitle(expiredBox[0].data.narrativaObjective), null, true, null, "_paso_narrativa_acabado");
                else
                    UISpawner.ShowMissionFailed(Engine.Get().narrativa.GetObjectiveTitle(expiredBox[0].data.narrativaObjective), null, false, null, "_paso_narrativa_acabado");
            }

            StartCoroutine (DoChangeNarrativa (expiredBox));

		}
		
        else {
            // With nothing expired, inactive Narrativa boxes are treated as free slots for newly
            // active objectives.
            expiredBox.AddRange(narrativaBoxes.FindAll(b => b.IsActive == false));
            AddNewNarrativas(expiredBox);
        }								
	} 

	/// <summary>
	/// Plays the success exit on all expired boxes together, waits, hides them, then adds every
	/// inactive Narrativa box to the list before filling free slots.
	/// </summary>
	private IEnumerator DoChangeNarrativa(List<UIHUDMissionsBox> deprecatedObjectives) {

		if(deprecatedObjectives == null || deprecatedObjectives.Count <= 0)
			yield break;

        deprecatedObjectives.ForEach(o => o.DoAnimationOut_Success());

		yield return new WaitForSeconds (animationtimes.exitCompleteOK);

        deprecatedObjectives.ForEach(o => o.Hide());

        deprecatedObjectives.AddRange(missionBoxes.FindAll(b => b.data != null && b.data.type == BoxType.Narrativa && b.IsActive == false));
        
        AddNewNarrativas (deprecatedObjectives);
	}

	/// <summary>
	/// New objectives are the visually active enum values not already shown in an active box. They
	/// are paired with free boxes by index, up to the shorter list. For example, three free boxes
	/// and one new objective fill only freeBoxes[0].
	/// </summary>
	private void AddNewNarrativas(List<UIHUDMissionsBox> freeBoxes) {
		if(freeBoxes == null || freeBoxes.Count <= 0 ) return;

		List<Narrativa.EObjetivo> newObjectivesIds = new List<Narrativa.EObjetivo>();
		List<UIHUDMissionsBox> currentNarrativas = missionBoxes.FindAll(b => b.data != null && b.data.type == BoxType.Narrativa && b.IsActive == true);
        
        List<Narrativa.EObjetivo> allNarrativaObjectives = EnumUtil.GetValueList<Narrativa.EObjetivo>();
        for (var i = 0; i < allNarrativaObjectives.Count; ++i)
        {
            if (Engine.Get().narrativa.IsVisualObjectiveActive((int)allNarrativaObjectives[i]) && !currentNarrativas.Exists(b => b.data.narrativaObjective == allNarrativaObjectives[i]))
            {
                newObjectivesIds.Add(allNarrativaObjectives[i]);
            }
        }

		for (int i = 0; i < freeBoxes.Count && i < newObjectivesIds.Count; i++) {
			freeBoxes[i].InitNarrativa(newObjectivesIds[i]);
			freeBoxes[i].DoAnimationIn_New();
        }
    }
	
	/// <summary>
	/// Runs the network query again. Boxes are filled by index when accounts exist, and any active
	/// network box is played out when there are none.
	/// </summary>
	private void RefreshNetwork(EventUpdateNewNetwork networkEvent)
	{
		if(!initialized) return;

		Network_users networkUsers = new Network_users();
		networkUsers.FillData(o => o.Id_youtuber == Engine.Get().youtuber.GetID() && o.Id_savegame == Engine.GetSavegame() && o.Banned == 0);
		
		List<UIHUDMissionsBox> networkBoxes = missionBoxes.FindAll(mb => mb.type == BoxType.Network);
		
		if(networkUsers.Count > 0)
		{
			for(int i = 0; i < networkUsers.Count; ++i)
			{
				Network network = NetworkDAO.GetNetwork(networkUsers[i].Id_network);
				networkBoxes[i].InitNetwork(network, networkUsers[i]);
            }
        }
        else
		{
			for(int i = 0; i < networkBoxes.Count; ++i)
			{
				if(networkBoxes[i].IsActive)
				{
					StartCoroutine(HideNetworkBox(networkBoxes[i]));
				}
			}
		}
	}

    /// <summary>
    /// Plays the normal exit, waits exitNormal, hides the box, then waits one more frame before the
    /// coroutine ends.
    /// </summary>
    public IEnumerator HideNetworkBox(UIHUDMissionsBox box)
    {
        box.DoAnimationOut_Normal();

        yield return new WaitForSeconds(animationtimes.exitNormal);

        box.Hide();

        yield return null;
    }

    /// <summary>
    /// Does nothing while the game is loading. Otherwise it deactivates the whole HUD until the
    /// TutorialStateEstudiar state is completed.
    /// </summary>
    private void OnTutorialReady()
    {
        if (Game.instance.loading)
            return;

        if (!Engine.Get().tutorial.IsCompleted<TutorialStateEstudiar>())
        {
            if(gameObject != null)
				gameObject.SetActive(false);
		}
    }

    /// <summary>
    /// Reactivates the HUD once that tutorial state is completed, or when the objective just
    /// reported is Estudiar2.
    /// </summary>
    private void OnTutorialChange(TutorialState.EObjective objCompleted)
    {
        if (Engine.Get().tutorial.IsCompleted<TutorialStateEstudiar>() || objCompleted == TutorialState.EObjective.Estudiar2)
        {
            if (gameObject != null)
            {
                gameObject.SetActive(true);
            }
        }
    }
	/// <summary>
	/// Passes the video id to every non-null box.
	/// </summary>
	private void OnVideoStateChanged(Int32 idVideo)
	{
		for (int i = 0; i < missionBoxes.Count; i++)
		{
			if (missionBoxes[i] != null)
			{
				missionBoxes[i].OnVideoStateChanged (idVideo);
			}
		}
	}

	/// <summary>
	/// Passes the completed video id to every non-null box.
	/// </summary>
	private void OnVideoCompleted(Int32 idVideo)
	{
		for (int i = 0; i < missionBoxes.Count; i++)
		{
			if (missionBoxes[i] != null)
			{
				missionBoxes[i].OnVideoCompleted (idVideo);
			}
		}
	}

	/// <summary>
	/// Passes the post id to every non-null box.
	/// </summary>
	private void OnSocialNetworkPost(Int32 idPost)
	{
		for (int i = 0; i < missionBoxes.Count; i++)
		{
			if (missionBoxes[i] != null)
			{
				missionBoxes[i].OnSocialNetworkPost (idPost);
			}
		}
	}
}
