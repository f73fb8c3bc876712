/*
 * Builds the missions screen: a current list and a completed list of boxes, plus one shared detail
 * panel. Each time the screen opens, the boxes are made from the missionBox prefab for networks,
 * narrative objectives, stories, missions and life objectives. Selecting a box clears the panel
 * and then fills it through a per-type method, chosen by the box's type. In subscribes the
 * screen's input handlers and Out removes them. OnDisable destroys every box, so the next FillData
 * rebuilds both lists from the game data. While a story is selected, Update redraws its slider
 * each frame as the time it has left.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;


/// <summary>
/// Every box comes from the same missionBox prefab. Each Init* call passes this screen and a flag
/// that marks the box as completed or current.
/// </summary>
public class UIMissions : UIGenericScreen
{
    [Header("List Missions")]
    public Button currentMissionButton;
    public Button completedMissionButton;
    public GameObject completedEmptyGo;
    public Transform currentParent;
    public GameObject completedGo;
    public Transform completedParent;

    [Header("Mission Box")]
    public GameObject missionBox;

    [Header("Info Mission")]
    public Text missionNameText;
    public Image missionImage;
    public Text missionDescriptionText;
    public GameObject middleGo;
    public Text misssionObjectiveText;
    public Slider missionProgressSlider;
    public Text missionProgressText;

    [Header("Collab")]
    public GameObject missionCollabGo;
    public GameObject missionCollabEmptyGo;
    public GameObject missionCollabFilledGo;
    public Text missionCollabNameText;
    public Image missionCollabImage;
    public Text missionChance;

    [Header("Rewards")]
    public GameObject rewardGo;
    public GameObject rewardXpGo;
    public Text rewardXpText;
    public GameObject rewardMoneyGo;
    public Text rewardMoneyText;

    /// <summary>
    /// When true, currentMissions selects boxMissionD instead of the first box.
    /// selectMission(BoxMissionData) sets it back to false.
    /// </summary>
    public bool selected = false;

    /// <summary>
    /// Boxes under currentParent, built by fillCurrent. MissionListCompleted holds the boxes under
    /// completedParent. Both stay null until the first FillData, and DestroyTheLists empties them
    /// without setting them to null.
    /// </summary>
    List<UIMissionsBox> MissionList;
    List<UIMissionsBox> MissionListCompleted;
    public BoxMissionData boxMissionD = null;
    public Animator animScreenTabs;
    [Header("Legend")]
    public GameObject addRemoveCollaboratorLegend;

    /// <summary>
    /// Box whose selectedGo highlight is on. Story, OnAddRemoveColab and Update all read it, so
    /// selectMission must assign it before any per-type fill runs.
    /// </summary>
    UIMissionsBox SelectedMission;

    /// <summary>
    /// While the game is loading this returns at once and leaves the lists unchanged. Both lists
    /// must be filled before currentMissions, which reads MissionList; the completed count then
    /// decides the state of the completed tab.
    /// </summary>
    protected override void FillData()
    {
        if (Game.instance.loading)
        {
            return;
        }

        // Detail sections stay hidden until a selection fills them.
        middleGo.SetActive(false);
        rewardGo.SetActive(false);

        fillCurrent();
        fillCompleted();

        currentMissions();

        // The non-interactable tab button marks the tab on screen. LBClick and RBClick check
        // interactability before they switch tabs.
        currentMissionButton.interactable = false;

        // With no completed entries, the completed tab cannot be entered and its empty placeholder
        // is shown.
        if (MissionListCompleted.Count > 0)
        {
            completedEmptyGo.SetActive(false);
            completedMissionButton.interactable = true;
        }
        else
        {
            completedEmptyGo.SetActive(true);
            completedMissionButton.interactable = false;
        }

    }

    /// <summary>
    /// Each fill method instantiates under currentParent and appends to MissionList in turn. The
    /// call order therefore sets the display order: networks, narrative, stories, missions, then
    /// life objectives.
    /// </summary>
    private void fillCurrent()
    {
        MissionList = new List<UIMissionsBox>();

        fillNetWork();

        //Narrativa
        fillNarrative();

        //Historias
        fillStory();

        //Mision
        fillMission();

        //Life Objectives
        fillLifeObjectives();
    }
    /// <summary>
    /// Completed entries appear in this order: narrative, stories, life objectives, missions.
    /// Networks get no completed entries.
    /// </summary>
    private void fillCompleted()
    {
        MissionListCompleted = new List<UIMissionsBox>();

        fillCompleteNarrative();

        //Historias
        fillCompleteStory();

        //Life Objectives
        fillCompleteLifeObjectives();

        //Mision        
        fillCompleteMission();
    }

    /// <summary>
    /// Shows the completed list. Gamepad focus and the auto-selection of the first box only happen
    /// when a GamepadGUIController exists; without one, the panel keeps what it last showed.
    /// </summary>
    private void completeMissions()
    {        
        currentParent.gameObject.SetActive(false);
        completedGo.gameObject.SetActive(true);
        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.ResetPanel();

            if (MissionListCompleted.Count > 0)
            {
                GamepadGUIController.instance.SetFirstItem(MissionListCompleted[0].GetComponent<UIMissionsBox>().thisButton);
                selectMission(MissionListCompleted[0]);
            }
            else
            {
                ClearInfoMission();
            }
        }
    }

    /// <summary>
    /// Shows the current list. With a gamepad controller, it focuses and selects the first box, or
    /// boxMissionD when selected is set. If selected is set and boxMissionD is null, nothing is
    /// selected.
    /// </summary>
    private void currentMissions()
    {
        currentParent.gameObject.SetActive(true);
        completedGo.gameObject.SetActive(false);

        // GamepadInit
        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.ResetPanel();

            if (MissionList.Count > 0)
            {
                if (!selected)
                {
                    GamepadGUIController.instance.SetFirstItem(MissionList[0].GetComponent<UIMissionsBox>().thisButton);
                    selectMission(MissionList[0]);
                }
                else
                {
                    if (boxMissionD != null)
                        selectMission(boxMissionD);
                }
            }
            else
            {
                ClearInfoMission();
            }
        }
    }

    /// <summary>
    /// Loads this youtuber's network memberships for the current savegame, skipping rows with
    /// Banned set. A box is made only for memberships that NetworkDAO.isCompleted reports as not
    /// completed.
    /// </summary>
    private void fillNetWork()
    {
        DAO.Network_users networkUsers = new DAO.Network_users();
        networkUsers.FillData(o => o.Id_youtuber == Engine.Get().youtuber.GetID() && o.Id_savegame == Engine.GetSavegame() && o.Banned == 0);

        foreach (DAO.Network_user u in networkUsers)
        {
            if (!NetworkDAO.isCompleted(u))
            {
                DAO.Network net = NetworkDAO.GetNetwork(u.Id_network);

                GameObject go = Instantiate(missionBox, currentParent);
                go.GetComponent<UIMissionsBox>().InitNetWork(net, u, this, false);

                MissionList.Add(go.GetComponent<UIMissionsBox>());
            }
        }


    }

    /// <summary>
    /// Pairs ms[i] with mds[i] by index, so the two collections are expected to share order.
    /// </summary>
    private void fillCompleteMission()
    {
        DAO.Mission_datas mds = MissionDAO.GetCompleteMissionDatas();

        if (mds == null)
        {
            mds = MissionDAO.GetCompleteMissionDatas();
        }

        DAO.Missions ms = MissionDAO.GetCompleteMissions();

        for (int i = 0; i < ms.Count; ++i)
        {
            // Skips a data id that already has a box, so each mission data shows once in the
            // completed list.
            if (MissionListCompleted.Find(mb => mb.dataId == mds[i].Id) == null)
            {
                GameObject missionBoxThis = Instantiate<GameObject>(missionBox, completedParent);
                missionBoxThis.GetComponent<UIMissionsBox>().Init(ms[i], mds[i], this, true);

                MissionListCompleted.Add(missionBoxThis.GetComponent<UIMissionsBox>());
            }
        }
    }

    /// <summary>
    /// Adds only objectives whose every tier is done. The house checks show obj_cursos only when
    /// current_house is not 0, and obj_examen only when it is 0, so at most one of the two appears.
    /// </summary>
    private void fillCompleteLifeObjectives()
    {
        LifeObjectivesDAO lifeObjectivesDAO = Game.instance.GetEngine().lifeObjectives;


        Dictionary<string, DAO.Life_objective> activeObjectives = lifeObjectivesDAO.myObjectives;

        foreach (KeyValuePair<string, DAO.Life_objective> lo in activeObjectives)
        {
            if (lo.Key == "obj_cursos" && Game.instance.GetEngine().current_house == 0)
            {
                continue;
            }

            if (lo.Key == "obj_examen" && Game.instance.GetEngine().current_house != 0)
            {
                continue;
            }

            if (lifeObjectivesDAO.areAllTiersCompleted(lo.Key))
            {
                DAO.Life_objective_count objCount = lifeObjectivesDAO.GetObjectiveCount(lo.Key);
                // The count row is fetched only as a filter. Objectives without one get no box.
                if (objCount == null) continue;

                GameObject missionBoxThis = Instantiate<GameObject>(missionBox, completedParent);
                missionBoxThis.GetComponent<UIMissionsBox>().InitLifeObjective(lo, this, true);

                MissionListCompleted.Add(missionBoxThis.GetComponent<UIMissionsBox>());
            }
        }
    }
    private void fillCompleteNarrative()
    {
    }

    /// <summary>
    /// Loads old stories on first use, guarded by hasOldInited. Cinema parties and outside videos
    /// are skipped, as in fillStory.
    /// </summary>
    private void fillCompleteStory()
    {
        if (!Engine.Get().storyFactory.hasOldInited)
        {
            Engine.Get().storyFactory.LoadOldStories();
        }

        foreach (Story s in Engine.Get().storyFactory.oldStories)
        {
            if (s is StoryEventCinemaParty || s is StoryMakeVideoOutside)
            {
                continue;
            }

            GameObject missionBoxThis = Instantiate<GameObject>(missionBox, completedParent);
            missionBoxThis.GetComponent<UIMissionsBox>().InitStory(s, this, true);

            MissionListCompleted.Add(missionBoxThis.GetComponent<UIMissionsBox>());
        }
    }

    private void fillMission()
    {
        // When the active data set is null, the engine reloads missions and the query runs once
        // more. The result is then paired with ms by index, as in fillCompleteMission.
        DAO.Mission_datas mds = MissionDAO.GetActiveMissionDatas();
        if (mds == null)
        {
            Game.instance.GetEngine().missions.ReloadMissions();
            mds = MissionDAO.GetActiveMissionDatas();
        }

        DAO.Missions ms = MissionDAO.GetActiveMissions();

        for (int i = 0; i < ms.Count; ++i)
        {
            // Same dataId de-duplication as the completed list.
            if (MissionList.Find(mb => mb.dataId == mds[i].Id) == null)
            {
                GameObject missionBoxThis = Instantiate<GameObject>(missionBox, currentParent);
                missionBoxThis.GetComponent<UIMissionsBox>().Init(ms[i], mds[i], this, false);

                MissionList.Add(missionBoxThis.GetComponent<UIMissionsBox>());
            }
        }
    }

    private void fillNarrative()
    {
        // Every value of the narrative objective enum is checked, and a box is made for each one
        // the engine's objetivos reports as active.
        foreach (Narrativa.EObjetivo eObjetivo in EnumUtil.GetValues<Narrativa.EObjetivo>())
        {
            if (Engine.Get().objetivos.IsActive(eObjetivo))
            {
                GameObject missionBoxThis = Instantiate<GameObject>(missionBox, currentParent);
                missionBoxThis.GetComponent<UIMissionsBox>().InitNarrative(eObjetivo, this, false);

                MissionList.Add(missionBoxThis.GetComponent<UIMissionsBox>());
            }
        }
    }

    /// <summary>
    /// Mirrors fillCompleteLifeObjectives, with the same house filter, but keeps only objectives
    /// that still have a tier left to complete.
    /// </summary>
    private void fillLifeObjectives()
    {
        LifeObjectivesDAO lifeObjectivesDAO = Game.instance.GetEngine().lifeObjectives;
        Dictionary<string, DAO.Life_objective> activeObjectives = lifeObjectivesDAO.myObjectives;
        
        foreach (KeyValuePair<string, DAO.Life_objective> lo in activeObjectives)
        {
            if(lo.Key == "obj_cursos"  && Game.instance.GetEngine().current_house == 0) { 
                continue;
            }

            if (lo.Key == "obj_examen" && Game.instance.GetEngine().current_house != 0)
            {
                continue;
            }
            if (lifeObjectivesDAO.areAllTiersCompleted(lo.Key))
            {
                continue; // ignore the completed ones
            }
            
            DAO.Life_objective_count objCount = lifeObjectivesDAO.GetObjectiveCount(lo.Key);
            if (objCount == null) continue;

            GameObject missionBoxThis = Instantiate<GameObject>(missionBox, currentParent);
            missionBoxThis.GetComponent<UIMissionsBox>().InitLifeObjective(lo, this, false);

            MissionList.Add(missionBoxThis.GetComponent<UIMissionsBox>());

        }
    }

    private void fillStory()
    {
        // Active stories are loaded lazily the first time this screen needs them.
        if (!Engine.Get().storyFactory.hasInited)
        {
            Engine.Get().storyFactory.LoadStories();
        }

        foreach (Story s in Engine.Get().storyFactory.activeStories)
        {
            if (s is StoryEventCinemaParty || s is StoryMakeVideoOutside)
            {
                continue;
            }
            GameObject missionBoxThis = Instantiate<GameObject>(missionBox, currentParent);
            missionBoxThis.GetComponent<UIMissionsBox>().InitStory(s, this, false);

            MissionList.Add(missionBoxThis.GetComponent<UIMissionsBox>());
        }
    }

    /// <summary>
    /// Empties every detail field and hides the middle, collaborator and reward sections. Slider
    /// min and max are left as they were, so each per-type fill sets its own range.
    /// </summary>
    private void ClearInfoMission()
    {
        missionNameText.text = string.Empty;
        missionImage.sprite = null;
        missionDescriptionText.text = string.Empty;

        misssionObjectiveText.text = string.Empty;
        missionProgressSlider.value = 0;
        missionProgressSlider.wholeNumbers = false;
        missionProgressText.text = string.Empty;

        middleGo.SetActive(false);

        missionCollabGo.SetActive(false);

        rewardGo.SetActive(false);
    }


    /// <summary>
    /// Picking the already selected box returns at once, so the panel is not redrawn. Otherwise the
    /// highlight moves, the panel is cleared, and the fill method for the box's type runs.
    /// </summary>
    public void selectMission(UIMissionsBox mission)
    {
        if (SelectedMission == mission) return;

        if (SelectedMission != null)
        {
            SelectedMission.selectedGo.SetActive(false);
        }
        SelectedMission = mission;
        SelectedMission.selectedGo.SetActive(true);

        ClearInfoMission();

        missionCollabGo.SetActive(false);
        switch (mission.type)
        {
            case UIHUDMissions.BoxType.LifeObjective:
                LifeObjective(mission.obj);
                break;
            case UIHUDMissions.BoxType.Mission:
                Mission(mission.missionId, mission.dataId);
                break;
            case UIHUDMissions.BoxType.Narrativa:
                Narrative(mission.narrativa);
                break;
            case UIHUDMissions.BoxType.Story:
                Story(mission.story);
                break;
            case UIHUDMissions.BoxType.Network:
                Net(mission.net, mission.member);
                break;
        }

        // Runs after the dispatch, so the box's own sprite replaces the photo that Story sets
        // through GetStoryPhoto.
        missionImage.sprite = mission.missionImage.sprite;

        // Reward visibility is recomputed from whether each text is empty, overriding any
        // SetActive the fill methods made. Net leaves both texts empty, so rewards hide; Story
        // writes both with a "+" prefix, so both show.
        rewardXpGo.SetActive(rewardXpText.text != string.Empty);
        rewardMoneyGo.SetActive(rewardMoneyText.text != string.Empty);

        rewardGo.SetActive(rewardXpGo.activeSelf || rewardMoneyGo.activeSelf);


        // Collaborator input only applies on the current tab. Removing the handler before adding
        // it leaves at most one subscription per selection.
        if (currentParent.gameObject.activeSelf)
        {
            // Limpiamos escucha si lo que tenemos seleccionado no es de story
            InputEventManager.OnAlt1 -= OnAddRemoveColab;

            // The box's own collaborator markers decide the action. An empty slot offers add, a
            // filled one offers remove, and neither leaves no handler and hides the legend under
            // gamepad control.
            if (mission.collabEmptyGo.activeSelf)
            {
                //Escucha para añadir colaborador
                InputEventManager.OnAlt1 += OnAddRemoveColab;

                if (InputEventManager.IsGamePadControlled)
                {
                    addRemoveCollaboratorLegend.SetActive(true);
                    addRemoveCollaboratorLegend.GetComponent<Text>().text = LocaleManager.getLiteral("_ui_button_add_collaborator").ToUpper();
                }
            }
            else if (mission.collabFilledGo.activeSelf)
            {
                // Escucha para quitar colaborador
                InputEventManager.OnAlt1 += OnAddRemoveColab;

                if (InputEventManager.IsGamePadControlled)
                {
                    addRemoveCollaboratorLegend.SetActive(true);
                    addRemoveCollaboratorLegend.GetComponent<Text>().text = LocaleManager.getLiteral("_ui_button_remove_collaborator").ToUpper();
                }
            }
            else if (InputEventManager.IsGamePadControlled)
            {
                addRemoveCollaboratorLegend.SetActive(false);
            }


        }
    }

    /// <summary>
    /// Ignored while GamepadGUIController.InItem reports this screen's object, and on the completed
    /// tab. Otherwise the selected box adds a collaborator when its slot is empty and removes one
    /// when it is not.
    /// </summary>
    private void OnAddRemoveColab()
    {
        if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(gameObject)) return;

        // No hacemos nada si el elemento mision que tenemmos seleccionado en las listas es null o estamos mirando los completados
        if (SelectedMission == null || completedGo.gameObject.activeSelf) return;

        if (SelectedMission.collabEmptyGo.activeSelf)
        {
            // Añadimos
            SelectedMission.OnAddColab();
        }
        else
        {
            // Quitamos
            SelectedMission.OnRemoveColab();
        }
    }

    public void selectMission(BoxMissionData bmd)
    {

        // If the lists were never built, nothing is selected here. An empty list calls
        // currentMissions(), which does not fill MissionList.
        if (MissionList == null) return;
        if (MissionList.Count == 0)
        {

            currentMissions();
        }

        // Cleared so a later currentMissions falls back to the first box.
        selected = false;
        Debug.Log("el numero de misiones es:" + MissionList.Count);
        for (int i = 0; i < MissionList.Count; i++)
        {
            // The key compared depends on bmd.type. Life objectives match on Value, missions on
            // missionId against bmd.mission.Id, narrative on the enum, stories on a non-null
            // story, networks on Name. The first match gets gamepad focus and is selected. With no
            // match, the selection stays unchanged.
            switch (bmd.type)
            {
                case UIHUDMissions.BoxType.LifeObjective:
                    Debug.Log("lifeObjective:" + MissionList[i].obj.Value + "==" + bmd.lifeObjective.Value);
                    if (MissionList[i].obj.Value == bmd.lifeObjective.Value)
                    {

                        if (GamepadGUIController.instance != null)
                            GamepadGUIController.instance.SetFirstItem(MissionList[i].GetComponent<UIMissionsBox>().thisButton);
                        selectMission(MissionList[i]);
                        return;
                    }
                    break;
                case UIHUDMissions.BoxType.Mission:
                    if (MissionList[i].missionId == bmd.mission.Id)
                    {

                        if (GamepadGUIController.instance != null)
                            GamepadGUIController.instance.SetFirstItem(MissionList[i].GetComponent<UIMissionsBox>().thisButton);
                        selectMission(MissionList[i]);
                        return;
                    }
                    break;
                case UIHUDMissions.BoxType.Narrativa:
                    Debug.Log("Objective:" + MissionList[i].narrativa + " == " + bmd.narrativaObjective);
                    if (MissionList[i].narrativa == bmd.narrativaObjective)
                    {

                        if (GamepadGUIController.instance != null)
                            GamepadGUIController.instance.SetFirstItem(MissionList[i].GetComponent<UIMissionsBox>().thisButton);
                        selectMission(MissionList[i]);
                        return;
                    }
                    break;
                case UIHUDMissions.BoxType.Story:
                    Debug.Log("Story:" + MissionList[i].story + " == " + bmd.story);
                    if (MissionList[i].story != null && MissionList[i].story == bmd.story)
                    {

                        if (GamepadGUIController.instance != null)
                            GamepadGUIController.instance.SetFirstItem(MissionList[i].GetComponent<UIMissionsBox>().thisButton);
                        selectMission(MissionList[i]);
                        return;
                    }
                    break;
                case UIHUDMissions.BoxType.Network:
                    Debug.Log(MissionList[i]);
                    Debug.Log(bmd.net);
                    if (MissionList[i].net != null && MissionList[i].net.Name == bmd.net.Name)
                    {

                        Debug.Log("Network:" + MissionList[i].net.Name + " == " + bmd.net.Name);
                        if (GamepadGUIController.instance != null)
                            GamepadGUIController.instance.SetFirstItem(MissionList[i].GetComponent<UIMissionsBox>().thisButton);
                        selectMission(MissionList[i]);
                        return;
                    }
                    break;
            }
        }

    }

    /// <summary>
    /// Network condition code 0 measures monthly views, 1 monthly events and 2 monthly encargos.
    /// The slider runs from 0 to 1 as a ratio, so 1500 views against a 3000 target gives 0.5. Any
    /// other code leaves the slider at 0 and the progress text as cleared.
    /// </summary>
    private void Net(DAO.Network net, DAO.Network_user member)
    {
        missionNameText.text = NetworkDAO.getTitle(net);
        missionDescriptionText.text = NetworkDAO.getDesc(net);
        misssionObjectiveText.text = NetworkDAO.getProgress(net);
        // Both reward texts stay empty, which keeps the reward section hidden after
        // selectMission's recheck.
        rewardMoneyText.text = string.Empty;
        rewardXpText.text = string.Empty;

        float slideValue = 0;

        switch (NetworkDAO.NetworkCondition(net))
        {
            case 0:
                slideValue = (float)member.Month_views / (float)net.Cond_views_month;
                missionProgressText.text = LocaleManager.formatNumberShortDigits(member.Month_views, 0, 5) + " / " + LocaleManager.formatNumberShortDigits(net.Cond_views_month, 0, 5);
                break;
            case 1:
                slideValue = (float)member.Month_events / (float)net.Cond_events_month;
                missionProgressText.text = LocaleManager.formatNumberShort((float)member.Month_events, 0) + "/" + LocaleManager.formatNumberShort((float)net.Cond_events_month, 0);
                break;
            case 2:
                slideValue = (float)member.Month_encargos / (float)net.Cond_encargos_month;
                missionProgressText.text = LocaleManager.formatNumberShort((float)member.Month_encargos, 0) + "/" + LocaleManager.formatNumberShort((float)net.Cond_encargos_month, 0);
                break;
        }


        missionProgressSlider.wholeNumbers = false;
        missionProgressSlider.minValue = 0;
        missionProgressSlider.maxValue = 1;
        missionProgressSlider.value = slideValue;

        middleGo.SetActive(true);

        rewardGo.SetActive(false);
    }

    /// <summary>
    /// Milestone holds one threshold per tier, separated by ';', and the current tier picks the
    /// entry. With "10;50;100" at tier 1, the threshold is 50: the slider max is 50 and the text
    /// reads progress over 50.
    /// </summary>
    private void LifeObjective(KeyValuePair<string, DAO.Life_objective> obj)
    {
        missionNameText.text = LocaleManager.getLiteral(obj.Value.Objetivo + "_title");

        LifeObjectivesDAO lifeObjectivesDAO = Game.instance.GetEngine().lifeObjectives;
        DAO.Life_objective_count objCount = lifeObjectivesDAO.GetObjectiveCount(obj.Key);
        string[] mileStones = obj.Value.Milestone.Split(new char[] { ';' });
        string milestone = mileStones[Game.instance.GetEngine().lifeObjectives.GetObjectiveTier(obj.Key)];
        float objectiveMilestoneValue = 0;
        try
        {
            objectiveMilestoneValue = float.Parse(milestone);
        }
        catch (UnityException e)
        {
            Debug.LogError(e.Message + " " + e.StackTrace);
        }

        missionNameText.text = LocaleManager.getLiteral(obj.Value.Objetivo + "_title");
        missionDescriptionText.text = LocaleManager.getLiteral(obj.Value.Objetivo + "_desc");
        misssionObjectiveText.text = LocaleManager.getLiteral(obj.Value.Objetivo + "_progress");
        rewardMoneyText.text = string.Empty;


        rewardMoneyGo.SetActive(false);

        // The XP reward is a percentage of the XP between the current level and the next. Level
        // thresholds of 1000 and 1600 give 600, and a Rewardxp_perc of 25 gives 600 * 25 / 100 =
        // 150, with long division truncating.
        long xpreward = YoutuberController.getExperienciePerLevel(Engine.Get().youtuber.GetLevel() + 1) - YoutuberController.getExperienciePerLevel(Engine.Get().youtuber.GetLevel());
        xpreward = (xpreward * (long)obj.Value.Rewardxp_perc) / 100;
        rewardXpText.text = LocaleManager.formatNumberShort((float)xpreward, 0);
        rewardXpGo.SetActive(xpreward > 0);
        rewardGo.SetActive(rewardXpGo.activeSelf);

        string ms = obj.Value.Milestone.Split(new char[] { ';' }) [Game.instance.GetEngine().lifeObjectives.GetObjectiveTier(obj.Key)];
        // A Rasgo of 2 formats both sides as money; other values format them as plain numbers.
        if (obj.Value.Rasgo == 2)
        {
            missionProgressText.text = LocaleManager.formatMoneyShortDigits(objCount.Progress, 0, 5) + " / " + LocaleManager.formatMoneyShortDigits(int.Parse(ms), 0, 5);
        }
        else
        {
            missionProgressText.text = LocaleManager.formatNumberShortDigits(objCount.Progress, 0, 5) + " / " + LocaleManager.formatNumberShortDigits(int.Parse(ms), 0, 5);
        }

        
        missionProgressSlider.minValue = 0;
        missionProgressSlider.maxValue = int.Parse(ms);
        missionProgressSlider.value = objCount.Progress;


        middleGo.SetActive(true);
    }

    /// <summary>
    /// Looks the mission up among active ones first. If the mission or its data is missing, it
    /// retries with the completed lookup for the same id. If that also fails, it logs and returns,
    /// leaving the cleared panel.
    /// </summary>
    private void Mission(long missionid, long dataid)
    {
        DAO.Mission m = MissionDAO.GetMission(missionid);
        DAO.Mission_data md = MissionDAO.GetMissionData(dataid);

        if (m == null || md == null)
        {
            m = MissionDAO.GetCompleteMission(missionid);
            md = MissionDAO.GetMissionData(dataid);

            if (m == null || md == null)
            {
                Debug.LogError("Mission BUG, no se encuentra ID, grave!: missionid:" + missionid + " dataid:" + dataid);

                return;
            }
        }

        missionNameText.text = LocaleManager.getLiteral(md.Objective + "_title");
        missionDescriptionText.text = LocaleManager.getLiteral(md.Objective + "_details");
        misssionObjectiveText.text = LocaleManager.getLiteral(md.Objective + "_objective");
        missionProgressText.text = LocaleManager.formatNumberShort((float)m.Progress, 0) + " / " + LocaleManager.formatNumberShort((float)md.Milestone, 0);

        // Same level-span percentage as LifeObjective. Mission always shows the XP section, and
        // shows cash only when Rewardcash is not zero.
        long xpreward = YoutuberController.getExperienciePerLevel(Engine.Get().youtuber.GetLevel() + 1) - YoutuberController.getExperienciePerLevel(Engine.Get().youtuber.GetLevel());
        xpreward = (xpreward * (long)md.Rewardxp_perc) / 100;

        rewardXpText.text = LocaleManager.formatNumberShort((float)xpreward, 0);
        rewardXpGo.SetActive(true);
        rewardGo.SetActive(true);

        if (md.Rewardcash != 0)
        {
            rewardMoneyGo.SetActive(true);
            rewardMoneyText.text = LocaleManager.formatMoneyShortDigits((float)md.Rewardcash, 0, 5);
        }
        else
        {
            rewardMoneyGo.SetActive(false);
            rewardMoneyText.text = string.Empty;
        }

        missionProgressSlider.minValue = 0;
        missionProgressSlider.maxValue = md.Milestone;
        missionProgressSlider.value = m.Progress;

        middleGo.SetActive(true);
    }

    /// <summary>
    /// Title and description come from the narrativa engine. Only two objectives get progress:
    /// collaborator videos counted out of 5, and videos made since a narrative step counted out of
    /// 10.
    /// </summary>
    public void Narrative(Narrativa.EObjetivo o)
    {
        missionNameText.text = Engine.Get().narrativa.GetObjectiveTitle(o);
        missionDescriptionText.text = Engine.Get().narrativa.GetObjectiveDesc(o);
        misssionObjectiveText.text = LocaleManager.getLiteral("_objectives");
        rewardMoneyText.text = string.Empty;
        rewardXpText.text = string.Empty;

        DAO.Channel ch = ChannelDAO.getChannel();

        // Misiones principales
        if (o == Narrativa.EObjetivo.Casa3Colaborador_5videos)
        {
            misssionObjectiveText.text = LocaleManager.getLiteral(o.ToString() + "_objetivo");
            int counter = 0;
            List<DAO.Video> videosConCollabAceptado = VideoMaker.GetVideosDoneFromCollaborators(ch.Id, Engine.Get().youtuber.GetID());
            if (videosConCollabAceptado != null)
            {
                counter = videosConCollabAceptado.Count;
            }


            missionProgressText.text = counter + "/5";
            missionProgressSlider.minValue = 0;
            missionProgressSlider.maxValue = 5f;
            missionProgressSlider.value = counter;

            middleGo.SetActive(true);
            return;
        }
        else if (o == Narrativa.EObjetivo.Casa3NuevoPC_10videos)
        {
            misssionObjectiveText.text = LocaleManager.getLiteral(o.ToString() + "_objetivo");

            int counter = 0;

            // The step whose date starts the count is 19 by default and 21 for the Cocina and
            // Music channel types.
            int pasonarrativa = 19;
            if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
            {
                pasonarrativa = 21;
            }
            else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
            {
                pasonarrativa = 21;
            }

            float dateofPaso = Engine.Get().narrativa.GetDateOfPaso(pasonarrativa);

            List<DAO.Video> videosSinceConcert = VideoMaker.GetVideosDoneSinceDate(ch.Id, dateofPaso);
            if (videosSinceConcert != null)
            {
                counter = videosSinceConcert.Count;
            }


            missionProgressText.text = counter + "/10";
            missionProgressSlider.minValue = 0;
            missionProgressSlider.maxValue = 10f;
            missionProgressSlider.value = counter;

            middleGo.SetActive(true);
            return;
        }

        // Any other objective ends with empty progress and objective texts. middleGo stays hidden,
        // as ClearInfoMission left it.
        missionProgressText.text = string.Empty;
        misssionObjectiveText.text = string.Empty;
    }

    /// <summary>
    /// Finds the youtuber to picture for each story subtype. Outside videos use the story's
    /// youtuber. Concerts and cooking challenges use the organizer of the record found by Param2.
    /// Cinema parties and other subtypes give null.
    /// </summary>
    private Sprite GetStoryPhoto(Story s)
    {
        YoutuberController youtuber = null;

        if (s is StoryEventCinemaParty)
        {
            return null;
        }
        else if (s is StoryMakeVideoOutside)
        {
            youtuber = YoutuberDAO.GetYoutuberController(s.data.Id_youtuber);
        }
        else if (s is StoryEventConcert)
        {
            DAO.Concert_data cd = ConcertDAO.GetConcertById(s.data.Param2);
            youtuber = YoutuberDAO.GetYoutuberController(cd.Id_organizer);
        }
        else if (s is StoryEventDesafioCocina)
        {
            DAO.Cocina_desafio_data cd = DesafioDAO.GetDesafioById(s.data.Param2);
            youtuber = YoutuberDAO.GetYoutuberController(cd.Id_organizador);
        }


        if (youtuber != null)
        {
            Sprite spr = null;
            // spr is captured by the lambda, so only a callback that runs before GetPhoto returns
            // affects the returned sprite.
            Game.instance.youtubeGen.GetPhoto(youtuber, (Sprite sprite, UnityEngine.Object data) =>
            {
                spr = sprite;

            }, null);

            return spr;
        }

        return null;
    }

    /// <summary>
    /// Queries the story type by s.data.Type and compares types[0].Name with enum names to pick the
    /// storyFactory method that produces the name and description. A type with no matching branch
    /// leaves both empty.
    /// </summary>
    public void Story(Story s, bool isAccepted=true)
    {
        string name = string.Empty;
        string description = string.Empty;
        Sprite icon = GetStoryPhoto(s);

        missionImage.sprite = icon;

        DAO.Story_datas types = new DAO.Story_datas();
        types.FillData(o => o.Id == s.data.Type);

        if (types[0].Name == StoryDAO.EStoryType.MakeVideoGaming.ToString())
        {
            Engine.Get().storyFactory.FillStoryMakeVideoGaming(s.data, out name, out description);
        }
        else if (types[0].Name == StoryDAO.EStoryType.EventPresentation.ToString())
        {
            Engine.Get().storyFactory.FillStoryEventPresentation(s.data, types[0], out name, out description);
        }
        else if (types[0].Name == StoryDAO.EStoryType.MakeVideoOutside.ToString())
        {
            Engine.Get().storyFactory.FillStoryMakeVideoOutside(out name, out description);
        }
        else if (types[0].Name == StoryDAO.EStoryType.ConcertTelonero.ToString())
        {
            Engine.Get().storyFactory.FillStoryConcertTelonero(out name, out description);

        }
        else if (types[0].Name == StoryDAO.EStoryType.ConcertPublico.ToString())
        {
            Engine.Get().storyFactory.FillStoryConcertPublico(s.data, types[0], out name, out description);
        }
        else if (types[0].Name == StoryDAO.EStoryType.MakeVideoMusic.ToString())
        {
            Engine.Get().storyFactory.FillStoryMakeVideoMusic(s.data, out name, out description);
        }
        else if(types[0].Name == StoryDAO.EStoryType.MakeVideoCocina.ToString())
        {
            Engine.Get().storyFactory.FillStoryMakeVideoCocina(s.data, out name, out description);
        }
        else if (types[0].Name == StoryDAO.EStoryType.MakeVideoCocinaOutside.ToString())
        {
            Engine.Get().storyFactory.FillStoryMakeVideoCocinaOutside(out name, out description);
        }
        else if (types[0].Name == StoryDAO.EStoryType.DesafioCocina.ToString())
        {
            Engine.Get().storyFactory.FillStoryDesafioCocina(s.data, out name, out description);
        }


        missionNameText.text = name;
        missionDescriptionText.text = description;
        missionProgressText.text = string.Empty;
        // The slider is reset to a 0..1 range and middleGo hidden. While this story stays
        // selected, Update redraws both every frame.
        missionProgressSlider.minValue = 0;
        missionProgressSlider.maxValue = 1;
        missionProgressSlider.value = 0;

        middleGo.SetActive(false);
        // Money is cast to int before formatting, so any fractional part is dropped.
        rewardMoneyText.text = "+" + LocaleManager.formatMoney((float)(int)s.data.Money, 0);
        rewardXpText.text = "+" + LocaleManager.formatNumberShort((float)s.data.Experience, 0);

        rewardXpGo.SetActive(true);
        rewardMoneyGo.SetActive(true);
        rewardGo.SetActive(true);

        // The collaborator section only applies to gaming, music and cooking video stories. Its
        // state mirrors the selected box's own empty and filled markers.
        if (types[0].Name == StoryDAO.EStoryType.MakeVideoGaming.ToString() || types[0].Name == StoryDAO.EStoryType.MakeVideoMusic.ToString() || types[0].Name == StoryDAO.EStoryType.MakeVideoCocina.ToString())
        {
            if (SelectedMission.collabEmptyGo.activeSelf)
            {
                missionCollabGo.SetActive(true);

                missionCollabEmptyGo.SetActive(true);
                missionCollabFilledGo.SetActive(false);
            }
            else if (SelectedMission.collabFilledGo.activeSelf)
            {
                missionCollabGo.SetActive(true);

                missionCollabEmptyGo.SetActive(false);
                missionCollabFilledGo.SetActive(true);

                missionCollabImage.sprite = SelectedMission.collabImage.sprite;

                // If no player matches Id_colaborator, the name and chance texts keep their
                // previous values and an error is logged.
                PlayerStateManager collab = Game.instance.GetPlayerFromId(s.data.Id_colaborator, false);
                if (collab != null)
                {
                    missionCollabNameText.text = collab.youtuber.name;
                    missionChance.text = "96%";
                }
                else
                {
                    Debug.LogError("PlayerStateManager collaborator NULL en story asignada");
                }
            }
        }
        else
        {
            missionCollabGo.SetActive(false);
        }

    }

    /// <summary>
    /// Destroys the box objects of both lists, so the next In rebuilds everything through FillData.
    /// </summary>
    public override void OnDisable()
    {
        DestroyTheLists(true);
        DestroyTheLists(false);
        base.OnDisable();
    }

    /// <summary>
    /// true empties the current list and false the completed one. The lists are cleared, not set to
    /// null, so selectMission(BoxMissionData) later sees a count of 0 rather than null.
    /// </summary>
    public void DestroyTheLists(bool mission)
    {
        if (mission)
        {

            if (MissionList != null)
            {
                for (int i = 0; i < MissionList.Count; i++)
                {
                    Destroy(MissionList[i].gameObject);
                }
                MissionList.Clear();
            }
        }

        if (!mission)

        {
            if (MissionListCompleted != null)
            {
                for (int i = 0; i < MissionListCompleted.Count; i++)
                {
                    Destroy(MissionListCompleted[i].gameObject);
                }
                MissionListCompleted.Clear();
            }
        }
    }

    /// <summary>
    /// base.In gets no callback. The callback runs here, synchronously, after FillData. Each call
    /// adds the four handlers again, so In must be balanced by Out.
    /// </summary>
    public override void In(delegate_InFinished callback = null)
    {
        base.In();

        FillData();

        if (callback != null)
        {
            callback();
        }

        InputEventManager.OnHUDOption += OnHUDOption;
        InputEventManager.OnCancel += OnButtonClose;

        InputEventManager.OnTabRight += RBClick;
        InputEventManager.OnTabLeft += LBClick;
    }

    /// <summary>
    /// Removes what In added, plus the OnAlt1 handler that selectMission may have added.
    /// </summary>
    public override void Out(delegate_OutFinished callback = null)
    {
        InputEventManager.OnTabRight -= RBClick;
        InputEventManager.OnTabLeft -= LBClick;

        InputEventManager.OnCancel -= OnButtonClose;
        InputEventManager.OnHUDOption -= OnHUDOption;

        // Refresh leyenda
        InputEventManager.OnAlt1 -= OnAddRemoveColab;

        base.Out();
    }

    /// <summary>
    /// Choosing the missions option again while this screen is open closes it.
    /// </summary>
    public void OnHUDOption(UIGame.HUDOptions op)
    {
        if (op == UIGame.HUDOptions.Missions)
        {
            OnButtonClose();
        }
    }

    /// <summary>
    /// Ignored while the gamepad controller is inside an item of this screen. If the screen was
    /// opened from the menu HUD, the HUD's box options are shown again, then Out runs.
    /// </summary>
    public void OnButtonClose()
    {
        if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(gameObject)) return;

        UIController.instance.HideScreen(UIController.EPopup.MissionPopup);
        if (UIController.instance.uiGame.fromMenuHud)
        {
            UIController.instance.uiGame.ShowBoxOptions();
        }

        Out();
    }

    /// <summary>
    /// Acts only on the completed tab when the current-tab button is enabled. The animator trigger
    /// starts, and the data switch follows after a short delay.
    /// </summary>
    public void LBClick()
    {
        if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(gameObject)) return;

        if (completedGo.gameObject.activeSelf == true && currentMissionButton.IsInteractable() == true)
        {
            animScreenTabs.SetTrigger("Left");
            StartCoroutine(DelaySwitchTabData());
        }
    }

    /// <summary>
    /// Toggles according to which list is active, not which key was pressed, then swaps the tab
    /// buttons' interactability so the shown tab's button is disabled.
    /// </summary>
    IEnumerator DelaySwitchTabData()
    {
        yield return new WaitForSeconds(0.08f);

        if (currentParent.gameObject.activeSelf == false)
        {
            currentMissions();
            currentMissionButton.interactable = false;
            completedMissionButton.interactable = true;
        }

        else if (currentParent.gameObject.activeSelf == true)
        {
            completeMissions();
            currentMissionButton.interactable = true;
            completedMissionButton.interactable = false;
        }
    }

    /// <summary>
    /// Acts only on the current tab when the completed button is enabled, which needs at least one
    /// completed entry. The legend is hidden because OnAddRemoveColab does nothing on the completed
    /// tab.
    /// </summary>
    public void RBClick()
    {

        if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(gameObject)) return;

        if (currentParent.gameObject.activeSelf == true && completedMissionButton.IsInteractable() == true)
        {
            animScreenTabs.SetTrigger("Right");

            if (InputEventManager.IsGamePadControlled)
            {
                addRemoveCollaboratorLegend.SetActive(false);
            }
            StartCoroutine(DelaySwitchTabData());
        }
    }
    #region HACK UPDATE TIEMPOS CADUCIDAD

    /// <summary>
    /// Each frame, for a selected story, the slider spans the story's lifetime and shows the time
    /// left. Created on day 10, finishing on day 20, on day 14: the max is 10 and the value is 6. A
    /// negative time left blanks the text. Other types are not touched.
    /// </summary>
    private void Update()
    {
        if (SelectedMission != null)
        {
            switch (SelectedMission.type)
            {
                case UIHUDMissions.BoxType.Story:
                    if (SelectedMission.story != null)
                    {
                        float timeRemaining = SelectedMission.story.data.Finish_date - Engine.Get().current_day;
                        float currentProgress = timeRemaining / (SelectedMission.story.data.Finish_date - SelectedMission.story.data.Creation_date);
                        currentProgress = Mathf.Clamp01(currentProgress);

                        missionProgressText.text = string.Empty;
                        missionProgressSlider.minValue = 0;
                        missionProgressSlider.maxValue = SelectedMission.story.data.Finish_date - SelectedMission.story.data.Creation_date;
                        missionProgressSlider.value = timeRemaining;

                        if (timeRemaining < 0)
                            missionProgressText.text = string.Empty;
                        else
                            missionProgressText.text = LocaleManager.formatTimeNoDecimal(timeRemaining);

                        middleGo.SetActive(true);

                    }
                    break;
            }
        }

    }
    #endregion
   

}
