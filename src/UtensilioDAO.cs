/*
 * Static data access for kitchen utensils. It reads the utensil catalogue, the player's
 * owned-utensil records, the family-by-gastronomy suitability table and per-utensil skill bonuses,
 * and turns them into lists, names, icons and store views. The catalogue, owned catalogue,
 * suitability and skill tables load into static fields on first use and are then reused. Init
 * drops the two catalogue caches, and a purchase drops the owned one. Owned-record queries are not
 * cached and read fresh on each call; icons and per-family video counts stay memoised once built.
 */
using UnityEngine;
using System.Collections.Generic;

public class UtensilioDAO
{
    /// <summary>
    /// Values are used directly as utensil ids: GetUtensilioOwned compares them with Id_utensilio,
    /// and PurchaseUtensilio casts catalogue Ids to this type.
    /// </summary>
    public enum Utensilio
    {
        Knife0                  = 1,
        Knife1                  = 2,
        Knife2                  = 3,
        Knife3                  = 4,
        Bowl                    = 5,
        Esferificacion          = 6,
        Sifon                   = 7,
        Jeringuillas            = 8,
        Mixer                   = 9,
        Grill                   = 10,
        Fryer                   = 11,
        Microwave1              = 12,
        Microwave2              = 13,
        CookingPot1             = 14,
        CookingPot2             = 15,
        CookingPot3             = 16,
        Pan1                    = 17,
        Pan2                    = 18,
        Pan3                    = 19,
        Oven1                   = 20,
        Oven2                   = 21,
        Oven3                   = 22,
        ChefDesk1               = 23,
        ChefDesk2               = 24,
        ChefDesk3               = 25,
        ChefDesk4               = 26,
    }
    /// <summary>
    /// Ordinals match the catalogue Id_family column. ChefDesk is last, and calculeUtensiliosUsed
    /// relies on that to size its count array.
    /// </summary>
    public enum UtensilioFamilyType
    {
        Knife = 0,
        Bowl,
        Molecular,
        Mixer,
        Grill,
        Fryer,
        Microwave,
        CookingPot,
        Pan,
        Oven,
        ChefDesk,
    }


    /// <summary>
    /// Matches the catalogue Tipo_uso column; NONE means no use filter in
    /// GetStoreUtensilioByFilter.
    /// </summary>
    public enum UtensilioUso
    {
        NONE=-1,
        Base,
        Preparacion,
        Coccion
    }

    private static DAO.Cocina_utensilio_datas _allUtensilios;
    /// <summary>
    /// Video count per cooking family, indexed by family ordinal; built once by
    /// calculeUtensiliosUsed and not reset by Init.
    /// </summary>
    private static int[] _familyUtensiliosUsed;

    /// <summary>
    /// Sprite cache filled by getUtensilioIcon, one entry per utensil id.
    /// </summary>
    private static Dictionary<long, Sprite> utensiliosIcons;
    private static Dictionary<long, Sprite> utensiliosIconsFamily;

    public static DAO.Cocina_utensilio_datas GetAllUtensilios()
    {
        if (_allUtensilios == null)
        {
            _allUtensilios = new DAO.Cocina_utensilio_datas();
            // Sorts the catalogue by family and, within a family, by Min_level, so lists taken
            // with Find and FindAll keep that order.
            _allUtensilios.FillData(null, (p1, p2) =>
            {
                int compare = p1.Id_family.CompareTo(p2.Id_family);
                if (compare != 0)
                {
                    return compare;
                }

                compare = p1.Min_level.CompareTo(p2.Min_level);
                return compare;
            });
        }
        
        return _allUtensilios;
    }
    
    public static string GetFamilyDescription(UtensilioFamilyType fam)
    {
        // Locale key built from the enum name, for example Oven gives "descripcion_family_Oven".
        return LocaleManager.getLiteral("descripcion_family_" + fam.ToString());
    }
    
    public static string GetFamilyName(UtensilioFamilyType fam)
    {
        return LocaleManager.getLiteral("name_family_" + fam.ToString());
    }
    
