/*
 * Keeps the in-memory talent tree: Talent objects built from database rows, keyed by
 * TalentTree.TalentType, with ranks taken from the savegame's owned rows. InitializeTalents fills
 * the dictionary, then works out availability once every talent is present, then grants automatic
 * talents. rankUp changes a rank in memory and recomputes availability for the whole tree. The
 * queries return 0 or false while the dictionary is unset or the type is missing, so they can run
 * before loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DAO;

/// <summary>
/// Requirement level 0 means no level needed; requirementTalents is an either-or list, met when any
/// one of the listed talents is at its max rank.
/// </summary>
public class TalentConditions
{
    public int requirementLevel = 0;
    public List<int> requirementTalents = new List<int>();
}

public class Talent
{
    public int id = 0, channel_id = 0;
    public int rank = 0, rankMax = 0;
    public string literal = "";
    /// <summary>
    /// This is the top-level TalentType, compared against AUTOMATIC, not the nested
    /// TalentTree.TalentType used as the dictionary key.
    /// </summary>
    public TalentType talentType;
    public bool isAvailable = false;
    public TalentConditions conditions = null;
    public int initialRank = 0;

    /// <summary>
    /// Req_talents that is empty or "0" adds no prerequisite, a plain number is parsed directly,
    /// and text with '#' or '.' is split by the controller, e.g. "3#7" gives [3, 7]; text that is
    /// not numeric makes int.Parse throw. The rank starts at initialRank, and InitializeTalents
    /// replaces it with a saved rank where one exists.
    /// </summary>
    public Talent(DAO.Talent_tree talentBD)
    {
        this.id = (int)talentBD.Id;
        this.channel_id = (int)talentBD.Id_talenttree;
        this.rankMax = (int)talentBD.Num_ranks;
        this.literal = talentBD.Literal;
        this.talentType = (TalentType)talentBD.Type;
        this.rank = 0;
        this.conditions = new TalentConditions();

        if ( !String.IsNullOrEmpty(talentBD.Req_talents) ) {
            if (talentBD.Req_talents != "0") {
                if (!talentBD.Req_talents.Contains("#") && !talentBD.Req_talents.Contains("."))
                {
                    this.conditions.requirementTalents.Add(int.Parse(talentBD.Req_talents));
                }
                else
                {
                    this.conditions.requirementTalents.AddRange(Game.instance.GetEngine().talentController.getIdConditions(talentBD.Req_talents));
                }
            }
        }

        this.conditions.requirementLevel = (int)talentBD.Req_level;
        this.initialRank = (int)talentBD.Rank_initial;
            this.rank = this.initialRank;
    }

}

public class TalentTree
{
    /// <summary>
    /// Values must equal the database row ids, since InitializeTalents casts each row's Id to this
    /// type to build its key.
    /// </summary>
    public enum TalentType {
        Gameplay = 1,
        PrimerasImpresiones = 2,
        Review = 3,
        Unboxing = 4,
        LiveGamingFriend = 5,
        Tutorial = 6,
        SpeedRun = 7,
        Casual = 8,
        Hardcore = 9,
        Lavia = 10,
        Patino = 11,
        EasterEgg = 12,
        OffPrice = 13,
        Viciadillo = 14,
        AmigoDeLasEditoras = 15,
        Capitulos = 16,
        AmistadesMarket = 17,
        ParaLaCaridad = 18,
        Vlog = 19,
        Lazy = 20,
        Hashtag = 21,
        Interview = 22,
        ConEstilo = 23,
        Tags = 24,
        ReferalMarketing = 25,
        Cover = 26,
        OriginalSong = 27,
        Melodico = 28,
        Cantante = 29,
        MusicLesson = 30,
        VideoClip = 31,
        Performance = 32,
        Dueto = 33,
        ConcertLive = 34,
        RockBand = 35,
        Classico = 36,
        Cantautor = 37,
        MastroInstrumental = 38,
        Modernillo = 39,
        Ritmico = 40,
        Telonero = 41,
        ConsejosCulinarios = 42,
        Receta = 43,
        Menu = 44,
        RepasandoTecnicas = 45,
        Kyaraben = 46,
        CocinandoCon = 47,
        SpeedCook = 48,
        IngredienteMas = 49,
        IngredienteMas2 = 50,
        Goloso = 51,
        Sibarita = 52,
        Gourmet = 53,
        Meticuloso = 54,
        GuruCocina = 55,
        ChefInvitado = 56
    };

    public Dictionary<TalentType, Talent> talentsData;

    /// <summary>
    /// Turns a rank into a bonus value; unowned talents, types not listed, Modernillo and
    /// AmigoDeLasEditoras give 0. Hardcore at rank 3 gives 30, OffPrice gives 10 at rank 1, 15 at
    /// rank 2 and 0 at other ranks, and Viciadillo gives a flat 5 at any positive rank.
    /// </summary>
    public int getValue(TalentType type){
        if (talentsData == null) {
            return 0;
        }
        if(!talentsData.ContainsKey(type)){
            return 0;
        }
        int value = 0;
        if (talentsData[type].rank > 0) {
            switch (type) {
                case TalentType.Modernillo:
                    break;
                case TalentType.Hardcore:
                case TalentType.Casual:
                    value = 10 * talentsData[type].rank;
                    break;
                case TalentType.Patino:
                case TalentType.Lavia:
                    value = 6 * talentsData[type].rank;
                    break;
                case TalentType.OffPrice:
                    //descuento 
                    if (talentsData[type].rank == 1) {
                        value = 10;
                    } else if (talentsData[type].rank == 2) {
                        value = 15;
                    } else {
                        value = 0;
                    }
                    break;
                case TalentType.EasterEgg:
                    value = 6 * talentsData[type].rank;
                    break;
                case TalentType.Viciadillo:
                    value = 5;
                    break;
                case TalentType.AmigoDeLasEditoras:
                    break;
                case TalentType.Cantante:
                case TalentType.Cantautor:
                    value = 6 * talentsData[type].rank;
                    break;
                case TalentType.Performance:
                    value = 10 * talentsData[type].rank;
                    break;
                case TalentType.Melodico:
                case TalentType.Ritmico:
                    value = 6 * talentsData[type].rank;
                    break;
                case TalentType.MastroInstrumental:
                    value = 6 * talentsData[type].rank;
                    break;
                case TalentType.Sibarita:
                case TalentType.Goloso:
                    value = 6 * talentsData[type].rank;
                    break;
                case TalentType.Meticuloso:
                case TalentType.Gourmet:
                    value = 6 * talentsData[type].rank;
                    break;
            }
        }
        return value;
    }

    public bool getProgress(TalentType type){
        if (talentsData == null)
        {
            return false;
        }
        if (!talentsData.ContainsKey(type))
        {
            return false;
        }
        return (talentsData[type].rank > 0);
    }

    /// <summary>
    /// True only when the talent is loaded and owned at rank 1 or more; a null entry counts as
    /// locked.
    /// </summary>
    public bool GetUnlockedValue(TalentType talent)
    {
        if ((talentsData == null)|| !talentsData.ContainsKey(talent)) return false;
        if (!talentsData.ContainsKey(talent) || talentsData[talent] == null) return false;
        if (talentsData[talent].rank > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Replaces the whole dictionary; if two rows share an id, the later one overwrites the
    /// earlier.
    /// </summary>
    public void InitializeTalents(DAO.Talent_trees talents, DAO.Talent_tree_owneds owneds) {
        talentsData = new Dictionary<TalentType, Talent>();

        foreach (DAO.Talent_tree talent in talents){

            TalentType talentType = (TalentType)talent.Id;

            Talent talentInArray = new Talent(talent);

            DAO.Talent_tree_owned talentOwned = owneds.Find(o => o.Id_talent == talentInArray.id);

            if(talentInArray.initialRank > 0 && talentInArray.rank < talentInArray.initialRank){
                if(talentOwned != null){
                    talentOwned.Rank = talentInArray.initialRank;
                    talentOwned.Save();
                }else{
                    talentOwned = new DAO.Talent_tree_owned();
                    talentOwned.Id_talent = talentInArray.id;
                    talentOwned.Rank = talentInArray.initialRank;
                    talentOwned.Id_savegame = Engine.GetSavegame();
                    talentOwned.Save();
                }
            }

            // A saved owned row wins over the row's initial rank.
            if(talentOwned != null){
                talentInArray.rank = (int)talentOwned.Rank;
            }

            if (!talentsData.ContainsKey(talentType)) {
                talentsData.Add (talentType, talentInArray);
            }else{
                talentsData[talentType] = talentInArray;
            }
        }

        // Availability is worked out only after the loop, because prerequisites are read from the
        // dictionary and may come later in the row list.
        foreach(KeyValuePair<TalentType, Talent> entry in talentsData)
        {
            entry.Value.isAvailable = checkAvailability(entry.Value.id);
        }

        UpdateAutomaticTalents(owneds);
    }

    /// <summary>
    /// Grants rank 1 to AUTOMATIC talents that have a level requirement and no prerequisite talents
    /// once the youtuber reaches that level, creating the owned row if needed; ranks already above
    /// 0 are left alone and none are lowered.
    /// </summary>
    public void UpdateAutomaticTalents (DAO.Talent_tree_owneds owneds){
        foreach (var talentsTemp in talentsData){
            if (talentsTemp.Value.talentType == global::TalentType.AUTOMATIC &&
                talentsTemp.Value.conditions.requirementLevel > 0 &&
                talentsTemp.Value.conditions.requirementTalents.Count == 0)
            {
                DAO.Talent_tree_owned talentOwned = owneds.Find(
                    o => o.Id_savegame == Engine.GetSavegame() && o.Id_talent == talentsTemp.Value.id);

                if (Engine.Get().youtuber.GetLevel() >= talentsTemp.Value.conditions.requirementLevel){
                    if(talentOwned == null || talentOwned.Rank == 0){
                        talentsTemp.Value.rank = 1;
                        if (talentOwned != null){
                            talentOwned.Rank = 1;
                        }else{
                            talentOwned = new DAO.Talent_tree_owned();
                            talentOwned.Id_talent = talentsTemp.Value.id;
                            talentOwned.Rank = 1;
                            talentOwned.Id_savegame = Engine.GetSavegame();
                        }
                        talentOwned.Save();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Throws for an id that is not loaded, which is why the controller checks ContainsKey first.
    /// It succeeds only below rankMax and sets rankToSet as given, then recomputes availability
    /// everywhere, since reaching a max rank can unlock dependent talents.
    /// </summary>
    public bool rankUp(int talent_id, int rankToSet) {
        Talent t = talentsData[(TalentType)talent_id];
        if(t.rank < t.rankMax){
            t.rank = rankToSet;

            foreach(KeyValuePair<TalentType, Talent> entry in talentsData)
            {
                entry.Value.isAvailable = checkAvailability(entry.Value.id);
            }

            return true;
        }else{
            return false;
        }
    }

    /// <summary>
    /// False for AUTOMATIC talents, for talents already at max rank, when the level is too low, or
    /// when no prerequisite is maxed. For example, with prerequisites [3, 7] and talent 3 at 2/2,
    /// the talent is available.
    /// </summary>
    public bool checkAvailability(int talent_id){
        if (talentsData == null) {
            return false;
        }

        if(!talentsData.ContainsKey((TalentType)talent_id)){
            return false;
        }

        Talent t = talentsData[(TalentType)talent_id];

        if( t != null ) {
            if (t.talentType == global::TalentType.AUTOMATIC) return false;

            bool levelOk = true;
            bool talentsOk = true;
            if(t.conditions.requirementLevel > 0){
                levelOk = Engine.Get().youtuber.GetLevel() >= t.conditions.requirementLevel;
            }
            List<int> reqs = t.conditions.requirementTalents;
            if(reqs.Count > 0){
                talentsOk = false;
            }


            // Indexes each prerequisite directly, so a prerequisite id missing from the dictionary
            // throws.
            foreach(int v in reqs){
                if(talentsData[(TalentType)v].rank == talentsData[(TalentType)v].rankMax){
                    talentsOk = true;
                }
            }

            return talentsOk && levelOk && t.rank < t.rankMax;
        }else{
            return false;
        }
    }

}
