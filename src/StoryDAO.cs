/*
 * Static queries over saved stories and story templates. Story queries keep only records of the
 * current savegame with a given numeric type ID. The single-result queries return element 0 of the
 * filled list, or null when nothing matches. Template queries match Story_data rows whose Name
 * equals the EStoryType member name as text, so enum names and data names must agree exactly.
 */
using UnityEngine;
using DAO;
using System;

public class StoryDAO {

    /// <summary>
    /// Each member's name is compared as text with Story_data.Name, so renaming a member detaches
    /// it from its data rows.
    /// </summary>
    public enum EStoryType
    {
        MakeVideoGaming,
        EventPresentation,
        EventConsolePresentation,
        EventCinemaParty,
        MakeVideoOutside,
        MakeVideoMusic,
        ConcertTelonero,
        ConcertPublico,
        MakeVideoCocina,
        MakeVideoCocinaOutside,
        DesafioCocina,
    }

    public StoryDAO()
    {
    }

    public void generateNewRandomStoryIfNeeded()
    {
        
    }

    public static DAO.Story GetStory(long type)
    {
        Storys map_h = new Storys();
        // No ordering is given here, so which match comes back depends on fill order.
        map_h.FillData((DAO.Story o) => o.Id_savegame == Engine.GetSavegame() && o.Type == type);
        if (map_h.Count > 0)
            return map_h[0];
        return null;
    }

    public static DAO.Story GetLastStory(long type)
    {
        Storys map_h = new Storys();
        map_h.FillData((DAO.Story o) => o.Id_savegame == Engine.GetSavegame() && o.Type == type,
            (DAO.Story p1, DAO.Story p2) => {
                // Comparing p2 to p1 puts the newest Creation_date first, so element 0 is the most
                // recently created story of this type.
                return p2.Creation_date.CompareTo(p1.Creation_date);
        });
        if (map_h.Count > 0)
            return map_h[0];
        return null;
    }

    public static DAO.Story GetLastEndingStory(long type)
    {
        Storys map_h = new Storys();
        map_h.FillData((DAO.Story o) => o.Id_savegame == Engine.GetSavegame() && o.Type == type,
            (DAO.Story p1, DAO.Story p2) => {
                // The same reversed comparison on Finish_date, so element 0 is the story with the
                // latest finish date.
                return p2.Finish_date.CompareTo(p1.Finish_date);
            });
        if (map_h.Count > 0)
            return map_h[0];
        return null;
    }

    public static Storys GetStorys(long type)
    {
        Storys map_h = new Storys();
        map_h.FillData((DAO.Story o) => o.Id_savegame == Engine.GetSavegame() && o.Type == type);
        return map_h;   
    }

    public static Story_datas GetStorydatas(EStoryType type)
    {
        Story_datas map_h = new Story_datas();
        map_h.FillData((Story_data o)=> o.Name == type.ToString());
        return map_h;
    }

    public static Story_data GetStoryData(EStoryType type)
    {
        Story_datas map_h = new Story_datas();
        map_h.FillData((Story_data o) => o.Name == type.ToString(),
            (Story_data p1, Story_data p2) => p1.Id.CompareTo(p2.Id), 1);
        if (map_h.Count > 0)
            return map_h[0];
        return null;
    }

    public static Storys GetAllStories()
    {
        Storys map_h = new Storys();
        map_h.FillData((DAO.Story o) => o.Id_savegame == Engine.GetSavegame());
        return map_h;
    }
}