    public static string GetFamilyLiteralName(long idUtensilio)
    {
        DAO.Cocina_utensilio_data utensilioData = GetAllUtensilios().Find(u => u.Id == idUtensilio);
        // Id_family is cast to the family enum and lower-cased; for example, family 9 gives
        // "cook_skill_family_oven".
        UtensilioFamilyType type = (UtensilioFamilyType)utensilioData.Id_family;
        return "cook_skill_family_" + type.ToString().ToLower();
    }
    
    public static string GetUtensilioName(long idUtensilio)
    {
        DAO.Cocina_utensilio_data utensilioData = GetAllUtensilios().Find(u => u.Id == idUtensilio);
        // The catalogue Image field serves as the locale key for the name; GetUtensiliosImage uses
        // the same field for the sprite path.
        return LocaleManager.getLiteral(utensilioData.Image);
    }
    
    public static string GetSkillName(long idTecnica)
    {
        // Ids are zero-padded to two digits: 5 gives "cook_skill_05", and 12 gives
        // "cook_skill_12".
        return LocaleManager.getLiteral("cook_skill_" + idTecnica.ToString("00"));
    }
    
    /// <summary>
    /// Ids of every owned record whatever its purchase state; an id with several records appears
    /// once per record.
    /// </summary>
    public static List<long> GetOwnedIds()
    {
        DAO.Cocina_utensilio_owneds utensiliosOwned = new DAO.Cocina_utensilio_owneds();
        utensiliosOwned.GetAll();
        List<long> ids = new List<long>();
        foreach (DAO.Cocina_utensilio_owned ownedINFO in utensiliosOwned)
        {
            ids.Add(ownedINFO.Id_utensilio);
        }

        return ids;
    }
    
    public static List<long> GetOwnedIds(StoreDAO.PuchaseState state)
    {
        DAO.Cocina_utensilio_owneds utensiliosOwned = new DAO.Cocina_utensilio_owneds();
        // Keeps only records whose Purchase_state equals the given state.
        utensiliosOwned.FillData(o => o.Purchase_state == (long)state);
        List<long> ids = new List<long>();
        foreach (DAO.Cocina_utensilio_owned ownedINFO in utensiliosOwned)
        {
            ids.Add(ownedINFO.Id_utensilio);
        }

        return ids;
    }
    
    private static DAO.Cocina_utensilio_datas _allOwnedUtensilios;
    
    public static DAO.Cocina_utensilio_datas GetAllOwnedUtensilios()
    {
        // Built from the owned ids on first request and kept until Init or PurchaseUtensilio sets
        // it back to null.
        if (_allOwnedUtensilios == null)
        {
            List<long> utenids = GetOwnedIds();
            
            _allOwnedUtensilios = new DAO.Cocina_utensilio_datas();
            _allOwnedUtensilios.FillData(o => utenids.Contains(o.Id),
                (p1, p2) =>
                {
                    int compare = p1.Id_family.CompareTo(p2.Id_family);
                    if (compare != 0)
                    {
                        return compare;
                    }

                    compare = p1.Min_level.CompareTo(p2.Min_level);
                    return compare;
                });
        }
        
        return _allOwnedUtensilios;
    }
    
    private static DAO.Cocina_utensilio_gastronomia_adecuacions _adecuationUtensilio;
    
    public static DAO.Cocina_utensilio_gastronomia_adecuacions AdecuationUtensilio
    {
        get
        {
            if (_adecuationUtensilio == null)
            {
                _adecuationUtensilio = new DAO.Cocina_utensilio_gastronomia_adecuacions();
                // Sorted by Id only.
                _adecuationUtensilio.FillData(null, (p1, p2) =>
                {
                    int compare = p1.Id.CompareTo(p2.Id);
                    return compare;
                });
            }
            return _adecuationUtensilio;
        }
    }
    
    private static DAO.Cocina_utensilio_skills _utensilioSkills;
    
    public static DAO.Cocina_utensilio_skills UtensilioSkills
    {
        get
        {
            if (_utensilioSkills == null)
            {
                _utensilioSkills = new DAO.Cocina_utensilio_skills();
                _utensilioSkills.FillData(null, (p1, p2) =>
                {
                    int compare = p1.Id.CompareTo(p2.Id);
                    return compare;
                });
            }
            return _utensilioSkills;
        }
    }
    
