/*
 * Holds the game at startup until the Android expansion (OBB) file is present. Awake asks the
 * downloader to fetch the main file when storage exists but the file is missing, and Start records
 * whether the file is already there. OnGUI then polls, showing the latest error text, and loads
 * nextScene once the file appears. The static downloading flag is what lets OnGUI act, and
 * downloader turns all the Android checks on or off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GPlayDownloader : MonoBehaviour
{
    #region Privates
    public GameObject ImageRenmetra;
    public Text messageLog;
    private string error_storage_message = string.Empty;
    private bool error_storage_exists;
    public string nextScene;
    public static bool downloading = false;
    public static bool downloader = true;
    private bool correct;
    #endregion

    #region void Awake()
    /// <summary>
    /// Awake runs before Start, so a fetch can begin before the first status check. A null
    /// expansion path means external storage cannot be read.
    /// </summary>
    private void Awake()
    {
       if (GooglePlayDownloader.RunningOnAndroid() && downloader)
        {
            string expPath = GooglePlayDownloader.GetExpansionFilePath();
            if (expPath == null)
            {
                error_storage_exists = true;
                error_storage_message = "External storage not available";
            }
            else
            {
                string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
                if (mainPath == null)
                {
                    GPlayDownloader.downloading = true;
                    GooglePlayDownloader.FetchOBB();
                }
            }
        }
    }
    #endregion

    #region void Start()
    private void Start()
    {
        correct = false;

        // A missing pref reads as 0, so the first run sees true and stores 1.
        bool firstInit = PlayerPrefsCustom.GetInt("youtubers-first-init-", 0) != 1;
        if (firstInit)
        {
            PlayerPrefsCustom.SetInt("youtubers-first-init-", 1);
        }

        if (GooglePlayDownloader.RunningOnAndroid() && downloader)
        {
            string expPath = GooglePlayDownloader.GetExpansionFilePath();
            if (expPath == null)
            {
                correct = false;
                error_storage_message = "External storage not available";
            }
            else
            {
                string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
                if (mainPath == null)
                {
                    correct = false;
                    error_storage_message = "Missing data file. Try again later.";
                }
                else
                {
                    correct = true;
                }
            }
        }

        // This is set whatever the outcome above, so OnGUI starts polling after every Start.
        GPlayDownloader.downloading = true;
    }
    #endregion

    #region void OnGUI()
    private void OnGUI()
    {
        if(GPlayDownloader.downloading)
        {
            if(!correct)
            {
                // The re-check runs only on Android with downloader set; elsewhere correct keeps
                // the value Start gave it.
                if (GooglePlayDownloader.RunningOnAndroid() && downloader)
                {
                    string expPath = GooglePlayDownloader.GetExpansionFilePath();
                    correct = expPath != null && GooglePlayDownloader.GetMainOBBPath(expPath) != null;
                }
                messageLog.text = error_storage_message;
            }
            else
            {
                // The flag is cleared before loading so later GUI passes in the same frame do not
                // request the scene again.
                GPlayDownloader.downloading = false;

                SceneManager.LoadScene(this.nextScene);
            }        

            // On Android the back button maps to Escape, so pressing it quits while waiting.
            if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
            {                
                Application.Quit();                
            }
        }
    }
    #endregion
}
