/*
 * Static data access for the technology catalog (Technology_items) and the per-savegame records of
 * owned technology (Technology_owned). The full catalog is loaded once into tech_items by GetAll()
 * and reused, while most owned-row queries build fresh collections filtered by the current
 * savegame, the Active flag and a group id. Chroma ids listed in chromaIdsString pass the group
 * filter for any group. Callers rely on at most one active item per Model in a group: SetActive,
 * GetItemsOwneds and SetHighestModelLevelActive enforce this. Prices come from the catalog,
 * adjusted by perks, talents and narrative discounts.
 */
using System;
using System.Collections.Generic;
using DAO;
using UnityEngine;

public static class TechnologyDAO
{

    /// <summary>
    /// Values match the Model codes of catalog items, the same codes as TechonolgyItem.TYPE.
    /// AddPurchaseTech, GetTechPrice and GetItemsByModelLevel test Mobile (8) and Croma (9) by
    /// their raw numbers.
    /// </summary>
    public enum PCParts
    {
        PC = 0,
        Keyboard = 1,
        Monitor = 2,
        Mouse = 3,
        Webcam = 4,
        Micro = 5,
        Headset = 6,
        Software = 7,
        Mobile = 8,
        Croma = 9,
    }
    /// <summary>
    /// Technology ids that HasAnyPcComplete checks as a set. A group must own all eight to count as
    /// a complete PC.
    /// </summary>
    const int IdMaxCase = 57;
    const int IdMaxMonitor = 59;
    const int IdMaxKeyboard = 58;
    const int IdMaxMouse = 60;
    const int IdMaxWebCam = 61;
    const int IdMaxMicro = 47;
    const int IdMaxHeadphones = 56;
    const int IdMaxSoftware = 67;
    /// <summary>
    /// Comma-separated technology ids. Owned rows whose Id_technology is in this list pass the
    /// group filter of GetPCGroupOwned, GetPCGroupOwnedData and GetItemsOwneds, whatever their
    /// Id_group is.
    /// </summary>
    public static string chromaIdsString = "72,73,74";
    /// <summary>
    /// Filled on the first GetAll() call. Nothing in this class resets it, so later calls return
    /// this same instance.
    /// </summary>
    public static DAO.Technology_items tech_items = null;

    public static DAO.Technology_items GetAll()
    {
        if (tech_items == null)
        {
            tech_items = new DAO.Technology_items();
            tech_items.GetAll();
        }
        return tech_items;
    }

    /// <summary>
    /// Searches the cached catalog one item at a time, so it does not query the data store again.
    /// </summary>
    public static DAO.Technology_item GetTechById(long id)
    {
        DAO.Technology_items techs = GetAll();
        return techs.Find(it => it.Id == id);

    }

