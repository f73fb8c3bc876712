/*
 * Loads life objectives from the database once and groups them by perk into LifeFeature entries.
 * It keeps those matching the youtuber's perk as the player's own objectives, keyed by their
 * Objetivo string. Progress lives in per-savegame count rows, one per tier. The number of rows
 * marked Complete is the current tier, and the semicolon-separated Milestone holds each tier's
 * target. Updates create the current tier's row if it is missing, add to or set its progress, and
 * announce a reached tier while opening the next tier's row. ClaimReward marks the row complete
 * and grants experience. Init must run first, because it fills the objective lists.
 */
using System;
using System.Collections.Generic;
using DAO;
using UnityEngine;

public class LifeObjectivesDAO {

    public const string OBJ_VISUALIZACINES = "obj_visualizaciones";
    public const string OBJ_SUSCRIPTORES = "obj_subscriptores";
    public const string OBJ_CAJA = "obj_caja";
    public const string OBJ_ACCION_MARCA = "obj_accion_marca";
    public const string OBJ_AMIGOS = "obj_amigos";
    public const string OBJ_CHATS = "obj_chats";
    public const string OBJ_VIDEOS = "obj_videos";
    public const string OBJ_EXAMEN = "obj_examen";
    public const string OBJ_CURSOS = "obj_cursos";
    public const string OBJ_PARTIES = "obj_fiestas";
    public const string OBJ_PHOTOCALL = "obj_photocall";
    public const string OBJ_DATES = "obj_citas";
    public const string OBJ_KISSES = "obj_besos";

    /// <summary>
    /// Keyed by the perk's integer value; each entry holds every objective for that perk, not only
    /// the player's.
    /// </summary>
    public Dictionary<int, LifeFeature> features;
    public Life_objectives objectives;
    public Life_objective_counts objectiveCounts;
    /// <summary>
    /// Only objectives whose Rasgo equals the youtuber's perk at the first Init; Add throws if two
    /// of them share an Objetivo.
    /// </summary>
    public Dictionary<string, Life_objective> myObjectives;

    /// <summary>
    /// Guards the database load, so later Init calls only reload counts and the perk reward.
    /// </summary>
    bool initialized;
    /// <summary>
    /// Cached good perk reward; 0 means it has not been computed yet.
    /// </summary>
    float perkRewardGood;
    public LifeObjectivesDAO() {
        myObjectives = new Dictionary <string, Life_objective>();
        objectives = new Life_objectives();
        objectiveCounts = new Life_objective_counts();
        features = new Dictionary<int, LifeFeature>();
    }

    public void Init() {
        if(!initialized) {
            // DB
            objectives.GetAll();

            foreach(Life_objective o in objectives) {
                YoutuberDAO.Perks p = (YoutuberDAO.Perks) o.Rasgo;
                int v = (int) p;
                // Objectives with an Undefined perk end up in neither features nor myObjectives.
                if(v == (int) YoutuberDAO.Perks.Undefined)
                    continue;
                if(!features.ContainsKey(v)) {
                    LifeFeature f = new LifeFeature(v);
                    features.Add(f.id, f);
                }
                features[v].objectives.Add(o);

                // Because this block runs once, a later perk change does not rebuild myObjectives.
                if(Game.instance.GetEngine().youtuber.perks == p) {
                    myObjectives.Add(o.Objetivo, o);
                }
            }

            initialized = true;
        }
        RechargeMyData();
        CalculatePerkReward();
    }

    /// <summary>
    /// Reloads this savegame's count rows, then calls CheckObjective with 0 for each objective that
    /// has no open (Complete == 0) row. For an owned objective with tiers left, that call creates
    /// the row and calls back here. The recursion stops once every such objective has an open row;
    /// unowned objectives are ignored.
    /// </summary>
    public void RechargeMyData() {
        objectiveCounts.FillData(ob => ob.Id_savegame == Engine.GetSavegame(), null, -1, false);
        foreach(Life_objective dobj in objectives) {
            if(objectiveCounts.Find(o => o.Id_objetivo == dobj.Id && o.Complete == 0) == null) {
                CheckObjective(dobj.Objetivo, 0);
            }
        }
    }

