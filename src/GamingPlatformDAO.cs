/*
 * Reads and updates platform ownership for the current savegame. It also answers catalogue queries
 * over all platforms and resolves platform images and logos through AssetsLoader. Ownership
 * lookups by platform id go through the owned_platforms cache, which fills lazily. SellConsole and
 * setPlatformOwnedState write new states into existing cache entries, and ResetPlatforms drops the
 * whole cache. Console capacity is checked against HouseData.consolesSpace for the current house,
 * and the PC never counts toward it.
 */
using System;
using System.Collections.Generic;
using DAO;
using UnityEngine;


public static class GamingPlatformDAO
{
    /// <summary>
    /// These numeric values are compared with the stored Id_platform through casts, so renumbering
    /// a member changes which rows match. Member names also form the asset paths in GetConsoleLogo.
    /// </summary>
    public enum GamingPlatform
    {
        None = 0,
        Old_Mobile1 = 1,
        Old_Mobile2 = 2,
        TabletB1G1 = 3,
        TabletB2G1 = 4,
        Old_Mobile3 = 5,
        Old_Mobile4 = 6,
        TabletB1G2 = 7,
        TabletB2G2 = 8,
        PortableConsoleB1G1 = 9,
        PortableConsoleB1G2 = 10,
        PortableConsoleB1G3 = 11,
        PortableConsoleB1G4 = 12,
        PortableConsoleB2G1 = 13,
        PortableConsoleB2G2 = 14,
        PortableConsoleB2G3 = 15,
        PortableConsoleB2G4 = 16,
        ConsoleB1G1 = 17,
        ConsoleB1G2 = 18,
        ConsoleB1G3 = 19,
        ConsoleB1G4 = 20,
        ConsoleB1G5 = 21,
        ConsoleB2G1 = 22,
        ConsoleB2G2 = 23,
        ConsoleB2G3 = 24,
        ConsoleB2G4 = 25,
        ConsoleB2G5 = 26,
        ConsoleB3G1 = 27,
        ConsoleB3G2 = 28,
        ConsoleB3G3 = 29,
        ConsoleB3G4 = 30,
        ConsoleB3G5 = 31,
        PC = 32,
        ConsoleB1G6 = 33
    }

    public enum PlatformType
    {
        Console = 0,
        Old_Mobile = 1,
        Tablet = 2,
        PC = 3,
        Instrument = 4,
    }

    private static Dictionary<string, Sprite> consoleLogoSprites;

    /// <summary>
    /// Maps a platform id to its last known purchase state, and stays null until the first lookup.
    /// The key carries neither savegame nor group, so ResetPlatforms clears it and the next lookup
    /// reads the database again.
    /// </summary>
    static Dictionary<int, StoreDAO.PuchaseState> owned_platforms = null;
    public static void ResetPlatforms()
    {
        owned_platforms = null;
    }

    public static Gaming_platforms GetAllPlatforms()
    {

        Gaming_platforms list = new Gaming_platforms();

        list.GetAll();

        return list;

    }

    public static Gaming_platforms GetPlatformsByPrefix(string pref)
    {

        Gaming_platforms list = GetAllPlatforms();
        Gaming_platforms newList = new Gaming_platforms();
        for (int i = 0; i < list.Count; i++)
        {
            // The match is on the start of Name only; an empty prefix returns every platform.
            if (list[i].Name.StartsWith(pref))
            {
                newList.Add(list[i]);
            }
        }
        return newList;

    }

    public static Gaming_platforms_owneds GetPlatformsOwned(StoreDAO.PuchaseState state)
    {
        Gaming_platforms_owneds list = new Gaming_platforms_owneds();

        list.FillData(o => o.Id_savegame == Engine.GetSavegame() && o.Purchasestate == (long)state);

        return list;

    }

