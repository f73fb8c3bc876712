/*
 * Keeps the game's missions: the constant objective keys, the mission definitions with their house
 * and channel rules, and the per-savegame mission rows that track progress, completion and
 * claiming. Definitions are loaded once into AllMissionDatas, and rows are re-read into shared
 * static collections each time GetActiveMissions or GetCompleteMissions runs. SetProgress moves a
 * row toward its definition's Milestone and, once the row completes, queues UI feedback.
 * ClaimMission then marks the row claimed and grants XP through an effect callback.
 * GetRandomMission picks the next definition from those the player's progress, talents or story
 * steps have unlocked.
 */
using DAO;
using UnityEngine;
using System.Collections.Generic;
using System;

public static class MissionDAO
{
    /// <summary>
    /// The numeric values are compared against the integer Type field of mission definitions, so
    /// they must match the values stored in the data.
    /// </summary>
    public enum MType
    {
        ChannelT = 1,
        SocialT = 2,
        TaskT = 3,
    }

    //----Mis_intro_----
    public const string MIS_UPLOAD_GAMEPLAY = "mis_upload_gameplay";
    public const string MIS_GO_SCHOOL = "mis_go_school";

    //----MIS_INTRO_EDUCATIONAL---
    public const string MIS_1ST_IMPRESSION = "mis_1st_impression";
    public const string MIS_WORK = "mis_work";

    //----MIS_INTRO_EDUCATIONAL---
    public const string MIS_UPLOAD_VLOG = "mis_upload_vlog";
    public const string MIS_UPLOAD_UNBOXING = "mis_upload_unboxing";

    //---MIS_INTRO_VIDEOGAMES----
    public const string MIS_UPLOAD_TUTORIAL = "mis_upload_tutorial";
    public const string MIS_UPLOAD_LIVE_GAMING_FRIENDS = "mis_upload_live_gaming_friends";

    //----MIS_INTRO_COMEDY----
    public const string MIS_UPLOAD_TAGS = "mis_upload_tags";
    public const string MIS_UPLOAD_INTERVIEW = "mis_upload_interview";
    public const string MIS_SELFIE = "mis_selfie";
    public const string MIS_REPAIR_PC = "mis_repair_pc";
    public const string MIS_PUBLISH_POST = "mis_publish_post";
    public const string MIS_GO_CINEMA = "mis_go_cinema";
    public const string MIS_GO_PRESENTATION = "mis_go_presentation";
    public const string MIS_ACCEPT_ORDER = "mis_accept_order";

    //----MUSIC----
    public const string MIS_GO_DISCO = "mis_go_disco";
    public const string MIS_BUY_GAME = "mis_buy_game";
    public const string MIS_UPLOAD_COVER = "mis_upload_cover";
    public const string MIS_UPLOAD_ORIGINAL_SONG = "mis_upload_original_song";
    public const string MIS_UPLOAD_MUSIC_LESSON = "mis_upload_lesson";
    public const string MIS_UPLOAD_VIDEOCLIP = "mis_upload_videoclip";
    public const string MIS_UPLOAD_CONCERT_LIVE = "mis_upload_concert_live";
    public const string MIS_GO_CONCERT = "mis_go_concert";
    public const string MIS_BUY_SONG = "mis_buy_song";

    //----COCINA----
    public const string MIS_UPLOAD_ADVICE = "mis_upload_advice";
    public const string MIS_UPLOAD_RECIPE = "mis_upload_recipe";
    public const string MIS_UPLOAD_KYARABEN = "mis_upload_kyaraben";
    public const string MIS_UPLOAD_SPEED_COOK = "mis_upload_speed_cook";
    public const string MIS_UPLOAD_TASTING_MENU = "mis_upload_tasting_menu";
    public const string MIS_UPLOAD_CULINARY_TECHNIQUE = "mis_upload_culinary_technique";
    public const string MIS_GO_RESTAURANT = "mis_go_restaurant";

