// _auto_ is a reserved prefix for save name.
using System.Collections.Generic;
using System;
using Prime31;
using UnityEngine;
using DAO;

public class GameSaver
{
    public delegate void GameLoaded_Callback(bool loaded_ok);

    public static DateTime lastSave = DateTime.MinValue;

    private static string loadedSaveFilename = null;

    // _auto_ is a reserved prefix for save name.
    public static string GetSaveGameName() { return loadedSaveFilename; }

    public static void SetSaveGameName(string _name)
    {
        // Strips only one leading "_auto_", so the stored name never starts with that prefix once;
        // an autosave name like "_auto_foo" is kept as "foo", and null passes through unchanged.
        if ((_name != null) && (_name.StartsWith("_auto_")))
        {
            _name = _name.Substring("_auto_".Length);
        }
        loadedSaveFilename = _name;
    }

    /// <summary>
    /// Returns null when there is no engine or no channel, so a save can be written without
    /// metadata.
    /// </summary>
    private static SaveGameDataManager.SaveMetadata GetMetadata()
    {
        if (Engine.Get() != null && ChannelDAO.getChannel() != null)
        {
            SaveGameDataManager.SaveMetadata metadata = new SaveGameDataManager.SaveMetadata();
            metadata.alias = Engine.Get().youtuber.name;
            metadata.channel_name = ChannelDAO.getChannel().Name;
            metadata.channel_type = (int)Engine.GetChannelType();
            metadata.level = Engine.Get().youtuber.mainLevel;

            return metadata;
        }

        return null;
    }
    public static void SaveGame(SaveGameDataManagerInterface.OnGameSaved _callback)
    {
        // Recorded before the slot write starts, so lastSave marks the attempt even if the save
        // later fails.
        lastSave = DateTime.UtcNow;
        UnityEngine.Debug.Log("Saving " + loadedSaveFilename);
        SaveGameDataManager.Instance.SaveSlot(loadedSaveFilename, _callback, GetMetadata());
    }

    public static void SaveGameAuto(SaveGameDataManagerInterface.OnGameSaved _callback)
    {
        lastSave = DateTime.UtcNow;
        SaveGameDataManager.Instance.AutoSaveSlot(loadedSaveFilename, _callback, GetMetadata());
    }

    public static void LoadGame(int slot)
    {
        Debug.Log("LoadGame");
        Engine.SetSavegame(1);
        Engine newengine = new Engine();
        Game.instance.SetEngine(newengine);
        newengine.load(1);
    }

    public static void DeleteSlot(string hash)
    {
        if (string.IsNullOrEmpty(hash))
            return;
        FileCacheManager.ClearSavegameDirectory("faces", hash);
        FileCacheManager.ClearSavegameDirectory("games", hash);
        FileCacheManager.ClearSavegameDirectory("videos", hash);
        FileCacheManager.ClearSavegameDirectory("social", hash);
    }

    /// <summary>
    /// Cutoffs are in game days from currentdate: agenda, deliveries and social posts older than 30
    /// days go, events and concert data older than 65.
    /// </summary>
    public static void ClearOldSavegameData(float currentdate)
    {
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
        {
            // Delete old concert_data
            List<Event> oldEvents = DAOExcel.Event.FillData(delegate (Event o)
            {
                // Concert rows are found through events 26, 27 and 28, whose Param1 holds the
                // Concert_data id; these events are not filtered by savegame.
                return (o.Id_event == 26 || o.Id_event == 27 || o.Id_event == 28) && o.Day < currentdate - 65;
            });

            List<long> evparams = new List<long>();
            foreach (Event ev in oldEvents)
                evparams.Add(ev.Param1);

            List<long> concertIds = DAOExcel.Concert_data.GetIdsList(delegate (Concert_data o)
            {
                return evparams.Contains(o.Id);
            });

            DAOExcel.Concert_data.DeleteData(delegate (Concert_data o)
            {
                return concertIds.Contains(o.Id);
            });
        }

        // Delete old agenda
        DAOExcel.Agenda.DeleteData(delegate (Agenda o)
        {
            return o.Id_savegame == Engine.GetSavegame() && o.Day < currentdate - 30;
        });

		// Delete old deliveries
		DAOExcel.Delivery_data.DeleteData(delegate(Delivery_data o){
			return o.Id_savegame == Engine.GetSavegame() && o.Delivery_day < currentdate - 30;
		});

        // Delete old events
        DAO.Events events = new DAO.Events();
        events.FillData(delegate (Event o)
        {
            return o.Assisted == 1 && o.Id_savegame == Engine.GetSavegame();
        });

        List<long> ids = new List<long>();
        for (int i = 0; i < events.Count; i++)
            ids.Add(events[i].Id);

        DAOExcel.Event.DeleteData(delegate (Event o)
        {
            return o.Id_savegame == Engine.GetSavegame() && o.Day < currentdate - 65 && !ids.Contains(o.Id);
        });

        // Delete old social_networks
		DAOExcel.Social_network.DeleteData(delegate(Social_network o){
			return o.Id_savegame == Engine.GetSavegame() && o.Date < currentdate - 30;
		});
	}

	public static void StartGameLoaded(string filename, GameLoaded_Callback _callback)
	{
		try
		{
			SetSaveGameName(filename);
			Savegames s = new Savegames();
			s.GetAll();
            Channels c = new Channels();
            // Only the channel of youtuber 1 is checked; the load needs at least one save, channel
            // and course.
            c.FillData(delegate (Channel o) {
                return (o).Id_youtuber == 1;
            }, null, 1, false);
            DAO.Courses courses = new DAO.Courses();
            courses.FillData(null, null, 1, false);
            Debug.Log("gameloaded4. Saves: " + s.Count + " Channels: " + c.Count + " Courses: " + courses.Count);
			if (s.Count > 0 && c.Count > 0 && courses.Count > 0)
			{
				Savegame save = s[0];
				Game.slotToSave = (int)save.Id;
				Game.slotToLoad = (int)save.Id;
				// Clearing currentEngine before the scene load makes the new scene build a fresh
				// engine for slotToLoad.
				Game.currentEngine = null;
				if( _callback != null )_callback(true);
                // A missing Random_hash is created once and saved, since DeleteSlot needs it to
                // find the cached folders.
                if (string.IsNullOrEmpty(s[0].Random_hash))
                {
                    s[0].Random_hash = Utils.Md5Sum(UnityEngine.Random.Range(1000000, 9999999) + s[0].Name);
                    s[0].Save();
                }
				SetSaveGameName(filename);
				// The home scene name is "habitacio_marc_house" followed by the save's House
				// number, e.g. House 2 loads "habitacio_marc_house2".
				Loader.LoadScene("habitacio_marc_house"+save.House);
			}
			else
			{
				if( _callback != null )_callback(false);
				return;
			}
		}
		catch (Exception e)
		{
            Debug.Log(e.Message + " " + e.StackTrace);
			if( _callback != null )_callback(false);
		}
	}
}