    /// <summary>
    /// Clears the two catalogue caches so the next call reloads them; the suitability, skill, icon
    /// and usage caches stay.
    /// </summary>
    public static void Init()
    {
        _allUtensilios = null;
        _allOwnedUtensilios = null;
    }
    
    public static DAO.Cocina_utensilio_data GetUtensilio(long id)
    {
        // Loads the cache first because the next line reads _allUtensilios directly.
        GetAllUtensilios();
        return _allUtensilios.Find(i => i.Id == id); ;
    }
    
    public static List<DAO.Cocina_utensilio_data> GetUtensiliosByFamily(UtensilioFamilyType type)
    {
        return GetAllUtensilios().FindAll(i => i.Id_family == (int)type);
    }
    
    public static List<DAO.Cocina_utensilio_data> GetUtensiliosByTipoUso(UtensilioUso type)
    {
        return GetAllUtensilios().FindAll(i => i.Tipo_uso == (int)type);
    }
    
    public static long GetDeskLevel()
    {
        // Returns the highest owned ChefDesk catalogue Id rather than a separate level value;
        // owning ids 23 and 25 gives 25, and no desk gives 0.
        long desklevel = 0;
        DAO.Cocina_utensilio_datas owned = GetAllOwnedUtensilios();
        foreach(DAO.Cocina_utensilio_data utensilio in owned)
        {
            if (utensilio.Id_family == (long)UtensilioFamilyType.ChefDesk)
            {
                if (utensilio.Id > desklevel)
                {
                    desklevel = utensilio.Id;
                }
            }
        }

        return desklevel;
    }
    
    public static List<DAO.Cocina_utensilio_data> GetStoreUtensilioByFilter(UtensilioUso uso)
    {
        int currentHouse = Engine.Get().current_house;
        List<DAO.Cocina_utensilio_data> utensilios;

        // NONE skips the use filter. Both branches keep only utensils at or below the player
        // youtuber's level whose Min_house is not above the current house.
        if (uso == UtensilioUso.NONE)
        {
            utensilios = GetAllUtensilios().FindAll(i => i.Min_level <= Engine.Get().youtuber.GetLevel() && !(i.Min_house > currentHouse));
        }
        else
        {
            utensilios = GetAllUtensilios().FindAll(i => i.Tipo_uso == (int)uso && i.Min_level <= Engine.Get().youtuber.GetLevel() && !(i.Min_house > currentHouse));
        }
        
        return utensilios ;
    }

    public static DAO.Cocina_utensilio_data GetById(long idUtensilio)
    {
        DAO.Cocina_utensilio_data utensilio = GetAllUtensilios().Find(u => u.Id == idUtensilio);
        return utensilio;
    }

    #region OWNED

    public static DAO.Cocina_utensilio_datas GetOwnedUtensilios()
    {
        // Unlike GetAllOwnedUtensilios, this builds a new list on every call and applies no sort.
        List<long> utenids = GetOwnedIds();
        DAO.Cocina_utensilio_datas utensilosOwned = new DAO.Cocina_utensilio_datas();
        utensilosOwned.FillData(o => utenids.Contains(o.Id));
        return utensilosOwned;
    }
    
    public static DAO.Cocina_utensilio_datas GetOwnedUtensilios(StoreDAO.PuchaseState state)
    {
        List<long> utenids = GetOwnedIds(state);
        DAO.Cocina_utensilio_datas utensilosOwned = new DAO.Cocina_utensilio_datas();
        utensilosOwned.FillData(o => utenids.Contains(o.Id));
        return utensilosOwned;
    }
    