    /// <summary>
    /// Rebuilds the Active flags for every group from 0 up to the highest group that has a
    /// purchased row. Rows that are not purchased are ignored. If there are no purchased rows,
    /// maxGroup stays -1 and nothing changes.
    /// </summary>
    public static void SetHighestModelLevelActive()
    {
        DAO.Technology_owneds itemsOwneds = TechnologyDAO.GetAllOwneds();
        DAO.Technology_items allItems = GetAll();

        Dictionary<int, List<DAO.Technology_item>> dicModels = new Dictionary<int, List<DAO.Technology_item>>();

        int maxGroup = -1;
        for (int i = 0; i < itemsOwneds.Count; i++)
        {
            if (itemsOwneds[i].Purchasestate != (long)StoreDAO.PuchaseState.Purchased) continue;

            if (itemsOwneds[i].Id_group > maxGroup)
            {
                maxGroup = (int)itemsOwneds[i].Id_group;
            }
        }

        for (int group = 0; group < maxGroup + 1; group++)
        {

            // The model buckets are rebuilt for each group, so items from different groups never
            // compete.
            dicModels.Clear();

            for (int i = 0; i < itemsOwneds.Count; i++)
            {
                if (itemsOwneds[i].Purchasestate != (long)StoreDAO.PuchaseState.Purchased) continue;

                if (itemsOwneds[i].Id_group != group) continue;

                // Each purchased row in the group is cleared and saved first. In the loop below,
                // only the winner of each Model is switched back on.
                itemsOwneds[i].Active = 0;
                itemsOwneds[i].Save();

                DAO.Technology_item item = allItems.Find(t => { return t.Id == itemsOwneds[i].Id_technology; });

                if (!dicModels.ContainsKey((int)item.Model))
                {
                    dicModels.Add((int)item.Model, new List<DAO.Technology_item>() { item });
                }
                else
                {
                    dicModels[(int)item.Model].Add(item);
                }
            }

            // Example: group 0 owns monitors of level 0 and level 2. Both rows are set to Active
            // 0, then only the level-2 row is set back to 1.
            foreach (int key in dicModels.Keys)
            {
                // Starting at 0 and comparing with >= lets a level-0 item win. Among items of
                // equal level, the last one in the list wins.
                int maxModelLevel = 0; ;
                DAO.Technology_item maxItem = null;
                for (int i = 0; i < dicModels[key].Count; i++)
                {
                    DAO.Technology_item item = dicModels[key][i];
                    if (item == null)
                    {
                        Debug.LogWarning("Warning! SetHighestModelLevelActive Item NULL");
                        continue;
                    }
                    if (item.Model_level >= maxModelLevel)
                    {
                        maxModelLevel = (int)item.Model_level;
                        maxItem = item;
                    }
                }
                if (maxItem != null)
                {
                    // The search matches on group and technology id. If the same technology is
                    // owned twice in the group, only the first matching row is reactivated.
                    DAO.Technology_owned owned = itemsOwneds.Find(ow => { return ow.Id_group == group && ow.Id_technology == maxItem.Id; });
                    if (owned != null)
                    {
                        owned.Active = 1;
                        owned.Save();
                    }
                }
            }
        }

    }

    /// <summary>
    /// Looks for a row with Has_mom set to 1 in the current savegame in any group, and returns the
    /// first one or null.
    /// </summary>
    public static DAO.Technology_owned GetTechHasMom()
    {
        DAO.Technology_owneds techsOwned = new Technology_owneds();
        techsOwned.FillData(o => { return o.Id_savegame == Engine.GetSavegame() && o.Has_mom == 1; });
        if (techsOwned.Count > 0)
        {
            return techsOwned[0];
        }
        return null;
    }

    /// <summary>
    /// Sums Reward_rendering over the catalog items of the active rows in the group, plus chroma
    /// items. The sum runs over catalog items matched by id, so two owned rows of the same
    /// technology add its reward once.
    /// </summary>
    public static long GetPCGroupOwned(long id_group)
    {
        DAO.Technology_owneds owneds = new Technology_owneds();
        // Only active rows of the current savegame are included.
        owneds.FillData(o => { return o.Id_savegame == Engine.GetSavegame() && o.Active == 1 && (o.Id_group == id_group || DAO.DAOExcel.valueInList(o.Id_technology, chromaIdsString)); });

        List<long> idtechs = new List<long>();
        foreach (DAO.Technology_owned owned in owneds)
        {
            idtechs.Add(owned.Id_technology);
        }

        DAO.Technology_items itemsOwneds = new Technology_items();
        itemsOwneds.FillData(o => { return idtechs.Contains(o.Id); });

        long value = 0;

        foreach (DAO.Technology_item item in itemsOwneds)
        {
            value += item.Reward_rendering;
        }
        return value;
    }

    /// <summary>
    /// Uses the same row selection as GetPCGroupOwned, but sums all six reward fields. Each sum is
    /// stored under its field name; the effects total uses the key "Reward_effects".
    /// </summary>
    public static Dictionary<string, long> GetPCGroupOwnedData(long id_group)
    {
        DAO.Technology_owneds owneds = new Technology_owneds();
        owneds.FillData(o => { return o.Id_savegame == Engine.GetSavegame() && o.Active == 1 && (o.Id_group == id_group || DAO.DAOExcel.valueInList(o.Id_technology, chromaIdsString)); });

        List<long> idtechs = new List<long>();
        foreach (DAO.Technology_owned owned in owneds)
        {
            idtechs.Add(owned.Id_technology);
        }

        DAO.Technology_items itemsOwneds = new Technology_items();
        itemsOwneds.FillData(o => { return idtechs.Contains(o.Id); });

        long value_script = 0;
        long value_interpret = 0;
        long value_audio = 0;
        long value_edition = 0;
        long value_effect = 0;
        long value_rendering = 0;

        foreach (DAO.Technology_item item in itemsOwneds)
        {
            value_script += item.Reward_script;
            value_interpret += item.Reward_interpret;
            value_audio += item.Reward_audio;
            value_edition += item.Reward_edition;
            value_effect += item.Reward_effects;
            value_rendering += item.Reward_rendering;
        }

        Dictionary<string, long> dicValues = new Dictionary<string, long>();
        dicValues.Add("Reward_script", value_script);
        dicValues.Add("Reward_interpret", value_interpret);
        dicValues.Add("Reward_audio", value_audio);
        dicValues.Add("Reward_edition", value_edition);
        dicValues.Add("Reward_effects", value_effect);
        dicValues.Add("Reward_rendering", value_rendering);

        return dicValues;
    }