    public static Gaming_platforms GetPlatformsFromOwned()
    {
        Gaming_platforms_owneds owneds = GetPlatformsOwned();
        // Seeding with "-1" keeps the list non-empty when nothing is owned; with platforms 3 and
        // 17 owned it becomes "-1,3,17", and each catalogue Id is then tested against it.
        string inQuery = "-1";
        foreach (var o in owneds)
        {
            inQuery += "," + o.Id_platform;
        }
        Gaming_platforms res = new Gaming_platforms();
        res.FillData(o => DAOExcel.valueInList(o.Id, inQuery));

        return res;
    }

    public static int FreeConsolesSpace()
    {
        // Reads every owned row for the savegame regardless of purchase state.
        Gaming_platforms_owneds owneds = GetPlatformsOwned();

        int length = owneds.Count;
        foreach (var o in owneds)
        {
            Gaming_platform p = Gaming_platform.getByid(o.Id_platform);
            // The PC is taken back out of the count, so it never uses console space.
            if(p.Id == (long)GamingPlatform.PC)
            {
                length--;
            }
        }
        // For example, in house 2 (capacity 6) with four owned platforms including the PC, length
        // is 3 and 3 slots stay free.
        return HouseData.consolesSpace[Game.instance.GetEngine().current_house] - length;
    }

    public static Gaming_platforms_owneds GetPlatformsOwned()
    {
        Gaming_platforms_owneds list = new Gaming_platforms_owneds();

        list.FillData(o => o.Id_savegame == Engine.GetSavegame());

        return list;

    }

    public static Gaming_platforms GetAllRetros()
    {
        Gaming_platforms list = new Gaming_platforms();
        // A negative Retire_date marks the platforms selected here, and instruments are always
        // left out.
        list.FillData(o => o.Retire_date < 0 && o.Platform_type != (long)PlatformType.Instrument);
        return list;
    }
    public static Gaming_platforms GetRetroNotOwned()
    {
        Gaming_platforms_owneds owneds = GetPlatformsOwned();
        string inQuery = "-1";
        foreach (var o in owneds)
        {
            inQuery += "," + o.Id_platform;
        }
        Gaming_platforms list = new Gaming_platforms();
        // This is GetAllRetros minus every platform id in the owned list.
        list.FillData(o => o.Retire_date < 0 && !DAOExcel.valueInList(o.Id, inQuery) && o.Platform_type != (long)PlatformType.Instrument);

        return list;

    }
    public static Gaming_platforms GetAllPlatformsNotOwned()
    {
        Gaming_platforms_owneds owneds = GetPlatformsOwned();
        string inQuery = "-1";
        foreach (var o in owneds)
        {
            inQuery += "," + o.Id_platform;
        }
        Gaming_platforms list = new Gaming_platforms();
        list.FillData(o => !DAOExcel.valueInList(o.Id, inQuery) && o.Platform_type != (long)PlatformType.Instrument);

        return list;

    }
    public static Gaming_platforms GetRetroOwned()
    {
        Gaming_platforms_owneds owneds = GetPlatformsOwned();
        string inQuery = "-1";
        foreach (var o in owneds)
        {
            inQuery += "," + o.Id_platform;
        }
        Gaming_platforms list = new Gaming_platforms();
        list.FillData(o => o.Retire_date < 0 && o.Platform_type != (long)PlatformType.Instrument && DAOExcel.valueInList(o.Id, inQuery));

        return list;

    }
    public static void SetActive(GamingPlatform platform, int group)
    {
        // The order matters: first every non-PC platform in the group is cleared, then only the
        // chosen one is set. Done the other way round, the chosen platform would be switched
        // straight back off.
        Gaming_platforms_ownedDAO.UpdateData(
        (Gaming_platforms_owned o) => { o.Active = 0; },
        o => o.Id_savegame == Engine.GetSavegame() && o.Id_group == group && o.Id_platform != (int)GamingPlatform.PC);
        // Any owned PC row is set active whatever its group, so the PC stays active next to the
        // selected console.
        Gaming_platforms_ownedDAO.UpdateData(
        (Gaming_platforms_owned o) => { o.Active = 1; },
        o => o.Id_savegame == Engine.GetSavegame() && ((o.Id_group == group && o.Id_platform == (int)platform) || o.Id_platform == (int)GamingPlatform.PC));
    }
    public static Gaming_platforms_owned GetRandomPlatformsOwned(StoreDAO.PuchaseState state)
    {
        Gaming_platforms_owneds list = new Gaming_platforms_owneds();

        // Returns at most one row, or null when no row has the requested state.
        list.FillData(o => o.Id_savegame == Engine.GetSavegame() && o.Purchasestate == (long)state ,null, 1,true);

        if (list.Count > 0)
        {
            return list[0];
        }

        return null;

    }

