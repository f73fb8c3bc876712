/*
 * Gives static access to companies: static definitions (Company_data) filtered to the current
 * channel type, and per-save relationship rows (Company) holding affinity, unlock state, present
 * flag and representative NPC. Both lists are cached lazily and reloaded after Init or after a
 * method nulls the unlocked cache. Affinity changes go through SetCompanyAction, which clamps,
 * saves, syncs the cache, shows a popup on a level change and passes order decisions on to
 * competitor companies. Level comes from affinityLevels, and the Update coroutine re-enables
 * monthly presents for companies at level 3 or higher.
 */
using DAO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CompanyDAO
{
    /// <summary>
    /// Values are used as int indexes into companyActionRewards and companyActionLiterals, so their
    /// order must match both arrays.
    /// </summary>
    public enum CompanyAction
    {
        None = 0,
        RecordVideo,
        InterviewNPC,
        AcceptOrder,
        AssistToEvent,
        RefuseOrder,
        RefuseEvent,
        CompetencyAcceptOrder,
        CompetencyRefuseOrder
    }

    public enum CompanyRewards
    {
        BoostEventsXP = 1,
        Discounts,
        MonthlyPresent,
        BoostEncargo
    }

    /// <summary>
    /// Starts at 1 to match the stored Company_type column; the member name is turned into a sprite
    /// path in GetCompanyTypeImage, so renaming a member changes which resource loads.
    /// </summary>
    public enum CompanyType
    {
        Artist = 1,
        Record,
        Instruments,
        Consoles,
        Games,
        Mobiles,
        Utensilios,
        Recetas,
        Ingredientes
    }

    /// <summary>
    /// Upper clamp for affinity; since the top threshold is 100, every affinity from 100 to 149 is
    /// level 4.
    /// </summary>
    public const int maxAffinity = 149;

    public const int NPCCineProbability = 10;
    public const int NPCDiscoProbability = 10;
    public const int NPCFeriaProbability = 30;
    public const float company_lvl2_discount = 0.15f;

    /// <summary>
    /// Affinity change per action, indexed by (int)action; for example AcceptOrder adds 2 and
    /// CompetencyAcceptOrder subtracts 2.
    /// </summary>
    private static int[] companyActionRewards = new[]
    {
        0,  // None
        1,  // RecordVideo
        1,  // InterviewNPC
        2,  // AcceptOrder
        3,  // AssistToEvent
        -1, // RefuseOrder
        -2, // RefuseEvent
        -2, // CompetencyAcceptOrder
        2   // CompetencyRefuseOrder
    };

    public static string[] companyActionLiterals = new[]
    {
        "none",
        "company_record_video",
        "company_interview_npc",
        "company_accept_order",
        "company_assist_to_event",
        "company_refuse_order",
        "company_refuse_event",
        "company_accept_competency_order",
        "company_refuse_competency_order"
    };
    /// <summary>
    /// Level thresholds: the level is the index of the first threshold above the affinity, so
    /// affinity 45 is level 2 (45 &lt; 60) and 100 or more is level 4.
    /// </summary>
    public static int[] affinityLevels = { 10, 30, 60, 100 };

    /// <summary>
    /// Null means reload on next access; Init, UnlockCompany and RefreshCompanyPresent set the
    /// unlocked cache back to null.
    /// </summary>
    static Companys _unlockedCompanies;
    static Company_datas _companies;

    public static Companys UnlockedCompanies
    {
        get
        {
            if (_unlockedCompanies == null)
            {
                _unlockedCompanies = new Companys();
                _unlockedCompanies.FillData(o => o.Id_youtuber == Engine.Get().youtuber.GetID());
                // Having fewer rows than definitions means some companies have no relationship row
                // yet, so the missing rows are inserted and the list is filled again to include
                // them.
                if (_unlockedCompanies.Count < Companies.Count)
                {
                    AddCompaniesNotUnlocked();
                    _unlockedCompanies.FillData(o => o.Id_youtuber == Engine.Get().youtuber.GetID());
                }
            }
            return _unlockedCompanies;
        }
    }

    public static Company_datas Companies
    {
        get
        {
            if (_companies == null)
            {
                _companies = new Company_datas();
                // A Channel_type of -1 makes a definition match every channel type.
                _companies.FillData(o => o.Channel_type == -1 || o.Channel_type == (int)Engine.GetChannelType());
            }
            return _companies;
        }
    }

    /// <summary>
    /// Drops both caches so the next property access reloads them with the current channel type and
    /// youtuber.
    /// </summary>
    public static void Init()
    {
        _companies = null;
        _unlockedCompanies = null;
    }

    /// <summary>
    /// Collects the company ids of all existing rows, then inserts a locked row with zero affinity
    /// and no collected present for each current-channel definition that has none.
    /// </summary>
    static void AddCompaniesNotUnlocked()
    {
        Companys unlockedCompanies = new Companys();
        unlockedCompanies.GetAll();

        List<long> compids = new List<long>();
        foreach (Company c in unlockedCompanies)
        {
            compids.Add(c.Id_company);
        }

        Company newCompany;
        Company_datas tempCompanies = new Company_datas();
        tempCompanies.FillData(o => (o.Channel_type == -1 || o.Channel_type == (int)Engine.GetChannelType()) && !compids.Contains(o.Id));
        for (int i = 0; i < tempCompanies.Count; i++)
        {
            newCompany = new Company();
            newCompany.Id_youtuber = 1;
            newCompany.Id_company = tempCompanies[i].Id;
            newCompany.Affinity = 0;
            newCompany.Unlocked = 0;
            newCompany.Present_collected = 0;

            newCompany.Save();
        }
    }

    /// <summary>
    /// Unlike Companies, this query does not filter by channel type.
    /// </summary>
    public static Company_datas GetRecords()
    {
        Company_datas recordCompanies = new Company_datas();
        recordCompanies.FillData(o => o.Company_type == (int)CompanyType.Record);
        return recordCompanies;
    }

    public static string GetCompanyName(Company_data company)
    {
        return LocaleManager.getLiteral(company.Name);
    }

    /// <summary>
    /// The lowercased company name is the file suffix; the Cocina channel reads from its own
    /// folder.
    /// </summary>
    public static Sprite GetCompanyImage(Company_data company)
    {
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
            return Resources.Load<Sprite>("GUI/CompanyLogos/Cocina/icon_" + company.Name.ToLower());
        else
            return Resources.Load<Sprite>("GUI/CompanyLogos/icon_" + company.Name.ToLower());

    }

    public static Sprite GetCompanyTypeImage(Company_data company)
    {
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
        {
            return Resources.Load<Sprite>("GUI/CompanyTypes/Cocina/company_" + ((CompanyType)company.Company_type));
        }
        else
        {
            return Resources.Load<Sprite>("GUI/CompanyTypes/company_" + ((CompanyType)company.Company_type));
        }
    }

    public static Company_data GetRandomRecord()
    {
        Company_datas recordCompanies = new Company_datas();
        // Only element 0 is returned, so at least one Record-type definition must exist.
        recordCompanies.FillData(o => o.Company_type == (int)CompanyType.Record,null,1,true);
        return recordCompanies[0];
    }

    /// <summary>
    /// Takes the representative NPC's youtuber id and maps it back to that company's definition, or
    /// null when no row references the NPC.
    /// </summary>
    public static Company_data GetCompanyByRepresentant(long idYoutuber)
    {
        Company unlockedCompany = UnlockedCompanies.Find(c => c.Id_npc == idYoutuber);
        if (unlockedCompany == null)
            return null;
        return GetCompanyById(unlockedCompany.Id_company);
    }

    public static Company_data GetCompanyById(long idCompany)
    {
        Company_data comp = Companies.Find(c => c.Id == idCompany);
        return comp;
    }

    /// <summary>
    /// An empty id list logs an error and returns an empty collection without querying.
    /// </summary>
    public static Company_datas GetCompaniesByIds(List<long> idCompanies)
    {
        Company_datas comps = new Company_datas();
        if (idCompanies.Count == 0)
        {
            Debug.LogError("Nos ha llegado una query de compañias sin IDs");
            return comps;
        }
        comps.FillData(o => idCompanies.Contains(o.Id));
        return comps;
    }

    public static Company getUnlockedCompanyById(int idCompany)
    {
        Company test = UnlockedCompanies.Find(uc => uc.Id_company == idCompany);
        return test;
    }

    /// <summary>
    /// Makes sure the company has a representative NPC before looking up its controller.
    /// </summary>
    public static YoutuberController GetYoutuberControlerCompany(long idCompany)
    {
        Company unlockedCompany = getUnlockedCompanyById((int)idCompany);
        long idCompanyNpc = unlockedCompany.Id_npc;
        if (idCompanyNpc == 0)
        {
            createCompanyNPC((int)idCompany);
        }
        // Id_npc is read again because the local idCompanyNpc still holds 0 after createCompanyNPC
        // stored the new NPC's id.
        YoutuberController yh = YoutuberDAO.GetYoutuberController(getUnlockedCompanyById((int)idCompany).Id_npc);
        return yh;
    }


    /// <summary>
    /// Acts only on an existing, still locked row whose definition is found; it creates the NPC if
    /// needed, shows the unlock popup, then marks the row unlocked.
    /// </summary>
    public static void UnlockCompany(int idCompany)
    {
        Debug.Log("UNLOCK COMPANY!!!!");
        Company unlockedCompany = getUnlockedCompanyById(idCompany);
        Company_data company = CompanyDAO.GetCompanyById(idCompany);
        if (unlockedCompany == null || unlockedCompany.Unlocked != 0)
            return;

        if (company == null)
            return;

        YoutuberController yc = GetYoutuberControlerCompany(idCompany);

        UIController.instance.ShowGenericPopupHomoYoutuber(
          LocaleManager.getLiteral("company_notification"),
          LocaleManager.getLiteral("company_unlock", "name", yc == null ? string.Empty : yc.name, "nombreEmpresa", LocaleManager.getLiteral(company.Name)),
          yc);


        unlockedCompany.Unlocked = 1;
        unlockedCompany.Save();
        // Clearing the cache makes the next access reload the saved unlock state.
        _unlockedCompanies = null;
    }

    /// <summary>
    /// Setting Present_collected back to 0 makes the present collectable again.
    /// </summary>
    public static void RefreshCompanyPresent(int idCompany)
    {
        Company companyRow = getUnlockedCompanyById(idCompany);
        if (companyRow == null)
            return;

        companyRow.Present_collected = 0;

        companyRow.Save();
        _unlockedCompanies = null;
    }

    /// <summary>
    /// Does nothing when the row is missing or the present was already collected.
    /// </summary>
    public static void CollectCompanyPresent(int idCompany)
    {
        Company company = getUnlockedCompanyById(idCompany);
        if (company == null || company.Present_collected == 1)
            return;

        company.Present_collected = 1;

        // The cache is not dropped here, so the cached entry is marked directly to stay in step
        // with the saved row.
        UnlockedCompanies.Find(uc => uc.Id_company == company.Id_company).Present_collected = 1;

        company.Save();
    }
    /// <summary>
    /// Returns true when this company's level changed or a call passed on to a competitor returned
    /// true; missing or locked rows return false untouched.
    /// </summary>
    public static bool SetCompanyAction(CompanyAction action, int idCompany)
    {
        bool modificated = false;
        Company company = getUnlockedCompanyById(idCompany);
        if (company == null || company.Unlocked == 0)
            return false;

        // The level is taken before and after the change to detect crossings; for example affinity
        // 58 plus AcceptOrder's 2 gives 60, moving level 2 to 3.
        int oldLevel = getCompanyLevel(idCompany);

        company.Affinity += companyActionRewards[(int)action];

        // Keeps affinity within 0..maxAffinity after the delta.
        if (company.Affinity > maxAffinity)
        {
            company.Affinity = maxAffinity;
        }
        if (company.Affinity < 0)
        {
            company.Affinity = 0;
        }
        company.Save();

        int index = UnlockedCompanies.FindIndex(uc => uc.Id_company == idCompany);
       // The cached entry gets the new affinity so getCompanyLevel, which reads the cache, sees
       // it.
       UnlockedCompanies[index].Affinity = company.Affinity;

        int newLevel = getCompanyLevel(idCompany);
        if (oldLevel != newLevel)
        {
            string text;
            if (oldLevel < newLevel)
            {
                // Competency wording is used when the change came from an order handled for a
                // competitor.
                if (action == CompanyAction.CompetencyRefuseOrder)
                    text = LocaleManager.getLiteral("lvl_up_company_competency", "nombreEmpresa", LocaleManager.getLiteral(GetCompanyById(idCompany).Name));
                else
                    text = LocaleManager.getLiteral("lvl_up_company", "nombreEmpresa", LocaleManager.getLiteral(GetCompanyById(idCompany).Name));
            }
            else
            {
                if (action == CompanyAction.CompetencyAcceptOrder)
                    text = LocaleManager.getLiteral("lvl_down_company_competency", "nombreEmpresa", LocaleManager.getLiteral(GetCompanyById(idCompany).Name));
                else
                    text = LocaleManager.getLiteral("lvl_down_company", "nombreEmpresa", LocaleManager.getLiteral(GetCompanyById(idCompany).Name));
            }
            YoutuberController yh = YoutuberDAO.GetYoutuberController(getUnlockedCompanyById(idCompany).Id_npc);
            UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("company_notification"), text, yh);
            modificated= true;

        }

        // Only direct order decisions are passed on; the Competency actions do not reach this
        // branch, so propagation stops after one level. Accepting lowers each unlocked competitor
        // by 2 and refusing raises it by 2.
        if (action == CompanyAction.RefuseOrder || action == CompanyAction.AcceptOrder)
        {
            int[] idCompetencies = getCompanyCompetency(idCompany);
            for (int i = 0; i < idCompetencies.Length; i++)
            {
                Company companyComp = UnlockedCompanies.Find(c => c.Id_company == idCompetencies[i]);
                if (companyComp != null)
                {
                    if (action == CompanyAction.AcceptOrder)
                    {
                        modificated = modificated || SetCompanyAction(CompanyAction.CompetencyAcceptOrder, idCompetencies[i]);
                    }
                    else if (action == CompanyAction.RefuseOrder)
                    {
                        modificated = modificated || SetCompanyAction(CompanyAction.CompetencyRefuseOrder, idCompetencies[i]);
                    }
                }
            }
        }

        return modificated;
    }

    public static int[] getCompanyCompetency(int idCompany)
    {

        // Id_competency holds '#'-separated ids, for example "3#7" gives [3, 7]; each segment must
        // parse as an integer.
        string[] idsString = GetCompanyById(idCompany).Id_competency.Split('#');
        int[] idsInt = Array.ConvertAll<string, int>(idsString, int.Parse);

        return idsInt;
    }

    /// <summary>
    /// Returns 0 to 4, and 0 when the company has no row.
    /// </summary>
    public static int getCompanyLevel(int idCompany)
    {
        Company company = getUnlockedCompanyById(idCompany);
        if (company == null)
            return 0;
        for (int i = 0; i < affinityLevels.Length; i++)
        {
            if (company.Affinity < affinityLevels[i])
                return i;
        }
        return affinityLevels.Length;
    }

    /// <summary>
    /// Does nothing when the row is missing or already has an NPC; otherwise it saves a new
    /// non-player youtuber, adds random avatar pieces, and stores its id on the row.
    /// </summary>
    public static void createCompanyNPC(int idCompany)
    {
        Company unlockedCompany = UnlockedCompanies.Find(uc => uc != null && uc.Id_company == idCompany);
        if (unlockedCompany == null)
            return;
        if (unlockedCompany.Id_npc != 0)
            return;

        Youtuber npc = new Youtuber();
        npc.Id_savegame = Engine.GetSavegame();
        // Random.Range with ints excludes the upper bound, so sex is 0 or 1, perk 1 to 6 and voice
        // type 1 to 3.
        npc.Sex = UnityEngine.Random.Range(0, 2);
        npc.Player_controlled = -1;
        npc.Is_professional = 2;
        npc.Name = YoutuberController.GetRandomName((AvatarData.ESex)npc.Sex);
        npc.Perk = UnityEngine.Random.Range(0, 6) + 1;

        npc.Acting = 1;
        npc.Scripting = 1;
        npc.Effects = 1;
        npc.Sound = 1;
        npc.Editing = 1;
        npc.Voice_type = UnityEngine.Random.Range(1, 4);

        npc.Save();
        YoutuberDAO.Reset();

        Avatar_pieces avatarPieces = new Avatar_pieces();
        avatarPieces.AddRange(AvataDataDAO.CreateRandom(npc));
        AvataDataDAO.InsertMultipleAvatarPieces(avatarPieces);

        unlockedCompany.Id_npc = npc.Id;
        unlockedCompany.Save();
    }

    /// <summary>
    /// Runs the present check once per call, then yields a single frame.
    /// </summary>
    public static IEnumerator Update(float current_date, int day, int savegame, float delta_time)
    {
        PrepareCompanyPresents(current_date,savegame);
        yield return null;
    }

    /// <summary>
    /// Each company at level 3 or higher (affinity of 60 or more) has its present re-enabled when
    /// Delivery_delay equals the current day of the month, for example on the 15th of every month
    /// for a value of 15.
    /// </summary>
    static void PrepareCompanyPresents(float current_date, int savegame)
    {
        DateTime CurrDate = LocaleManager.getDateTime(current_date);

        // RefreshCompanyPresent nulls the cache, but this local reference keeps the list being
        // looped over, so the loop still finishes.
        Companys unlockedCompanies = UnlockedCompanies;
        for (int i = 0; i < unlockedCompanies.Count; i++)
        {
            if (getCompanyLevel((int)unlockedCompanies[i].Id_company) >= 3)
            {
                Company_data company = CompanyDAO.GetCompanyById((int)unlockedCompanies[i].Id_company);
                if (company.Delivery_delay == CurrDate.Day)
                {
                    RefreshCompanyPresent((int)unlockedCompanies[i].Id_company);
                }
            }
        }

    }
}