    /// <summary>
    /// Returns every row of the current savegame, whatever its group, purchase state or Active
    /// flag.
    /// </summary>
    public static DAO.Technology_owneds GetAllOwneds()
    {
        DAO.Technology_owneds owneds = new Technology_owneds();
        owneds.FillData(o => { return o.Id_savegame == Engine.GetSavegame(); });
        return owneds;
    }

    /// <summary>
    /// Returns the active items of the group plus chroma items, with one item kept per Model. If a
    /// Model has more than one active item, SetActive switches the group to the highest Model_level
    /// seen so far, and the query is run again. Example: active keyboards of level 1 and level 3
    /// leave only the level-3 keyboard active and returned.
    /// </summary>
    public static DAO.Technology_items GetItemsOwneds(long id_group)
    {
        DAO.Technology_owneds owneds = new Technology_owneds();
        owneds.FillData(o => { return o.Id_savegame == Engine.GetSavegame() && o.Active == 1 && (o.Id_group == id_group || DAO.DAOExcel.valueInList(o.Id_technology, chromaIdsString)); });

        List<long> idtechs = new List<long>();
        foreach (DAO.Technology_owned owned in owneds)
        {
            idtechs.Add(owned.Id_technology);
        }

        DAO.Technology_items itemsOwneds = new Technology_items();
        itemsOwneds.FillData(o => { return idtechs.Contains(o.Id); }
            , (x, y) =>
            {
                // The sort by Model is used by the loop below to pick the best item per Model.
                return x.Model.CompareTo(y.Model);
            });

        Dictionary<long, DAO.Technology_item> dicItems = new Dictionary<long, DAO.Technology_item>();
        bool moreThanOneModelLAvel = false;

        foreach (DAO.Technology_item item in itemsOwneds)
        {
            if (!dicItems.ContainsKey(item.Model))
            {
                dicItems.Add(item.Model, item);
            }
            else
            {
                DAO.Technology_item pItem = dicItems[item.Model];
                if (item.Model_level > pItem.Model_level)
                {
                    dicItems[item.Model] = item;
                }
                // This can run more than once for a Model. The last call uses the highest level
                // seen across all of that Model's items, so that item ends up active.
                SetActive(dicItems[item.Model], (int)id_group);
                moreThanOneModelLAvel = true;
            }
        }

        // The collection is reloaded only after Active flags have changed, so the result reflects
        // the database after SetActive.
        if (moreThanOneModelLAvel)
        {
            owneds = new Technology_owneds();
            owneds.FillData(o => { return o.Id_savegame == Engine.GetSavegame() && o.Active == 1 && (o.Id_group == id_group || DAO.DAOExcel.valueInList(o.Id_technology, chromaIdsString)); });
            idtechs.Clear();
            foreach (DAO.Technology_owned owned in owneds)
            {
                idtechs.Add(owned.Id_technology);
            }
            itemsOwneds.FillData(o => { return idtechs.Contains(o.Id); });
        }

        return itemsOwneds;
    }

