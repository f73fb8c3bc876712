/*
 * Fills a detail screen for the Video held in the video field. In calls FillData, which clears the
 * comment list and then writes the title, figures, temperature bar, creativity score,
 * channel-specific parameter rows, two gauges, collaborator avatar, cover image, up to five
 * comment boxes and the strike warning. The avatar and cover arrive later through callbacks. Two
 * tab boxes are switched by onClickBox, and the gamepad tab buttons reach it through an animation
 * trigger and a short delay. Input handlers are added in In and FillData and removed in OnDisable.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DAO;
using UnityEngine.UI;

public class UIVideoDetailsScreen : UIGenericScreen
{
    /// <summary>
    /// Index 0 is the tab for box1 and index 1 the tab for box2. onClickBox makes the tab of the
    /// visible box non-interactable.
    /// </summary>
    public UnityEngine.UI.Button[] ButtonsTabs;
    
    public UnityEngine.UI.Image imgVideo;
    public UnityEngine.UI.Text title;
    public UnityEngine.UI.Text interes;
    public UnityEngine.UI.Image temperatura;
    public Color color_cold;
    public Color color_hot;
    public UnityEngine.UI.Text views;
    public UnityEngine.UI.Text subscribers;
    public UnityEngine.UI.Text money;
    public UnityEngine.UI.Text gastosText;
    public UnityEngine.UI.Text likes;
    public UnityEngine.UI.Text dislikes;

    [Header("Termo Circles")]
    public Termometer trending1_termo;
    public Termometer trending2_termo;
    
    [Header("Valoracion Video")]
    public UnityEngine.UI.Text creatividad;

    public GameObject colabGO;
    public UnityEngine.UI.Image colabAvatar;
    public UnityEngine.UI.Text colabInterest;

    [Header("Parametros Channel")]
    public GameObject[] ParamChannelGOs;
    public UnityEngine.UI.Text[] TitlesParamChannel;
    public UnityEngine.UI.Text[] NamesParamChannel;
    public UnityEngine.UI.Image[] IconsParamChannel;
    public UnityEngine.UI.Image cocinaBgParamChannel;

    // change text in each channel
    [Header("Channel Texts")]
    public Text Trending1;
    public Text Trending2;

    [Header("Comments")]
    public UICommentBox[] commentsGO;

    [Header("General")]
    public GameObject box1;
    public GameObject box2;
    
    public Video video;
    /// <summary>
    /// OnButtonNextComment and OnButtonPrevComment step through this list, and resetData destroys
    /// its objects.
    /// </summary>
    private List<GameObject> comments = new List<GameObject>();
    public UnityEngine.UI.Text extraMoney;
    /// <summary>
    /// Index into comments. The button guards keep it between 0 and Count-1, and resetData sets it
    /// back to 0.
    /// </summary>
    private int current_comment;
    private int creatividadValue;

	//strike
	public GameObject strikeAlertGO;
	public GameObject strikeResolvePadInfo;
	public GameObject strikeResolvePCInfo;

	public GameObject anotarComentarioPadInfo;

    public Animator animScreensTabs;
    
    /// <summary>
    /// Does nothing if box2 is already shown. Otherwise it plays the "Right" trigger, and the
    /// coroutine switches the content afterwards.
    /// </summary>
    public void RBClick()
    {
        if (box2.activeSelf)
            return;

		animScreensTabs.SetTrigger("Right");
		StartCoroutine(DelaySwitchTabData());
    }
    /// <summary>
    /// The switch happens 0.08 s after the trigger. It opens whichever box is hidden, so LBClick
    /// and RBClick share this routine and the direction comes only from their guards.
    /// </summary>
    IEnumerator DelaySwitchTabData(){
        yield return new WaitForSeconds(0.08f);
        if(!box2.activeSelf)
				onClickBox(1);
			else if(!box1.activeSelf)
				onClickBox(0);
    }

    public void LBClick()
    {
        if (box1.activeSelf)
            return;

		animScreensTabs.SetTrigger("Left");
		StartCoroutine(DelaySwitchTabData());
	}

    /// <summary>
    /// Removes the cancel and tab handlers added in In and the OnAlt1 handler added in FillData.
    /// </summary>
    public override void OnDisable()
    {
        base.OnDisable();
        InputEventManager.OnCancel -= OnButtonClose;
        InputEventManager.OnTabRight -= RBClick;
        InputEventManager.OnTabLeft -= LBClick;
        InputEventManager.OnAlt1 -= OnButtonResolveStrike;
    }

    /// <summary>
    /// Clamps to 0–100 and scales to 0–1, so 130 gives a full bar in color_hot, and 25 gives a
    /// quarter fill with a color a quarter of the way from cold to hot.
    /// </summary>
    void setTemperatura(float val)
    {
        val = Mathf.Clamp(val, 0, 100)/100;
        temperatura.fillAmount = val;
        
        temperatura.color = Color.Lerp(color_cold, color_hot, val);
    }

    void resetData()
    {
        foreach (GameObject go in comments)
        {
            Destroy(go);
        }
        comments.Clear();
        current_comment=0;
    }

	/// <summary>
	/// The children are collected first, so the transform is not changed while it is being
	/// iterated. Inactive children are kept.
	/// </summary>
	void DeleteChildren(Transform t){
		List<GameObject> children = new List<GameObject>();
		foreach (Transform child in t)
        {
            children.Add(child.gameObject);            
        }

        children.ForEach(child => { if(child.activeSelf) Destroy(child); });
    }

    /// <summary>
    /// Returns at once while the game is loading, and then not even the OnAlt1 handler is added.
    /// With a null video only the end-of-video check, the hint hiding and the handler subscription
    /// run.
    /// </summary>
    protected override void FillData()
    {
        if (Game.instance.loading)
            return;

        if (video != null)
        {
            resetData();

            title.text = video.Title;
            // Every refill opens on the first tab.
            onClickBox(0);
            interes.text = LocaleManager.formatNumber(video.Trending_video_type);

            setTemperatura(video.Trending_video_type);

            // The cast truncates the score, so 7.9 becomes 7.
            creatividadValue = (int)VideoMaker.getAbsoluteScore(video);
            creatividad.text = creatividadValue.ToString();

            fillChannelParams();

            float max1 = 0f;
            float max2 = 0f;
            float max3 = 0f;

            max1 = Utils.GetMaxForNum(video.Money, out max1);
            max2 = Utils.GetMaxForNum(video.Subscribers, out max2);
            max3 = Utils.GetMaxForNum(video.Views, out max3);

            gastosText.text = LocaleManager.formatMoney(video.Money_spent);
            subscribers.text = LocaleManager.formatNumberShort(video.Subscribers);
            money.text = LocaleManager.formatMoney(video.Money);
            views.text = LocaleManager.formatNumberShort(video.Views);

            likes.text = LocaleManager.formatNumberShort(video.Likes);
            dislikes.text = LocaleManager.formatNumberShort(video.Dislikes);

            // The gauge and label keys depend on the channel type. Any other type leaves both
            // gauges and labels as they were.
            switch (Engine.GetChannelType())
            {
                case ChannelDAO.ChannelType.Gaming:

					trending1_termo.ShowValueInstant ("video_interest_popularity_game", (int)video.Starting_trending_1);

                    trending2_termo.ShowValueInstant("video_interest_popularity_console", (int)video.Starting_trending_2);
					Trending1.text = LocaleManager.getLiteral("video_interest_popularity_game");
                    Trending2.text = LocaleManager.getLiteral("video_interest_popularity_console");

                    break;

                case ChannelDAO.ChannelType.Music:

					trending1_termo.ShowValueInstant ("video_interest_popularity_song", (int)video.Starting_trending_1);

                    trending2_termo.ShowValueInstant("video_interest_effectiveness_instrument", (int)video.Starting_trending_2);
					Trending1.text = LocaleManager.getLiteral("video_interest_popularity_song");
                    Trending2.text = LocaleManager.getLiteral("video_interest_effectiveness_instrument");

                    break;

                case ChannelDAO.ChannelType.Cocina:

					trending1_termo.ShowValueInstant ("video_interest_popularity_recipe", (int)video.Starting_trending_1);

                    trending2_termo.ShowValueInstant("video_interest_effectiveness_tools", (int)video.Starting_trending_2);
					Trending1.text = LocaleManager.getLiteral("video_interest_popularity_recipe");
                    Trending2.text = LocaleManager.getLiteral("video_interest_effectiveness_tools");

                    break;
            }

            Debug.Log("Valor del trending 1 del video numero:" + video.Id + ":: " + (int)video.Starting_trending_1);

            // The crowdfunding income is shown only after this progress element is reached.
            if (Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.ActividadParaLaCaridad))
            {
                extraMoney.gameObject.SetActive(true);
                extraMoney.text = "+"+LocaleManager.formatMoney(video.Money_crowdfunding);
            }
            else
            {
                extraMoney.gameObject.SetActive(false);
            }

            // A positive Collaborator_extra is read as a youtuber id. The avatar is set when the
            // photo callback fires, so the previous sprite stays until then.
            if (video.Collaborator_extra > 0)
            {
                colabGO.SetActive(true);
                colabInterest.text = video.Colab_interest.ToString();
                YoutuberController yc = YoutuberDAO.GetYoutuberController(video.Collaborator_extra);
                Game.instance.youtubeGen.GetPhoto(yc, (s, data) => { 
                    colabAvatar.sprite = s;
                });
            }
            else
            {
                colabGO.SetActive(false);
            }

            YoutuberController ydao = YoutuberDAO.GetYoutuberController((int)video.Id_youtuber);
            // The callback builds a Sprite from the whole returned texture with a centered pivot.
            // It casts to Texture2D, so the generator must return one.
            VideoCaratulaGenerator.Instance.GetCaratulaForVideo(ydao, video, this, (tex, data) => 
                { 
                  Sprite spr = Sprite.Create((Texture2D)tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    imgVideo.sprite = spr;
                });

            // Takes the part of Progress_values before the first '#' and parses its
            // comma-separated entries. For "3,5,#..." that gives [3, 5]. Empty entries are
            // skipped, and int.Parse throws on any other non-numeric entry.
            List<int> vitas = new List<int>();
            if (!string.IsNullOrEmpty(video.Progress_values))
            {
                string[] progressValues = video.Progress_values.Split("#".ToCharArray());
                string[] vitasValues = progressValues[0].Split(",".ToCharArray());
                foreach (string vita in vitasValues)
                {
                    if (!string.IsNullOrEmpty(vita))
                    {
                        vitas.Add(int.Parse(vita));
                    }
                }
            }

            Video_comments CommentsDB = VideoComments.GetVideoComments(video.Id);

            // Set when a VideoMaker with the same video id is still in a state other than Finish,
            // Ended or Reward.
            bool isInFromBegin = false;
            foreach(VideoMaker vm in Game.instance.GetEngine().videoMaker)
            {
                if(vm.data.Id==video.Id && vm.status!=VideoMaker.EState.Finish && vm.status!=VideoMaker.EState.Ended && vm.status!=VideoMaker.EState.Reward)
                {
                    isInFromBegin=true;
                    break;
                }
            }

            // Fills at most five boxes, fewer if the video has fewer comments. An exception from
            // one box is logged, and the loop goes on to the next.
            for(int i=0; i< CommentsDB.Count && i < 5; i++) {
                Video_comment comment = CommentsDB[i];

                commentsGO[i].gameObject.SetActive(true);
                try{
                    commentsGO[i].Init(comment, video, this.anotarComentarioPadInfo);
                }catch(Exception e){
                    Debug.LogError(e);
                }
            }

            // Boxes left without a comment for this video are hidden.
            for (int i = Mathf.Min(CommentsDB.Count, 5); i < commentsGO.Length; i++)
            {
                commentsGO[i].gameObject.SetActive(false);
            }

            checkShowStrikePanel();
        }

        // Runs whether or not a video is set.
        VideoMaker.CheckEngineStuff_EndVideo();

		anotarComentarioPadInfo.SetActive (false);

		InputEventManager.OnAlt1 += OnButtonResolveStrike;
    }

	/// <summary>
	/// Hides the three strike objects first, so a fixed or absent strike clears any earlier
	/// warning. They are shown together only when Strike is positive and Strike_fixed is 0.
	/// </summary>
	void checkShowStrikePanel(){
		strikeAlertGO.SetActive (false);
		strikeResolvePadInfo.SetActive (false);
        strikeResolvePCInfo.SetActive(false);
        
		if (video.Strike > 0 && video.Strike_fixed == 0) {
			strikeAlertGO.SetActive (true);
			strikeResolvePadInfo.SetActive (true);
            strikeResolvePCInfo.SetActive(true);
		} 
	}

	/// <summary>
	/// The guard matches the condition in checkShowStrikePanel. When the popup reports back, the
	/// video is reloaded by id and the warning is redrawn, and a failure is only logged as a
	/// warning.
	/// </summary>
	public void OnButtonResolveStrike(){
		if (video == null || video.Strike_fixed > 0 || video.Strike == 0)
			return;

         UIController.instance.popup_resolve.Fill(video.Id, 0, (is_fixed) => {
             try
             {
                 if (video != null)
                 {
                     video = DAOExcel.Video.getByid(video.Id);
                    checkShowStrikePanel();
                 }
             }
             catch (Exception e)
             {
                 Debug.LogWarning(e.Message);
             }
         });
	}
        
    /// <summary>
    /// Each call first hides all rows and resets the icons to white, because the tint on row 0 and
    /// the optional rows must not carry over from an earlier video. Row 0 always shows the video
    /// type.
    /// </summary>
    private void fillChannelParams()
    {
        for (int i=0; i< ParamChannelGOs.Length; i++)
        {
            ParamChannelGOs[i].SetActive(false);
            IconsParamChannel[i].color = new Color32(255, 255, 255, 255);
        }
        cocinaBgParamChannel.gameObject.SetActive(false);
        
        // TYPE OF VIDEO TOPIC (FOR ALL)
        ParamChannelGOs[0].SetActive(true);
        NamesParamChannel[0].text = VideoMaker.GetVideoTypeName(video.Video_type);
        IconsParamChannel[0].sprite = VideoMaker.GetVideoTypeIcon(video.Video_type);
        TitlesParamChannel[0].text = LocaleManager.getLiteral("choose_videotype");
        
        //EVERYTHING ELSE IS SPECIFIC EXCEPT TRAILERS
        if (video.Video_type == 3 || video.Video_type == 1 || video.Video_type == 1)
            return;
        
        switch (Engine.GetChannelType())
        {
            // Gaming shows rows 1 and 2, the genre and platform of the game looked up from
            // Extra_id.
            case ChannelDAO.ChannelType.Gaming:
                ParamChannelGOs[1].SetActive(true);
                ParamChannelGOs[2].SetActive(true);
                
                Gaming_game game = GamingGameLibraryDAO.GetGameForID(video.Extra_id);
                
                NamesParamChannel[1].text = GamingGameLibraryDAO.getGenreName((GamingGameLibraryDAO.GamingGameGenre)game.Id_genre);
                IconsParamChannel[1].sprite = GamingGameLibraryDAO.GetGenereSprite(game.Id_genre);
                TitlesParamChannel[1].text = LocaleManager.getLiteral("game_genere");
                
                NamesParamChannel[2].text = GamingGameLibraryDAO.getConsoleFullName(GamingPlatformDAO.GetConsoleEnumName(game.Id_platform));
				IconsParamChannel[2].sprite = GamingPlatformDAO.GetPlatformImage(GamingPlatformDAO.GetPlatformById(game.Id_platform));
                TitlesParamChannel[2].text = LocaleManager.getLiteral("game_genre_gamingplatform");
                break;
                
            case ChannelDAO.ChannelType.Music:
                // Type 13 skips the song rows 1 and 2. Row 3, the instrument from Extra_id2, is
                // shown for every music video.
                if (video.Video_type != 13) // NO INSTRUMENTS
                {
                    ParamChannelGOs[1].SetActive(true);
                    ParamChannelGOs[2].SetActive(true);
                    
                    Music_song song = MusicLibraryDAO.GetSongForID(video.Extra_id);
                    NamesParamChannel[1].text = MusicLibraryDAO.getGenreName((MusicLibraryDAO.MusicSongGenre)song.Id_genre);
                    IconsParamChannel[1].sprite = MusicLibraryDAO.GetGenereSprite(song.Id_genre);
                    TitlesParamChannel[1].text = LocaleManager.getLiteral("game_genere");
                    
                    // Row 2 shows the genre stored in Extra_id3, not the song's own genre.
                    NamesParamChannel[2].text = MusicLibraryDAO.getGenreName((MusicLibraryDAO.MusicSongGenre) video.Extra_id3);
                    IconsParamChannel[2].sprite = MusicLibraryDAO.GetGenereSprite(video.Extra_id3);
                    TitlesParamChannel[2].text = LocaleManager.getLiteral("genre_selected");
                }
                
                ParamChannelGOs[3].SetActive(true);
                NamesParamChannel[3].text = InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)video.Extra_id2);

                IconsParamChannel[3].sprite = InstrumentDAO.GetInstrumentImage(InstrumentDAO.GetInstrument(video.Extra_id2));
                TitlesParamChannel[3].text = LocaleManager.getLiteral("_instrument");
                break;
                
            case ChannelDAO.ChannelType.Cocina:
                // RepasandoTecnica skips the recipe row 1 and the extra utensil row 3. Row 2, the
                // utensil from Extra_id2, is always shown, and its title depends on the same test.
                if (video.Video_type != (int)VideoMaker.VideoType.RepasandoTecnica) // NO UTENSILIOS
                {
                    ParamChannelGOs[1].SetActive(true);
                    ParamChannelGOs[3].SetActive(true);
                    
                    // recipe 
                    
                    Cocina_receta recipe = CocinaLibraryDAO.GetRecetaForID(video.Extra_id);
                    NamesParamChannel[1].text = CocinaLibraryDAO.getGastronomyName((CocinaLibraryDAO.Gastronomia)recipe.Id_gastronomia);
                    IconsParamChannel[1].sprite = CocinaLibraryDAO.GetGenereSprite(recipe.Id_gastronomia);
                    cocinaBgParamChannel.color =CocinaLibraryDAO.GetColorGastronomia(recipe.Id_gastronomia);
                    cocinaBgParamChannel.gameObject.SetActive(true);
                    
                    TitlesParamChannel[1].text = LocaleManager.getLiteral("cook_gastronomy_title");
                    
                    // extra utensilio
                    NamesParamChannel[3].text = UtensilioDAO.GetUtensilioName(video.Extra_id3);
                    IconsParamChannel[3].sprite = UtensilioDAO.getUtensilioIcon(video.Extra_id3);
                    TitlesParamChannel[3].text = LocaleManager.getLiteral("cook_create_video_tool_burning");
                }
                
                
                // Tints the type icon for cooking videos. The reset loop at the top turns it white
                // again on the next fill.
                IconsParamChannel[0].color =new Color32(0, 99, 116, 255);
                
                
                ParamChannelGOs[2].SetActive(true);
                NamesParamChannel[2].text = UtensilioDAO.GetUtensilioName(video.Extra_id2);
                IconsParamChannel[2].sprite = UtensilioDAO.getUtensilioIcon(video.Extra_id2);
                
                if (video.Video_type != (int)VideoMaker.VideoType.RepasandoTecnica)
                {
                    TitlesParamChannel[2].text = LocaleManager.getLiteral("cook_create_video_tool_preparation");
                }
                else
                {
                    TitlesParamChannel[2].text = LocaleManager.getLiteral("cook_tool_title_singular");
                }
                
                
                break;
            }
    }

    /// <summary>
    /// Cancel is ignored while the gamepad controller reports an item inside this screen. Otherwise
    /// it returns to the previous screen, or plays Out if there is none.
    /// </summary>
    public void OnButtonClose()
    {
        if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(this.gameObject))
            return;

		bool lastScreen = UIController.instance.HideAndActiveLastScreen();
		if ( ! lastScreen )
			Out();
    }

    /// <summary>
    /// Hides the current comment to the left and brings in the next from the right. It stops at the
    /// last one.
    /// </summary>
    public void OnButtonNextComment()
    {
        if (current_comment + 1 >= comments.Count)
            return;

        comments[current_comment].GetComponent<Animator>().Play("OutLeft");
        current_comment++;
        comments[current_comment].GetComponent<Animator>().Play("InRight");
    }

    public void OnButtonPrevComment()
    {
        if (current_comment <= 0)
            return;

        comments[current_comment].GetComponent<Animator>().Play("OutRight");
        current_comment--;
        comments[current_comment].GetComponent<Animator>().Play("InLeft");
    }

    /// <summary>
    /// base.In gets no callback, and the caller's callback runs right after FillData. The handlers
    /// added here stay until OnDisable.
    /// </summary>
    public override void In(UIGenericScreen.delegate_InFinished callback = null)
    {
        base.In();

        FillData();

        if (callback != null)
            callback();

        InputEventManager.OnCancel += OnButtonClose;
        InputEventManager.OnTabRight += RBClick;
        InputEventManager.OnTabLeft += LBClick;
    }

    /// <summary>
    /// The caller's callback runs as soon as base.Out returns, not after any exit animation.
    /// </summary>
    public override void Out(UIGenericScreen.delegate_OutFinished callback = null)
    {
        SoundManager.playSound("people_popup_exit", 0f);

        base.Out(null);

        if (callback != null)
            callback();
    }

    /// <summary>
    /// Index 0 shows box1, and any other value shows box2. Opening box2 calls showInfoInstant on
    /// every comment box, including hidden ones. Under gamepad control the navigation panel is
    /// reset after each switch.
    /// </summary>
    public void onClickBox(int index)
    {
        if (index == 0)
        {
            box1.SetActive(true);
            box2.SetActive(false);            
            ButtonsTabs[0].interactable=false;
            ButtonsTabs[1].interactable=true;
        }
        else
        {
            box1.SetActive(false);
            box2.SetActive(true);
            ButtonsTabs[1].interactable=false;
            ButtonsTabs[0].interactable=true;

            for (int i=0; i<commentsGO.Length; i++)
            {
                commentsGO[i].showInfoInstant();
            }
        }
        if (InputEventManager.IsGamePadControlled)
        {
            GamepadGUIController.instance.ResetPanel();
        }
    }
}
