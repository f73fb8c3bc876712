/*
 * Shows a top panel that follows the player's own manual video through its production steps. On
 * enable it subscribes to the VideoMaker start and next-step events and to EventVideoScoreUpdate
 * messages. The handlers request visibility through ShouldBeVisible, and Update turns that request
 * into "in" or "out" animator triggers, clearing the score texts before sliding in. While a video
 * is shown, it also listens to the selected player's pause and resume events: a pause hides the
 * panel, and a resume re-evaluates the current step. Score messages fill five stacked bars and
 * several counters, and four of those counters are written after a delay that follows the
 * animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIPanelTopPasosVideo : MonoBehaviour
{
    // Decimals of the score counters.
    static class FORMAT { public const int COUNTER = 0; }
    public Animator animator;

    /// <summary>
    /// Indexed in parallel with step_titles and name_titles in SetStep, so these arrays need at
    /// least as many entries as step_titles.
    /// </summary>
    public GameObject[] stepsDoneGo;
    public GameObject[] stepsCurrentGo; // 1, 2, 3, 4, 5

    public Color current_step_color;
    public Color step_done_color;
    public Color dark_text_color;
    public Color light_text_color;
    public Text[] step_titles; // 1, 2, 3, 4, 5 
    public Text[] name_titles; // 1, 2, 3, 4, 5    

    /// <summary>
    /// Starts at -1 so the first SetStep call always applies, whatever step it is given.
    /// </summary>
    int currentStep = -1;

    public Sprite spriteVlog, spriteInterview;
    /// <summary>
    /// Exactly five bars are used (indices 0 to 4), in the order script, audio, recording, acting,
    /// edit.
    /// </summary>
    public Image[] scoreBars;
    public Text previewScore;

    /// <summary>
    /// The requested visibility; Update reads it every frame and drives the animator toward it.
    /// </summary>
    private bool visibleASAP;
    private bool aleraonsASAP;

    public Text
        Title,
        GreenScore,
        OrangeScore,
        MagentaScore,
        BrownScore,
        BlueScore,
        TotalScore,
        RenderPoints;

    public GameObject[] animGreenBoxes;
    public GameObject[] animOrangeBoxes;
    public GameObject[] animBrownBoxes;
    public GameObject[] animPurpleBoxes;
    /// <summary>
    /// Kept so the pause and resume handlers can be unsubscribed from the same player later.
    /// </summary>
    private PlayerStateManager playerReceivingEvents;
    private VideoMaker videoMaker;

    public GameObject Background, panel;
    public static UIPanelTopPasosVideo instance;

    private void Awake()
    {
        // A static handle to the most recently awakened panel.
        instance = this;
    }

    /// <summary>
    /// After loading, the out animation is jumped to its end (normalized time 1) and any queued
    /// triggers are cleared, so the panel starts hidden without visibly sliding out.
    /// </summary>
    private void Game_eventLoadingCompleted()
    {
        visibleASAP = false;
        if (animator != null)
        {
            animator.ResetTrigger("in");
            animator.ResetTrigger("out");
            animator.Play("panel_top_out", 0, 1.0f);
        }
    }

    public void OnDisable()
    {
        VideoMaker.event_VideoStart -= VideoMaker_event_VideoStart;
        VideoMaker.event_VideoNextStep -= VideoMaker_event_VideoNextStep;

        // Drops the player subscriptions added when a video started, so a disabled panel no longer
        // reacts to pause or resume.
        if (playerReceivingEvents != null)
        {
            playerReceivingEvents.event_OrderResumed -= VideoMaker_event_PlayerActionResumed;
            playerReceivingEvents.event_OrderPaused -= VideoMaker_event_PlayerActionPaused;
            playerReceivingEvents = null;
        }

        EventMessagingManager.RemoveListener<EventVideoScoreUpdate>(UpdateScoreBar);
    }

    public void OnEnable()
    {
        // Bars start empty each time the panel is enabled, so they don't show the previous video's
        // values.
        scoreBars[0].fillAmount = 0.0f;
        scoreBars[1].fillAmount = 0.0f;
        scoreBars[2].fillAmount = 0.0f;
        scoreBars[3].fillAmount = 0.0f;
        scoreBars[4].fillAmount = 0.0f;

        ShouldBeVisible(false);
        VideoMaker.event_VideoStart += VideoMaker_event_VideoStart;
        VideoMaker.event_VideoNextStep += VideoMaker_event_VideoNextStep;

        Game.eventLoadingCompleted += Game_eventLoadingCompleted;

        EventMessagingManager.AddListener<EventVideoScoreUpdate>(UpdateScoreBar);
    }

    void UpdateScoreBar(EventVideoScoreUpdate ev)
    {
        // The bars are cumulative: each holds its own share plus everything before it, so the
        // overlapping bars show script, audio, recording, acting and edit as segments in that
        // order. The denominator is the sum of the targets, raised to the total score if the score
        // exceeds it. For example, with targets summing to 100 and script 20, audio 10, recording
        // 30, the fills are 0.2, 0.3, 0.6, 0.6, 0.6.
        float total_target_score = (ev.acting_target + ev.audio_target + ev.recording_target + ev.script_target + ev.edit_target);
        float total_score = (ev.acting + ev.audio + ev.recording + ev.script + ev.edit);

        if (total_score > total_target_score) total_target_score = total_score;

        float a = 0, b = 0, c = 0, d = 0, e = 0;

        // A zero or negative denominator leaves every bar empty and avoids dividing by zero.
        if (total_target_score > 0)
        {
            a = Mathf.Clamp01(ev.script / total_target_score);
            b = Mathf.Clamp01(ev.audio / total_target_score + a);
            c = Mathf.Clamp01(ev.recording / total_target_score + b);
            d = Mathf.Clamp01(ev.acting / total_target_score + c);
            e = Mathf.Clamp01(ev.edit / total_target_score + d);
        }

        scoreBars[0].fillAmount = a;
        scoreBars[1].fillAmount = b;
        scoreBars[2].fillAmount = c;
        scoreBars[3].fillAmount = d;
        scoreBars[4].fillAmount = e;

        previewScore.text = LocaleManager.formatNumber(ev.absolute_score, FORMAT.COUNTER);

        // Only the script, audio, recording and acting counters are delayed. Edit, total and
        // render points are written immediately.
        StartCoroutine(DelayRefreshText(ev));
        BlueScore.text = LocaleManager.formatNumber(ev.edit) + "/" + LocaleManager.formatNumber(ev.edit_target);
        TotalScore.text = LocaleManager.formatNumber(ev.absolute_score, FORMAT.COUNTER);
        // A negative render_points value leaves the previous render text unchanged.
        if (ev.render_points >= 0)
        {
            RenderPoints.text = LocaleManager.formatNumber(ev.render_points, FORMAT.COUNTER) + "/" + LocaleManager.formatNumber(ev.render_points_total, FORMAT.COUNTER);
        }
    }

    /// <summary>
    /// Each score message starts its own coroutine and earlier ones are not stopped, so messages
    /// arriving within 2.2 seconds of each other write their values in the order they came in.
    /// </summary>
    IEnumerator DelayRefreshText(EventVideoScoreUpdate ev)
    {
        yield return new WaitForSeconds(2.2f); // This has to match to the timing in the animation

        GreenScore.text = LocaleManager.formatNumber(ev.script) + "/" + LocaleManager.formatNumber(ev.script_target);
        MagentaScore.text = LocaleManager.formatNumber(ev.audio) + "/" + LocaleManager.formatNumber(ev.audio_target);
        BrownScore.text = LocaleManager.formatNumber(ev.recording) + "/" + LocaleManager.formatNumber(ev.recording_target);
        OrangeScore.text = LocaleManager.formatNumber(ev.acting) + "/" + LocaleManager.formatNumber(ev.acting_target);
    }

    void VideoMaker_event_VideoStart()
    {
        // Only the video of the player's own youtuber is tracked.
        videoMaker = Engine.Get().GetMyYoutuberWorkingVideo();

        if (videoMaker == null)
        {
            ShouldBeVisible(false);
            ShouldHaveAlerons(false);
        }
        else
        {
            // Automatic videos (Automatic == 1) hide the panel and drop the reference.
            if (videoMaker.data.Automatic == 1)
            {
                videoMaker = null;
                ShouldBeVisible(false);
                ShouldHaveAlerons(false);
                return;
            }

            Fill(videoMaker);
            ShouldBeVisible(true); 

            // I need to subscribe to player action so I can remove myself from 
            // the screen if something happens to pause the video.
            // The formula is:
            // If a collaborator is not working on this video step and I am playing as this collaborator
            // FORCE THE SCREEN TO LEAVE
            playerReceivingEvents = Game.instance.GetSelectedPlayerStateManager();
            // Keeps the handlers attached to this player until the video ends or the panel is
            // disabled.
            playerReceivingEvents.event_OrderResumed += VideoMaker_event_PlayerActionResumed;
            playerReceivingEvents.event_OrderPaused += VideoMaker_event_PlayerActionPaused;
        }
    }

    void VideoMaker_event_VideoNextStep()
    {
        // The video is fetched again on every step, because it can end or change between events.
        videoMaker = Engine.Get().GetMyYoutuberWorkingVideo();

        if (videoMaker == null)
        {
            ShouldBeVisible(false);
            ShouldHaveAlerons(false);
            if (playerReceivingEvents != null)
            {
                playerReceivingEvents.event_OrderResumed -= VideoMaker_event_PlayerActionResumed;
                playerReceivingEvents.event_OrderPaused -= VideoMaker_event_PlayerActionPaused;
                playerReceivingEvents = null;
            }
        }
        else
        {
            // An Id_youtuber of zero or less falls back to the engine's own youtuber.
            YoutuberController workingYoutuber = YoutuberDAO.GetYoutuberController(videoMaker.data.Id_youtuber <= 0 ? Engine.Get().youtuber.GetID() : videoMaker.data.Id_youtuber);

            Fill(videoMaker);

            if (videoMaker.data.Automatic == 0)
            {

                // Each branch maps a video status to a step: Pending to step 0, Recording to step
                // 1, Editing to step 2. A branch applies only when the working youtuber's
                // nextAction matches that step or is Idle. These three branches also require
                // Loader.IsInHouse() to be true.
                if (videoMaker != null && Loader.IsInHouse() && videoMaker.status == VideoMaker.EState.Pending &&
                    (workingYoutuber.nextAction == YoutuberController.YoutuberAction.Thinking || workingYoutuber.nextAction == YoutuberController.YoutuberAction.Idle)
                )
                {
                    Title.text = LocaleManager.getLiteral("_acumulated");
                    SetStep(0);
                    ShouldBeVisible(true);
                    ShouldHaveAlerons(true);

                }
                else if (videoMaker != null && Loader.IsInHouse() && videoMaker.status == VideoMaker.EState.Recording
                    && (workingYoutuber.nextAction == YoutuberController.YoutuberAction.Recording || workingYoutuber.nextAction == YoutuberController.YoutuberAction.Idle))
                {
                    Title.text = LocaleManager.getLiteral("_acumulated");
                    SetStep(1);
                    ShouldBeVisible(true);
                    ShouldHaveAlerons(true);

                }
                else if (videoMaker != null && Loader.IsInHouse() && videoMaker.status == VideoMaker.EState.Editing &&
                    (workingYoutuber.nextAction == YoutuberController.YoutuberAction.Editing || workingYoutuber.nextAction == YoutuberController.YoutuberAction.Idle))
                {
                    Title.text = LocaleManager.getLiteral("_inuse");
                    SetStep(2);
                    ShouldBeVisible(true);
                    ShouldHaveAlerons(true);

                    UpdateData();
                }
                else if (videoMaker != null && !Loader.IsInHouse() && videoMaker.status == VideoMaker.EState.Recording && (videoMaker.videoType == VideoMaker.VideoType.Vlog ||
                    videoMaker.videoType == VideoMaker.VideoType.Interview) && (workingYoutuber.nextAction == YoutuberController.YoutuberAction.Recording || workingYoutuber.nextAction == YoutuberController.YoutuberAction.Idle))
                {
                    // Outside the house, only Vlog and Interview recordings show the panel, at
                    // step 1.
                    Title.text = LocaleManager.getLiteral("_acumulated");
                    SetStep(1);
                    ShouldBeVisible(true);
                    ShouldHaveAlerons(true);
                }
                else
                {
                    // Any other combination, including a mismatched nextAction, hides the panel.
                    ShouldBeVisible(false);
                    ShouldHaveAlerons(false);
                }
            }
            else
            {
                ShouldBeVisible(false);
                ShouldHaveAlerons(false);
            }
        }
    }

    void VideoMaker_event_PlayerActionResumed()
    {
        // A resume re-runs the full step evaluation, so the panel reappears only if the current
        // status and action still qualify.
        VideoMaker_event_VideoNextStep();
    }

    void VideoMaker_event_PlayerActionPaused()
    {
        // Any pause hides the panel right away, whatever step the video is in.
        ShouldBeVisible(false);
        ShouldHaveAlerons(false);
    }

    private void Update()
    {
        // Skipped while there is no light game instance or while the game is still loading.
        if (Game.instanceLight == null || Game.instanceLight.loading)
            return;

        // Animate in and out
        AnimatorStateInfo animstate = animator.GetCurrentAnimatorStateInfo(0);
        // A trigger is set only when the animator is neither already in the target state nor
        // transitioning, so each change in visibility fires one trigger instead of one per frame.
        if (visibleASAP)
        {
            // Animate in
            if (!animstate.IsName("panel_top_in") && !animator.IsInTransition(0))
            {
                // The score texts are cleared before sliding in so the previous video's numbers
                // don't show until the next score message arrives.
                previewScore.text = string.Empty;

                GreenScore.text = string.Empty;
                MagentaScore.text = string.Empty;
                BrownScore.text = string.Empty;
                OrangeScore.text = string.Empty;
                TotalScore.text = string.Empty;
                RenderPoints.text = string.Empty;

                animator.SetTrigger("in");
            }
        }
        else
        {
            // Animate out
            if (!animstate.IsName("panel_top_out") && !animator.IsInTransition(0))
                animator.SetTrigger("out");
        }
    }

    void SetStep(int _current_step)
    {
        // Calling again with the same step skips the recoloring.
        if (currentStep == _current_step)
            return;

        currentStep = _current_step;

        for (int i = 0; i < step_titles.Length; i++)
        {
            // Titles up to and including the current step use the light color. The done marker
            // shows before the current step, the current marker shows at it, and neither shows
            // after it. With currentStep 1 and five titles, index 0 is done, index 1 is current
            // and indices 2 to 4 show no marker.
            if (i <= currentStep)
            {
                step_titles[i].color = light_text_color;
                name_titles[i].color = light_text_color;
            }
            else
            {
                step_titles[i].color = dark_text_color;
                name_titles[i].color = dark_text_color;
            }

            if (i < currentStep)
            {
                stepsDoneGo[i].SetActive(true);
                stepsCurrentGo[i].SetActive(false);
            }
            else if (i == currentStep)
            {
                stepsDoneGo[i].SetActive(false);
                stepsCurrentGo[i].SetActive(true);
            }
            else
            {
                stepsDoneGo[i].SetActive(false);
                stepsCurrentGo[i].SetActive(false);
            }
        }

        UpdateData();
    }

    public void UpdateData()
    {
        if (Game.instance.loading)
            return;
    }

    private void ShouldBeVisible(bool value)
    {
        // Acts only when the requested visibility changes, so repeated hide or show requests do
        // nothing.
        if (visibleASAP == value)
            return;

        visibleASAP = value;

        if (visibleASAP)
        {
            UpdateData();
        }
    }

    private void ShouldHaveAlerons(bool value)
    {
        if (aleraonsASAP == value)
            return;

        aleraonsASAP = value;
    }

    public void OnAleronsSpreadComplete()
    {
    }

    public void OnAleronsShrinkComplete()
    {
    }

    public void OnMenuShowComplete()
    {
    }

    public void OnMenuHideComplete()
    {
    }


    public void Fill(VideoMaker videoMaker)
    {
        // The branch is chosen by video type first and then by the concrete VideoMaker subclass.
        // The gaming branch applies only when a game is set.
        if (videoMaker.videoType == VideoMaker.VideoType.Vlog)
        {
        }
        else if (videoMaker.videoType == VideoMaker.VideoType.Interview)
        {
        }
        else if (videoMaker as VideoMakerGaming != null && (videoMaker as VideoMakerGaming).game != null)
        {
        }
        else if (videoMaker as VideoMakerMusic != null)
        {
            if ((videoMaker as VideoMakerMusic).song != null)
            {
            }
            else if (videoMaker.videoType == VideoMaker.VideoType.Music_Lessons)
            {
                int a = (int)(videoMaker as VideoMakerMusic).instrument.Instrument_family;
            }
        }
        else if (videoMaker as VideoMakerCocina != null)
        {
            if ((videoMaker as VideoMakerCocina).receta != null)
            {
            }
            else if (videoMaker.videoType == VideoMaker.VideoType.RepasandoTecnica)
            {
                // When the first utensil is null, the second one is used instead.
                DAO.Cocina_utensilio_data utensil = (videoMaker as VideoMakerCocina).utensilio1;
                if (utensil == null)
                {
                    utensil = (videoMaker as VideoMakerCocina).utensilio2;
                }
                if (utensil != null)
                {
                }
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// Only values 0 to 3 do anything: 0 is green, 1 orange, 2 brown and 3 purple. Each fires
    /// "Good" on the first two boxes of that color, so every box array needs at least two entries
    /// that have an Animator.
    /// </summary>
    public void AnimBubbleBox(long i)
    {
        if (i >= 0 && i <= 3) //only 4 bubbles scores
        {
            switch (i)
            {
                case 0:
                    animGreenBoxes[0].GetComponent<Animator>().SetTrigger("Good");
                    animGreenBoxes[1].GetComponent<Animator>().SetTrigger("Good");
                    break;
                case 1:
                    animOrangeBoxes[0].GetComponent<Animator>().SetTrigger("Good");
                    animOrangeBoxes[1].GetComponent<Animator>().SetTrigger("Good");
                    break;
                case 2:
                    animBrownBoxes[0].GetComponent<Animator>().SetTrigger("Good");
                    animBrownBoxes[1].GetComponent<Animator>().SetTrigger("Good");
                    break;
                case 3:
                    animPurpleBoxes[0].GetComponent<Animator>().SetTrigger("Good");
                    animPurpleBoxes[1].GetComponent<Animator>().SetTrigger("Good");
                    break;
            }

        }
    }
}