    /// <summary>
    /// Unlike GetItemsOwneds, this has no chroma exception, so only rows of the group itself count.
    /// Returns null when the group has no active item of the type.
    /// </summary>
    public static DAO.Technology_item GetItemTypeOwned(long id_group, TechonolgyItem.TYPE type)
    {
        DAO.Technology_owneds owneds = new Technology_owneds();
        owneds.FillData(o => { return o.Id_savegame == Engine.GetSavegame() && o.Active == 1 && o.Id_group == id_group; });

        List<long> idtechs = new List<long>();
        foreach (DAO.Technology_owned owned in owneds)
        {
            idtechs.Add(owned.Id_technology);
        }

        DAO.Technology_items itemsOwneds = new Technology_items();
        itemsOwneds.FillData(o => { return idtechs.Contains(o.Id) && o.Model == (long)type; });

        if (itemsOwneds.Count == 0)
        {
            return null;
        }

        return itemsOwneds[0];
    }

    /// <summary>
    /// Matches rows of the current savegame in any group and returns the first one found, or null.
    /// </summary>
    public static DAO.Technology_owned GetTechOwned(long id_item)
    {
        DAO.Technology_owneds owneds = new Technology_owneds();
        owneds.FillData(o => { return o.Id_savegame == Engine.GetSavegame() && o.Id_technology == id_item; });
        if (owneds.Count > 0)
        {
            return owneds[0];
        }
        return null;
    }

    /// <summary>
    /// Returns the first active item of the type in any group of the current savegame, or null.
    /// </summary>
    public static DAO.Technology_item GetItemTypeOwnedAnyGroup(TechonolgyItem.TYPE type)
    {
        DAO.Technology_owneds owneds = new Technology_owneds();
        owneds.FillData(o => { return o.Id_savegame == Engine.GetSavegame() && o.Active == 1; });

        List<long> idtechs = new List<long>();
        foreach (DAO.Technology_owned owned in owneds)
        {
            idtechs.Add(owned.Id_technology);
        }

        DAO.Technology_items itemsOwneds = new Technology_items();
        itemsOwneds.FillData(o => { return idtechs.Contains(o.Id) && o.Model == (long)type; });

        if (itemsOwneds.Count == 0)
        {
            return null;
        }

        return itemsOwneds[0];
    }

    /// <summary>
    /// Indexes the first match directly, so the group must have an active monitor when this is
    /// called.
    /// </summary>
    public static DAO.Technology_item getMonitorActive(long id_group)
    {
        DAO.Technology_owneds owneds = new Technology_owneds();
        owneds.FillData(o => { return o.Id_savegame == Engine.GetSavegame() && o.Active == 1 && o.Id_group == id_group; });
        List<long> idtechs = new List<long>();
        foreach (DAO.Technology_owned owned in owneds)
        {
            idtechs.Add(owned.Id_technology);
        }
        DAO.Technology_items items = new Technology_items();
        items.FillData(o => { return o.Model == (long)PCParts.Monitor && idtechs.Contains(o.Id); });

        return items[0];
    }

    /// <summary>
    /// Loads from the data store on every call instead of using the tech_items cache.
    /// </summary>
    public static DAO.Technology_items GetAll(TechonolgyItem.TYPE type)
    {
        DAO.Technology_items techs = new Technology_items();
        techs.FillData(o => { return o.Model == (long)type; });
        return techs;
    }

    /// <summary>
    /// A new row is created and saved on every call, with no check for an existing row.
    /// alreadyAtHome decides whether the row starts as Purchased and active, or as Delivering and
    /// inactive.
    /// </summary>
    public static void AddPurchaseTech(DAO.Technology_item item, int group, int lifetime = 30, int health = 100, bool alreadyAtHome = false)
    {
        // Mobiles (8) and chromas (9) are recorded only in group 0. For any other group the call
        // returns before saving.
        if (item.Model == 8 && group > 0)
        {
            return;
        }
        if (item.Model == 9 && group > 0)
        {
            return;
        }

        Technology_owned owned = new Technology_owned();
        owned.Id_group = group;
        owned.Id_savegame = Engine.GetSavegame();
        owned.Day_bought = (int)Game.instance.GetEngine().current_day;
        owned.Id_technology = item.Id;
        owned.Remaining_lifetime = lifetime;
        owned.Health = health;
        owned.Purchasestate = (long)(alreadyAtHome ? StoreDAO.PuchaseState.Purchased : StoreDAO.PuchaseState.Delivering);
        owned.Last_config_selected = 0;
        owned.Active = (long)(alreadyAtHome ? 1 : 0);
        owned.Save();

        // Any mobile above level 0 unlocks the smartphone achievement.
        if (item.Model == 8 && item.Model_level != 0)
        {
            Logros.Unlock(Logros.LogroID.ACH_SMARTPHONE);
        }
        // Level 1 matches Blackberry in EMobiles. When a channel exists, buying it also changes
        // the channel's moral and enables the publication slider.
        if (item.Model == 8 && item.Model_level == 1)
        {
            DAO.Channel channel = ChannelDAO.getChannel();
            if (channel != null)
            {
                ChannelDAO.UpdateMoral(channel, 0, 100, 0);
                UIController.instance.uiGame.publicationslider.enabled = true;
            }
        }

    }

