/*
 * Hosts a video mini game picked at random from miniGames and mirrors its progress on a HUD with a
 * fill bar, round count, time left and life icons. FillData resets the HUD and replaces the hosted
 * game. ButtonStartGame fills again, initializes the game with the gaming channel level and starts
 * it, and the game reports back through OnGameEnded. The hosted game sits in a static field so
 * GetActualGame can return it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIVideoMiniGame : UIGenericScreen
{
    public List<MiniGameAbstract> miniGames;
    public Transform miniGameParent;
    public Text roundText;
    public Image fillBar;
    public Text timeleft;
    public Image[] lifes;
    public GameObject startGameTelon, endGameTelon;

    /// <summary>
    /// Static, so every instance shares it, and it keeps pointing at the last game until the next
    /// FillData replaces it.
    /// </summary>
    static MiniGameAbstract actualMiniGame;

    /// <summary>
    /// Time of the last HUD refresh, used to throttle Update.
    /// </summary>
    float timeCount;

    public static MiniGameAbstract GetActualGame()
    {
        return actualMiniGame;
    }

    public void OnEnable()
    {
        if (Game.instance.loading) return;

        startGameTelon.SetActive(true);
    }

    protected override void FillData()
    {
        if (Game.instance.loading) return;

        fillBar.fillAmount = 0;
        timeleft.text = "30'";
        roundText.text = "0/3";
        for (int i = lifes.Length - 1; i >= 0; i--)
        {
            lifes[i].enabled = true;
        }

        //Destroy old mini game
        foreach (Transform child in miniGameParent)
        {
            // Old games are removed before the new one is added; Destroy takes effect at the end
            // of the frame.
            Destroy(child.gameObject);
        }

        //instanciate new mini game
        GameObject newGame = GameObject.Instantiate(miniGames[Random.Range(0, miniGames.Count)].gameObject, Vector3.zero, Quaternion.identity);
        newGame.transform.SetParent(miniGameParent, false);
        newGame.SetActive(true);

        actualMiniGame = newGame.GetComponent<MiniGameAbstract>();

        endGameTelon.SetActive(false);
    }

    // Update is called once per frame
    void Update ()
    {
        // Once the game has started, the HUD refreshes only when more than half a second has
        // passed since the last refresh.
        if (actualMiniGame != null && actualMiniGame.HasStarted() && Time.timeSinceLevelLoad > timeCount + 0.5f)
        {
            fillBar.fillAmount = actualMiniGame.GetPercentagePoints();
            roundText.text = actualMiniGame.GetRound() + "/3";
            timeleft.text = (int)Mathf.Floor(actualMiniGame.GetTimeLeft()) + "''";

            int fails = actualMiniGame.GetFails();
            for (int i = lifes.Length - 1; i >= 0; i--)
            {
                // Life icons from index 4 - fails upward are hidden: with 1 fail, index 3 and
                // above go dark; with 2 fails, index 2 and above.
                if (i >= (4 - fails))
                {
                    lifes[i].enabled = false;
                }
                else
                {
                    lifes[i].enabled = true;
                }
            }
            timeCount = Time.timeSinceLevelLoad;
        }
    }

    public void ButtonStartGame()
    {
        // Starting calls FillData again, so the game created when the screen opened is replaced by
        // a newly picked one.
        FillData();

        startGameTelon.SetActive(false);

        //Init game
        int gameSkill = (int)Game.instance.GetEngine().youtuber.getChannelLevel(ChannelDAO.ChannelType.Gaming);
        // The skill passed in is the gaming channel level cast to int.
        actualMiniGame.Init(gameSkill, OnGameEnded);
        actualMiniGame.StartGame();

        VideoMaker wv = Engine.Get().GetMyYoutuberWorkingVideo();
        if (wv != null)
        {
            wv.ResetClips();
        }
    }

    public void ButtonQuitMinigame()
    {
        // Quitting moves the working video to its next step and notifies the engine before the
        // screen closes.
        VideoMaker video = Engine.Get().GetMyYoutuberWorkingVideo();
        if (video != null)
        {
            video.NextStep();
            Game.instance.GetEngine().OnVideoStateChanged((int)video.data.Id_youtuber);
        }

        Out();

        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.MiniJuego);
    }

    public void OnGameEnded(float points)
    {
        fillBar.fillAmount = 0;

        int fails = actualMiniGame.GetFails();
        for (int i = lifes.Length - 1; i >= 0; i--)
        {
            if (i >= (4 - fails))
            {
                lifes[i].enabled = false;
            }
            else
            {
                lifes[i].enabled = true;
            }
        }

        endGameTelon.SetActive(true);
    }

    public override void In(delegate_InFinished callback = null)
    {
        base.In(null);

        FillData();

        if (callback != null)
        {
            callback();
        }
    }

    public override void Out(delegate_OutFinished callback = null)
    {
        base.Out(null);

        if (callback != null)
        {
            callback();
        }
    }

    public void OnButtonClose()
    {
        Out();
    }
}