    public static Gaming_platforms_owned GetPlatformOwned(GamingPlatform platform)
    {
        Gaming_platforms_owneds list = new Gaming_platforms_owneds();

        list.FillData(o => o.Id_savegame == Engine.GetSavegame() && o.Id_platform == (int)platform, null,1);

        if (list.Count > 0)
        {
            return list[0];
        }

        return null;

    }

    public static StoreDAO.PuchaseState isGamingPlatformOwned(int platform)
    {
        if (owned_platforms == null)
        {
            owned_platforms = new Dictionary<int, StoreDAO.PuchaseState>();
        }
        // A cached entry is returned without reading the database, so a row saved after the first
        // lookup is not seen until the entry is updated or ResetPlatforms runs.
        if (owned_platforms.ContainsKey(platform))
        {
            return owned_platforms[platform];
        }

        Gaming_platforms_owneds platforms = new Gaming_platforms_owneds();

        platforms.FillData(o => o.Id_savegame == Engine.GetSavegame() && o.Id_platform == platform);

        if (platforms.Count <= 0)
        {
            // A miss is cached too, so later calls for an unowned platform skip the query.
            owned_platforms.Add(platform, StoreDAO.PuchaseState.NotOwned);
            return StoreDAO.PuchaseState.NotOwned;
        }

        owned_platforms.Add(platform, (StoreDAO.PuchaseState)platforms[0].Purchasestate);
        
        return (StoreDAO.PuchaseState)platforms[0].Purchasestate;
    }

    /// <summary>
    /// This overload also filters by group and never reads or writes the cache.
    /// </summary>
    public static StoreDAO.PuchaseState isGamingPlatformOwned(int platform, int group)
    {
        Gaming_platforms_owneds platforms = new Gaming_platforms_owneds();

        platforms.FillData(o => o.Id_savegame == Engine.GetSavegame() && o.Id_platform == platform && o.Id_group == group);

        if (platforms.Count <= 0)
        {
            return StoreDAO.PuchaseState.NotOwned;
        }


        return (StoreDAO.PuchaseState)platforms[0].Purchasestate;
    }

    public static void PurchaseConsoleRandomNotOwned()
    {
        Gaming_platforms allPlatforms = new Gaming_platforms();
        allPlatforms.GetAll();

        Gaming_platforms_owneds owneds = new Gaming_platforms_owneds();
        owneds.GetAll();

        List<Gaming_platform> gp = new List<Gaming_platform>();

        for (int i = 0; i < allPlatforms.Count; i++)
        {
            // A platform counts as owned if any row returned by GetAll references it.
            if(owneds.Find(p=>p.Id_platform==allPlatforms[i].Id)==null)
            {
                gp.Add(allPlatforms[i]);
            }
        }
        if (gp.Count > 0) {
            // UnityEngine.Random.Range with int arguments excludes the upper bound, so the index
            // is always valid for gp.
            Gaming_platform toOwn = gp[UnityEngine.Random.Range(0, gp.Count)];
            // Group 0 is used, and PurchaseConsole still checks ownership before it saves.
            PurchaseConsole((int)toOwn.Id, 0);
        }
    }