    /// <summary>
    /// Changes every matching row of the tech in that group of the current savegame. The Active
    /// flag is left as it is.
    /// </summary>
    public static void SetTechOwnedState(int id_tech, StoreDAO.PuchaseState state, int group)
    {
        DAO.DAOExcel.Technology_owned.UpdateData(o => { o.Purchasestate = (long)state; },
        o => { return o.Id_savegame == Engine.GetSavegame() && o.Id_technology == id_tech && o.Id_group == group; });
    }

    /// <summary>
    /// Adds every level-0 catalog item except chromas, as already at home. AddPurchaseTech still
    /// drops the level-0 mobile when group is above 0.
    /// </summary>
    public static void AddPurchaseBasicPC(int group)
    {
        DAO.Technology_items items = new Technology_items();

        items.FillData(o => { return o.Model_level == 0 && o.Model != 9; });
        foreach (DAO.Technology_item item in items)
        {
            AddPurchaseTech(item, group, alreadyAtHome: true);
        }
    }

    /// <summary>
    /// Changes Has_mom on every row of the current savegame that matches both the technology and
    /// the group.
    /// </summary>
    public static void SetHasMom(int value, int id_technology, int group)
    {
        DAO.DAOExcel.Technology_owned.UpdateData(o => { o.Has_mom = value; },
        o => { return o.Id_savegame == Engine.GetSavegame() && o.Id_technology == id_technology && o.Id_group == group; });
    }

    /// <summary>
    /// Makes the item the only active one of its Model in the group. The ids of every catalog item
    /// with the same Model are cleared first, then this item's rows are set. Doing it in the other
    /// order would clear the item itself.
    /// </summary>
    public static void SetActive(DAO.Technology_item item, int group)
    {
        List<long> techItemIds = DAO.DAOExcel.Technology_item.GetIdsList(o => { return o.Model == item.Model; });
        DAO.DAOExcel.Technology_owned.UpdateData(o => { o.Active = 0; },
            o => { return o.Id_group == group && o.Id_savegame == Engine.GetSavegame() && techItemIds.Contains(o.Id_technology); });
        DAO.DAOExcel.Technology_owned.UpdateData(o => { o.Active = 1; },
         o => { return o.Id_group == group && o.Id_savegame == Engine.GetSavegame() && o.Id_technology == item.Id; });
    }


    /// <summary>
    /// An empty array returns the cached tech_items instance itself, not a copy. A non-empty array
    /// loads the matching Models from the store.
    /// </summary>
    public static Technology_items GetAll(TechonolgyItem.TYPE[] type)
    {
        DAO.Technology_items items = new Technology_items();
        List<long> sType = new List<long>();
        foreach (TechonolgyItem.TYPE t in type)
        {
            sType.Add((int)t);
        }
        if (type.Length == 0)
        {
            items = GetAll();
        }
        else
        {
            items.FillData(o => { return sType.Contains(o.Model); });
        }
        return items;
    }

    public static Sprite GetItemSprite(DAO.Technology_item iTech)
    {
        return AssetsLoader.Instance.GetImage(iTech.Image_path).sprite;
    }

    /// <summary>
    /// The key is built as "pc_", the lowercase TYPE name, "_name_" and Model_level + 1. Example: a
    /// monitor of level 0 gives "pc_monitor_name_1".
    /// </summary>
    public static String GetItemName(DAO.Technology_item iTech)
    {
        return LocaleManager.getLiteral("pc_" + ((TechonolgyItem.TYPE)(int)iTech.Model).ToString().ToLower() + "_name_" + (iTech.Model_level + 1));
    }