    public Life_objective GetObjective(string rel) {
        foreach(Life_objective o in objectives) {
            if(rel== o.Objetivo) {
                return o;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the row whose Tier equals the number of completed rows, i.e. the tier in progress;
    /// with tiers 0 and 1 complete it looks for tier 2, and returns null if no such row exists.
    /// </summary>
    public Life_objective_count GetObjectiveCount(string rel) {
        Life_objective objetivo = GetObjective(rel);
        int tier = GetObjectiveTier(rel);
        foreach(Life_objective_count obc in objectiveCounts) {
            if(objetivo.Id == obc.Id_objetivo && obc.Tier == tier) {
                return obc;
            }
        }
        return null;
    }

    /// <summary>
    /// Counts Complete rows; two claimed tiers give tier 2.
    /// </summary>
    public int GetObjectiveTier(string rel) {
        int amount = 0;
        Life_objective objetivo = GetObjective(rel);
        amount = objectiveCounts.FindAll(o => o.Id_objetivo == objetivo.Id && o.Complete == 1).Count;
        return amount;
    }

    public bool areAllTiersCompleted(string rel) {
        int amount = 0;
        Life_objective objetivo = GetObjective(rel);
        amount = objectiveCounts.FindAll(o => o.Id_objetivo == objetivo.Id && o.Complete == 1).Count;
        // The milestone count is the tier count; "10;50;100" gives 3, so all tiers are done once
        // three rows are complete.
        int maxTier = objetivo.Milestone.Split(';').Length;

        if(maxTier <= amount)
            return true;
        else
            return false;
    }

    public float GetObjectivePercentage(string rel) {
        if(myObjectives.ContainsKey(rel)) {
            Life_objective_count objc = GetObjectiveCount(rel);
            if(objc != null) {
                // Progress over the current tier's milestone: progress 30 at tier 1 of "10;50;100"
                // gives 0.6. Unowned objectives or a missing row give 0.
                return objc.Progress / float.Parse(myObjectives[rel].Milestone.Split(';')[objc.Tier]);
            }
        }
        return 0;
    }

    /// <summary>
    /// The one-argument form adds one unit of progress.
    /// </summary>
    public void CheckObjective(string rel) {
        if(myObjectives.ContainsKey(rel)) {
            CheckObjective(rel, 1);
        }
    }

    // Aumenta el progreso del objetivo
    public void CheckObjective(string rel, float quant) {
        InternalUpdateValueObjective(rel, quant);
    }

    // Establece el progreso del objetivo
    public void SetValueObjective(string rel, float quant) {
        InternalUpdateValueObjective(rel, quant, true);
    }

    void InternalUpdateValueObjective(string rel, float quant, bool overrideResult = false) {
        if(myObjectives.ContainsKey(rel)) {
            Life_objective objetivo = GetObjective(rel);
            Life_objective_count objc = GetObjectiveCount(rel);
            bool addMisionFeched = false;

            // A row is created only while tiers remain, and its tier is the number of already
            // claimed tiers.
            if(objc == null && objetivo.Milestone.Split(';').Length > GetObjectiveTier(rel)) {
                objc = new Life_objective_count();
                objc.Id_savegame = Engine.GetSavegame();
                objc.Id_objetivo = objetivo.Id;
                objc.Tier = GetObjectiveTier(rel);
                addMisionFeched = true;

                EventMessagingManager.TriggerEvent(new EventMissionRefresh());
            }
            float prog = 0;
            if(objc != null && objc.Complete == 0) {
                // A reached tier gets its next tier's row when announced, so one with that row is not
                // announced again; a tier reached by carried-over progress still is. The last tier
                // has no next row and is announced on each update until claimed.
                bool announced = objectiveCounts.Exists(o => o.Id_objetivo == objetivo.Id && o.Tier == objc.Tier + 1);
                string[] milestones = objetivo.Milestone.Split(';');

                // Incremental objectives add quant, or under SetValueObjective keep the larger of
                // stored progress and quant; others take quant as is.
                if(objetivo.Incremental>0) {
                    prog = objc.Progress;
                    if(overrideResult) {
                        prog = Mathf.Max(prog, quant);
                    } else {
                        prog += quant;
                    }
                } else {
                    prog = quant;
                }
                // Stored progress never drops: stored 8 with a non-incremental quant of 5 stays 8.
                objc.Progress = Mathf.Max(objc.Progress, prog);

                float milestoneToreach = float.Parse(milestones[objc.Tier]);

                objc.Save();
                bool isCompleted = !announced && (objc.Complete == 1 || GetObjectivePercentage(rel) >= 1);
                if(isCompleted) {
                    UISpawner.ShowMissionComplete(LocaleManager.getLiteral(rel + "_title"), null, true, null, "_mission_completed");
                    EventMessagingManager.TriggerEvent(new EventMissionComplete( rel));
                } else {
                    EventMessagingManager.TriggerEvent(new EventMissionRefresh());
                }
                
                // The next tier's row starts with this progress, so a surplus carries over. With
                // "10;50", reaching 60 at tier 0 opens tier 1 already at 60, which meets its
                // milestone.
                if(isCompleted && milestones.Length > objc.Tier + 1) {
                    Life_objective_count objc2 = new Life_objective_count();
                    objc2.Id_savegame = Engine.GetSavegame();
                    objc2.Id_objetivo = objetivo.Id;
                    objc2.Tier = objc.Tier + 1;
                    objc2.Progress = prog;
                    objc2.Save();
                }
                // Reloads so the rows just saved are seen by the next lookups.
                if(addMisionFeched || isCompleted) {
                    RechargeMyData();
                }
            }

            // Fires for every owned objective, even when no row changed.
            if(OnUpdateObjective != null) {
                OnUpdateObjective();
            }
        }
    }

    /// <summary>
    /// Does nothing without a player or youtuber, or unless the tier in progress has reached its
    /// milestone.
    /// </summary>
    public void ClaimReward(string rel) {
        if(Game.instance == null || Game.instance.player == null || Game.instance.player.Length <= 0) {
            return;
        }
        if(Engine.Get().youtuber == null) {
            return;
        }
        if(GetObjectivePercentage(rel) >= 1) {
            Life_objective objective = GetObjective(rel);
            Life_objective_count objc = GetObjectiveCount(rel);
            Vector3 pos = Vector3.zero;
            if(Game.instance != null && Game.instance.player[0] != null) {
                pos = Game.instance.player[0].gameObject.GetComponentInChildren<BipedBones>().transform.position;
            }

            // Experience is granted in the effect's callback. It is Rewardxp_perc percent of the
            // gap between the current and next level thresholds: thresholds 1000 and 1500 with 20
            // give 100. Long division truncates.
            UISpawner.StartExpFX(pos + Vector3.up * 0.6f, () => {
                long reward = YoutuberController.getExperienciePerLevel(Engine.Get().youtuber.GetLevel() + 1)-(YoutuberController.getExperienciePerLevel(Engine.Get().youtuber.GetLevel()));
                reward = (reward * objective.Rewardxp_perc) / 100;

                Engine.Get().youtuber.AddMainExp(reward);
            }, YoutubersEnums.FXType.xp, null, false);

            if(objc != null) {
                // Marking the row complete raises GetObjectiveTier by one, and the reload then
                // opens the next tier's row if there is one.
                objc.Complete = 1;
                objc.Save();
            }

            RechargeMyData();

            if(OnObjectiveCompleted != null) {
                OnObjectiveCompleted(objective);
            }

            if(CheckAllObjectivesCompleted()) {
                if(OnAllObjectivesCompleted != null) {
                    OnAllObjectivesCompleted();
                }
            }
        }
    }

    /// <summary>
    /// True only when every owned objective has all its tiers claimed; false when there are no
    /// owned objectives.
    /// </summary>
    public bool CheckAllObjectivesCompleted() {
        int claimedRewards = 0;
        foreach(string relation in myObjectives.Keys) {
            Life_objective_count objc = GetObjectiveCount(relation);
            if(areAllTiersCompleted(relation)) {
                claimedRewards++;
            }
        }

        return claimedRewards > 0 && claimedRewards >= myObjectives.Count;
    }

    /// <summary>
    /// Situations passed to GetPerkPowerup.
    /// </summary>
    public enum Recompensas{
        PercentageVideoViews,
        VideoEnergy,
        VideoRewrds,
        ShopPrices,
        FriendsProgress,
        StudyTime,
        PartyReward,
        NoPartyMood,
        MoreThanFriendsProgress
    }

    /// <summary>
    /// OnObjectiveCompleted receives the claimed objective; OnAllObjectivesCompleted follows it
    /// once every owned objective is fully claimed.
    /// </summary>
    public event Action<Life_objective> OnObjectiveCompleted;
    public event Action OnAllObjectivesCompleted;
    public event Action OnUpdateObjective;


    public float GetPerkPowerup(Recompensas situation) {
        float powerup = 0;
        return powerup;
    }

    /// <summary>
    /// The bad perk reward is a fixed -0.1. The good one is computed on demand only while the cache
    /// is 0, and otherwise at Init.
    /// </summary>
    public float GetPerkreward(bool isGood) {
        if(isGood) {
            if(perkRewardGood==0)
                CalculatePerkReward();
            return perkRewardGood;
        } else {
            return -0.1f;
        }
    }

    /// <summary>
    /// The good perk reward starts at 0.05 and adds 0.05 for each owned objective with at least
    /// one claimed tier; with two such objectives it is 0.15.
    /// </summary>
    float CalculatePerkReward() {
        float maximo = 0.05f;
        foreach(string relation in myObjectives.Keys) {
            Life_objective_count objc = GetObjectiveCount(relation);
            if(GetObjectiveTier(relation) > 0) {
                maximo += 0.05f;
            }
        }
        perkRewardGood = maximo;

        return perkRewardGood;
    }
}

/// <summary>
/// Groups the objectives that share a perk, with id holding the perk's integer value.
/// </summary>
public class LifeFeature {
    public int id;
    public List<Life_objective> objectives;

    public LifeFeature(int _id) {
        id = _id;
        objectives = new List<Life_objective>();
    }
}
