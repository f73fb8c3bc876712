/*
 * Keeps an in-memory cache of the non-player youtubers in the current savegame and answers
 * lookups, random picks, rankings, saves and level-up reward lists from it. The private Youtubers
 * property builds the cache the first time any static method touches it, and Reset drops it so the
 * next access reloads from the data layer. Lookups check the cache first and then fall back to the
 * engine's own youtuber, which is deliberately kept out of the cache. Ranking and leaderboard
 * queries bypass the cache and ask ChannelDAO or a fresh DAO.Youtubers query instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static UIGenericPopup.Data;
using UnityEngine;

public class YoutuberDAO {
    /// <summary>
    /// Member names double as lookup keys: GetPerkName and GetPerkSprite lowercase ToString(), so
    /// renaming a member changes both its locale key and its icon path.
    /// </summary>
    public enum Perks {
        Undefined,

        Superstar,
        Ricachon,
        Enrollado,
        Lumbreras,
        Juerguista,

        Romantico
    };

    /// <summary>
    /// These values are compared as longs against DAO.Youtuber.Is_professional, so their order
    /// (None = 0, Professional = 1, CompanyRepresentant = 2) must stay as it is.
    /// </summary>
    public enum Profesionality {
        None,
        Professional,
        CompanyRepresentant
    }

    /// <summary>
    /// Null means "not loaded yet"; the Youtubers getter fills it lazily and Reset sets it back to
    /// null.
    /// </summary>
    private static Dictionary<long, YoutuberController> _youtubers = null;

    /// <summary>
    /// Loads every row of the current savegame, wraps each in an initialised YoutuberController and
    /// keys it by Id. Rows with an Id already present are skipped, and so is the engine's active
    /// youtuber, so the cache never holds it.
    /// </summary>
    private static Dictionary<long, YoutuberController> Youtubers {
        get {
            if (_youtubers == null) {
                _youtubers = new Dictionary<long, YoutuberController>(100);

                DAO.Youtubers tempYudataList = new DAO.Youtubers(100);
                tempYudataList.FillData((o) => o.Id_savegame == Engine.GetSavegame());

                if (tempYudataList.Count > 0) {
                    // Read once before the loop, so Engine.Get().youtuber must already exist when
                    // the cache is first built.
                    long youtuberIDinEngine = Engine.Get().youtuber.GetID();
                    for (int i = 0; i < tempYudataList.Count; i++) {
                        var yt_data = tempYudataList[i];
                        if (!_youtubers.ContainsKey(yt_data.Id) && yt_data.Id != youtuberIDinEngine) {
                            var yt = new YoutuberController();
                            yt.Init(yt_data);
                            _youtubers.Add(yt_data.Id, yt);
                        }
                    }
                }
            }

            return _youtubers;
        }
    }

    /// <summary>
    /// Call this after the savegame or the engine's youtuber changes, since the cache is otherwise
    /// never rebuilt.
    /// </summary>
    public static void Reset() {
        _youtubers = null;
    }

    /// <summary>
    /// Returns cached data first, then the engine's youtuber if the id is its own, and otherwise
    /// null.
    /// </summary>
    public static DAO.Youtuber GetYoutuber(long id) {
        if (Youtubers.ContainsKey(id))
            return Youtubers[id].data;
        else {
            if (id == Engine.Get().youtuber.GetID())
                return Engine.Get().youtuber.data;
        }

        return null;
    }

    /// <summary>
    /// Runs a fresh query rather than using the cache and returns the first row whose
    /// Player_controlled is 0, or null if none match.
    /// </summary>
    public static DAO.Youtuber GetYoutuberPlayer() {
        DAO.Youtubers res = new DAO.Youtubers();
        res.FillData((o) => { return o.Id_savegame == Engine.GetSavegame() && o.Player_controlled == 0; });
        if (res.Count > 0) return res[0];
        return null;
    }

    /// <summary>
    /// Builds a new list on every call, so callers such as the random pickers can remove entries
    /// without touching the cache. It never includes the engine's youtuber.
    /// </summary>
    public static List<DAO.Youtuber> GetOtherYoutubers() {
        List<DAO.Youtuber> res = new List<DAO.Youtuber>();
        foreach (YoutuberController you in Youtubers.Values) {
            res.Add(you.data);
        }
        return res;
    }

    /// <summary>
    /// Same lookup order as GetYoutuber, but returns the controller instead of its data.
    /// </summary>
    public static YoutuberController GetYoutuberController(long id) {
        if (Youtubers.ContainsKey(id))
            return Youtubers[id];
        else {
            if (id == Engine.Get().youtuber.GetID())
                return Engine.Get().youtuber;
        }

        return null;
    }

    public static YoutuberController GetYoutuberAtRanking(int position) {
        // Any id of 0 or below from ChannelDAO is treated as "nobody at that position" and gives
        // null.
        long id = ChannelDAO.GetYoutuberAtRanking(position);

        if (id > 0) {
            YoutuberController y = GetYoutuberController(id);
            return y;
        }
        return null;
    }

    /// <summary>
    /// The lowercased enum name is the locale key, so Perks.Superstar is looked up as "superstar".
    /// </summary>
    public static string GetPerkName(Perks perk) {
        return LocaleManager.getLiteral(perk.ToString().ToLower());
    }

    public static Sprite GetPerkSprite(Perks perk) {
        // Builds the Resources path from the lowercased perk, for example Perks.Lumbreras loads
        // "GUI2.0/Perks/icon_128_lumbreras".
        return Resources.Load<Sprite>("GUI2.0/Perks/icon_128_" + perk.ToString().ToLower());
    }

    public static int GetRanking(DAO.Youtuber y) {
        return ChannelDAO.GetRanking(y);
    }

    /// <summary>
    /// This is a coroutine that saves one cached youtuber per step and yields after each. Nothing
    /// is saved unless it is run, for example with StartCoroutine. The engine's youtuber is not in
    /// the cache, so it is not saved here.
    /// </summary>
    public static IEnumerator SaveYoutubers() {
        foreach (YoutuberController you in Youtubers.Values) {
            you.data.Save();
            yield return null;
        }
    }

    public static void SaveYoutuber(DAO.Youtuber data) {
        // Stamps the current savegame before saving, so the row is found by the savegame filters
        // used elsewhere in this class.
        data.Id_savegame = Engine.GetSavegame();
        data.Save();
    }

    /// <summary>
    /// Saves each entry in order and returns the same instances in a new list. The cache is not
    /// updated, so the new rows appear only after Reset.
    /// </summary>
    public static List<DAO.Youtuber> InsertMultipleYoutubers(List<DAO.Youtuber> youtubers) {
        List<DAO.Youtuber> youtubersWithID = new List<DAO.Youtuber>();
        foreach (DAO.Youtuber you in youtubers) {
            you.Save();
            youtubersWithID.Add(you);
        }

        return youtubersWithID;
    }

    /// <summary>
    /// Samples without replacement by removing each pick from the working copy. With 5 cached
    /// youtubers and num = 3 it returns 3 distinct ones. A num of 0 or less gives an empty list,
    /// and a num larger than the cache gives all of them in random order.
    /// </summary>
    public static List<DAO.Youtuber> GetRandomYoutubersNotControlled(int num) {
        List<DAO.Youtuber> youtubers = GetOtherYoutubers();

        List<DAO.Youtuber> result = new List<DAO.Youtuber>();

        while (num > 0 && youtubers.Count > 0) {
            // UnityEngine.Random.Range with int arguments excludes the upper bound, so the index
            // is always valid.
            int number = UnityEngine.Random.Range(0, youtubers.Count);
            result.Add(youtubers[number]);
            youtubers.RemoveAt(number);

            num--;
        }

        return result;
    }

    /// <summary>
    /// Matching uses List.Contains, so whether an entry counts as excluded depends on
    /// DAO.Youtuber's equality. The exclude list must not be null when the cache is non-empty.
    /// </summary>
    public static List<DAO.Youtuber> getRandomYoutubersNotControlledNotIn(List<DAO.Youtuber> exclude) {
        List<DAO.Youtuber> youtubers = GetOtherYoutubers();

        List<DAO.Youtuber> result = new List<DAO.Youtuber>();
        for (int i = 0; i < youtubers.Count; i++) {
            if (!exclude.Contains(youtubers[i]))
                result.Add(youtubers[i]);
        }

        return result;
    }

    /// <summary>
    /// With the default of -1, nothing is removed unless some youtuber has Id -1. Returns null when
    /// no candidate remains.
    /// </summary>
    public static DAO.Youtuber GetRandomOtherYoutuber(long exclude = -1) {
        List<DAO.Youtuber> youtubers = GetOtherYoutubers();
        youtubers.RemoveAll(o => o.Id == exclude);
        if (youtubers.Count > 0)
            return youtubers[UnityEngine.Random.Range(0, youtubers.Count)];
        return null;
    }

    public static DAO.Youtuber GetRandomOtherProfessionalYoutuber(long exclude = -1) {
        List<DAO.Youtuber> youtubers = GetOtherYoutubers();
        youtubers.RemoveAll(o => o.Id == exclude);
        // Removing the None (0) and CompanyRepresentant (2) values leaves Professional (1) and any
        // other stored value as candidates.
        youtubers.RemoveAll(o => o.Is_professional == 0);
        youtubers.RemoveAll(o => o.Is_professional == 2);
        if (youtubers.Count > 0)
            return youtubers[UnityEngine.Random.Range(0, youtubers.Count)];
        return null;
    }

    /// <summary>
    /// Builds the rewards shown for reaching _level, in this order: talent or skill, cards, energy,
    /// clothes, technology, decorations, food, and instruments for music channels.
    /// </summary>
    public static List<DataLevelUpItem> GetItemsForLevel(int _level) {
        List<DataLevelUpItem> items = new List<DataLevelUpItem>();

        // An odd level gives a talent item only while canGetMoreTalentPoints allows it. An odd
        // level past that cap falls into the else branch, which matches only even levels, so it
        // adds no talent or skill item.
        if (_level % 2 != 0 && YoutuberController.canGetMoreTalentPoints(_level)) {
            DataLevelUpItem item = new DataLevelUpItem();
            item.sprite = null;
            item.sUp = string.Empty;
            item.sDown = string.Empty;
            item.numItems = 1;
            item.extraText = LocaleManager.getLiteral("num_new_talents");

            item.iconType = DataLevelUpItem.IconTypes.Talent;

            items.Add(item);
        }
        else {
            DataLevelUpItem item = null;
            // Only levels 2, 4, 6, 8, 10, 14, 18 and 26 unlock a skill. For level 4 the keys are
            // "_passives_leve4", "_passives_leve4_desc" and "_passives_leve4_title", so each
            // listed level needs all three literals.
            if (_level == 2) {
                item = new DataLevelUpItem();
                item.sprite = null;
                item.sUp = LocaleManager.getLiteral("_new_skill");
                item.sDown = LocaleManager.getLiteral("_passives_leve" + _level.ToString());

                item.extraText = LocaleManager.getLiteral("_passives_leve" + _level.ToString() + "_desc");
                item.extraTitle = LocaleManager.getLiteral("_passives_leve" + _level.ToString() + "_title");

                item.iconType = DataLevelUpItem.IconTypes.Skill;
            }
            else if (_level == 4) {
                item = new DataLevelUpItem();
                item.sprite = null;
                item.sUp = LocaleManager.getLiteral("_new_skill");
                item.sDown = LocaleManager.getLiteral("_passives_leve" + _level.ToString());

                item.extraText = LocaleManager.getLiteral("_passives_leve" + _level.ToString() + "_desc");
                item.extraTitle = LocaleManager.getLiteral("_passives_leve" + _level.ToString() + "_title");

                item.iconType = DataLevelUpItem.IconTypes.Skill;
            }
            else if (_level == 6) {
                item = new DataLevelUpItem();
                item.sprite = null;
                item.sUp = LocaleManager.getLiteral("_new_skill");
                item.sDown = LocaleManager.getLiteral("_passives_leve" + _level.ToString());

                item.extraText = LocaleManager.getLiteral("_passives_leve" + _level.ToString() + "_desc");
                item.extraTitle = LocaleManager.getLiteral("_passives_leve" + _level.ToString() + "_title");

                item.iconType = DataLevelUpItem.IconTypes.Skill;
            }
            else if (_level == 8) {
                item = new DataLevelUpItem();
                item.sprite = null;
                item.sUp = LocaleManager.getLiteral("_new_skill");
                item.sDown = LocaleManager.getLiteral("_passives_leve" + _level.ToString());

                item.extraText = LocaleManager.getLiteral("_passives_leve" + _level.ToString() + "_desc");
                item.extraTitle = LocaleManager.getLiteral("_passives_leve" + _level.ToString() + "_title");

                item.iconType = DataLevelUpItem.IconTypes.Skill;
            }
            else if (_level == 10) {
                item = new DataLevelUpItem();
                item.sprite = null;
                item.sUp = LocaleManager.getLiteral("_new_skill");
                item.sDown = LocaleManager.getLiteral("_passives_leve" + _level.ToString());

                item.extraText = LocaleManager.getLiteral("_passives_leve" + _level.ToString() + "_desc");
                item.extraTitle = LocaleManager.getLiteral("_passives_leve" + _level.ToString() + "_title");

                item.iconType = DataLevelUpItem.IconTypes.Skill;
            }
            else if (_level == 14) {
                item = new DataLevelUpItem();
                item.sprite = null;
                item.sUp = LocaleManager.getLiteral("_new_skill");
                item.sDown = LocaleManager.getLiteral("_passives_leve" + _level.ToString());

                item.extraText = LocaleManager.getLiteral("_passives_leve" + _level.ToString() + "_desc");
                item.extraTitle = LocaleManager.getLiteral("_passives_leve" + _level.ToString() + "_title");

                item.iconType = DataLevelUpItem.IconTypes.Skill;
            }
            else if (_level == 18) {
                item = new DataLevelUpItem();
                item.sprite = null;
                item.sUp = LocaleManager.getLiteral("_new_skill");
                item.sDown = LocaleManager.getLiteral("_passives_leve" + _level.ToString());

                item.extraText = LocaleManager.getLiteral("_passives_leve" + _level.ToString() + "_desc");
                item.extraTitle = LocaleManager.getLiteral("_passives_leve" + _level.ToString() + "_title");

                item.iconType = DataLevelUpItem.IconTypes.Skill;
            }
            else if (_level == 26) {
                item = new DataLevelUpItem();
                item.sprite = null;
                item.sUp = LocaleManager.getLiteral("_new_skill");
                item.sDown = LocaleManager.getLiteral("_passives_leve" + _level.ToString());

                item.extraText = LocaleManager.getLiteral("_passives_leve" + _level.ToString() + "_desc");
                item.extraTitle = LocaleManager.getLiteral("_passives_leve" + _level.ToString() + "_title");

                item.iconType = DataLevelUpItem.IconTypes.Skill;
            }

            // Stays null for any even level not listed above, and then no skill item is added.
            if (item != null)
                items.Add(item);
        }

        // Unlike the rest of this method, the card count uses the engine youtuber's mainLevel
        // rather than _level, taking the difference between that level and the one below it. If
        // the level doubles 10 to 15 cards, 5 are reported; a zero or negative difference adds no
        // item.
        int numNewCards = CardsDAO.GetNumCardsOnLevel(Engine.Get().youtuber.mainLevel) - CardsDAO.GetNumCardsOnLevel(Engine.Get().youtuber.mainLevel - 1);
        if (numNewCards > 0) {
            DataLevelUpItem item = new DataLevelUpItem();
            item.iconType = DataLevelUpItem.IconTypes.Cartas;
            item.numItems = numNewCards;
            item.sUp = string.Empty;
            item.sDown = string.Empty;
            item.extraText = LocaleManager.getLiteral("num_new_cards", "n", numNewCards.ToString());
            items.Add(item);
        }

        // Energy counts the same way as cards, from mainLevel - 1 to mainLevel. Calling this
        // before or after mainLevel is incremented gives different energy numbers.
        int numNewEnergy = (int)(VideoMaker.getMaxEnergyPoints(Engine.Get().youtuber.mainLevel) - VideoMaker.getMaxEnergyPoints(Engine.Get().youtuber.mainLevel - 1));
        // The float difference is truncated by the int cast, so a gain below 1 is not shown.
        if (numNewEnergy > 0) {
            DataLevelUpItem item = new DataLevelUpItem();
            item.iconType = DataLevelUpItem.IconTypes.Bombillas;
            item.numItems = numNewEnergy;
            item.sUp = string.Empty;
            item.sDown = string.Empty;
            item.extraText = LocaleManager.getLiteral("num_new_energy", "n", numNewEnergy.ToString());
            items.Add(item);
        }

        DAO.Cloth_items cloth_items = new DAO.Cloth_items();
        // The cloth, technology, decoration and food items match Level exactly, so only the items
        // introduced at this level are counted, not all items unlocked so far.
        cloth_items.FillData(o => o.Level == _level);
        if (cloth_items.Count > 0) {
            DataLevelUpItem item = new DataLevelUpItem();
            item.iconType = DataLevelUpItem.IconTypes.Ropa;
            item.numItems = cloth_items.Count;
            item.sUp = string.Empty;
            item.sDown = string.Empty;
            item.extraText = LocaleManager.getLiteral("num_new_cloth", "n", cloth_items.Count.ToString());
            items.Add(item);
        }

        DAO.Technology_items pccomponents = new DAO.Technology_items();
        pccomponents.FillData(o => o.Level == _level);
        if (pccomponents.Count > 0) {
            DataLevelUpItem item = new DataLevelUpItem();
            item.iconType = DataLevelUpItem.IconTypes.Ordenadores;
            item.numItems = pccomponents.Count;
            item.sUp = string.Empty;
            item.sDown = string.Empty;
            item.extraText = LocaleManager.getLiteral("num_new_pccomp", "n", pccomponents.Count.ToString());
            items.Add(item);
        }

        DAO.Decoration_items decorations = new DAO.Decoration_items();
        decorations.FillData(o => o.Level == _level);
        if (decorations.Count > 0) {
            DataLevelUpItem item = new DataLevelUpItem();
            item.iconType = DataLevelUpItem.IconTypes.Decoracion;
            item.numItems = decorations.Count;
            item.sUp = string.Empty;
            item.sDown = string.Empty;
            item.extraText = LocaleManager.getLiteral("num_new_deco", "n", decorations.Count.ToString());
            items.Add(item);
        }

        DAO.Food_datas foods = new DAO.Food_datas();
        foods.FillData(o => o.Level == _level);
        if (foods.Count > 0) {
            DataLevelUpItem item = new DataLevelUpItem();
            item.iconType = DataLevelUpItem.IconTypes.Comida;
            item.numItems = foods.Count;
            item.sUp = string.Empty;
            item.sDown = string.Empty;
            item.extraText = LocaleManager.getLiteral("num_new_food", "n", foods.Count.ToString());
            items.Add(item);
        }
        // Instruments are only listed on music channels, and they are filtered on Min_level rather
        // than Level.
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music) {
            DAO.Instrument_datas data = new DAO.Instrument_datas();
            data.FillData(o => o.Min_level == _level);
            if (data.Count > 0) {
                DataLevelUpItem item = new DataLevelUpItem();
                item.numItems = data.Count;
                item.iconType = DataLevelUpItem.IconTypes.Instruments;
                item.sUp = string.Empty;
                item.sDown = string.Empty;
                item.extraText = LocaleManager.getLiteral("num_new_instrument", "n", data.Count.ToString());
                items.Add(item);
            }
        }

        return items;
    }

    /// <summary>
    /// Restricted to the current savegame and sorted by Main_exp in descending order, since p2 is
    /// compared with p1.
    /// </summary>
    public static DAO.Youtubers GetBestYoutubersList() {
        DAO.Youtubers youtubers = new DAO.Youtubers();
        youtubers.FillData(o => o.Id_savegame == Engine.GetSavegame(),
            (p1, p2) => {
                int res = p2.Main_exp.CompareTo(p1.Main_exp);
                return res;
            });

        return youtubers;
    }

    /// <summary>
    /// Positions are 1-based and fromPos is clamped to 0, so fromPos 1 with length 10 returns
    /// positions 1 to 10. A fromPos of 0 with length 10 returns only positions 1 to 9, because
    /// position 0 never occurs. Unlike the parameterless overload, this one passes no savegame
    /// filter.
    /// </summary>
    public static DAO.Youtubers GetBestYoutubersList(int fromPos, int length) {
        if (fromPos < 0) fromPos = 0;
        DAO.Youtubers tmp = new DAO.Youtubers();
        tmp.FillData(null, (p1, p2) => {
            int res = p2.Main_exp.CompareTo(p1.Main_exp);
            return res;
        });

        DAO.Youtubers youtubers = new DAO.Youtubers();
        int pos = 1;
        foreach (var dat in tmp) {
            // Every sorted row is walked even after the window has been filled.
            if (pos >= fromPos && pos < fromPos + length) {
                youtubers.Add(dat);
            }
            pos++;
        }

        return youtubers;
    }

    public static Dictionary<long, YoutuberController> GetProfessionalYoutubers() {
        Dictionary<long, YoutuberController> profesionals = new Dictionary<long, YoutuberController>();

        foreach (YoutuberController y in Youtubers.Values) {
            // Includes anyone marked Professional, or anyone whose Player_controlled is not -1, so
            // non-professionals can qualify through the second test. The result is a new
            // dictionary drawn only from the cache, so the engine's youtuber is never included.
            if (y.data.Is_professional == (long)YoutuberDAO.Profesionality.Professional ||
                y.data.Player_controlled != -1) {
                profesionals.Add(y.GetID(), y);
            }
        }

        return profesionals;
    }
}
