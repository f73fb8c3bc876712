/*
 * Shows the results screen for a finished video and lets the player publish or discard it.
 * FillData reads the static videoMaker, fills the title, the cover image and the skill levels, and
 * computes the gains. It then starts StartAnimation, which steps through the thermometers, the
 * creativity score and every skill bar in order, waiting effectPeriod between steps. All animation
 * coroutines share the skip flag, so one OK press ends every running animation at its final value.
 * When the sequence ends, the publish and cancel buttons appear, and publishButton or
 * OnButtonClose hand the video back to the engine before the screen closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DAO;

public class UIVideoResult : UIGenericScreen
{

    /// <summary>
    /// Static, so the caller must assign it before the screen is shown. FillData, StartAnimation
    /// and publishvideo all read it and its data.
    /// </summary>
    public static VideoMaker videoMaker;
    public Video video;
    public GameObject goButtonCancel;
    public GameObject goButtonPublish;
    public GameObject penaltyHelp;
    public GameObject skipLeyenda;
    [Header("VIDEO TOP")]
    public Text titulo;
	public Image imgVideo;
    public Text creatividad;
    public Text motivacionFriend;
    public Text nameFriend;
    public Image pictureFriend;
    public GameObject friend;
    [Space(5)]
    public Animator creatividadAnimator;
    public GameObject boxRecord1;
    /// <summary>
    /// The best creativity score of the main player's channel, compared with this video's score to
    /// decide whether the record box and the record card reward apply.
    /// </summary>
    int recordCreatividad;

	[Header("Channel Texts")]
	public Text Trending1;
	public Text Trending2;
	public Text Interest;

    [Header("SKILS")]
    public Text guion;
    public Text interpretacion;
    public Text edicionVideo;
    public Text sonido;
    public Text postpo;
    public Text skillExtraText;
    public Text skillNameText;
    public Image skillIcon;
    public Text hoverText;
    public Text[] skillCocinaNameTexts;
    public Text[] skillCocinaLvlTexts;
    public Image[] skillCocinaIcons;
    public Text[] hoverCocinaTexts;
    public GameObject cocinaBarsGO;
    public GameObject[] cocinaBarListGO;
    public Animator guionAnimator;
    public Animator interpretacionAnimator;
    public Animator edicionVideoAnimator;
    public Animator sonidoAnimator;
    public Animator postpoAnimator;
    public Animator skillExtraAnimator;
    public Animator[] skillCocinaAnimators;
    public Animator levelupGuionAnimator;
    public Animator levelupInterpretacionAnimator;
    public Animator levelupEdicionVideoAnimator;
    public Animator levelupSonidoAnimator;
    public Animator levelupPostpoAnimator;
    public Animator skillLevelUpExtraAnimator;
    public Animator[] skillLevelUpCocinaAnimators;

    public Image guionBar1;
    public Image interpretacionBar1;
    public Image edicionVideoBar1;
    public Image sonidoBar1;
    public Image postpoBar1;
    public Image skillBar1ExtraImage;
    public Image[] skillBarCocinaImages;

    public Image guionBar2;
    public Image interpretacionBar2;
    public Image edicionVideoBar2;
    public Image sonidoBar2;
    public Image postpoBar2;
    public Image skillBar2ExtraImage;
    public Image[] skillBar2CocinaImages;
    public float effectDuration;
    public float effectPeriod;

    /// <summary>
    /// Score values that FillData computes and StartAnimation displays. creatividadValue is the
    /// absolute score and motivacionValue2 is the friend-interest bonus.
    /// </summary>
    int creatividadValue;
    int grabacionValue;
    int edicionValue;
    int motivacionValue2;
    /// <summary>
    /// Per-skill increments for this video, expressed as fractions of a level (the bar fill added).
    /// They are forced to 0 when the skill is already at its cap.
    /// </summary>
    public float guionValue;
    public float interpretacionValue;
    public float edicionVideoValue;
    public float sonidoValue;
    public float postpoValue;
    public float extraValue;
    /// <summary>
    /// Has one slot per cooking skill bar. fillCocinaBar fills only as many slots as the video has
    /// utensil skills.
    /// </summary>
    public float[] cocinaValues = new float[3];

    public Color colorGood;
    public Color colorMedium;
    public Color colorBad;

    YoutuberController youtuber = null;

    public Termometer interest_termo;
    public Termometer trending1_termo;
    public Termometer trending2_termo;

    /// <summary>
    /// Starting levels for each skill, passed to UpgradeBarAsync as the number it counts up from.
    /// </summary>
    float guionNum;
    float interpretNum;
    float edicionNum;
    float sonidoNum;
    float postpNum;
    float extraNum;
    float[] cocinaNums = new float[3];
    List<Cocina_utensilio_skill> utensilioSkills;

    /// <summary>
    /// Set when the creativity score beats the channel record, and read by publishvideo to grant
    /// the record card.
    /// </summary>
    bool has_record = false;

    Youtuber_skill youtuberSkill;

    /// <summary>
    /// Shared by every animation coroutine. OnSkip sets it, and only StartAnimation clears it again
    /// at its start.
    /// </summary>
    bool skip;

    protected override void FillData()
    {
        // While the game is loading nothing is filled and no animation starts.
        if (Game.instance.loading)
            return;
        // Resets the buttons to a hidden, clickable state, because the same screen object is
        // reused for each video and the previous run may have disabled publishing.
        goButtonPublish.GetComponent<Button>().interactable = true;
        goButtonCancel.SetActive(false);
        goButtonPublish.SetActive(false);
        penaltyHelp.SetActive(false);

        if (skipLeyenda != null)
            skipLeyenda.SetActive(false);

        this.video = videoMaker.data;
        youtuber = YoutuberDAO.GetYoutuberController((int)videoMaker.data.Id_youtuber);
        YoutuberController videoYoutuber = YoutuberDAO.GetYoutuberController((int)video.Id_youtuber);
        // The cover arrives by callback and may come after the rest of the data. It is wrapped in
        // a full-size sprite with a centred pivot.
        VideoCaratulaGenerator.Instance.GetCaratulaForVideo(videoYoutuber, video, this, (tex, data) =>
        {
            Sprite spr = Sprite.Create((Texture2D)tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            this.imgVideo.sprite = spr;
        });

        this.titulo.text = video.Title;
        // Long titles keep the first 30 characters and the last 3, with "... " between them. A
        // 40-character title becomes 30 + 4 + 3 = 37 characters.
        if (video.Title.Length >= 35)
        {
            this.titulo.text = video.Title.Substring(0, 30);
            this.titulo.text += "... ";
            this.titulo.text += video.Title.Substring(video.Title.Length - 3);
        }
        
        creatividadValue = (int)VideoMaker.getAbsoluteScore(video);
        motivacionValue2 = (int)videoMaker.getFriendInterest();

        // The score text starts at 0 because UpgradeNumberAsync counts it up later.
        creatividad.text = "0";

        guionNum = youtuber.scripting;
        interpretNum = youtuber.acting;
        edicionNum = youtuber.editing;
        sonidoNum = youtuber.sound;
        postpNum = youtuber.effects;
        // The integer part of each skill is shown as text and the fractional part as bar fill. A
        // skill of 12.4 shows a level of 12 and a bar filled to 0.4.
        guion.text = LocaleManager.formatNumber(youtuber.scripting, 0);
        interpretacion.text = LocaleManager.formatNumber(youtuber.acting, 0);
        edicionVideo.text = LocaleManager.formatNumber(youtuber.editing, 0);
        sonido.text = LocaleManager.formatNumber(youtuber.sound, 0);
        postpo.text = LocaleManager.formatNumber(youtuber.effects, 0);
        guionBar1.fillAmount = youtuber.scripting - Mathf.Floor(youtuber.scripting);
        interpretacionBar1.fillAmount = youtuber.acting - Mathf.Floor(youtuber.acting);
        edicionVideoBar1.fillAmount = youtuber.editing - Mathf.Floor(youtuber.editing);
        sonidoBar1.fillAmount = youtuber.sound - Mathf.Floor(youtuber.sound);
        postpoBar1.fillAmount = youtuber.effects - Mathf.Floor(youtuber.effects);
		// Channel types not listed here leave the trending labels unchanged.
		switch ( Engine.GetChannelType() ){
			case ChannelDAO.ChannelType.Gaming:
				Trending1.text = LocaleManager.getLiteral("video_interest_popularity_game");
				Trending2.text = LocaleManager.getLiteral("video_interest_popularity_console");
				break;
			case ChannelDAO.ChannelType.Music:
				Trending1.text = LocaleManager.getLiteral("video_interest_popularity_song");
				Trending2.text = LocaleManager.getLiteral("video_interest_effectiveness_instrument");
				break;
			case ChannelDAO.ChannelType.Cocina:
				Trending1.text = LocaleManager.getLiteral("video_interest_popularity_recipe");
				Trending2.text = LocaleManager.getLiteral("video_interest_effectiveness_tools");
				break;
		}
		
        guionValue = videoMaker.getSkillIncrementScripting();
        interpretacionValue = videoMaker.getSkillIncrementActing();
        edicionVideoValue = videoMaker.getSkillIncrementEditing();
        sonidoValue = videoMaker.getSkillIncrementSound();
       
        postpoValue = videoMaker.getSkillIncrementEffects();
        

        // Skills at 100 or above gain nothing. fillAmount is clamped to 0..1 by Unity, so 100
        // shows a full bar.
        if(youtuber.scripting >= 100)
        {
            guionValue = 0;
            guionBar1.fillAmount = 100;
        }

        if (youtuber.acting >= 100)
        {
            interpretacionValue = 0;
            interpretacionBar1.fillAmount = 100;
        }

        if (youtuber.editing >= 100)
        {
            edicionVideoValue = 0;
            edicionVideoBar1.fillAmount = 100;
        }

        if (youtuber.sound >= 100)
        {
            sonidoValue = 0;
            sonidoBar1.fillAmount = 100;
        }

        if (youtuber.effects >= 100)
        {
            postpoValue = 0;
            postpoBar1.fillAmount = 100;
        }

        // The second bar starts where the first one ends. UpgradeBarAsync then grows only this
        // second bar, so the gain shows as the part beyond the first bar.
        guionBar2.fillAmount = guionBar1.fillAmount;
        interpretacionBar2.fillAmount = interpretacionBar1.fillAmount;
        edicionVideoBar2.fillAmount = edicionVideoBar1.fillAmount;
        sonidoBar2.fillAmount = sonidoBar1.fillAmount;
        postpoBar2.fillAmount = postpoBar1.fillAmount;

        // Hidden by default, and re-shown by fillCocinaBar only for cooking videos.
        cocinaBarsGO.SetActive(false);
        fillExtraBar();
        fillCocinaBar();
        boxRecord1.SetActive(false);
        has_record = false;

        Channel channel = ChannelDAO.getYoutuberChannel(Engine.Get().youtuber.GetID());
        // The record comes from the main player's channel, not from the video's youtuber, who may
        // be a collaborator.
        recordCreatividad = (int)channel.Record_creativity;

        StartCoroutine(StartAnimation());
    }

    void fillExtraBar()
    {
        // The extra bar is used only when both the channel and the maker are music types.
        // Otherwise it is hidden and extraValue keeps its previous value.
        if(Engine.GetChannelType() == ChannelDAO.ChannelType.Music && videoMaker is VideoMakerMusic)
        {
            VideoMakerMusic vidMakMus = ((VideoMakerMusic)videoMaker);
            int family = (int)vidMakMus.instrument.Instrument_family;
            // The instrument family doubles as the skill id. Its enum name keys both the
            // description literal and the icon resource.
            youtuberSkill = YoutuberSkillDAO.getYoutuberSkill(youtuber.GetID(), family);
            skillNameText.text = LocaleManager.getLiteral("descripcion_family_" + ((InstrumentDAO.InstrumentFamilyType)family).ToString());
            skillIcon.sprite = Resources.Load<Sprite>("InstrumentFamilyIcons/" + ((InstrumentDAO.InstrumentFamilyType)family).ToString());
            hoverText.text = LocaleManager.getLiteral("descripcion_family_" + ((InstrumentDAO.InstrumentFamilyType)family).ToString());
            float ammount = 0;
            float cap = 0;
            // With no stored skill, both the amount and the cap stay at 0. The ammount >= cap
            // check below then zeroes the increment and fills the bar.
            if (youtuberSkill != null) { ammount = youtuberSkill.Skill_amount; }
            if (youtuberSkill != null) { cap = youtuberSkill.Skill_cap; }
            extraNum = ammount;

            skillExtraAnimator.gameObject.SetActive(true);

            skillExtraText.text = LocaleManager.formatNumber(ammount,0);
            skillBar1ExtraImage.fillAmount = ammount - Mathf.Floor(ammount);

            extraValue = vidMakMus.getSkillIncrementInstrument();

            if(ammount >= cap)
            {
                extraValue = 0;
                skillBar1ExtraImage.fillAmount = 100;
            }

            skillBar2ExtraImage.fillAmount = skillBar1ExtraImage.fillAmount;
        }
        else
        {
            skillExtraAnimator.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows up to cocinaBarListGO.Length utensil skill rows. Each row is hidden first and
    /// re-enabled only if the video has a skill at that index.
    /// </summary>
    void fillCocinaBar()
    {
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina && videoMaker is VideoMakerCocina)
        {
            cocinaBarsGO.SetActive(true);
            VideoMakerCocina vidMakCoc = ((VideoMakerCocina)videoMaker);
            utensilioSkills = vidMakCoc.getUtensilioSkillsFromVideo();

            for (int i = 0; i < cocinaBarListGO.Length; i++)
            {
                cocinaBarListGO[i].SetActive(false);

                if (utensilioSkills.Count > i)
                {
                    cocinaBarListGO[i].SetActive(true);
                    skillCocinaNameTexts[i].text = UtensilioDAO.GetSkillName(utensilioSkills[i].Id_skill);
                    skillCocinaIcons[i].sprite = UtensilioDAO.getSkillIcon(utensilioSkills[i].Id_skill);

                    // The utensil skill id is used directly as the youtuber skill id in the
                    // lookup.
                    Youtuber_skill skill = YoutuberSkillDAO.getYoutuberSkill(youtuber.GetID(), (int)utensilioSkills[i].Id_skill);

                    float ammount = 0;
                    float cap = 0;

                    if (skill != null)
                        ammount = skill.Skill_amount;
                    if (skill != null)
                        cap = skill.Skill_cap;

                    extraNum = ammount;

                    skillCocinaAnimators[i].gameObject.SetActive(true);

                    skillCocinaLvlTexts[i].text = LocaleManager.formatNumber(ammount, 0);
                    skillBarCocinaImages[i].fillAmount = ammount - Mathf.Floor(ammount);

                    cocinaValues[i] = vidMakCoc.getUtensilioSkillIncrementFromVideo(utensilioSkills[i]);

                    // The level is stored floored, so the text counts up from the whole level
                    // while the bar fill carries the fraction.
                    cocinaNums[i] = Mathf.Floor(ammount);

                    if (ammount >= cap)
                    {
                        cocinaValues[i] = 0;
                        skillBarCocinaImages[i].fillAmount = 100;
                    }

                    skillBar2CocinaImages[i].fillAmount = skillBarCocinaImages[i].fillAmount;
                }
            }
        }
    }

    /// <summary>
    /// Waits secondsToWait of game time. It returns at once if skip is set, so skipping also
    /// shortens every pause between steps.
    /// </summary>
    IEnumerator WaitForSecondsOrClick(float secondsToWait)
    {
        float current = 0;
        while (true)
        {
            current += Time.deltaTime;

            if (current >= secondsToWait || skip) break;

            yield return null;
        }
    }

    void OnSkip()
    {
        skip = true;
    }

    /// <summary>
    /// Plays the result sequence: the thermometers and the friend bonus, then the creativity score,
    /// then all skill bars at once, then the buttons. Each step is separated by
    /// WaitForSecondsOrClick(effectPeriod). The bar and thermometer animations run as separate
    /// coroutines, so a step does not wait for them to finish.
    /// </summary>
    public IEnumerator StartAnimation()
    {
        // During the tutorial the OK input is not hooked and the skip hint stays hidden, so the
        // sequence always plays in full.
        if (!Engine.Get().tutorial.istutorialActive)
        {
            InputEventManager.OnOK += OnSkip;
            if (skipLeyenda != null)
                skipLeyenda.SetActive(true);
        }
        // Cleared after hooking the input, so a skip left over from an earlier run does not cut
        // this one short.
        skip = false;

		interest_termo.Init("video_interest");
		string termoTrending1 = string.Empty;
		string termoTrending2 = string.Empty;
		switch( Engine.GetChannelType() ){
			case ChannelDAO.ChannelType.Gaming:
				termoTrending1 = LocaleManager.getLiteral("video_interest_popularity_game");
				termoTrending2 = LocaleManager.getLiteral("video_interest_popularity_console");
				break;
			case ChannelDAO.ChannelType.Music:
				termoTrending1 = LocaleManager.getLiteral("video_interest_popularity_song");
				termoTrending2 = LocaleManager.getLiteral("video_interest_effectiveness_instrument");
				break;
			case ChannelDAO.ChannelType.Cocina:
				termoTrending1 = LocaleManager.getLiteral("video_interest_popularity_recipe");
				termoTrending2 = LocaleManager.getLiteral("video_interest_effectiveness_tools");
				break;
		}
		// The labels are crossed on purpose: trending2_termo gets the first label and the first
		// trending value below, and trending1_termo gets the second ones.
		trending1_termo.Init(termoTrending2);
		trending2_termo.Init(termoTrending1);
        motivacionFriend.gameObject.SetActive(false);
        friend.SetActive(false);

        yield return WaitForSecondsOrClick(effectPeriod);
        if (videoMaker.IsWithFriend())
        {
            // Positive values get an explicit "+"; zero and negative values are shown as they are.
            motivacionFriend.text = (motivacionValue2 > 0) ? "+" + motivacionValue2 : "" + motivacionValue2;
            motivacionFriend.gameObject.SetActive(true);

            if (videoMaker.collaborator != null)
            {
                long id = videoMaker.collaborator.GetID();
                YoutuberController controller = YoutuberDAO.GetYoutuberController(id);
                nameFriend.text = controller.data.Name;
                
                // The photo is loaded asynchronously. The null checks cover the case where the UI
                // objects are destroyed before the callback runs.
                Game.instance.youtubeGen.GetPhoto(controller, (Sprite s, Object data) =>
                {
                    if (pictureFriend != null)
                        pictureFriend.sprite = s;
                    if (friend != null)
                        friend.SetActive(true);
                }, null);
            }
        }

		StartCoroutine(UpgradeTemperaturaAsync(trending2_termo, videoMaker.data.Starting_trending_1, effectDuration, 0f));
        StartCoroutine(UpgradeTemperaturaAsync(trending1_termo, videoMaker.data.Starting_trending_2, effectDuration, 0f));
        // Only the interest thermometer gets a buff modifier. It first stops at the value without
        // the buff, then animates the buff.
        StartCoroutine(UpgradeTemperaturaAsync(interest_termo, videoMaker.data.Trending_video_type, effectDuration, videoMaker.data.Bufmodificator));

        yield return WaitForSecondsOrClick(effectPeriod);


        // ---- Creatividad ---- //
        creatividadAnimator.Play("AnimTextResultados");
        // Not awaited. The record check and the colour change happen while the number is still
        // counting.
        StartCoroutine(UpgradeNumberAsync(creatividad, 0, creatividadValue, effectDuration));
        
        // Only a score strictly greater than the record counts, so matching the record shows
        // nothing.
        if (creatividadValue > recordCreatividad)
        {
            boxRecord1.SetActive(true);
            has_record = true;
        }

        // Maps the 0..1 score onto a two-segment gradient. A score of 0.25 gives the colour
        // halfway between bad and medium, and 0.75 gives the colour halfway between medium and
        // good.
        float percent_score = videoMaker.getPercentualScore();
        if (percent_score < .5f) {
            creatividad.color = Color.Lerp(colorBad, colorMedium, percent_score * 2);
        } else {
            creatividad.color = Color.Lerp(colorMedium, colorGood, (percent_score - .5f) * 2);
        }
        yield return WaitForSecondsOrClick(effectPeriod);

        // ---- Guion ---- //
        guionAnimator.Play("AnimTextResultados");
        StartCoroutine(UpgradeBarAsync(guion, guionNum, 100, guionBar1, guionBar2, guionValue, effectDuration, levelupGuionAnimator));

        // ---- Interpretacion ---- //

        interpretacionAnimator.Play("AnimTextResultados");
        StartCoroutine(UpgradeBarAsync(interpretacion, interpretNum, 100, interpretacionBar1, interpretacionBar2, interpretacionValue, effectDuration, levelupInterpretacionAnimator));
        

        // ---- Edicion Video ---- //
        edicionVideoAnimator.Play("AnimTextResultados");
        StartCoroutine(UpgradeBarAsync(edicionVideo, edicionNum, 100, edicionVideoBar1, edicionVideoBar2, edicionVideoValue, effectDuration, levelupEdicionVideoAnimator));
        

        // ---- Sonido ---- //
        sonidoAnimator.Play("AnimTextResultados");
        StartCoroutine(UpgradeBarAsync(sonido, sonidoNum, 100, sonidoBar1, sonidoBar2, sonidoValue, effectDuration, levelupSonidoAnimator));
       

        // ---- Postproduccion ---- //
        postpoAnimator.Play("AnimTextResultados");
        StartCoroutine(UpgradeBarAsync(postpo, postpNum, 100, postpoBar1, postpoBar2, postpoValue, effectDuration, levelupPostpoAnimator));
       

        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music && videoMaker is VideoMakerMusic)
        {
            skillExtraAnimator.Play("AnimTextResultados");
            float cap = 100;
            if (youtuberSkill != null) cap = youtuberSkill.Skill_cap;
            // The extra bar uses the stored skill cap, or 100 when there is no stored skill, as
            // the level at which level-ups stop.
            StartCoroutine(UpgradeBarAsync(skillExtraText, extraNum, cap, skillBar1ExtraImage, skillBar2ExtraImage, extraValue, effectDuration, skillLevelUpExtraAnimator));

        }

        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina && videoMaker is VideoMakerCocina)
        {
            for (int i = 0; i < utensilioSkills.Count; i++)
            {
                skillCocinaAnimators[i].Play("AnimTextResultados");
                float cap = 100;
                // Each skill's cap is looked up again here instead of being taken from
                // fillCocinaBar. This local hides the youtuberSkill field.
                Youtuber_skill youtuberSkill = YoutuberSkillDAO.getYoutuberSkill(youtuber.GetID(), (int)utensilioSkills[i].Id_skill);
                if (youtuberSkill != null) cap = youtuberSkill.Skill_cap;
                StartCoroutine(UpgradeBarAsync(skillCocinaLvlTexts[i], cocinaNums[i], cap, skillBarCocinaImages[i], skillBar2CocinaImages[i], cocinaValues[i], effectDuration, skillLevelUpCocinaAnimators[i]));
            }
        }

        yield return WaitForSecondsOrClick(effectPeriod);

        // Unhooks the skip input only where StartAnimation hooked it, keeping the subscribe and
        // unsubscribe conditions identical.
        if (!Engine.Get().tutorial.istutorialActive)
        {
            InputEventManager.OnOK -= OnSkip;
            if (skipLeyenda != null)
                skipLeyenda.SetActive(false);
        }

        List<Video> videos = ChannelDAO.GetStrikedVideos(video.Id_channel);
        int strikes = videos.Count;

        List<Video> colls = ChannelDAO.GetCollaboratedVideos(video.Id_channel);
        // A youtuber other than the main player counts as a first-time collaborator when the
        // channel has no collaborated videos yet. Such a collaborator may publish despite strikes.
        bool first_time_collaborator = (colls.Count == 0) && !(youtuber.GetID() == Engine.Get().youtuber.GetID());

        // With 3 or more struck videos, the publish button is shown but disabled, and the penalty
        // help explains why.
        if(strikes >= 3 && !first_time_collaborator)
        {
            Debug.Log("no se puede publicar porque tienes 3 Strikes!");
            goButtonPublish.SetActive(true);
            goButtonPublish.GetComponent<Button>().interactable = false;
            penaltyHelp.SetActive(true);
            
            goButtonCancel.SetActive(true);
        }
        else
        {
            goButtonPublish.SetActive(true);
        }

        // Outside the tutorial, cancelling is always offered. During the tutorial it appears only
        // in the strike case above.
        if (!Engine.Get().tutorial.istutorialActive)
        {
            goButtonCancel.SetActive(true);
        }
    }

    /// <summary>
    /// Counts a Text from start up to end, with UpgradeNumber setting the speed so the climb takes
    /// spintime seconds. It does nothing when end is not above start.
    /// </summary>
    public IEnumerator UpgradeNumberAsync(Text container, float start, int end, float spintime)
    {
        while (end > start)
        {
            start = UpgradeNumber(container, start, end, spintime);
            yield return null;
        }
    }

    public float UpgradeNumber(Text container, float start, int end, float spintime)
    {
        // The rate is end per spintime seconds. With end 300 and spintime 2, the number grows by
        // 150 per second and reaches 300 after 2 seconds, clamped so it never overshoots.
        start += (end / spintime) * Time.deltaTime;
        if (start > end)
            start = end;
        
        container.text = LocaleManager.formatNumber(start, 0);
        return start;
    }

    /// <summary>
    /// Counts a local value up to motivacionValue2 at the same rate as UpgradeNumber. It updates no
    /// UI element.
    /// </summary>
    public IEnumerator UpgradeRoundBarAsync(float spintime)
    {
        float start = 0;

        while (start < motivacionValue2)
        {
            start += motivacionValue2 / spintime * Time.deltaTime;
            if (start > motivacionValue2)
                start = motivacionValue2;
            yield return null;
        }
    }

    

    /// <summary>
    /// Fills a thermometer in two stages. It first rises to final_value minus postModificator, then
    /// shows the buff or debuff icon, then moves to final_value. With final 70 and modifier 10, it
    /// stops at 60 and then climbs to 70. With final 50 and modifier -10, it stops at 60 and then
    /// falls to 50. Here spintime is a speed factor, not a duration.
    /// </summary>
    public IEnumerator UpgradeTemperaturaAsync(Termometer termometer, float final_value, float spintime, float postModificator)
    {
        float current = 0f;
        float firstMilestone = final_value - postModificator;
        float secondMilestone = final_value;
        while (!skip)
        {
            // Advances 100 × spintime units per second. With spintime 1, reaching 60 takes about
            // 0.6 seconds.
            current += 100f * Time.deltaTime * spintime;

            termometer.termo.fillAmount = current / 100f;
            termometer.value.text = LocaleManager.formatNumber(current, 0);

            // The first value past the milestone is snapped back to it, so the display never
            // overshoots.
            if (current > firstMilestone)
            {
                termometer.value.text = LocaleManager.formatNumber(firstMilestone, 0);
                termometer.termo.fillAmount = firstMilestone / 100f;
                break;
            }
            yield return null;
        }

        if (termometer.iconBuff_GOOD != null)
            termometer.iconBuff_GOOD.SetActive(false);
        if (termometer.iconBuff_BAD != null)
            termometer.iconBuff_BAD.SetActive(false);


        // Without a modifier, the thermometer stays at firstMilestone, which then equals
        // final_value.
        if (postModificator != 0f) {
            yield return WaitForSecondsOrClick(0.25f);

            if (termometer.iconBuff_GOOD != null && postModificator > 0)
                termometer.iconBuff_GOOD.SetActive(true);

            if (termometer.iconBuff_BAD != null && postModificator < 0)
                termometer.iconBuff_BAD.SetActive(true);

            yield return WaitForSecondsOrClick(1.2f);
            
            // Thermometers without a second bar jump straight to the final value. Those with one
            // animate the buff band first and then the main fill.
            if (termometer.termo2 == null) {
                termometer.termo.fillAmount = secondMilestone / 100f;
                termometer.value.text = LocaleManager.formatNumber(secondMilestone, 0);
            } else {
                if (postModificator > 0) {
                    current = firstMilestone;
                    float buffLevel = current;
                    
                    termometer.termo2.color = termometer.colorTemperaturaBuff_GOOD;
                    
                    // For a buff, the coloured second bar first extends to the final value, and
                    // the main fill then climbs to meet it.
                    while (!skip) {
                        buffLevel += 100f * Time.deltaTime * spintime;

                        termometer.termo2.fillAmount = buffLevel / 100f;

                        if (buffLevel > secondMilestone) {
                            break;
                        }
                        yield return null;
                    }
                    while (!skip) {
                        current += 100f * Time.deltaTime * spintime;

                        termometer.termo.fillAmount = current / 100f;
                        termometer.value.text = LocaleManager.formatNumber(current, 0);

                        if (current > secondMilestone) {
                            break;
                        }
                        yield return null;
                    }
                }   else if (postModificator < 0) {
                    current = firstMilestone;
                    float buffLevel = current;
                    
                    termometer.termo2.fillAmount = current / 100f;
                    termometer.termo2.color = termometer.colorTemperaturaBuff_BAD;
                    while (!skip) {
                        buffLevel -= 100f * Time.deltaTime * spintime;

                        termometer.termo.fillAmount = buffLevel / 100f;

                        if (buffLevel < secondMilestone) {
                            break;
                        }
                        yield return null;
                    }
                    while (!skip) {
                        current -= 100f * Time.deltaTime * spintime;

                        termometer.termo2.fillAmount = current / 100f;
                        termometer.value.text = LocaleManager.formatNumber(current, 0);

                        if (current < secondMilestone) {
                            break;
                        }
                        yield return null;
                    }
                }   
                // Ends on the exact final value and hides the buff band.
                termometer.value.text = LocaleManager.formatNumber(secondMilestone, 0);
                termometer.termo2.fillAmount = 0;
            }
        }

        // A skip can interrupt any stage, so the final state is written here whatever stage was
        // reached. The null checks guard against destroyed UI.
        if (skip)
        {
            if(termometer.value != null)
                termometer.value.text = LocaleManager.formatNumber(secondMilestone, 0);
            if (termometer.termo != null)
                termometer.termo.fillAmount = secondMilestone / 100f;
            if (termometer.termo2 != null)
                termometer.termo2.fillAmount = 0;
        }
    }

    //  BAR UPGRADE
    public IEnumerator UpgradeBarAsync(Text level, float num, float cap, Image bar_blue, Image bar_green, float inc, float spintime, Animator animToLevel)
    {
        float finalLevel = num + inc;
        float wantedAmountGreen = bar_green.fillAmount + inc;
        bool levelUp = wantedAmountGreen >= 1;
        // A skill already at cap never levels up, even if the increment would cross a full bar.
        if (num >= cap) levelUp = false;

        while (!skip)
        {
            bar_green.fillAmount += Time.deltaTime * spintime;

            if (bar_green.fillAmount > wantedAmountGreen && !levelUp)
            {
                bar_green.fillAmount = wantedAmountGreen;
                break;
            }
            else if (levelUp && bar_green.fillAmount >= 1)
            {
                num++;
                num = Mathf.Floor(num);
                level.text = LocaleManager.formatNumber(num, 0);
                animToLevel.SetTrigger("LevelUp");
                // Level 100 is the hard top: the bar stays full and the loop ends.
                if (Mathf.FloorToInt(num) >= 100)
                {
                    bar_green.fillAmount = 1;
                    break;
                }

                wantedAmountGreen--;

                // Allows multiple level-ups when inc spans more than one bar. An overshoot of 2.3
                // levels up twice and then stops at 0.3.
                levelUp = wantedAmountGreen >= 1;

                bar_blue.fillAmount = 0;
                bar_green.fillAmount = 0;
            }
            yield return null;
        }


        // The final text is the start level plus the raw increment, shown with no decimals. It is
        // written whether the loop finished or was skipped.
        level.text = LocaleManager.formatNumber(finalLevel, 0);

        if (skip)
        {
            // On skip, the bar jumps to the fractional part of the target. The blue bar is cleared
            // because the level text above is already final.
            bar_green.fillAmount = wantedAmountGreen - Mathf.Floor(wantedAmountGreen);
            bar_blue.fillAmount = 0;
        }
    }

    public void publishButton() { publishvideo(); }

    /// <summary>
    /// Publishing is ignored until StartAnimation has shown the publish button. A shown but
    /// disabled button still passes this check, so the Button's interactable state is what blocks
    /// publishing under strikes.
    /// </summary>
    private void publishvideo()
    {
        if (videoMaker == null || video == null)
            return;
        if (!goButtonPublish.activeSelf)
            return;

        if(Engine.Get().tutorial.istutorialActive && !Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.Publicar))
        {
        }
        // Advances the maker to its next stage before the state change is broadcast. Automatic
        // videos are also flagged to publish as soon as possible and saved.
        videoMaker.NextStep();
        if (videoMaker.data.Automatic == 1)
        {
            videoMaker.data.Publish_asap = 1;
            videoMaker.Save();
        }


        Game game = Game.instance;
        game.GetEngine().OnVideoStateChanged((int)video.Id_youtuber);

        // Finds the player who made the video, using the second argument to the lookup. A non-main
        // player driven by a collaborator AI is forced to move on.
        PlayerStateManager player = Game.instance.GetPlayerFromId((int)video.Id_youtuber, true);
        if (player != null && !player.IsMainPlayer)
        {
            AI_Colaborator ai = player.currentAI as AI_Colaborator;
            if (ai != null)
                ai.forceMove = true;
        }

        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.Publicar);
        // Publishing with another youtuber improves the relation with them, while OnButtonClose
        // lowers it for the same case.
        if (video.Id_youtuber != 0 && video.Id_youtuber != Engine.Get().youtuber.GetID())
        {
            Engine.Get().collaborators.UpgradeCollaboratorRelation(video.Id_youtuber);
        }
        Engine.Get().pendingWorkingVideoMaker = null;

        // Out stops this screen's coroutines before the engine clears in-progress videos and runs
        // the mini-story check.
        Out();
        Engine.Get().RemoveAllVideosInProgress(videoMaker.data.Id_youtuber);
        Game.instance.GetEngine().miniHistorias.CheckKeyPoint(MiniHistorias.KeyPoint.PublicarVideo, videoMaker, false);
        // The record card is granted only here, at publish time, so discarding a record video
        // grants nothing.
        if (has_record)
        {
            CardsDAO.rewardNewCardIfAvailable(Engine.GetSavegame(), Engine.Get().youtuber.mainLevel, 60, "CardRecord");
        }
    }

    public void OnButtonClose()
    {
        if (video.Id_youtuber != 0 && video.Id_youtuber != Engine.Get().youtuber.GetID())
        {
            Engine.Get().collaborators.DecreaseCollaboratorRelation(video.Id_youtuber);
        }
        // Discards the work in progress for the video's youtuber, who may be a collaborator.
        Engine.Get().CancelCurrentWorkingVideo(video.Id_youtuber);
        Out();
    }
   
    /// <summary>
    /// FillData runs right after base.In and starts the animation. The callback is called before
    /// the animation ends, not after it. The mobile HUD is hidden while this screen is open.
    /// </summary>
    public override void In(delegate_InFinished callback = null)
    {
        base.In();
        FillData();
        
        if (callback != null)
        {
            callback();
        }
        UIController.instance.uiGame.EnableHUDMobile(false);
    }

    public override void Out(delegate_OutFinished callback = null)
    {
        base.Out();
        // Stops any result animation still running, so no coroutine keeps writing to the UI after
        // the screen closes. The mobile HUD is then restored.
        StopAllCoroutines();

        if (callback != null)
        {
            callback();
        }
        UIController.instance.uiGame.EnableHUDMobile(true);
    }
}