    /// <summary>
    /// Shared collection that GetActiveMissions refills in place and returns, so every caller holds
    /// the same object and sees it change on the next refresh.
    /// </summary>
    public static DAO.Missions activeMissions;
    public static Mission_datas activeMissionsDatas;
    /// <summary>
    /// Shared collection that GetCompleteMissions refills in place, in the same way as
    /// activeMissions.
    /// </summary>
    public static DAO.Missions completeMissions;
    public static Mission_datas completeMissionsDatas;
    /// <summary>
    /// Read by GetNextMissionByType, which indexes it by MType and needs it to be non-null.
    /// </summary>
    public static Dictionary<MType, Mission_datas> availableMissions;

    private static Mission_datas _missionDatas;

    /// <summary>
    /// Loads every mission definition on first access and caches it until Reset sets the backing
    /// field back to null.
    /// </summary>
    static public Mission_datas AllMissionDatas
    {
        get
        {
            if (_missionDatas == null)
            {
                _missionDatas = new Mission_datas();
                _missionDatas.GetAll();
            }
            return _missionDatas;
        }

    }

    /// <summary>
    /// A definition qualifies when the given house meets its House_req and its Type is either -1,
    /// which matches every channel, or the current channel type.
    /// </summary>
    private static List<Mission_data> HouseMisionDatas(int house)
    {
        return AllMissionDatas.FindAll(md =>
            md.House_req <= house &&
            (md.Type==-1|| md.Type==(int)Engine.GetChannelType())
            );
    }
    /// <summary>
    /// Builds a new collection on each call and, unlike AllMissionDatas, caches nothing.
    /// </summary>
    public static Mission_datas GetAll()
    {
        Mission_datas datas = new Mission_datas();
        datas.GetAll();

        return datas;
    }
    /// <summary>
    /// Drops the definition cache, the active-mission caches and availableMissions, so the next
    /// AllMissionDatas access reloads the definitions.
    /// </summary>
    public static void Reset()
    {
        _missionDatas = null;
        activeMissions = null;
        activeMissionsDatas = null;
        availableMissions = null;
    }
    /// <summary>
    /// A null definition gives null and writes nothing. Otherwise it saves a new row for the
    /// current savegame with zero progress and unset flags.
    /// </summary>
    static public Mission CreateMissionFromData(Mission_data mdata)
    {
        if (mdata == null)
        {
            return null;
        }

        Mission m = new Mission();
        m.Claimed = 0;
        m.Completed = 0;
        m.Id_savegame = Engine.GetSavegame();
        m.Id_mission = mdata.Id;
        m.Progress = 0;
        m.Progress_extra = 0;
        m.Save();

        return m;
    }
    /// <summary>
    /// Returns the first definition for the current house whose saved row in this savegame is
    /// missing or not yet claimed. Only the first matching row is checked.
    /// </summary>
    static public Mission_data GetFirstMissionByType(MType type)
    {
        List<Mission_data> mdatas = HouseMisionDatas(Engine.Get().current_house);
        foreach (Mission_data md in mdatas)
        {
            DAO.Missions missions = new DAO.Missions();
            missions.FillData(o => o.Id_mission == md.Id && o.Id_savegame == Engine.GetSavegame());
            if (missions.Count > 0 && missions[0].Claimed == 1)
                continue;
            else
                return md;
        }
        return null;
    }

    /// <summary>
    /// Returns row Ids, not definition Ids. Only the first definition with the given objective is
    /// matched, and only rows that GetActiveMissions currently returns are kept.
    /// </summary>
    static public List<int> GetIdMissionFromObjectiveString(string objective)
    {
        List<int> ret = new List<int>();
        Mission_datas mdatas = new Mission_datas();
        mdatas.GetAll();
        mdatas.FillData(o => o.Objective == objective);
        if (mdatas.Count > 0)
        {
            DAO.Missions missions = GetActiveMissions();
            missions.ForEach(oo =>
            {
                if (mdatas[0].Id == oo.Id_mission)
                {
                    ret.Add((int)oo.Id);
                }
            });
        }
        return ret;
    }

    /// <summary>
    /// Looks up each active row's definition and returns the first row whose definition Type equals
    /// the enum value.
    /// </summary>
    [System.Obsolete]
    static public Mission GetActiveMissionByType(MType type)
    {
        DAO.Mission_data missionData = new DAO.Mission_data();
        DAO.Missions missions = GetActiveMissions();
        foreach (Mission m in missions)
        {
            missionData = DAO.DAOExcel.Mission_data.getByid(m.Id_mission);

            if (missionData.Type == (int)type)
            {
                return m;
            }
        }

        return null;
    }

