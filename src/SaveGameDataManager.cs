// The project's save-slot manager: each slot is a file under Application.persistentDataPath/saves
// holding the slot's metadata (alias, channel, level, hash) and the game's tables as CSV blocks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using DAO;
using UnityEngine;

public interface SaveGameDataManagerInterface
{
    delegate void OnGameSaved(bool saved_ok);
}

public class SaveGameDataManager : SaveGameDataManagerInterface
{
    const string Extension = ".sav";
    const string AutoPrefix = "_auto_";

    static SaveGameDataManager instance;
    public static SaveGameDataManager Instance { get { if (instance == null) instance = new SaveGameDataManager(); return instance; } }

    /// <summary>Raised when a slot cannot be written because the disk is full.</summary>
    public static event Action DiskFullExceptionAction;

    public event Action OnDiskOperationStarted;
    public event Action OnDiskOperationEnded;

    public int initialized = 0;

    /// <summary>What a slot shows in the menus without loading it.</summary>
    public class SaveMetadata
    {
        public string alias;
        public string channel_name;
        public SlotChannelType channel_type = -1;
        public int level;
        public string hash;

        /// <summary>Reads the metadata of the slot file (an empty one when the slot cannot be read).</summary>
        public static SaveMetadata parse(string filename)
        {
            SaveMetadata m = new SaveMetadata();
            string path = PathOf(filename);
            if (filename == null || !File.Exists(path)) return m;
            using (StreamReader r = new StreamReader(path))
            {
                r.ReadLine();
                r.ReadLine();
                List<string[]> l = Csv.Parse(r.ReadLine() ?? "");
                if (l.Count == 0 || l[0].Length < 5) return m;
                string[] v = l[0];
                m.alias = v[0];
                m.channel_name = v[1];
                m.channel_type = int.Parse(v[2], CultureInfo.InvariantCulture);
                m.level = int.Parse(v[3], CultureInfo.InvariantCulture);
                m.hash = v[4];
            }
            return m;
        }
    }

    /// <summary>A channel type kept as its number: compares with numbers and with ChannelDAO.ChannelType.</summary>
    public struct SlotChannelType
    {
        int value;
        public static implicit operator SlotChannelType(int v) { return new SlotChannelType { value = v }; }
        public static implicit operator int(SlotChannelType c) { return c.value; }
        public static implicit operator ChannelDAO.ChannelType(SlotChannelType c) { return (ChannelDAO.ChannelType)c.value; }
        public override string ToString() { return ((ChannelDAO.ChannelType)value).ToString(); }
    }

    static string Folder { get { return Path.Combine(Application.persistentDataPath, "saves"); } }

    static string PathOf(string filename) { return Path.Combine(Folder, filename + Extension); }

    public void PreInit()
    {
        Directory.CreateDirectory(Folder);
    }

    public void Init(Action done)
    {
        DAOExcel.loadGame();
        initialized = 1;
        if (done != null) done();
    }

    /// <summary>The slot names, the most recently written first.</summary>
    public List<string> GetSlots()
    {
        List<string> slots = new List<string>();
        if (!Directory.Exists(Folder)) return slots;
        List<FileInfo> files = new List<FileInfo>(new DirectoryInfo(Folder).GetFiles("*" + Extension));
        files.Sort((a, b) => b.LastWriteTimeUtc.CompareTo(a.LastWriteTimeUtc));
        foreach (FileInfo f in files)
            slots.Add(Path.GetFileNameWithoutExtension(f.Name));
        return slots;
    }

    public bool ExistsAnySlot() { return GetSlots().Count > 0; }

    public string GetSaveSlotDate(string filename)
    {
        return File.GetLastWriteTime(PathOf(filename)).ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
    }

    /// <summary>A new game: the fixed data alone, no saved rows.</summary>
    public void LoadDefaultGame(Action<bool> done)
    {
        DAOExcel.loadGame(null, null, true);
        if (done != null) done(true);
    }

    public void LoadLastGame(Action<bool> done) { LoadMostRecentSave(null, done); }