    public static DAO.Cocina_utensilio_datas GetPhysicalOwnedUtensilios(StoreDAO.PuchaseState state)
    {
        // The first pass collects the Previous_utensilio of every owned utensil in the given
        // state. The second pass keeps only owned utensils that no owned utensil names as its
        // predecessor. Example: owned ids 17 and 18, where record 18 lists 17 as previous, return
        // only 18.
        List<long> utenidsall = GetOwnedIds(state);
        DAO.Cocina_utensilio_datas utensilosOwnedforall = new DAO.Cocina_utensilio_datas();
        utensilosOwnedforall.FillData(o => utenidsall.Contains(o.Id));

        List<long> udataids = new List<long>();
        foreach (var u in utensilosOwnedforall)
        {
            udataids.Add(u.Previous_utensilio);
        }

        List<long> utenids = GetOwnedIds(state);
        DAO.Cocina_utensilio_datas utensilosOwned = new DAO.Cocina_utensilio_datas();
        utensilosOwned.FillData(o => utenids.Contains(o.Id) && !udataids.Contains(o.Id));
        return utensilosOwned;
    }

    public static DAO.Cocina_utensilio_datas GetActiveNotOwnedUtensilios()
    {
        List<long> utenidsall = GetOwnedIds();
        DAO.Cocina_utensilio_datas utensilosOwned = new DAO.Cocina_utensilio_datas();
        // Utensils with no owned record that are already unlocked by level and house, the same
        // gate the store filter uses.
        utensilosOwned.FillData(o => !utenidsall.Contains(o.Id) && o.Min_level <= Engine.Get().youtuber.GetLevel() && !(o.Min_house > Engine.Get().current_house));
        return utensilosOwned;
    }
    
    public static DAO.Cocina_utensilio_datas GetALLNotOwnedUtensilios()
    {
        List<long> utenidsall = GetOwnedIds();
        DAO.Cocina_utensilio_datas utensilosOwned = new DAO.Cocina_utensilio_datas();
        // Applies no level or house gate.
        utensilosOwned.FillData(o => !utenidsall.Contains(o.Id));
        return utensilosOwned;
    }
    
    public static  Sprite GetUtensiliosImage(DAO.Cocina_utensilio_data utensilio)
    {
        // The sprite path is "Store/Cocina/" plus the Image field.
        return AssetsLoader.Instance.GetImage("Store/Cocina/" + utensilio.Image, string.Empty).sprite;
    }

    public static bool IsUtensilioOwned(int id)
    {
        DAO.Cocina_utensilio_owneds utensilios = new DAO.Cocina_utensilio_owneds();
        utensilios.FillData(o => o.Id_utensilio == id);
        // Any owned record counts, whatever its purchase state.
        if (utensilios.Count > 0)
        {
            return true;
        }

        return false;
    }
    
    public static StoreDAO.PuchaseState IsUtensilioOwnedState(int id)
    {
        DAO.Cocina_utensilio_owneds utensilios = new DAO.Cocina_utensilio_owneds();
        utensilios.FillData(o => o.Id_utensilio == id);
        if (utensilios.Count <= 0)
        {
            return StoreDAO.PuchaseState.NotOwned;
        }

        // With several records, only the first one returned is used.
        return (StoreDAO.PuchaseState)utensilios[0].Purchase_state;
    }

    public static void PurchaseUtensilio(DAO.Cocina_utensilio_data utensilio)
    {
        // Writes a new owned record only when none exists and then clears the owned cache; the
        // narrative purchase event fires in both cases.
        if (!IsUtensilioOwned((int)utensilio.Id))
        {
            DAO.Cocina_utensilio_owned owned = new DAO.Cocina_utensilio_owned();
            owned.Purchase_state = 2; 
            owned.Id_utensilio = utensilio.Id;
            owned.Id_group = 1;
            owned.Save();
            _allOwnedUtensilios = null;
        }
        
        Engine.Get().narrativa.OnNewUtensilioPurchasedEvent((Utensilio)utensilio.Id);
    }

    public static void SetUtensilioOwnedState(long id, StoreDAO.PuchaseState state)
    {
        // Updates every owned record with this utensil id.
        DAO.DAOExcel.Cocina_utensilio_owned.UpdateData(o => { o.Purchase_state = (long)state; }, o => o.Id_utensilio == id);
    }

    public static void SetUtensilioCompleted(long id_utensilio)
    {
        // Sets the owned record's state to Purchased.
        SetUtensilioOwnedState(id_utensilio, StoreDAO.PuchaseState.Purchased);
    }
    #endregion

