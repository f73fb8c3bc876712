/*
 * Loads talent rows and the saved ranks into a TalentTree and writes rank changes back to the
 * database. loadTalents must run before rankUp or getConditionsAsString, which use talentTree
 * without a null check. A rank up is done in memory first through TalentTree.rankUp, then a talent
 * point is spent and the owned row is written.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DAO;

public class TalentTreeController
{
	public TalentTree talentTree;
	DAO.Talent_trees talentsBD;

	public TalentTreeController()
	{
	}

	public void loadTalents(ChannelDAO.ChannelType channeltype) {
		talentsBD = new DAO.Talent_trees();
		// Loads the rows of this channel type's tree together with every Type 2 row, whatever tree
		// it belongs to.
		talentsBD.FillData (o => o.Id_talenttree == (int)channeltype || o.Type == 2 );

		DAO.Talent_tree_owneds owneds = new DAO.Talent_tree_owneds();
		owneds.FillData (o => o.Id_savegame == Engine.GetSavegame());

		talentTree = new TalentTree();
		talentTree.InitializeTalents (talentsBD, owneds);
	}

	public static DAO.Talent_trees getChannelTalents() {
        DAO.Talent_trees talents = new DAO.Talent_trees();
        // Only the Type 1 rows of the current channel's tree.
        talents.FillData(o => o.Id_talenttree == (int)Engine.GetChannelType() && o.Type == 1);
        return talents;
    }
		
	/// <summary>
	/// Reads every owned row so that UpdateAutomaticTalents, which filters by savegame itself, can
	/// grant talents whose level was just reached; does nothing before loadTalents.
	/// </summary>
	public void OnLevelUp(){
		
		DAO.Talent_tree_owneds owneds = new DAO.Talent_tree_owneds();
		owneds.GetAll();
		if(talentTree != null){
			talentTree.UpdateAutomaticTalents(owneds);
		}
	}

	/// <summary>
	/// Reads the database rather than the in-memory tree; 0 when no row exists.
	/// </summary>
	public int getMeRank(int talent_id ) {
        DAO.Talent_tree_owneds owneds = new DAO.Talent_tree_owneds();
        owneds.FillData(o => o.Id_talent == talent_id && o.Id_savegame == Engine.GetSavegame());

        if (owneds.Count > 0)
        {
            return (int)owneds[0].Rank;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Gives the level part first, then the prerequisite names joined with the localized "or", in
    /// the form "level text. A or B".
    /// </summary>
    public string getConditionsAsString(Talent talent)
    {
        string textConditions = "";

        if (talent.conditions != null) {
            if (talent.conditions.requirementLevel > 0) {
                textConditions += LocaleManager.getLiteral("level_n", "n", talent.conditions.requirementLevel.ToString()) + ". ";
            }

            int i = 0;
            foreach (int id_c in talent.conditions.requirementTalents)
            {
                if (i > 0) textConditions += " " + LocaleManager.getLiteral("_OR") + " ";
                textConditions +=  LocaleManager.getLiteral(talentTree.talentsData[(TalentTree.TalentType)id_c].literal);
                i++;
            }
        }
        return textConditions;
    }

    /// <summary>
    /// Splits on both '#' and '.', so "2.5#9" gives [2, 5, 9]; an empty piece, as from a trailing
    /// '#', makes int.Parse throw.
    /// </summary>
    public List<int> getIdConditions(string idsBD)
    {
        List<int> aIds = new List<int>();

        if (String.IsNullOrEmpty(idsBD)) return aIds;

        if (!idsBD.Contains("#") && !idsBD.Contains(".") )
        {
            int id = int.Parse(idsBD);
            aIds.Add(id);
            return aIds;
        }
        else
        {
            int j = 0;
            string[] dismTemp = idsBD.Split('#', '.');
            foreach (string id in dismTemp)
            {
                aIds.Add(int.Parse(id));
                j++;
            }
            return aIds;
       }
    }

    /// <summary>
    /// isForced skips both the point check and spending a point. It returns true only when the
    /// owned row was saved, updating that row or creating one.
    /// </summary>
    public bool rankUp(int talent_id, bool isForced = false)
    {
        if(!talentTree.talentsData.ContainsKey((TalentTree.TalentType)talent_id)){
            return false;
        }
        int rankToSet = 1;
        if (!isForced && Game.instance.GetEngine().youtuber.talentPoints <= 0) return false;
        rankToSet = talentTree.talentsData[(TalentTree.TalentType)talent_id].rank+1;
        if (!talentTree.rankUp(talent_id, rankToSet)) return false;
            DAO.Talent_tree_owneds owneds = new DAO.Talent_tree_owneds();
            owneds.FillData (o => o.Id_talent == talent_id && o.Id_savegame == Engine.GetSavegame());
            if (owneds.Count > 0){
                if(isForced || Game.instance.GetEngine().youtuber.spendTalent()){
                    owneds[0].Rank = rankToSet;
                    owneds [0].Save ();
                    return true;
                }
            }else{
                if (isForced || Game.instance.GetEngine().youtuber.spendTalent()){
                    DAO.Talent_tree_owned owned_new = new DAO.Talent_tree_owned ();
                    owned_new.Id_talent = talent_id;
                    owned_new.Rank = rankToSet;
                    owned_new.Id_savegame = Engine.GetSavegame();
                    owned_new.Save ();
                    return true;
                }
            }
        return false;
    }
}
