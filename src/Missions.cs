/*
 * Holds the single active mission of a running game together with the last claimed one.
 * ReloadMissions replaces the active mission whenever MissionDAO no longer returns it as active,
 * preferring the go-to-school mission while the player is in house 0 and otherwise a random
 * mission that avoids the last objective.
 */
using DAO;
using System.Collections.Generic;

public class Missions
{
    public Mission activeMission;

    /// <summary>
    /// Set only by ClaimMission, so it holds the mission that was active at the last claim.
    /// </summary>
    private Mission lastMission;

    public Missions()
    {
    }
    public void PreloadMissions()
    {
        activeMission = MissionDAO.GetActiveMission();
        if (activeMission == null)
        {
            Mission_data md = MissionDAO.GetRandomMission();
            // GetRandomMission is called without a previous mission here, so this loop retries
            // until it draws a definition other than the last one.
            while (lastMission != null && md != null && md.Id == lastMission.Id_mission)
            {
                md = MissionDAO.GetRandomMission();
            }
            activeMission = MissionDAO.CreateMissionFromData(md);
        }
    }
    public void ReloadMissions()
    {
        activeMission = MissionDAO.GetActiveMission();
        if (activeMission == null)
        {
            Mission_data md;
            Mission_data missionGoToSchool = MissionDAO.AllMissionDatas.Find(m => m.Objective == MissionDAO.MIS_GO_SCHOOL);
            // In house 0, the go-to-school mission is given unless the last claimed mission
            // already was that one.
            if (Engine.Get().current_house == 0 && lastMission != null && missionGoToSchool != null && lastMission.Id_mission != missionGoToSchool.Id)
            {
                md = MissionDAO.AllMissionDatas.Find(m => m.Objective == MissionDAO.MIS_GO_SCHOOL);
            }
            else if (lastMission != null)
            {
                md = MissionDAO.GetRandomMission(lastMission);
            }
            else
            {
                md = MissionDAO.GetRandomMission();
            }
            activeMission = MissionDAO.CreateMissionFromData(md);
            // The refresh event fires only when a new mission row was actually created.
            if (activeMission != null)
                EventMessagingManager.TriggerEvent(new EventMissionRefresh());
        }
    }

    public void SetProgressByObjective(string objective, int progress)
    {
        List<int> ids = MissionDAO.GetIdMissionFromObjectiveString(objective);
        if (ids.Count <= 0)
            return;
        // Progress only counts when the current active row is among the rows matched by the
        // objective.
        Mission am = activeMission;
        if (am != null && ids.Contains((int)am.Id))
        {
            SetProgress(progress);
        }
    }

    public bool ClaimMission(int idMission)
    {
        lastMission = activeMission;
        bool ret = MissionDAO.ClaimMission(idMission);
        return ret;
    }
    /// <summary>
    /// Needs a non-null activeMission. When the update completes the mission, the reload no longer
    /// finds it active and creates a replacement.
    /// </summary>
    public void SetProgress(int progress)
    {

        MissionDAO.SetProgress((int)activeMission.Id, progress);
        ReloadMissions();
    }


}