    /// <summary>
    /// Adds one line for each reward above zero. Trim removes the newline after the last line, and
    /// rewards of zero or less are left out.
    /// </summary>
    public static string GetItemDescription(DAO.Technology_item iTech)
    {
        string value = string.Empty;
        if (iTech.Reward_script > 0)
        {
            value += LocaleManager.getLiteral("video_property_scripting") + " +" + iTech.Reward_script + "\n";
        }
        if (iTech.Reward_audio > 0)
        {
            value += LocaleManager.getLiteral("video_property_sound") + " +" + iTech.Reward_audio + "\n";
        }
        if (iTech.Reward_interpret > 0)
        {
            value += LocaleManager.getLiteral("video_property_acting") + " +" + iTech.Reward_interpret + "\n";
        }
        if (iTech.Reward_edition > 0)
        {
            value += LocaleManager.getLiteral("video_property_editing") + " +" + iTech.Reward_edition + "\n";
        }
        if (iTech.Reward_effects > 0)
        {
            value += LocaleManager.getLiteral("video_property_after_effects") + " +" + iTech.Reward_effects + "\n";
        }
        if (iTech.Reward_rendering > 0)
        {
            value += LocaleManager.getLiteral("video_property_after_effects") + " +" + iTech.Reward_rendering + "\n";
        }
        return value.Trim();
    }

    /// <summary>
    /// Sorts rows by group in descending order, so the first row holds the highest group. Returns
    /// that group plus one, or 0 when nothing is owned. Example: groups 0 and 2 give 3.
    /// </summary>
    public static long GetNumIdGroups()
    {
        DAO.Technology_owneds owneds = new Technology_owneds();
        owneds.FillData(o => { return o.Id_savegame == Engine.GetSavegame(); },
        (x, y) =>
        {
            return y.Id_group.CompareTo(x.Id_group);
        }, 1);

        if (owneds.Count == 0)
        {
            return 0;
        }
        return owneds[0].Id_group + 1;
    }

    /// <summary>
    /// Counts the video editor effect rows whose Software_version equals the given value.
    /// </summary>
    public static int GetAllNewEffects(int software){
        DAO.Video_editor_effectss owneds = new Video_editor_effectss();
        owneds.FillData(o => { return o.Software_version == software; });
        return owneds.Count;    
    }

    /// <summary>
    /// Loads the current savegame's rows for the eight ids and counts them by group. Returns true
    /// as soon as any group has at least eight.
    /// </summary>
    public static bool HasAnyPcComplete()
    {
        List<long> inPcParts = new List<long> { IdMaxCase, IdMaxMonitor, IdMaxKeyboard, 
            IdMaxMouse, IdMaxWebCam, IdMaxMicro, 
            IdMaxHeadphones, IdMaxSoftware };

        DAO.Technology_owneds userTechs = new Technology_owneds();
        userTechs.FillData(o => { return o.Id_savegame == Engine.GetSavegame() && inPcParts.Contains(o.Id_technology); });

        // Fewer than eight rows in total means no group can reach eight, so the per-group count is
        // skipped.
        if (userTechs.Count < inPcParts.Count)
        {
            return false;
        }
        Dictionary<long, int> idgroupsConteo = new Dictionary<long, int>();

        foreach (DAO.Technology_owned own in userTechs)
        {
            if (idgroupsConteo.ContainsKey(own.Id_group))
            {
                idgroupsConteo[own.Id_group]++;
            }
            else
            {
                idgroupsConteo.Add(own.Id_group, 1);
            }
        }
        foreach (long idgroup in idgroupsConteo.Keys)
        {
            if (idgroupsConteo[idgroup] >= inPcParts.Count)
            {
                return true;
            }
        }

        return false;
    }