    public static Mission_data GetMissionData(long idData)
    {
        return AllMissionDatas.Find(md => md.Id == idData);
    }

    /// <summary>
    /// Looks up by row Id among active rows only, so a completed row gives null here.
    /// </summary>
    static public Mission GetMission(long idMission)
    {
        DAO.Missions missions = GetActiveMissions();
        return missions.Find(m => m.Id == idMission);
    }

    /// <summary>
    /// Looks up by row Id among rows that are both completed and claimed.
    /// </summary>
    static public Mission GetCompleteMission(long idMission)
    {
        DAO.Missions missions = GetCompleteMissions();
        return missions.Find(m => m.Id == idMission);
    }
    /// <summary>
    /// The id list is limited to definitions whose House_req the current house meets, so rows from
    /// locked houses are left out.
    /// </summary>
    static public DAO.Missions GetCompleteMissions()
    {
        Mission_datas mdatas = new Mission_datas();
        mdatas.FillData(o => o.House_req <= Engine.Get().current_house);
        List<long> ids = new List<long>();
        foreach (Mission_data datas in mdatas)
        {
            ids.Add(datas.Id);
        }
        if (completeMissions == null)
            completeMissions = new DAO.Missions();
        // Keeps only rows of this savegame that are both completed and claimed.
        completeMissions.FillData(o => o.Id_savegame == Engine.GetSavegame() && o.Completed == 1 && o.Claimed==1 && ids.Contains(o.Id_mission));

        // Any row with Id_mission 27 is deleted from storage as well as removed from the
        // collection, so it never comes back to callers.
        Mission m = completeMissions.Find(mm => mm.Id_mission == 27);
        if (m != null)
        {
            m.Delete();
            completeMissions.Remove(m);
        }
        return completeMissions;
    }

    /// <summary>
    /// Gathers definition ids for the current house, then refills the shared activeMissions
    /// collection with this savegame's rows that are not completed. The Claimed flag plays no part
    /// here.
    /// </summary>
    static public DAO.Missions GetActiveMissions()
    {
        Mission_datas mdatas = new Mission_datas();
        mdatas.FillData(o => o.House_req <= Engine.Get().current_house);
        List<long> ids = new List<long>();
        foreach (Mission_data datas in mdatas)
        {
            ids.Add(datas.Id);
        }
        if (activeMissions == null)
            activeMissions = new DAO.Missions();
        activeMissions.FillData(o => o.Id_savegame == Engine.GetSavegame() && o.Completed == 0 && ids.Contains(o.Id_mission));

        // As in GetCompleteMissions, a row for mission 27 is deleted from storage and removed from
        // the list.
        Mission m = activeMissions.Find(mm => mm.Id_mission == 27);
        if (m != null)
        {
            m.Delete();
            activeMissions.Remove(m);
        }
        return activeMissions;
    }

    /// <summary>
    /// Only the first active row counts.
    /// </summary>
    static public Mission GetActiveMission()
    {
        DAO.Missions activeMissions = GetActiveMissions();

        if (activeMissions != null && activeMissions.Count > 0)
        {
            Mission_data MD = GetMissionData(activeMissions[0].Id_mission);
            // A go-to-school mission that is still open after the player has left house 0 is
            // closed on the spot: it is marked completed and claimed, saved and announced, and
            // null is returned so the caller picks a new mission.
            if (MD.Objective == MIS_GO_SCHOOL && Engine.Get() != null && Engine.Get().current_house != 0)
            {
                activeMissions[0].Completed = 1;
                activeMissions[0].Claimed = 1;
                activeMissions[0].Save();
                SendMissionCompletedNotification(activeMissions[0]);
                return null;
            }
            return activeMissions[0];
        }

        return null;
    }

    /// <summary>
    /// Loads the row by its Id and returns false when none exists. Otherwise it hands the row to
    /// the overload below.
    /// </summary>
    static public bool ClaimMission(int idMission)
    {
        DAO.Missions missions = new DAO.Missions();
        missions.FillData(o => o.Id == idMission);
        if (missions.Count == 0)
            return false;

        return ClaimMission(missions[0]);
    }

