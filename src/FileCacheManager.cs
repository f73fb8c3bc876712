/*
 * Caches photo textures in memory and on disk, keyed by a per-savegame file path. GetFilenameCache
 * builds that path from the section, the savegame's Random_hash and an MD5 of the unique id,
 * creating folders as needed. GetPhoto tries memory and then the file, and SetPhoto stores to
 * memory and optionally writes the file. Both go through a shared dictionary plus a recency queue
 * that evicts the least recently used path once more than maxCacheSize textures are held.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;


public class FileCacheManager
{
    const int maxCacheSize = 100;

    static Dictionary<string, Texture2D> photoCache;
    static List<string> cacheQueue;

    /// <summary>
    /// Lazily creates the shared collections; every cache access calls this first.
    /// </summary>
    static void Initalize()
    {
        if (photoCache == null)
        {
            photoCache = new Dictionary<string, Texture2D>();
        }
        if (cacheQueue == null)
        {
            cacheQueue = new List<string>();
        }
    }

    public static Sprite GetPhotoSprite(string section, string uniqueId, Vector2 pivot)
    {
        Texture2D tex = GetPhoto(section, uniqueId);
        if (tex != null)
        {
            // The sprite covers the whole texture, with pivot passed through as a point normalized
            // to that rectangle.
            Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), pivot);
            return sprite;
        }

        return null;
    }

    public static Texture2D GetPhoto(string section, string uniqueId)
    {
        string filePath = GetFilenameCache(section, uniqueId);
        // A null path means no savegame hash is available, so nothing is read or cached.
        if (filePath == null)
        {
            return null;
        }

        Texture2D cacheTex = GetPhotoCache(filePath);
        if (cacheTex != null)
        {
            return cacheTex;
        }

        if (File.Exists(filePath))
        {
            try
            {
                byte[] filedata = File.ReadAllBytes(filePath);
                TextureFormat format = TextureFormat.RGB24;
                // Only ".png" paths, which GetFilenameCache produces for the "faces" section, get
                // a format with alpha.
                if (filePath.EndsWith("png"))
                {
                    format = TextureFormat.ARGB32;
                }
                Texture2D tex = new Texture2D(2, 2, format, false);
                tex.LoadImage(filedata); //..this will auto-resize the texture dimensions.
                SetPhotoCache(filePath, tex);
                return tex;
            }
            catch (System.Exception e)
            {
                Debug.Log("PELRANIX DEVELOPER CaratulaGenerator.cs GetPhoto() -> " + e.Message);
            }
        }

        return null;
    }

    public static void SetPhoto(string section, string uniqueId, Texture2D tex, bool persist = true)
    {
        string filePath = GetFilenameCache(section, uniqueId);
        if (filePath == null)
        {
            return;
        }

        SetPhotoCache(filePath, tex);

        try
        {
            // An existing file is never overwritten, so after a second SetPhoto for the same id
            // the memory copy and the file can differ.
            if (persist && !File.Exists(filePath))
            {
                byte[] bytes = null;
                if (filePath.EndsWith("png"))
                {
                    bytes = tex.EncodeToPNG();
                }
                else
                {
                    bytes = tex.EncodeToJPG();
                }
                File.WriteAllBytes(filePath, bytes);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("PELRANIX DEVELOPER CaratulaGenerator.cs SetPhoto() -> " + e.Message);
        }
    }

    static void SetPhotoCache(string filePath, Texture2D tex)
    {
        Initalize();

        // Re-setting a key that is already cached moves its single queue entry to the back,
        // marking it as most recently used.
        photoCache[filePath] = tex;
        cacheQueue.Remove(filePath);
        cacheQueue.Add(filePath);

        // Example: storing a 101st distinct path raises the count to 101, so the path at the head
        // of the queue, the one least recently stored or read, is dropped.
        if (photoCache.Count > maxCacheSize)
        {
            string cleanPath = cacheQueue[0];
            if (photoCache.ContainsKey(cleanPath))
            {
                photoCache.Remove(cleanPath);
            }
            cacheQueue.RemoveAt(0);
        }
    }

    static Texture2D GetPhotoCache(string filePath)
    {
        Initalize();

        if (photoCache.ContainsKey(filePath))
        {
            // A hit moves the path to the back of the queue, so reads also count as use when
            // choosing what to evict.
            cacheQueue.Remove(filePath);
            cacheQueue.Add(filePath);
            return photoCache[filePath];
        }
        return null;
    }

    /// <summary>
    /// Deletes the folder for one savegame hash on disk; textures already in the memory cache stay
    /// there.
    /// </summary>
    public static void ClearSavegameDirectory(string section, string hash)
    {
        string dir = Application.temporaryCachePath + "/" + section + "/"+ hash + "/";
        Utils.DeleteDirectory(dir);
    }

    static string GetFilenameCache(string section, string uniqueId)
    {
        // A missing Engine, savegameData or Random_hash returns null, which callers treat as
        // nothing to do.
        if (Engine.Get() == null)
        {
            return null;
        }
        if (Engine.Get().savegameData == null)
        {
            return null;
        }
        if (Engine.Get().savegameData.Random_hash == null)
        {
            return null;
        }

        try
        {
            if (!Directory.Exists(Application.temporaryCachePath + "/" + section + "/" + Engine.Get().savegameData.Random_hash + "/"))
            {
                if (!Directory.Exists(Application.temporaryCachePath + "/" + section + "/"))
                {
                    Directory.CreateDirectory(Application.temporaryCachePath + "/" + section + "/");
                }
                Directory.CreateDirectory(Application.temporaryCachePath + "/" + section + "/" + Engine.Get().savegameData.Random_hash + "/");
            }
        }
        catch (System.Exception e)
        {
            // Folder creation failures are only logged, and the path is still returned.
            Debug.Log("PELRANIX DEVELOPER CaratulaGenerator.cs getCaratulaFileName() -> " + e.Message);
        }

        string extension = ".jpg";
        if (section == "faces")
        {
            extension = ".png";
        }
        // Hashing the id gives a fixed-length file name whatever characters uniqueId contains.
        return Application.temporaryCachePath + "/" + section + "/" + Engine.Get().savegameData.Random_hash + "/" + Utils.Md5Sum(uniqueId) + extension;
    }
}
