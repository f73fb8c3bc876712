// Stand-in for the Android expansion-file (OBB) downloader the project calls: there is no Android
// external storage on this machine, so no expansion file is looked for or fetched.
public static class GooglePlayDownloader
{
    public static bool RunningOnAndroid()
    {
        return UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android;
    }

    /// <summary>Folder of the expansion files; none without Android storage.</summary>
    public static string GetExpansionFilePath()
    {
        return null;
    }

    /// <summary>Path of the main expansion file under the folder; none is present here.</summary>
    public static string GetMainOBBPath(string expansionFilePath)
    {
        return null;
    }

    /// <summary>Starts the download of the expansion file; there is no store to fetch from here.</summary>
    public static void FetchOBB()
    {
        UnityEngine.Debug.Log("GooglePlayDownloader: no store to download the expansion file from");
    }
}