    /// <summary>
    /// Returns false for null or already claimed rows, so a repeated claim grants XP only once.
    /// </summary>
    static public bool ClaimMission(Mission mission)
    {
        if (mission == null || mission.Claimed == 1)
        {
            return false;
        }
        mission.Claimed = 1;
        mission.Save();
        DAO.Mission_data mdata = DAO.DAOExcel.Mission_data.getByid(mission.Id_mission);
        // The XP is added only when the effect callback runs, not at claim time. The effect starts
        // 0.6 units above the first player's BipedBones transform.
        UISpawner.StartExpFX(Game.instance.player[0].gameObject.GetComponentInChildren<BipedBones>().transform.position + Vector3.up * 0.6f, () =>
        {
            // The reward is a percentage of the XP gap to the next level. For example, with
            // thresholds of 1000 and 1600 the gap is 600, and a Rewardxp_perc of 25 gives
            // 600*25/100 = 150, using integer division.
            long totalxp = YoutuberController.getExperienciePerLevel(Engine.Get().youtuber.GetLevel() + 1) - YoutuberController.getExperienciePerLevel(Engine.Get().youtuber.GetLevel());
            totalxp = (totalxp * mdata.Rewardxp_perc) / 100;
            Engine.Get().youtuber.AddMainExp(totalxp);
        }, YoutubersEnums.FXType.xp, null, false);
        return true;
    }

    /// <summary>
    /// Refreshes the active rows, then maps each one to its definition in the same order. When the
    /// result would be empty it returns null.
    /// </summary>
    static public Mission_datas GetActiveMissionDatas()
    {
        if (activeMissionsDatas == null)
        {
            activeMissionsDatas = new Mission_datas();
        }

        GetActiveMissions();

        activeMissionsDatas.Clear();

        activeMissionsDatas = new Mission_datas();

        if (activeMissions != null)
        {
            foreach (Mission mis in activeMissions)
            {
                Mission_data missionData = DAO.DAOExcel.Mission_data.getByid(mis.Id_mission);

                activeMissionsDatas.Add(missionData);
            }
        }

        if (activeMissionsDatas.Count > 0)
        {
            return activeMissionsDatas;
        }

        return null;
    }
    /// <summary>
    /// Works the same way for completed and claimed rows, and likewise returns null instead of an
    /// empty collection.
    /// </summary>
    static public Mission_datas GetCompleteMissionDatas()
    {
        if (completeMissionsDatas == null)
        {
            completeMissionsDatas = new Mission_datas();
        }

        GetCompleteMissions();

        completeMissionsDatas.Clear();

        completeMissionsDatas = new Mission_datas();

        foreach (Mission mis in completeMissions)
        {
            Mission_data missionData = DAO.DAOExcel.Mission_data.getByid(mis.Id_mission);

            completeMissionsDatas.Add(missionData);
        }

        if (completeMissionsDatas.Count > 0)
        {
            return completeMissionsDatas;
        }

        return null;
    }

    /// <summary>
    /// Applies the same progress to every active row found for the objective, and does nothing when
    /// none is found.
    /// </summary>
    public static void SetProgressByObjective(string objective, int progress)
    {
        List<int> ids = GetIdMissionFromObjectiveString(objective);
        if (ids.Count < 1)
            return;

        for (int i = 0; i < ids.Count; i++)
        {
            SetProgress(ids[i], progress);
        }
    }

    /// <summary>
    /// Incremental definitions add to the stored progress, and the others overwrite it. For
    /// example, with Milestone 3 and Incremental 1, progress 2 plus a call with 1 gives 3, which
    /// completes the mission.
    /// </summary>
    public static void SetProgress(int idMission, int progress)
    {
        DAO.Mission mission = DAO.DAOExcel.Mission.getByid(idMission);
        DAO.Mission_data mdata = DAO.DAOExcel.Mission_data.getByid(mission.Id_mission);

        if (mdata.Incremental == 1)
        {
            mission.Progress += progress;
        }
        else
        {
            mission.Progress = progress;
        }

        if (mission.Progress >= mdata.Milestone)
        {
            mission.Completed = 1;
            // The completion popup and event only appear when a Game instance exists. The popup's
            // claim goes through the Missions instance, so its lastMission is recorded.
            if (Game.instance != null)
            {
                UISpawner.ShowMissionComplete(LocaleManager.getLiteral(mdata.Objective + "_title"), null, true, () =>
                {
                    Engine.Get().missions.ClaimMission((int)mission.Id);
                });
                EventMessagingManager.TriggerEvent(new EventMissionComplete(mission.Id));
            }
        }

        // The row is saved whether or not it completed.
        mission.Save();
        // Sent only when this update reached the milestone.
        if (mission.Progress >= mdata.Milestone)
            SendMissionCompletedNotification(mission);
    }