    public static bool IsMobile(DAO.Technology_item platform)
    {
        PCParts platformType = (PCParts)platform.Model;
        return (platformType == PCParts.Mobile);
    }
    /// <summary>
    /// Returns the catalog price unchanged when there is no Game instance or while it is loading.
    /// </summary>
    public static float GetTechPrice(DAO.Technology_item item)
    {
        if (Game.instance == null || Game.instance.loading)
        {
            return item.Price;
        }
        float price = item.Price;
        // The multiplier is 1 plus the shop-price perk, minus the OffPrice talent percentage
        // divided by 100. Example: price 100, perk -0.1 and talent 5 give 100 × (0.9 − 0.05) = 85.
        float discount = (1f + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices));
        float offDiscountTalent = 0;
        if (Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.OffPrice))
        {
            float offPrices = Engine.Get().talentController.talentTree.getValue(TalentTree.TalentType.OffPrice) / 100f;
            offDiscountTalent += offPrices;
        }

        price = price * (discount - offDiscountTalent);
        // Narrative discounts are fixed amounts subtracted after the multiplier, and Mathf.Max
        // keeps the price from going below 0.
        if (item.Model == 8 && item.Model_level == 1 && Engine.Get().narrativa.CanDiscountBlackBerry()) {
            price = Mathf.Max(0, price - DAO.DAOExcel.Game_balance_narrativa.Blackberry_PresentationDiscount.Value);
        }
        if (item.Model == 8 && item.Model_level == 2 && Engine.Get().narrativa.CanDiscountIPhone()) {
            price = Mathf.Max(0, price - DAO.DAOExcel.Game_balance_narrativa.IPhone_PresentationDiscount.Value);
        }

        return price;
    }

    /// <summary>
    /// Chroma items (Model 9) are included only when the current channel type is Music.
    /// </summary>
    public static Technology_items GetItemsByModelLevel(int model_level)
    {
        Technology_items items = new Technology_items();
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
        {
            items.FillData(o => { return o.Model_level == model_level; });
        }
        else
        {
            items.FillData(o => { return o.Model_level == model_level && o.Model != 9; });
        }
        return items;
    }

    /// <summary>
    /// Removes level 1, 2 and 3 mobiles whose narrative access check fails. Levels 0 and 4 are
    /// always kept.
    /// </summary>
    public static Technology_items GetActiveMobiles()
    {
        DAO.Technology_items items = new Technology_items();
        items.FillData(o => { return o.Model == (long)PCParts.Mobile; });

        for (int i = 0; i < items.Count;)
        {
            bool valid = true;
            // Es blackberry
            if (items[i].Model_level == 1)
            {
                if (!Engine.Get().narrativa.CanAccessBlackBerry())
                {
                    items.RemoveAt(i);
                    valid = false;
                }
            }
            else if (items[i].Model_level == 2)
            {
                if (!Engine.Get().narrativa.CanAccessIPhone())
                {
                    items.RemoveAt(i);
                    valid = false;
                }
            }
            else if (items[i].Model_level == 3)
            {
                if (!Engine.Get().narrativa.CanAccessSamsung())
                {
                    items.RemoveAt(i);
                    valid = false;
                }
            }
            // After RemoveAt, the next item moves into index i, so i advances only when the
            // current item is kept.
            if (valid)
                i++;
        }
        return items;
    }

    public static List<DAO.Technology_item> GetActiveCromas()
    {
        // Filters the cached catalog for chromas whose Num_house is at most the current house.
        return GetAll().FindAll(cr => (cr.Model == (long)PCParts.Croma) && cr.Num_house <= Engine.Get().current_house);
    }

    /// <summary>
    /// Values are Model_level numbers of mobile items, used by GetMobile and IsMobileOwned.
    /// </summary>
    public enum EMobiles
    {
        Nokia = 0,
        Blackberry = 1,
        Iphone = 2,
        Samsung = 3,
        Ipad = 4,

    }
    public static DAO.Technology_item GetMobile(EMobiles mobile)
    {
        DAO.Technology_items techs = TechnologyDAO.GetAll();
        return techs.Find(m => { return m.Model == (int)PCParts.Mobile && m.Model_level == (int)mobile; });
    }

    /// <summary>
    /// Checks group 0, because AddPurchaseTech records mobiles only there. The check goes through
    /// GetItemsOwneds, which may call SetActive and change Active flags as a side effect.
    /// </summary>
    public static bool IsMobileOwned(EMobiles bolile)
    {
        DAO.Technology_items techs = TechnologyDAO.GetItemsOwneds(0);
        DAO.Technology_item mble = techs.Find(mo => { return mo.Model == (int)PCParts.Mobile && mo.Model_level == (int)bolile; });
        return !(mble == null);
    }
}
