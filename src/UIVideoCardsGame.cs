/*
 * Runs a timed card minigame that records a video one clip at a time, with one situation card per
 * clip and a dealt hand of action cards to pick from. In opens the screen and calls FillData,
 * which builds the situation strip, sets the base scores and deals the first hand. Picking a card
 * goes through cCardSelected and CardItemSelected, which spend energy, add a clip and its skill
 * points, and start the cAnimationClip coroutine. When that coroutine ends, ProcessComplete either
 * slides to the next situation and deals a new hand, or ends the video and calls ButtonNext after
 * two seconds. The Update countdown auto-plays an empty card when a turn runs out, and the
 * new-hand button can redeal a limited number of times per video.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DAO;
using System.Linq;

public class UIVideoCardsGame : UIGenericScreen
{

    /// <summary>
    /// Animator whose clip lengths FillData caches by name and whose states cAnimationClip plays by
    /// name, so every state name used there must exist in its controller.
    /// </summary>
    public Animator anima;
    public Text situationText;


    public Text energyText;
    public Text numclipsText;
    public Image energyBar;

    /// <summary>
    /// Holds one UISituationBox child per clip, in clip order; GetChild(current_clip) and similar
    /// lookups depend on that index matching the clip number.
    /// </summary>
    public RectTransform situationsContainer;

    public ClipMaker clipBox;


    public GameObject cardPrefab;
    public GameObject situationPrefab;
    public GameObject emptySlotPrefab;
    public Transform cardContainer;
    /// <summary>
    /// One counter image per possible clip; FillData hides the ones at or past max_clips, and
    /// Update blinks the one at current_clip.
    /// </summary>
    public Transform clipsCounterContainer;


    public Color clipsCounterColor;

    /// <summary>
    /// Layout sizes in pixels used by getSituationPosition and setSituationContainerPosition to
    /// centre one situation item inside the visible slot.
    /// </summary>
    public int situationItemWidth = 436;
    public int situationItemSpacing = 20;
    public int situationSlotWidth = 826;

    public Image skillHover;
    public Button nextButton;


    public Button newhandButton;
    public Text newHandCostText;

    public Animator animEnergy;
    /// <summary>
    /// Index-aligned with totalScores and scores; fillBars triggers "SkillUp" on the entry whose
    /// text changed.
    /// </summary>
    public Animator[] barAnims;

    VideoMaker videoMaker;

    DAO.Situation_card sit;

    /// <summary>
    /// -1 means the energy display has not been set up yet; UpdateEnergy then starts the counter
    /// from Energy_start.
    /// </summary>
    int currentLastEnergy = -1;



    /// <summary>
    /// Situation box that is currently recording; ProcessComplete calls endRecording on it when the
    /// last clip finishes.
    /// </summary>
    UISituationBox lastSit;

    public Text timeText;
    public Text AlertText;
    public GameObject AlertTimeBox;
    /// <summary>
    /// Zero-based index of the clip being chosen. After the last card is played, CardItemSelected
    /// moves it one past the final situation.
    /// </summary>
    int current_clip = 0;
    int max_clips = 2;
    int num_intro_clips = 0; //Intro + END
    int num_end_clips = 0; //Intro + END

    public Text[] totalScores;
    public Slider[] totalScoresFillAmount;

    /// <summary>
    /// Four running totals in the order script, acting, video, audio; a card's Skill or Skill2
    /// value of 1 to 4 adds to index value minus one, and 0 means no skill.
    /// </summary>
    long[] scores;

    long Energy_points = 0;
    long Energy_start = 0;

    long max_points_attributes = 0;
    /// <summary>
    /// Seconds left to pick a card; Update counts it down only while it is above zero, and a
    /// negative value makes it auto-play an empty card.
    /// </summary>
    float time_left = 0;
    /// <summary>
    /// Time of the last refresh of the clock text; Update refreshes the text only when half a
    /// second has passed since this moment.
    /// </summary>
    float timeLeftSteps = 0;
    bool lastTimeBlink = false;



    // Card empty card
    DAO.Action_card empty_card = null;
    public RectTransform clip_start_transform;
    Vector2 clip_start_position;
    Vector2 clip_end_position;
    /// <summary>
    /// Turn length, the threshold below which the clock blinks, and how many redeals one video
    /// allows.
    /// </summary>
    const float max_card_time = 20f;
    const float warning_card_time = 10f;
    const int new_hands_available = 3;
    int new_hands_used = 0;

    /// <summary>
    /// IDs of the situation cards already placed in this video, passed to
    /// CardsDAO.ChooseSituationCard for each new situation.
    /// </summary>
    List<long> situations_added;
    /// <summary>
    /// Animation clip durations by clip name (with 0.1 s added), and the flags cAnimationClip reads
    /// to pick which branch to play.
    /// </summary>
    Dictionary<string, float> animationClipsLength;
    Dictionary<string, bool> animBool;
    /// <summary>
    /// Cards in the current hand; a card removes itself through the first callback passed in
    /// LoadNewCard, and CheckCardsCostVsEnergy scans this list.
    /// </summary>
    List<Action_card> cardsChoice;
    string situationTextString = string.Empty;

    Color startingTimeColor = Color.white;
    public Color LowTimeBlinkColor = Color.red;

    bool animate_new_hand_button = false;

    /// <summary>
    /// Undoes what FillData set up: it removes the Alt1 new-hand binding and turns the main camera
    /// back on.
    /// </summary>
    public override void OnDisable()
    {
        base.OnDisable();

        InputEventManager.OnAlt1 -= ButtonNewHand;

        if (Game.instance != null && Game.instance.cameras != null && Game.instance.cameras.mainCamera)
        {
            Game.instance.cameras.mainCamera.enabled = true;
        }
    }

    private void Update()
    {
        // The countdown and all the blinking are frozen while the game is paused or no turn timer
        // is running.
        if (Engine.Get().game_paused == false && time_left > 0)
        {
            // Redraws the clock twice a second, not every frame, so each blink phase lasts half a
            // second.
            if (timeLeftSteps + 0.5f < Time.timeSinceLevelLoad)
            {
                int seconds = (int)time_left;
                // The integer cast truncates; for example, 7.3 seconds left gives "00:07", and a
                // full turn shows "00:20".
                timeText.text = ("00:" + (seconds < 10 ? "0" : string.Empty)) + seconds;
                if (time_left >= warning_card_time)
                {
                    timeText.color = startingTimeColor;
                } else
                {
                    // Below warning_card_time, each refresh switches between fully transparent
                    // text and LowTimeBlinkColor.
                    if(lastTimeBlink)
                    {
                        Color col = timeText.color;
                        col.a = 0f;
                        timeText.color = col;
                        
                    }
                    else
                    {
                        timeText.color = LowTimeBlinkColor;
                    }
                    lastTimeBlink = !lastTimeBlink;
                }
                timeLeftSteps = Time.timeSinceLevelLoad;
            }
            time_left -= Time.deltaTime;

            Color currCol = clipsCounterColor;
            // (int)(t*2) changes every half second, so the current clip counter changes between
            // hidden and clipsCounterColor at that rate.
            if(((int)(Time.timeSinceLevelLoad*2))%2 == 0)
            {
                currCol.a = 0f;
            } else
            {
                currCol.a = 1f;
            }

            if(animate_new_hand_button)
            {
                Color newcol = newhandButton.image.color;
                // Sine wave mapped onto alpha 0.5 to 1.0, so a redeal that is available and needed
                // pulses for attention.
                newcol.a = 0.5f + ((Mathf.Sin(Time.timeSinceLevelLoad * 8f) + 1f) / 2f)*0.5f;
                newhandButton.image.color = newcol;
            }

            clipsCounterContainer.GetChild(current_clip).GetComponent<Image>().color = currCol;
        }
        // Runs outside the pause check, so a turn that timed out is resolved even when the game is
        // paused.
        if (time_left < 0)
        {
            SelectEmptyCard();
        }
    }

    /// <summary>
    /// Ends a turn with no real choice: it shows the error preview, locks the hand and plays a
    /// blank Action_card through the normal CardItemSelected path.
    /// </summary>
    void SelectEmptyCard()
    {
        time_left = 0;
        empty_card = new DAO.Action_card();

        clipBox.video_preview.texture = Resources.Load<Texture>("ClipsScreenshots/error");
        DisableCards();
        CardItemSelected(empty_card);
        timeText.color = LowTimeBlinkColor;
        // Resetting this makes the clock redraw on the very next frame once a new turn starts its
        // timer.
        timeLeftSteps = 0;

    }


    protected override void FillData()
    {
        //If we are loading into a video, we should not fill data,
        //all should be loaded from the serialized state
        if (Game.instance.loading) return;

        // Remembered so Update and Out can restore the clock colour after the low-time blink.
        startingTimeColor = timeText.color;

        new_hands_used = 0;
        newhandButton.interactable = false;
        // Played card IDs for the whole video; only this point resets them, while currentCardsIDs
        // is reset on each deal.
        currentCardsIDs_used = new List<long>();

        animationClipsLength = new Dictionary<string, float>();
        animBool = new Dictionary<string, bool>();
        animBool.Add("HasSkill", false);
        animBool.Add("EmotionGood", false);
        animBool.Add("EmotionBad", false);
        animBool.Add("SkillSuccess", false);

        RuntimeAnimatorController ac = anima.runtimeAnimatorController;
        for (int i = 0; i < ac.animationClips.Length; i++)
        {
            // Dictionary.Add throws on a repeated key, so the controller's clip names must be
            // unique; the extra 0.1 s pads every wait in cAnimationClip.
            animationClipsLength.Add(ac.animationClips[i].name, ac.animationClips[i].length + 0.1f);
        }





        
        nextButton.gameObject.SetActive(false);

        videoMaker = Engine.Get().currentWorkingVideoMaker;

        // web cam
        PlayerStateManager playerInScene = Game.instance.GetPlayerInSceneWithId((int)videoMaker.data.Id_youtuber);
        // The webcam controller is taken from the object the youtuber is currently using, and it
        // is shared with every UISituationBox through the static cameraweb field.
        if (playerInScene != null && playerInScene.currentOrderQueue != null && playerInScene.currentOrderQueue.targetObject)
        {
            cameraWebRT = playerInScene.currentOrderQueue.targetObject.GetCameraWebcamController();


            if(cameraWebRT != null)
            {
                cameraWebRT.Setup();
                UISituationBox.cameraweb = cameraWebRT;
            }
        }

        Energy_points = videoMaker.data.Energy_points;
        // Energy_points is what this video has left, and Energy_start is the channel level's
        // maximum, which the energy bar uses as its full value.
        Energy_start = (long)VideoMaker.getMaxEnergyPoints(VideoMaker.getAnyYoutuberChannelLevel(playerInScene.youtuber.data));

        currentLastEnergy = -1;
        max_clips = videoMaker.GetMaxClips();

        current_clip = 0;
        // Shows only max_clips counters and resets their colour to white before ActivateSituation
        // colours the started ones.
        for (int i = 0; i < clipsCounterContainer.childCount; i++)
        {
            if (i >= max_clips)
            {
                clipsCounterContainer.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                clipsCounterContainer.GetChild(i).gameObject.SetActive(true);
                clipsCounterContainer.GetChild(i).GetComponent<Image>().color = Color.white;
            }
        }

        // Sets how many leading and trailing clips draw from the Start and EndVideo card sections:
        // five or more clips get one of each, three or four get only an intro, and fewer get
        // neither.
        if(max_clips  >= 5)
        {
            num_intro_clips = 1;
            num_end_clips = 1;
        } else if(max_clips >= 3)
        {
            num_intro_clips = 1;
            num_end_clips = 0;
        }
        else
        {
            num_intro_clips = 0;
            num_end_clips = 0;
        }

        max_points_attributes = videoMaker.getMaxPoints();

        updateNumClips();
        
        EmptyCards();
        
        UpdateEnergy();



        cardsChoice = new List<Action_card>();
        cardsChoice.Clear();

        situations_added = new List<long>();
        // All situations are created up front, one per clip, so later steps only scroll and
        // activate them.
        for (int i = 0; i < max_clips; i++)
        {
            CreateSituation(i);
        }

        setSituationContainerPosition(getSituationPosition(0));

        // An offset of -1 reads child current_clip+1-1, which is the first situation, because
        // current_clip is still 0 here.
        LoadNewSituation(-1);
        ActivateSituation(0);

        dealNewCards(); // this will invoke a few seconds later the showcards on a coroutine

        // Base scores come from equipment: chroma gives script and acting bonuses, camera
        // resolution gives video, and mic filter plus mic direction give audio.
        scores = new long[4];
        scores[0] = videoMaker.GetCromaScriptBonus((int)(videoMaker.data.Croma));
        scores[1] = videoMaker.GetCromaActingBonus((int)(videoMaker.data.Croma));
        scores[2] = videoMaker.GetResolutionBonus((int)(videoMaker.data.Cam_resolution));
        scores[3] = videoMaker.GetMicFilterBonus((int)(videoMaker.data.Mic_filter)) + videoMaker.GetMicDirectionBonus((int)(videoMaker.data.Mic_recording));
        fillBars();
        if (videoMaker is VideoMakerMusic)
        {
            VideoMakerMusic song = (VideoMakerMusic)Game.instance.GetEngine().GetCurrentWorkingVideo(videoMaker.data.Id_youtuber);
            PlaySong(song);
        }

        stateManager = Game.instance.GetPlayerFromId(Engine.Get().youtuberSelected, true);

        newhandButton.enabled = true;

        usedNewHandButton_ThisTurn = false;

        // Alt1 is a shortcut for the redeal button; OnDisable removes it again so closed screens
        // do not react.
        InputEventManager.OnAlt1 += ButtonNewHand;

        // The main camera is switched off while this screen is up and switched back on in
        // OnDisable.
        if (Game.instance != null && Game.instance.cameras != null && Game.instance.cameras.mainCamera)
        {
            Game.instance.cameras.mainCamera.enabled = false;
        }
    }


    /// <summary>
    /// Starts music for music videos: a video without a song gets a freshly generated one of a
    /// random genre, and a video that already has one reloads it with its instrument or
    /// instruments.
    /// </summary>
    void PlaySong(VideoMakerMusic videoMakerSong)
    {
        if (videoMakerSong == null) return;
        if(Engine.Get().audioCore == null) return;

        SoundManager.stopMusic();
        if (videoMakerSong.song == null)
        {
            videoMakerSong.song = new DAO.Music_song();
            int instrument_family_random = UnityEngine.Random.Range(1, 3);

            Instrument_data instrument = InstrumentDAO.GetInstrument(1);
            if (videoMakerSong.instrument != null)
            {
                instrument = videoMakerSong.instrument;
            }

            videoMakerSong.song.Core_data = Engine.Get().audioCore.GenerarCancion(MusicLibraryDAO.getRandomGenre());
            Engine.Get().audioCore.CargarCancion(videoMakerSong.song);
        }
        else
        {
            Instrument_data instrument = InstrumentDAO.GetInstrument(1);
            if (videoMakerSong.instrument != null)
            {
                instrument = videoMakerSong.instrument;
            }
            Engine.Get().audioCore.CargarCancion(videoMakerSong.song);
            // Drums-family instruments are loaded with -1 as the second argument, and other
            // instruments with 0.
            if(instrument.Instrument_family == (long)InstrumentDAO.InstrumentFamilyType.Drums)
            {
                Engine.Get().audioCore.CargarIntrumento(((InstrumentDAO.Instrument)instrument.Id).ToString(), -1);
            }
            else
            {
                Engine.Get().audioCore.CargarIntrumento(((InstrumentDAO.Instrument)instrument.Id).ToString(), 0);
            }

            // Lessons load a second instrument with slot argument 1, or -1 for drums; when
            // instrument2 is null, the first instrument is loaded again.
            if(videoMakerSong.videoType == VideoMaker.VideoType.Music_Lessons)
            {
                if (videoMakerSong.instrument2 != null)
                {
                    instrument = videoMakerSong.instrument2;
                }
                if (instrument.Instrument_family == (long)InstrumentDAO.InstrumentFamilyType.Drums)
                {
                    Engine.Get().audioCore.CargarIntrumento(((InstrumentDAO.Instrument)instrument.Id).ToString(), -1);
                }
                else
                {
                    Engine.Get().audioCore.CargarIntrumento(((InstrumentDAO.Instrument)instrument.Id).ToString(), 1);
                }
            }
        }
        Engine.Get().audioCore.PlayMusic();
    }

    /// <summary>
    /// Shows a one-based position, for example "1/5" while the first of five clips is being chosen.
    /// </summary>
    void updateNumClips()
    {
        numclipsText.text = (current_clip + 1) + "/" + max_clips;
    }

    /// <summary>
    /// Ends recording early when no card in the hand is affordable and no redeals remain; an empty
    /// hand counts as unaffordable.
    /// </summary>
    void CheckCardsCostVsEnergy()
    {
        bool allCardCostsMoreThanAvailableEnergy = true;
        foreach (Action_card current_card in cardsChoice)
        {
            if (current_card.Energy_cost <= Energy_points)
            {
                allCardCostsMoreThanAvailableEnergy = false;
            }
        }

        if (new_hands_used < new_hands_available) allCardCostsMoreThanAvailableEnergy = false; //If I have a new hand we don't care about the others

        if (allCardCostsMoreThanAvailableEnergy)
        {
            // Closes the screen first, then cancels the youtuber's action from the Out callback
            // and explains why with a popup.
            Out(delegate {

                // set the video as processed and do not allow the player to recover this video
                Game.instance.GetPlayerFromId(videoMaker.data.Id_youtuber).CancelCurrentAction();

                UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_cant_record_tired_title"), LocaleManager.getLiteral("_cant_record_tired_desc"), Narrativa.GetYoutuberController(), delegate { }, -1);
            });
        }
    }

    /// <summary>
    /// Returns the situation box for a zero-based clip index; GetChild throws if the index is out
    /// of range.
    /// </summary>
    UISituationBox getSituation(int sit)
    {
        Transform currentSituation = situationsContainer.GetChild(sit);
        UISituationBox box = currentSituation.GetComponent<UISituationBox>();
        return box;
    }


    /// <summary>
    /// Starts recording on the given situation, makes it lastSit, and paints every counter up to
    /// and including it as reached.
    /// </summary>
    void ActivateSituation(int sit)
    {
        Transform currentSituation = situationsContainer.GetChild(sit);
        UISituationBox box = currentSituation.GetComponent<UISituationBox>();

        box.startRecording();

        lastSit = box;

        for (int i = 0; i <= sit;i++)
        {
            clipsCounterContainer.GetChild(i).gameObject.SetActive(true);
            clipsCounterContainer.GetChild(i).GetComponent<Image>().color = clipsCounterColor;
        }
    }

    /// <summary>
    /// Indices past the end are clamped to the last child with a warning, so stopping the final
    /// situation never indexes out of range.
    /// </summary>
    void DisableSituation(int sit)
    {
        if (situationsContainer != null)
        {
            int index = sit;
            if (sit >= situationsContainer.childCount)
            {
                index = situationsContainer.childCount - 1;
                Debug.LogWarning("Disable situation  el indice iba a ser " + sit + " pero solo tenemos hijos: " + situationsContainer.childCount);
            }

            Transform currentSituation = situationsContainer.GetChild(index);

            if (currentSituation != null)
            {
                UISituationBox box = currentSituation.GetComponent<UISituationBox>();

                if (box != null)
                {
                    box.stopRecording();
                }
            }
        }
    }

    /// <summary>
    /// Centres an item in the slot and shifts left one item plus its spacing per index; with the
    /// defaults, item 0 gives 826/2-436/2 = 195, item 1 gives 195-456 = -261, and item 2 gives
    /// -717.
    /// </summary>
    public int getSituationPosition(int item)
    {
        int firstposition = (situationSlotWidth / 2) - (situationItemWidth / 2);

        return firstposition - ((item * (situationItemWidth + situationItemSpacing)));
    }

    /// <summary>
    /// Used directly and as the iTween onupdate target while scrolling; moves the situation strip
    /// and keeps the clip box moving with it.
    /// </summary>
    public void setSituationContainerPosition(int x)
    {
        if (situationsContainer == null) return;
        Vector2 newpos = situationsContainer.anchoredPosition;
        newpos.x = x;
        situationsContainer.anchoredPosition = newpos;

        if (clipBox == null) return;
        int firstposition = (situationSlotWidth / 2) - (situationItemWidth / 2);
        newpos = clipBox.transform.GetComponent<RectTransform>().anchoredPosition;
        // At x = getSituationPosition(current_clip), this gives the clip box x = 0, and over a
        // one-step scroll it slides to -456 together with the strip.
        newpos.x = x + (current_clip * (situationItemWidth + situationItemSpacing) - firstposition);
        clipBox.transform.GetComponent<RectTransform>().anchoredPosition = newpos;
    }

    /// <summary>
    /// Maps a ratio to a hue from 0 (red) up to 0.55; for example, 50 of 100 gives hue 0.275 at
    /// full saturation and brightness.
    /// </summary>
    Color getColorBar(long val, long total)
    {
        float perc = (float)val / (float)total;

        return Color.HSVToRGB(perc * 0.55f, 1, 1);
    }




    /// <summary>
    /// Nudges an audience value towards a card's preference by at most 2.5% and clamps it to 0..1;
    /// v = 0.5 with p = 0.8 gives 0.5 + 0.3*0.05 = 0.515.
    /// </summary>
    float addGamePerc(float v, float p)
    {
        float targOffset = 0.05f; //targOffset == 5%
        float percOffset = p - 0.5f;
        percOffset *= targOffset;

        v = v + percOffset;
        v = Mathf.Clamp01(v);

        return v;
    }


    /// <summary>
    /// Adds bonus points to the skills of the most recent clip's card; it assumes videoMaker.clips
    /// is not empty.
    /// </summary>
    public void updateScores(int incr1, int incr2)
    {
        if (videoMaker.clips[videoMaker.clips.Count - 1].card.Skill > 0)
        {
            scores[videoMaker.clips[videoMaker.clips.Count - 1].card.Skill - 1] += incr1;
        }
        if (videoMaker.clips[videoMaker.clips.Count - 1].card.Skill2 > 0)
        {
            scores[videoMaker.clips[videoMaker.clips.Count - 1].card.Skill2 - 1] += incr2;
        }
        fillBars();
    }

    /// <summary>
    /// Refreshes each score bar and then broadcasts the totals, so anything listening to
    /// EventVideoScoreUpdate sees the same numbers as the bars.
    /// </summary>
    void fillBars()
    {
        for (int i = 0; i < totalScores.Length; i++)
        {
            long target = videoMaker.getMaxPointsAttribute(max_points_attributes, (VideoMaker.VideoAttribute)i);
            string futureTxt = getFormatedScore(scores[i], target);
            if (totalScores[i].text != futureTxt)
            {
                barAnims[i].SetTrigger("SkillUp");
            }
            totalScores[i].text = futureTxt;
            float value = (float)scores[i]/ (float)target;
            // The slider is filled inversely; for example, 30 of 120 points on a slider with
            // maxValue 1 gives 0.75.
            totalScoresFillAmount[i].value = totalScoresFillAmount[i].maxValue*(1f - value);
        }

        // Editing is not scored in this minigame, so it is sent as 0, and the render fields are -1
        // because no render has happened yet.
        EventVideoScoreUpdate ev = new EventVideoScoreUpdate();
        ev.script = scores[0];
        ev.script_target = videoMaker.getMaxPointsAttribute(max_points_attributes, VideoMaker.VideoAttribute.Script);

        ev.acting = scores[1];
        ev.acting_target = videoMaker.getMaxPointsAttribute(max_points_attributes, VideoMaker.VideoAttribute.Acting);

        ev.recording = scores[2];
        ev.recording_target = videoMaker.getMaxPointsAttribute(max_points_attributes, VideoMaker.VideoAttribute.Video);

        ev.audio = scores[3];
        ev.audio_target = videoMaker.getMaxPointsAttribute(max_points_attributes, VideoMaker.VideoAttribute.Audio);

        ev.edit = 0;
        ev.edit_target = videoMaker.getMaxPointsAttribute(max_points_attributes, VideoMaker.VideoAttribute.Edition);

        ev.absolute_score = VideoMaker.getAbsoluteScore(ev.script, ev.acting, ev.recording, ev.audio, ev.edit, videoMaker.PlayerManager.youtuber);

        ev.render_points = -1;
        ev.render_points_total = -1;


        EventMessagingManager.TriggerEvent(ev);
    }

    string getFormatedScore(long scr, long maxv)
    {
        return scr.ToString() + "/" + maxv;
    }

    /// <summary>
    /// Clears the situation strip and the hand before FillData rebuilds them.
    /// </summary>
    void EmptyCards()
    {
        EmptyTransform(situationsContainer);

        for (int i = 0; i < cardContainer.childCount; i++)
        {
            ReleaseCardObjectIntoBucket(cardContainer.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Detaches before destroying because Destroy only takes effect at the end of the frame;
    /// detaching drops childCount to zero at once, so the new situations start at index 0.
    /// </summary>
    void EmptyTransform(Transform t)
    {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in t) children.Add(child.gameObject);
        t.DetachChildren();
        children.ForEach(child => Destroy(child));
    }

    /// <summary>
    /// Starts a turn once the hand is shown: it enables affordable cards while clips remain,
    /// focuses the first one for the gamepad, sets the redeal button and timer, and ends the video
    /// at zero energy.
    /// </summary>
    void CheckCards()
    {
        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.ResetPanel();
        }
        else
        {
            Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
            return;
        }


        int countCardsActive = 0;

        foreach (UICardBox card in activeCards)
        {
            if (card != null)
            {
                // A card is playable only if the remaining energy covers its cost and a clip slot
                // is still free.
                if (card.card.Energy_cost <= Energy_points && current_clip < max_clips)
                {
                    card.EnableCard();
                    countCardsActive++;

                    //Seleccionamos la primera carta por gamepad
                    if(countCardsActive == 1)
                    {
                        GamepadGUIController.instance.SetFirstItem(card.GetComponent<Selectable>());
                    }

                }
                else
                {

                    card.DisableCard();
                }
            }
        }

        animate_new_hand_button = false;
        // While redeals remain, this is where the 20-second turn timer starts; the button stays
        // locked if a redeal was already used this turn, unless no card is playable.
        if (new_hands_used < 3 && Energy_points > 0)
        {
            newhandButton.interactable = (!usedNewHandButton_ThisTurn);
            time_left = max_card_time;

            if (countCardsActive == 0)
            {
                // With nothing playable, the lock is lifted and focus moves to the pulsing redeal
                // button, so the player can redeal again in the same turn.
                usedNewHandButton_ThisTurn = false;
                animate_new_hand_button = true;
                GamepadGUIController.instance.SetFirstItem(newhandButton);
            }
        }
        else
        {
            newhandButton.interactable = false;
            if (countCardsActive == 0 && Energy_points > 0)//Si nos quedamos sin cartas pero aún quedaría energía podemos tener un tiempo rapido antes de acabar el video
            {
                time_left = 2;
            }
        }

        // Out of energy: after the alert is confirmed, ButtonNext closes the minigame with the
        // clips recorded so far.
        if (Energy_points == 0)
        {
            UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("_cant_record_out_of_energy_text"), delegate (bool ok)
            {
                ButtonNext();
            });
        }
    }

    /// <summary>
    /// Locks the redeal button and every card still under cardContainer, including ones destroyed
    /// this frame, so no second pick can slip in.
    /// </summary>
    public void DisableCards()
    {
        newhandButton.interactable = false;
        for (int i = 0; i < cardContainer.childCount; i++)
        {
            UICardBox cardBox = cardContainer.GetChild(i).GetComponent<UICardBox>();
            cardBox.DisableCard();
        }
    }

    /// <summary>
    /// Picks a situation card for the section of clip num, avoiding those already in
    /// situations_added, and appends its box to the strip so that child index equals num.
    /// </summary>
    private void CreateSituation(int num)
    {
        Situation_card sit = CardsDAO.ChooseSituationCard((int)videoMaker.videoType, videoMaker.getYoutuberChannelLevel(), videoMaker.channelType, getCurrentSection(num), videoMaker.getChannelSpecificFilter(), true, situations_added);
        GameObject newBox = Instantiate(situationPrefab, Vector3.zero, Quaternion.identity);
        newBox.name = "SituationItem";
        newBox.transform.SetParent(situationsContainer, false);
        UISituationBox box = newBox.GetComponent<UISituationBox>();
        box.Fill(sit);

        situations_added.Add(sit.Id);

    }

    /// <summary>
    /// The default offset 0 reads the situation after current_clip; SituationMoved calls it before
    /// incrementing current_clip, so it loads the text of the clip about to start.
    /// </summary>
    private void LoadNewSituation(int offset = 0)
    {
        Transform currentSituation = situationsContainer.GetChild(current_clip + 1 + offset);
        UISituationBox box = currentSituation.GetComponent<UISituationBox>();

        situationTextString = CardsDAO.GetSituationName(box.situation.Id);

        // StartCoroutine cannot run on an inactive GameObject, so the typewriter effect is skipped
        // when the screen is hidden.
        if(this.gameObject.activeSelf)
        {
            StartCoroutine(StartTextAnimation2());
        }

    }

    /// <summary>
    /// Typewriter effect over one second: the shown length is ceil(L * elapsed), so a 40-character
    /// name shows 10 characters at 0.25 s; it starts from an empty string on the first frame.
    /// </summary>
    IEnumerator StartTextAnimation2()
    {
        float startTime = Time.timeSinceLevelLoad;

        float CommentGrowTime = 1.0f;
        float passedtime = 0;
        int length = 0;
        if (!string.IsNullOrEmpty(situationTextString))
        {
            while (length < situationTextString.Length)
            {
                length = Mathf.CeilToInt(situationTextString.Length * (passedtime / CommentGrowTime));

                if (length < 0) length = 0;
                situationText.text = situationTextString.Substring(0, Mathf.Min(situationTextString.Length, length));

                passedtime = Time.timeSinceLevelLoad - startTime;
                yield return null;
            }
        }
    }

    // Create clip and return its data
    private ClipData CreateClip(DAO.Action_card card)
    {
        // If current_clip has run past the strip, the last situation is used and an error is
        // logged.
        int realclip = current_clip;
        if(situationsContainer.childCount <= current_clip)
        {
            Debug.LogError("Create clip " + current_clip + " pero nuestro max clips es " + max_clips);
            realclip = situationsContainer.childCount-1;
        }  

        Transform currentSituation = situationsContainer.GetChild(realclip);
        UISituationBox box = currentSituation.GetComponent<UISituationBox>();

        int scoreBonus = 0;

        animBool["EmotionGood"] = false;
        animBool["EmotionBad"] = false;


        // The clip takes the preview texture as it is now and the situation's modifier values;
        // ProcessComplete later overwrites the texture with the final preview.
        ClipData newdata = new ClipData(card, clipBox.video_preview.texture, scoreBonus, box.modifier1_values, box.modifier2_values);


        clipBox.Init(newdata);

        // Whether the card matches the situation decides if the skill-icon step of cAnimationClip
        // runs; SkillSuccess is set true here for every clip.
        animBool["HasSkill"] = newdata.HasMatch();
        animBool["SkillSuccess"] = true;

        if(this.gameObject.activeSelf)
        {
            StartCoroutine(cAnimationClip());
        }

        
       

        return newdata;
    }

    /// <summary>
    /// Plays or clears a celebration trigger on the youtuber's in-world animator; the trigger
    /// depends on the current activity, and other activities are left alone.
    /// </summary>
    void ChangePlayerAnimationStateToBoost(bool estado)
    {
        if (stateManager == null) return;
        
		if (stateManager.currentAction == EPlayerActions.PA_PlayMusic)
		{
			if (estado) stateManager.AnimatorSetTrigger("boost");
			else stateManager.AnimatorResetTrigger("boost");
		}
		else if (stateManager.currentAction == EPlayerActions.PA_UseConsole)
		{
			if (estado) stateManager.AnimatorSetTrigger("consola_celebracio");
			else stateManager.AnimatorResetTrigger("consola_celebracio");
		}
		else if (stateManager.currentAction == EPlayerActions.PA_UsePortable)
		{
			if (estado) stateManager.AnimatorSetTrigger("portable_celebracio");
			else stateManager.AnimatorResetTrigger("portable_celebracio");
		}
		else if (stateManager.currentAction == EPlayerActions.PA_UseTablet)
        {
            if (estado) stateManager.AnimatorSetTrigger("tablet_celebracio");
			else stateManager.AnimatorResetTrigger("tablet_celebracio");
		}
		else if (stateManager.currentAction == EPlayerActions.PA_UseComputer)
		{
            if (estado) stateManager.AnimatorSetTrigger("boost");
            else stateManager.AnimatorResetTrigger("boost");
        }
    }
    
    /// <summary>
    /// Plays the clip reveal, an optional emotion beat, the labels and an optional skill beat,
    /// waiting each clip's cached length, and then hands over to ProcessComplete.
    /// </summary>
    public IEnumerator cAnimationClip()
    {
        anima.Play("ClipIdle");
        anima.Play("ClipIn");

        yield return new WaitForSeconds(animationClipsLength["ClipIn"]);

        // The emotion branches run only when EmotionGood or EmotionBad is true; each plays its
        // icon, a sound and the matching player trigger before the number animation.
        if (animBool["EmotionGood"])
        {
            anima.Play("ClipIconSuccess");
            SoundManager.playSound("carta_ok", 0f);
            ChangePlayerAnimationStateToBoost(true);
            yield return new WaitForSeconds(animationClipsLength["ClipIconSuccess"]);
            anima.Play("AnimNum");
            yield return new WaitForSeconds(animationClipsLength["AnimNum"] * 1.0f);
        }
        else if (animBool["EmotionBad"])
        {
            anima.Play("ClipIconError");
            SoundManager.playSound("carta_ko", 0f);
            ChangePlayerAnimationStateToBoost(false);
            yield return new WaitForSeconds(animationClipsLength["ClipIconError"]);
            anima.Play("AnimNum");
            yield return new WaitForSeconds(animationClipsLength["AnimNum"] * 1.0f);
        }

        anima.Play("ShowClipTransition");
        clipBox.ShowLabels();
        yield return new WaitForSeconds(animationClipsLength["ShowClipTransition"]);

        // Skill points from the multiplier are added only after the success icon has played, so
        // the bars grow when the player sees the match.
        if (!animBool["HasSkill"])
        {
            anima.Play("ProcessComplete");
            SoundManager.playSound("carta_clip", 0f);
        }
        else
        {
            if (animBool["SkillSuccess"])
            {
                anima.Play("SkillIconSuccess");
                yield return new WaitForSeconds(animationClipsLength["SkillIconSuccess"]);
                IncrementSkillMultiplier();

            }
            else
            {
                anima.Play("SkillIconError");
                yield return new WaitForSeconds(animationClipsLength["SkillIconError"]);
            }
            anima.Play("ProcessComplete");
            SoundManager.playSound("carta_clip", 0f);
        }
        yield return new WaitForSeconds(animationClipsLength["ProcessComplete"]);
        ProcessComplete();
    }

    /// <summary>
    /// The clip box fills in the two bonus amounts through ref arguments; they are narrowed to int
    /// before being added to the scores.
    /// </summary>
    public void IncrementSkillMultiplier()
    {
        long points_inc1 = 0;
        long points_inc2 = 0;
        clipBox.IncrementSkillMultiplier(ref points_inc1, ref points_inc2);
        updateScores((int)points_inc1, (int)points_inc2);
    }

    private void UpdateClipMove(Vector2 value)
    {

    }
    /// <summary>
    /// Refreshes the "used/3" redeal text and animates the energy readout from its previous value
    /// down to Energy_points.
    /// </summary>
    private void UpdateEnergy()
    {
        newHandCostText.text = new_hands_used + "/" + new_hands_available;
        
        // First call only: set the starting point of the readout and size the bar directly from
        // the current energy.
        if (currentLastEnergy == -1)
        {
            currentLastEnergy = (int)Energy_start;
            energyBar.fillAmount = (float)Energy_points / (float)Energy_start;
        }
        energyText.text = string.Empty + currentLastEnergy;
        
        if (this.gameObject.activeSelf)
        {
            // For example, going from 100 to 85 shows "100" and then counts down at (100-85)/0.5 =
            // 30 per second, reaching 85 in half a second; if energy did not drop, the coroutine's
            // loop does not run.
            StartCoroutine(UpdateEnergyAsync(energyText, currentLastEnergy, (int)(Energy_points), 0.5f, currentLastEnergy));
        }

        currentLastEnergy = (int)(Energy_points);
    }

    /// <summary>
    /// Counts the number and bar down each frame until they reach end and re-triggers EnergyDown on
    /// every step; values can only go down here.
    /// </summary>
    public IEnumerator UpdateEnergyAsync(Text container, float start, int end, float spintime, float lastEnergy)
    {

        while (end < start)
        {
            start = UpdateEnergyNumber(container, start, end, spintime, lastEnergy);
            energyBar.fillAmount = start / Energy_start;
            animEnergy.SetTrigger("EnergyDown");
            yield return null;
        }
    }

    /// <summary>
    /// Moves start towards end at a fixed rate so the full drop takes spintime seconds, and clamps
    /// at end so it never goes past it.
    /// </summary>
    public float UpdateEnergyNumber(Text container, float start, int end, float spintime, float lastEnergy)
    {
        start -= ((lastEnergy - end) / spintime) * Time.deltaTime;
        if (start < end)
        {
            start = end;
        }
        container.text = LocaleManager.formatNumber(start);
        return start;
    }

    /// <summary>
    /// IDs of cards already played in this video, and IDs dealt into the current hand; both lists
    /// are passed to the CardsDAO card pickers.
    /// </summary>
    List<long> currentCardsIDs_used;
    List<long> currentCardsIDs;
    private List<long> ListCurrentCards()
    {
        return (currentCardsIDs);
    }



    GameObject GetCardObject()
    {
        return Instantiate(cardPrefab, Vector3.zero, Quaternion.identity);
    }

    void ReleaseCardObjectIntoBucket(GameObject cardObject)
    {
        Destroy(cardObject);
    }

    int count_cards = 0;
    /// <summary>
    /// Draws one card for the section, either from the player's owned cards or, for a friend slot,
    /// from the collaborator's pool at the collaborator's channel level, with a minimum of 1.
    /// </summary>
    void LoadNewCard(CardsDAO.CardSection section, bool fromFriend, int position)
    {
        Action_card card;

        long channelLevelToUse = videoMaker.getYoutuberChannelLevel();
        if (fromFriend)
        {
            channelLevelToUse = videoMaker.collaborator.getChannelLevel(videoMaker.channelType);
            channelLevelToUse = (long)Mathf.Max(1, channelLevelToUse);
            card = CardsDAO.getRandomFriendCard(section, Engine.GetSavegame(), videoMaker.channelType, channelLevelToUse, ListCurrentCards(), currentCardsIDs_used);
        }
        else
        {
            card = CardsDAO.getRandomOwnedCard(section, Engine.GetSavegame(), videoMaker.channelType, channelLevelToUse, ListCurrentCards(), currentCardsIDs_used);
        }

        if (card != null)
        {
            GameObject card1 = GetCardObject();
            card1.name = "Card " + position;
            // Created inactive so cShowNewCards can reveal the cards one by one.
            card1.SetActive(false);
            currentCardsIDs.Add(card.Id);
            UICardBox cardBox = card1.GetComponent<UICardBox>();
            // The first callback removes the card from cardsChoice, and the second handles a
            // click: it starts the selection coroutine and locks the hand.
            cardBox.Fill(card, delegate ()
            {
                cardsChoice.Remove(card);
            }, false, false, 0,
            delegate
            {
                CardSelected(cardBox);
                DisableCards();
            }, this);
            activeCards.Add(cardBox);
            card1.transform.SetParent(cardContainer, false);
            card1.transform.localPosition = Vector3.zero;
            count_cards++;
            cardBox.isFriendGiven = fromFriend;

            if (fromFriend)
            {
                card1.GetComponent<Image>().color = friendCardColor;
            }
            else
            {
                card1.GetComponent<Image>().color = Color.white;
            }

            if (cardsChoice == null)
            {
                cardsChoice = new List<Action_card>();
            }

            cardsChoice.Add(card);

            // The card starts disabled; CheckCards enables it once the whole hand is shown and
            // affordability is known.
            cardBox.DisableCard();
            cardBox.RenoveCard();

            SoundManager.playSound("carta_nova", 0f);
        }
    }


    /// <summary>
    /// Runs when the clip animation finishes: it stores the final preview on the latest clip, then
    /// either moves to the next situation or ends the video.
    /// </summary>
    public void ProcessComplete()
    {
        if (videoMaker.clips.Count > 0)
        {
            // Anything written to the preview after CreateClip, such as the capture awaited in
            // cCardSelected, ends up in the stored clip.
            videoMaker.clips[videoMaker.clips.Count - 1].texture = clipBox.video_preview.texture;
        }
        animBool["EmotionGood"] = false;
        animBool["EmotionBad"] = false;
        if (should_move_to_next)
        {
            // After a successful skill match, the move waits one second; otherwise it starts at
            // once.
            if (animBool["HasSkill"] && animBool["SkillSuccess"])
            {
                Invoke("MoveToNextSituation", 1);
            }
            else
            {
                MoveToNextSituation();
            }
            

            animBool["HasSkill"] = false;
            animBool["SkillSuccess"] = false;
        }
        else
        {
            animBool["HasSkill"] = false;
            animBool["SkillSuccess"] = false;
            if (lastSit != null)
            {
                lastSit.endRecording();
                situationText.text = LocaleManager.getLiteral("_video_ended");
            }


            // Last clip: after a two-second pause, ButtonNext leaves the minigame and passes the
            // video on.
            Invoke("ButtonNext", 2f);
        }
    }

    /// <summary>
    /// Stops the current situation and scrolls the strip one item left over one second;
    /// SituationMoved is invoked after the same second to continue.
    /// </summary>
    void MoveToNextSituation()
    {
        DisableSituation(current_clip);

        int curpos = getSituationPosition(current_clip);
        int newpos = getSituationPosition(current_clip + 1);

        iTween.ValueTo(this.gameObject, iTween.Hash("from", curpos,
                                                    "to", newpos,
                                                    "onupdate", "setSituationContainerPosition",
                                                    "time", 1,
                                                    "easetype", iTween.EaseType.easeInOutCubic));


        situationText.text = string.Empty;
        Invoke("SituationMoved", 1f);
    }

    /// <summary>
    /// Finishes the scroll: it loads the next situation's text, advances current_clip, activates
    /// it, snaps the clip box and deals a fresh hand when one is due.
    /// </summary>
    void SituationMoved()
    {
        clipBox.HideLabels();

        anima.Play("ClipIdle");

        LoadNewSituation(0);
        current_clip++;
        ActivateSituation(current_clip);

        updateNumClips();

        Vector2 newpos = clipBox.transform.GetComponent<RectTransform>().anchoredPosition;
        newpos.x = getSituationPosition(current_clip);
        clipBox.transform.GetComponent<RectTransform>().anchoredPosition = newpos;

        if (should_load_new_card)
        {
            dealNewCards();
        }



    }

    /// <summary>
    /// Handle of the running cCardSelected; while it is set, further clicks are ignored.
    /// </summary>
    Coroutine CardSelected_Coroutine = null;
    /// <summary>
    /// Set by CardItemSelected: both are true for every clip but the last, and ProcessComplete and
    /// SituationMoved read them.
    /// </summary>
    bool should_load_new_card = false;
    bool should_move_to_next = false;


    /// <summary>
    /// True once a redeal is used in the current turn; a played card clears it, and so does
    /// CheckCards when no card is playable.
    /// </summary>
    bool usedNewHandButton_ThisTurn;
    /// <summary>
    /// Plays a card: it spends energy, stops the timer, adds a clip, shifts the audience targets,
    /// adds skill points and decides what follows; it returns false and changes nothing else if the
    /// card is unaffordable.
    /// </summary>
    bool CardItemSelected(DAO.Action_card card)
    {
        usedNewHandButton_ThisTurn = false;

        Color lastClipColor = clipsCounterColor;
        lastClipColor.a = 1f;
        clipsCounterContainer.GetChild(current_clip).GetComponent<Image>().color = lastClipColor;

        if (Energy_points >= card.Energy_cost)
        {
            currentCardsIDs_used.Add(card.Id);

            if (lastSit == null)
            {
                lastSit = getSituation(current_clip);
            }

            Energy_points -= card.Energy_cost;
            // Zeroing the timer stops the Update countdown while the clip animates; CheckCards
            // starts it again for the next hand.
            time_left = 0;
            videoMaker.addClip(CreateClip(card));

            // Card audience values are percentages; dividing by 100 turns them into the 0..1
            // preference that addGamePerc expects.
            videoMaker.data.Target_age = addGamePerc(videoMaker.data.Target_age, card.Target_age / 100.0f);
            videoMaker.data.Target_sex = addGamePerc(videoMaker.data.Target_sex, card.Target_gender / 100.0f);

            videoMaker.data.Target_serious_humour = addGamePerc(videoMaker.data.Target_serious_humour, card.Target_tone / 100.0f);
            videoMaker.data.Target_knowledge_entertainment = addGamePerc(videoMaker.data.Target_knowledge_entertainment, card.Target_style / 100.0f);

            if (card.Skill > 0)
            {
                scores[card.Skill - 1] += card.Skill_points;
            }
            if (card.Skill2 > 0)
            {
                scores[card.Skill2 - 1] += card.Skill2_points;
            }

            should_load_new_card = false;
            should_move_to_next = false;
            // With five clips, picks at clips 0 to 3 lead to another situation; the pick at clip 4
            // stops its situation and advances current_clip to 5, so ProcessComplete takes the
            // ending path.
            if (current_clip < max_clips - 1)
            {
                should_load_new_card = true;
                should_move_to_next = true;
            }
            else
            {
                DisableSituation(current_clip);
                current_clip++;
            }

            fillBars();
            UpdateEnergy();
            return true;
        }


        return false;
    }

    /// <summary>
    /// Lets only one selection run at a time, so a double click or a second card during the capture
    /// is ignored.
    /// </summary>
    void CardSelected(UICardBox cardBox)
    {
        if (CardSelected_Coroutine == null)
            CardSelected_Coroutine = StartCoroutine(cCardSelected(cardBox));
    }

    /// <summary>
    /// Clears CardSelected_Coroutine on every exit path so later selections are not blocked.
    /// </summary>
    IEnumerator cCardSelected(UICardBox cardBox)
    {
        if (cardBox == null)
        {
            Debug.Log("Warning! cardBox NULL");
            CardSelected_Coroutine = null;
            yield break;
        }

        animate_new_hand_button = false;

        DAO.Action_card card = cardBox.card;
        if (card == null)
        {
            Debug.Log("Warning! card NULL");
            CardSelected_Coroutine = null;
            yield break;
        }
        // The card object is destroyed only when the play went through; an unaffordable card stays
        // in the hand.
        if (CardItemSelected(card))
        {
            ReleaseCardObjectIntoBucket(cardBox.gameObject);
        }

        // Waits for the webcam frame to be captured into the clip preview before another selection
        // is allowed.
        if (cameraWebRT != null && clipBox != null)
        {
            yield return StartCoroutine(cameraWebRT.CaptureCamIntoSprite(clipBox.video_preview));
        }
        else
        {
            Debug.Log("Warning! cameraWebRT NULL");
        }
        CardSelected_Coroutine = null;
        yield break;
    }

    CardsDAO.CardSection getCurrentSection()
    {
        return getCurrentSection(current_clip);
    }

    /// <summary>
    /// For five clips, indices 0 to 4 give Start, Transition, MidVideo, Transition, EndVideo; for
    /// two clips they give MidVideo, Transition.
    /// </summary>
    CardsDAO.CardSection getCurrentSection(int num)
    {
        if (num < num_intro_clips)
        {
            return CardsDAO.CardSection.Start;
        }

        if (num >= max_clips - num_end_clips)
        {
            return CardsDAO.CardSection.EndVideo;
        }

        if (num % 2 == 0)
        {
            return CardsDAO.CardSection.MidVideo;
        }

        return CardsDAO.CardSection.Transition;
    }

    PlayerStateManager stateManager;
    CameraWebCamRealtimeRT cameraWebRT;
    public Color friendCardColor;

    List<UICardBox> activeCards;
    /// <summary>
    /// The base class is told to do nothing afterwards; this screen fills itself and then runs the
    /// caller's callback.
    /// </summary>
    public override void In(delegate_InFinished callback)
    {
        base.In(null);
        if (UIController.instance.uiGame.uiRec)
        {
            UIController.instance.uiGame.uiRec.NormalSpeed();
        }
        FillData();
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Tears down the minigame: it restores the clock colour, frees the webcam, swaps the music
    /// back for music channels, clears the working video and shows the HUD again.
    /// </summary>
    public override void Out(delegate_OutFinished callback)
    {
        base.Out(null);

        timeText.color = startingTimeColor;

        if (cameraWebRT != null)
        {
            cameraWebRT.Release();
        }

        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
        {
            Engine.Get().audioCore.StopMusic();
            SoundManager.playMusic();
        }

        // Cleared before the callback runs, so callers see no working video from this point on.
        Engine.Get().currentWorkingVideoMaker = null;

        if (callback != null)
        {
            callback();
        }

        UIController.instance.uiGame.EnableHUD(true);

        if (cameraWebRT != null)
        {
            cameraWebRT.DestroyChildCam();
        } else
        {
            Debug.Log("CameraWebRT iba a ser null!");
        }


    }

    /// <summary>
    /// Hides the game HUD while the minigame is showing; Out shows it again.
    /// </summary>
    private void OnEnable()
    {
        UIController.instance.uiGame.EnableHUD(false);
    }

    /// <summary>
    /// Replaces the hand with four owned cards, plus a friend card when collaborating, then reveals
    /// them; an empty draw auto-plays the empty card.
    /// </summary>
    private void dealNewCards()
    {
        // Cancels every pending Invoke on this component, including delayed moves and a pending
        // ButtonNext.
        CancelInvoke();
        newhandButton.interactable = false;

        for (int i = 0; i < cardContainer.childCount; i++)
        {
            ReleaseCardObjectIntoBucket(cardContainer.GetChild(i).gameObject);
        }

        currentCardsIDs = new List<long>();
        activeCards = new List<UICardBox>();

        count_cards = 0;

        LoadNewCard(getCurrentSection(), false, 0);

        LoadNewCard(getCurrentSection(), false, 1);

        LoadNewCard(getCurrentSection(), false, 2);

        LoadNewCard(getCurrentSection(), false, 3);

        if (videoMaker.IsWithFriend())
        {
            LoadNewCard(getCurrentSection(), true, 4);
        }

        // No card could be drawn, so the turn ends at once through the empty-card path.
        if (currentCardsIDs.Count == 0)
        {
            SelectEmptyCard();
        }
        else
        {
            StartCoroutine(cShowNewCards());
        }
    }

    /// <summary>
    /// Shows each card half a second apart and waits after each one, so a four-card hand takes two
    /// seconds before CheckCards enables anything.
    /// </summary>
    IEnumerator cShowNewCards()
    {
        foreach (UICardBox card in activeCards)
        {
            if (card != null)
            {
                card.gameObject.SetActive(true);
            }
            yield return new WaitForSeconds(0.5f);

        }

        CheckCards();
    }
    /// <summary>
    /// Redeal, from the button or Alt1: at most new_hands_available per video and once per turn,
    /// unless CheckCards lifts the per-turn lock because no card is playable.
    /// </summary>
    public void ButtonNewHand()
    {
        //Si ya no podemos hacer nada default action
        if (!newhandButton.interactable) return;
        if (usedNewHandButton_ThisTurn) return;

        usedNewHandButton_ThisTurn = true;
        animate_new_hand_button = false;

        newhandButton.interactable = false;
        if (new_hands_used < new_hands_available)
        {
            new_hands_used++;
            // Energy is unchanged here; the call refreshes the "used/3" redeal text.
            UpdateEnergy();
            dealNewCards();
        }
    }

    public void ButtonClose()
    {
    }

    /// <summary>
    /// Leaves the minigame: it stops the strip tween, puts clip_start_transform back under this
    /// screen, closes it, and advances the video if any clip was recorded or cancels it otherwise.
    /// </summary>
    public void ButtonNext()
    {
        iTween.Stop(gameObject);
        clip_start_transform.SetParent(transform, false);

        Out(null);

        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.MiniJuego);

        // A video with no clips cannot continue, so both the youtuber's action and the working
        // video are cancelled.
        if (videoMaker.clips.Count > 0)
        {
            videoMaker.NextStep();
            Game.instance.GetEngine().OnVideoStateChanged((int)videoMaker.data.Id_youtuber);
        }
        else
        {
            Game.instance.GetPlayerInSceneWithId((int)videoMaker.data.Id_youtuber).CancelCurrentAction();
            Engine.Get().CancelCurrentWorkingVideo(videoMaker.data.Id_youtuber);
        }
    }
}