    /// <summary>
    /// Uses the same add-or-overwrite rule on Progress_extra, but never checks the milestone or
    /// completes the mission.
    /// </summary>
    public static void SetExtraProgress(int idMission, int progress)
    {
        DAO.Mission mission = DAO.DAOExcel.Mission.getByid(idMission);
        DAO.Mission_data mdata = DAO.DAOExcel.Mission_data.getByid(mission.Id_mission);
        if (mdata.Incremental == 1)
        {
            mission.Progress_extra += progress;
            mission.Save();
        }
        else
        {
            mission.Progress_extra = progress;
            mission.Save();
        }
    }

    /// <summary>
    /// The title uses the "_mission_completed" key. The description key is the definition's
    /// Objective followed by "_objective".
    /// </summary>
    static public void SendMissionCompletedNotification(Mission mission)
    {
        UINotification.Data nd = new UINotification.Data(UINotification.EType.MISSION_COMPLETED);
        nd.title = LocaleManager.getLiteral("_mission_completed");
        nd.des = LocaleManager.getLiteral(DAOExcel.Mission_data.getByid(mission.Id_mission).Objective + "_objective");
        UIController.instance.uiNotificationsManager.EnqueueNotification(nd);
    }

    /// <summary>
    /// Sets the flag directly, without the XP reward that ClaimMission grants.
    /// </summary>
    public static void SetClaimed(int id)
    {
        DAO.Mission mission = DAO.DAOExcel.Mission.getByid(id);
        mission.Claimed = 1;
        mission.Save();
    }