    /// <summary>Loads whichever of the slot and its autosave was written last (any slot when name is null).</summary>
    public void LoadMostRecentSave(string name, Action<bool> done)
    {
        string best = null;
        foreach (string slot in GetSlots())
            if (name == null || slot == name || slot == AutoPrefix + name) { best = slot; break; }
        if (best == null) { if (done != null) done(false); return; }
        LoadSlot(best, done);
    }

    /// <summary>Replaces the game's tables with the fixed data plus the tables stored in the slot.</summary>
    public void LoadSlot(string filename, Action<bool> done)
    {
        bool ok = false;
        if (OnDiskOperationStarted != null) OnDiskOperationStarted();
        try
        {
            string text = File.ReadAllText(PathOf(filename));
            if (!text.StartsWith("@meta\n")) throw new InvalidDataException("not a save slot");
            int start = 0;
            for (int i = 0; i < 3; i++) start = text.IndexOf('\n', start) + 1;
            Db.Read(text.Substring(start));
            DAOExcel.loadGame();
            ok = true;
        }
        catch (Exception e)
        {
            Debug.Log("LoadSlot " + filename + ": " + e.Message);
        }
        if (OnDiskOperationEnded != null) OnDiskOperationEnded();
        if (done != null) done(ok);
    }

    public void SaveSlot(string filename, SaveGameDataManagerInterface.OnGameSaved done, SaveMetadata metadata)
    {
        if (string.IsNullOrEmpty(filename))
            filename = "save_" + DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        bool ok = false;
        if (OnDiskOperationStarted != null) OnDiskOperationStarted();
        try
        {
            WriteBack();
            if (metadata == null) metadata = new SaveMetadata();
            Savegames saves = new Savegames();
            saves.GetAll();
            if (saves.Count > 0) metadata.hash = saves[0].Random_hash;
            StringBuilder sb = new StringBuilder("@meta\n");
            sb.Append("alias,channel_name,channel_type,level,hash\n");
            sb.Append(Csv.Line(new string[] { metadata.alias, metadata.channel_name, ((int)metadata.channel_type).ToString(CultureInfo.InvariantCulture),
                metadata.level.ToString(CultureInfo.InvariantCulture), metadata.hash }));
            Db.Write(sb);
            Directory.CreateDirectory(Folder);
            File.WriteAllText(PathOf(filename), sb.ToString());
            ok = true;
        }
        catch (IOException e)
        {
            Debug.Log("SaveSlot " + filename + ": " + e.Message);
            // ERROR_DISK_FULL (Windows) or ENOSPC (Unix)
            if (((e.HResult & 0xFFFF) == 0x70 || e.HResult == 28) && DiskFullExceptionAction != null) DiskFullExceptionAction();
        }
        if (OnDiskOperationEnded != null) OnDiskOperationEnded();
        if (done != null) done(ok);
    }

    /// <summary>
    /// Writes back what the game holds in memory (the channel's subscribers and views, the date and money, the youtubers,
    /// the exam...) by running the game's own Engine.SaveAsync at once, its nested steps included, instead of over frames.
    /// </summary>
    static void WriteBack()
    {
        Engine engine = Engine.Get();
        if (engine == null) return;
        Stack<IEnumerator> steps = new Stack<IEnumerator>();
        steps.Push((IEnumerator)typeof(Engine).GetMethod("SaveAsync", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(engine, null));
        while (steps.Count > 0)
            if (!steps.Peek().MoveNext()) steps.Pop();
            else if (steps.Peek().Current is IEnumerator inner) steps.Push(inner);
    }

    public void AutoSaveSlot(string filename, SaveGameDataManagerInterface.OnGameSaved done, SaveMetadata metadata)
    {
        SaveSlot(AutoPrefix + filename, done, metadata);
    }

    /// <summary>Deletes the slot file and returns its save's hash (the name of its cached folders).</summary>
    public string DeleteSlot(string filename)
    {
        string hash = SaveMetadata.parse(filename).hash;
        File.Delete(PathOf(filename));
        return hash;
    }
}
