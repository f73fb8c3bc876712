using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames;

public class GooglePlayGamesManager
{
    #region Privates
    private static GooglePlayGamesManager sInstance = new GooglePlayGamesManager();
    private bool mAuthenticating = false;
    private Dictionary<string, bool> mUnlockedAchievements = new Dictionary<string, bool>();
    private Dictionary<string, int> mPendingIncrements = new Dictionary<string, int>();
    #endregion

    #region GooglePlayGamesManager()
    public GooglePlayGamesManager()
	{
	}
    #endregion

    #region static GooglePlayGamesManager Instance
    //! Get the singleton object.
    public static GooglePlayGamesManager Instance 
    {
        get
        {
            return sInstance;
        }
    }
    #endregion

    #region bool UnlockAchievement(string achId)
    public bool UnlockAchievement(string achId)
    {
        bool result = false;

        if (this.Authenticated && !this.mUnlockedAchievements.ContainsKey(achId))
        {
            result = true;
            Social.ReportProgress(achId, 100, success =>
            {
                if (success)
                {
                    mUnlockedAchievements[achId] = true;
                    result = true;
                }
                else
                {
                    result = false;
                }
            });
        }
        else
        {
            result = false;
        }

        return result;
    }
    #endregion

    #region void IncrementAchievement(string achId, int steps)
    public void IncrementAchievement(string achId, int steps)
    {
        if (mPendingIncrements.ContainsKey(achId))
        {
            steps += mPendingIncrements[achId];
        }
        mPendingIncrements[achId] = steps;
    }
    #endregion

    #region void Authenticate()
    public void Authenticate()
    {
        if(Authenticated || mAuthenticating)
        {
            Debug.LogWarning("Ignoring repeated call to Authenticate().");
            return;
        }

        var config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
                                                        .Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        mAuthenticating = true;
    
#if UNITY_ANDROID
        Social.localUser.Authenticate((bool success) =>
        {
            mAuthenticating = false;
            if (success)
            {
                Debug.Log("Login successful!");
                UIMainController.instance.infoButtonGoogle.text = "Sign out from Google";
            }
            else
            {
                Debug.LogWarning("Failed to sign in with Google Play Games.");
                UIMainController.instance.infoButtonGoogle.text = "Sign in with Google";
            }
        });

#endif
    }
    #endregion

    #region bool Authenticating
    public bool Authenticating
    {
        get
        {
            return mAuthenticating;
        }
    }
    #endregion

    #region bool Authenticated
    public bool Authenticated
    {
        get
        {
            return Social.Active.localUser.authenticated;
        }
    }
    #endregion

    #region void SignOut()
    public void SignOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }
    #endregion

    #region void ShowAchievementsUI()
    //! Triggers achievements UI.
    public void ShowAchievementsUI()
    {        
        if(Authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }
    #endregion

};//GooglePlayGamesManager