    /// <summary>
    /// Compares progress with the milestone and ignores the stored Completed flag.
    /// </summary>
    public static bool CheckIfCompleted(int id)
    {
        DAO.Mission mission = DAO.DAOExcel.Mission.getByid(id);
        DAO.Mission_data mdata = DAO.DAOExcel.Mission_data.getByid(mission.Id_mission);

        if (mission.Progress >= mdata.Milestone)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Returns the first definition of the type that has no row in this savegame or whose first row
    /// is not completed. Claiming plays no part here.
    /// </summary>
    static public Mission_data GetNextMissionByType(MType type)
    {
        if (availableMissions.ContainsKey(type) == false || availableMissions.Count == 0)
            return null;
        foreach (Mission_data mdata in availableMissions[type])
        {
            DAO.Missions missions = new DAO.Missions();
            missions.FillData(o => o.Id_savegame == Engine.GetSavegame() && o.Id_mission == mdata.Id);
            if ((missions.Count > 0 && missions[0].Completed != 1) || missions.Count == 0)
                return mdata;
        }
        return null;
    }

    /// <summary>
    /// Candidates must match the channel type exactly, so definitions with Type -1 are never chosen
    /// here. Each known objective is then gated by a progress element, a talent unlock or a
    /// completed story step, while gameplay, buy game, cover, buy song and advice need no gate.
    /// Objectives not listed are never picked.
    /// </summary>
    static public Mission_data GetRandomMission(Mission _last = null)
    {
        Mission_data ret = null;
        List<Mission_data> avalaibles = new List<Mission_data>();
        List<Mission_data> all = HouseMisionDatas(Engine.Get().current_house).FindAll(md => md.Type == (int)Engine.GetChannelType());
        for (int i = 0; i < all.Count; i++)
        {
            if (all[i].Objective == MIS_1ST_IMPRESSION && Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.VideoFirstImpresions))
            {
                avalaibles.Add(all[i]);
            }
            else if (all[i].Objective == MIS_UPLOAD_VLOG && Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.Vlog))
            {
                avalaibles.Add(all[i]);
            }
            else if (all[i].Objective == MIS_UPLOAD_UNBOXING && Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.Unboxing))
            {
                avalaibles.Add(all[i]);
            }
            else if (all[i].Objective == MIS_UPLOAD_TUTORIAL && Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.VideoTutorials))
            {
                avalaibles.Add(all[i]);
            }
            else if (all[i].Objective == MIS_UPLOAD_LIVE_GAMING_FRIENDS && Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.LiveGamingFriend))
            {
                avalaibles.Add(all[i]);
            }
            else if (all[i].Objective == MIS_UPLOAD_TAGS && Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.VideoTAGs))
            {
                avalaibles.Add(all[i]);
            }
            else if (all[i].Objective == MIS_UPLOAD_INTERVIEW && Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.VideoInterview))
            {
                avalaibles.Add(all[i]);
            }
            else if (all[i].Objective == MIS_UPLOAD_GAMEPLAY)
            {
                avalaibles.Add(all[i]);
            }
            else if (all[i].Objective == MIS_BUY_GAME)
            {
                avalaibles.Add(all[i]);
            }
            else if (all[i].Objective == MIS_UPLOAD_COVER)
            {
                avalaibles.Add(all[i]);
            }
            else if (all[i].Objective == MIS_UPLOAD_ORIGINAL_SONG && Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.OriginalSong))
            {
                avalaibles.Add(all[i]);
            }
            else if (all[i].Objective == MIS_UPLOAD_MUSIC_LESSON && Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.MusicLesson))
            {
                avalaibles.Add(all[i]);
            }
            else if (all[i].Objective == MIS_UPLOAD_VIDEOCLIP && Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.VideoClip))
            {
                avalaibles.Add(all[i]);
            }
            else if (all[i].Objective == MIS_UPLOAD_CONCERT_LIVE && Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.ConcertLive))
            {
                avalaibles.Add(all[i]);
            }
            else if (all[i].Objective == MIS_GO_CONCERT && Engine.Get().narrativa.IsPasoCompleted(11))
            {
                avalaibles.Add(all[i]);
            }
            else if (all[i].Objective == MIS_BUY_SONG)
            {
                avalaibles.Add(all[i]);
            }
            else if (all[i].Objective == MIS_UPLOAD_ADVICE)
            {
                avalaibles.Add(all[i]);
            }
            else if (all[i].Objective == MIS_UPLOAD_RECIPE && Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.Receta))
            {
                avalaibles.Add(all[i]);
            }
            else if (all[i].Objective == MIS_UPLOAD_KYARABEN && Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.Kyaraben))
            {
                avalaibles.Add(all[i]);
            }
            else if (all[i].Objective == MIS_UPLOAD_SPEED_COOK && Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.SpeedCook))
            {
                avalaibles.Add(all[i]);
            }
            else if (all[i].Objective == MIS_UPLOAD_TASTING_MENU && Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.Menu))
            {
                avalaibles.Add(all[i]);
            }
            else if (all[i].Objective == MIS_UPLOAD_CULINARY_TECHNIQUE && Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.RepasandoTecnicas))
            {
                avalaibles.Add(all[i]);
            }
            else if (all[i].Objective == MIS_GO_RESTAURANT && Engine.Get().narrativa.IsPasoCompleted(11))
            {
                avalaibles.Add(all[i]);
            }
        }
        // Removes every candidate that shares the previous mission's objective, not just the same
        // definition, so the same objective is not given twice in a row.
        if (_last != null)
        {
            Mission_data _m = HouseMisionDatas(Engine.Get().current_house).Find(md => md.Id == _last.Id_mission);
            if (_m != null)
            {
                for (int i = 0; i < avalaibles.Count;)
                {
                    if (avalaibles[i].Objective == _m.Objective)
                    {
                        avalaibles.RemoveAt(i);
                    }
                    else
                        i++;
                }
            }
        }
        if (avalaibles.Count > 0)
        {
            // The upper bound of UnityEngine.Random.Range for ints is exclusive, so any index from
            // 0 to Count-1 can be chosen.
            ret = avalaibles[UnityEngine.Random.Range(0, avalaibles.Count)];
            return ret;
        }
        // Cooking channels fall back to the advice mission even when it was just filtered out.
        // Other channels get null.
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
        {
            return all.Find(mission => mission.Objective == MissionDAO.MIS_UPLOAD_ADVICE);
        }
        return null;
    }
}