    public static DAO.Cocina_utensilio_owned GetUtensilioOwned(Utensilio platform)
    {
        DAO.Cocina_utensilio_owneds utensilios = new DAO.Cocina_utensilio_owneds();
        // Only the first matching record is used.
        utensilios.FillData(o => o.Id_utensilio == (int)platform, null, 1);
        if (utensilios.Count > 0)
        {
            return utensilios[0];
        }

        return null;
    }

    public static void SellUtensilio(long platform)
    {
        // Deletes only the first owned record found for the id; does nothing when there is none.
        DAO.Cocina_utensilio_owned utensilio = GetUtensilioOwned((Utensilio)platform);
        if (utensilio != null)
        {
            utensilio.Delete();
        }
    }
    
    public static DAO.Cocina_utensilio_data GetRandomUtensilio(List<DAO.Cocina_utensilio_data> excludes)
    {
        DAO.Cocina_utensilio_data utensilio = null;
        List<DAO.Cocina_utensilio_data> utensiliosRandom = new List<DAO.Cocina_utensilio_data>();
        DAO.Cocina_utensilio_datas utensilios = GetAllUtensilios();
        foreach (DAO.Cocina_utensilio_data u in utensilios)
        {
            // A null excludes list excludes nothing; Contains compares the catalogue objects
            // themselves.
            if (excludes == null || !excludes.Contains(u))
                utensiliosRandom.Add(u);
        }

        if (utensiliosRandom.Count > 0)
        {
            // Integer Range excludes its upper bound, so each remaining entry is equally likely;
            // null is returned when every entry is excluded.
            utensilio = utensiliosRandom[UnityEngine.Random.Range(0, utensiliosRandom.Count)];
        }

        return utensilio;
    }
    
    public static int GetUtensilioGastronomiaAdecuation(DAO.Cocina_utensilio_data _Utensilio, long idGenre)
    {
        int adecuationValue = 0;
        // Matches on the utensil's family and the given gastronomy id; returns 0 when no row
        // matches.
        DAO.Cocina_utensilio_gastronomia_adecuacion adecuation = AdecuationUtensilio.Find(ad => ad.Id_familia == _Utensilio.Id_family && ad.Id_gastronomia == idGenre);

        if (adecuation != null)
        {
            adecuationValue = (int)adecuation.Adecuacion;
        }
        
        return adecuationValue;
    }
    
    //RETURN MOST USED FAMILY
    public static UtensilioFamilyType getFavouriteUtensilioFamily() 
    {

        if (_familyUtensiliosUsed == null)
        {
            calculeUtensiliosUsed();
        }
        
        int familyIndex = 0;
        // Strict greater-than keeps the lowest index on ties, so with no counted videos the result
        // is Knife.
        for (int i = 0; i < _familyUtensiliosUsed.Length; ++i)
        {
            if (_familyUtensiliosUsed[i] > _familyUtensiliosUsed[familyIndex])
            {
                familyIndex = i;
            }
        }
        return (UtensilioFamilyType)familyIndex;
    }
    
    private static void calculeUtensiliosUsed()
    {
        DAO.Videos videos = new DAO.Videos();
        videos.GetAll();
        // ChefDesk is 10, so the array covers indices 0 to 9, Knife through Oven; desk tools fall
        // outside and the length check below skips them.
        _familyUtensiliosUsed = new int[(int)UtensilioFamilyType.ChefDesk];     //COOKING FAMILIES ONLY, NOT CHEFDESK
        foreach (DAO.Video video in videos)
        {
            // Extra_id2 is looked up as a utensil id; values of 0 or below are skipped.
            if (video.Extra_id2 > 0)
            {
                DAO.Cocina_utensilio_data cookingTool = GetUtensilio(video.Extra_id2);
                if (cookingTool != null && cookingTool.Id_family < _familyUtensiliosUsed.Length)
                {
                    _familyUtensiliosUsed[cookingTool.Id_family]++;
                }
            }
        }
    }
    