    public static void SellConsole(int platform)
    {
        var console = GetPlatformOwned((GamingPlatform)platform);
        console.Delete();
        if(owned_platforms!=null && owned_platforms.ContainsKey(platform)){
            // The entry is overwritten rather than removed, so the next lookup returns NotOwned
            // without a query.
            owned_platforms[platform] = StoreDAO.PuchaseState.NotOwned;
        }
    }
    public static void PurchaseConsole(int platform, int group)
    {
        // A row is saved only when the cached or queried state is NotOwned, so repeat calls do not
        // create duplicates.
        if (isGamingPlatformOwned(platform) == StoreDAO.PuchaseState.NotOwned)
        {
            Gaming_platforms_owned p = new Gaming_platforms_owned();
            p.Id_savegame = Engine.GetSavegame();
            p.Purchasestate = 2;
            p.Id_platform = platform;
            p.Id_group = group;

            p.Save();
        }
    }
    public static void PurchaseConsoleImmeadiate(int platform, int group)
    {
        // Unlike PurchaseConsole, no ownership check is done, so calling it twice stores two rows
        // for the same platform.
        Gaming_platforms_owned p = new Gaming_platforms_owned();
        p.Id_savegame = Engine.GetSavegame();
        p.Purchasestate = (long)StoreDAO.PuchaseState.Purchased;
        p.Id_platform = platform;
        p.Id_group = group;
        if (platform == (int)GamingPlatform.PC)
            p.Active = 1;
        p.Save();
    }

    public static void setPlatformOwnedState(int id_platform, StoreDAO.PuchaseState state)
    {
        // Only an existing cache entry is refreshed; a platform that was never looked up stays
        // uncached and is queried later.
        if (owned_platforms != null && owned_platforms.ContainsKey(id_platform))
        {
            owned_platforms[id_platform] = state;
        }

        Gaming_platforms_ownedDAO.UpdateData(
          (Gaming_platforms_owned o) => { o.Purchasestate = (long)state; },
          o => o.Id_savegame == Engine.GetSavegame() && o.Id_platform == id_platform);
    }
    /// <summary>
    /// Routing through setPlatformOwnedState keeps the cache in step with the database.
    /// </summary>
    public static void SetConsoleCompleted(int platform, int group)
    {
        setPlatformOwnedState(platform, StoreDAO.PuchaseState.Purchased);
    }

    public static Sprite GetPlatformImage(Gaming_platform platform)
    {
        return AssetsLoader.Instance.GetImage("Store/" + platform.Image).sprite;
    }
    public static string GetConsoleEnumName(long consoleEnum)
    {
        // A value with no matching member gives its digits as the name, for example "99".
        return ((GamingPlatform)consoleEnum).ToString();
    }

    public static Sprite GetConsoleLogo(long consoleEnum)
    {
        GamingPlatform platform = (GamingPlatform)consoleEnum;
        
        // The logo path is "LogosConsolas/" plus the member name, for example "LogosConsolas/PC",
        // so each asset must be named exactly after its enum member.
        return AssetsLoader.Instance.GetImage("LogosConsolas/" + platform.ToString()).sprite;
    }

    public static Gaming_platform GetNextPlatformPresentation()
    {
        Gaming_platform res = null;
        Gaming_platforms list = new Gaming_platforms();

        // Only announcements more than 7 days ahead qualify: on day 100, a date of 108 gives 101
        // and passes, while 107 gives 100 and fails. The ascending sort with a limit of 1 keeps
        // the earliest one.
        list.FillData(o => o.Anounce_date - 7 > Game.instance.GetEngine().current_day && o.Platform_type != (long)PlatformType.Instrument, delegate (Gaming_platform p1, Gaming_platform p2)
        {
            int retorno = p1.Anounce_date.CompareTo(p2.Anounce_date);
            return retorno;
        }, 1);

        if (list.Count > 0)
        {
            res = list[0];
        }

        return res;
    }

    public static Gaming_platform GetPlatformById(long _id)
    {
        Gaming_platforms list = new Gaming_platforms();

        list.FillData(o => o.Id == _id);

        if (list.Count> 0)
        {
            return list[0];
        }

        return null;
    }
}