    public static List<DAO.Cocina_utensilio_skill> getUtensilioSkillsBonus(long idUtensilio)
    {
        List<DAO.Cocina_utensilio_skill> skillsbonus = UtensilioSkills.FindAll(us => us.Id_utensilio == idUtensilio);
        return skillsbonus;
    }
    
    public static List<DAO.Cocina_utensilio_skill> GetSkillUtensilios(long idSkill)
    {
        List<DAO.Cocina_utensilio_skill> skillsUtensilios = UtensilioSkills.FindAll(us => us.Id_skill == idSkill);
        return skillsUtensilios;
    }
    
    
    public static Sprite getSkillIcon(long idSkill)
    {
        // The lower-cased skill enum name selects the file under GUI2.0/Cocina/CookingIcons.
        string skillName = ((YoutuberSkillDAO.SkillType)idSkill).ToString().ToLower();
        return Resources.Load<Sprite>("GUI2.0/Cocina/CookingIcons/icon_"+skillName+"_128");
    }
    
    public static float getBestYoutuberSkillFromUtensilio(long idUtensilio)
    {
        List<DAO.Cocina_utensilio_skill> skillsbonus = getUtensilioSkillsBonus(idUtensilio);
        // Stays 1 when the utensil has no bonus rows or the player has none of the skills.
        float bestSkillValue = 1;
        if (skillsbonus.Count > 0)
        {
            for(int i = 0; i < skillsbonus.Count; i++)
            {
                DAO.Youtuber_skill youtSkill = YoutuberSkillDAO.getYoutuberSkill(Engine.Get().youtuber.GetID(), (int)skillsbonus[i].Id_skill);
                if (youtSkill != null)
                {
                    // The first row's value replaces the default even when it is below 1; later
                    // rows replace it only when larger. Example: rows giving 3+2 and 4+0 return 5.
                    if (i == 0)
                    {
                        bestSkillValue = youtSkill.Skill_amount + skillsbonus[i].Skill_bonus;
                    }
                    else
                    {
                        if (youtSkill.Skill_amount + skillsbonus[i].Skill_bonus > bestSkillValue)
                        {
                            bestSkillValue = youtSkill.Skill_amount + skillsbonus[i].Skill_bonus;
                        }
                    }                    
                }
            }
        }

        Debug.Log("BEST SKILL = "+bestSkillValue);
        
        return bestSkillValue;
    }
    
    public static Sprite getUtensilioIcon(long idUtensilio)
    {
        if (utensiliosIcons == null)
        {
            utensiliosIcons = new Dictionary<long, Sprite>();
        }

        if (!utensiliosIcons.ContainsKey(idUtensilio))
        {
            // Reads _allUtensilios directly, so an earlier call such as GetAllUtensilios must
            // already have loaded the catalogue.
            DAO.Cocina_utensilio_data data = _allUtensilios.Find(i => i.Id == idUtensilio);
            // Every utensil of a family loads the same family icon, but each id gets its own cache
            // entry.
            Sprite s = Resources.Load<Sprite>("GUI2.0/Cocina/Utensilios/icon_utensilio_"+ ((UtensilioFamilyType)data.Id_family).ToString().ToLower() + "_128" );
            utensiliosIcons.Add(idUtensilio, s);
        }

        return utensiliosIcons[idUtensilio];
    }
    
    public static Sprite getUtensilioUsoIcon(long idUtensilioUso)
    {
        Sprite s = new Sprite();
        // The path uses the lower-cased use name; for example, Coccion loads
        // "GUI2.0/Cocina/UtensilioUso/coccion".
        s = Resources.Load<Sprite>("GUI2.0/Cocina/UtensilioUso/"+((UtensilioUso)idUtensilioUso).ToString().ToLower());

        return s;
    }
    
    public static string GetUtensilioUsoName(UtensilioUso uso)
    {
        if (uso == UtensilioUso.Coccion)
        {
            return LocaleManager.getLiteral("cook_shop_tool_filter_cooking");
        }
        else if (uso == UtensilioUso.Preparacion)
        {
            return LocaleManager.getLiteral("cook_shop_tool_filter_preparation");
        }

        // Base, NONE and any other value get string.Empty.
        return string.Empty;
    }
}
