/*
 * Shows a pop-up that lets the player hand a story (an "encargo") to one collaborator. When the
 * pop-up opens it pauses the game, and when it closes it resumes the game. Fill stores the story
 * and the callback, sets up the row of collaborator buttons and then shows the panel. A button
 * press sets colaboratorSelectedId and calls Assign. For gaming, music or cooking stories, Assign
 * builds an automatic video from the story's parameters, starts it or marks it as waiting for
 * purchases, and saves it. Assign then calls the callback and closes the pop-up.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DAO;

public class UIAssignEncargo : MonoBehaviour
{
    /// <summary>
    /// Slots in display order; InitCollaborators fills each one with a collaborator or with null,
    /// which shows as an empty slot.
    /// </summary>
    public UIAssignEncargoCollaboratorButton[] collaboratorButtons;

    [HideInInspector]
    public long colaboratorSelectedId;

    /// <summary>
    /// Set by Fill and cleared by Assign before the callback runs. OnCloseButton passes it back to
    /// the mission brief, so a cancel after a successful assignment would pass null.
    /// </summary>
    private Story storyToAssign;
    private OnCollaboratorAssgined callback;
    /// <summary>
    /// Unity's overloaded equality makes a destroyed component compare equal to null, so this
    /// returns false for a destroyed pop-up instead of throwing on gameObject.
    /// </summary>
    public bool IsActive { get { return this != null && gameObject.activeSelf; } }

    #region system

    /// <summary>
    /// Runs when Fill activates the object. Subscribing here and unsubscribing in OnDisable keeps
    /// the cancel input bound only while the pop-up is visible.
    /// </summary>
    void OnEnable()
    {
        InputEventManager.OnCancel += OnCloseButton;
        // Pausamos cuando se inicia el pop up
        if (Engine.Get() != null && !Engine.Get().game_paused)
            Engine.Get().pause();
    }

    /// <summary>
    /// Mirrors OnEnable. Time resumes only if the game is paused and UIController.canResumeTime
    /// allows it, so another open screen can keep the game paused.
    /// </summary>
    void OnDisable()
    {
        InputEventManager.OnCancel -= OnCloseButton;
        if (GamepadGUIController.instance != null)
            GamepadGUIController.instance.EndPanel(gameObject);
        else
            Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
        
        // Despausamos cuando se cierra el pop up
        if (Engine.Get() != null && Engine.Get().game_paused && UIController.instance.canResumeTime())
            Engine.Get().resume();
    }

    #endregion

    /// <summary>
    /// The story and the callback must be stored and the buttons initialised before
    /// SetActive(true), because activation fires OnEnable at once. The gamepad panel is registered
    /// last, after the object is active.
    /// </summary>
    public void Fill(Story story, OnCollaboratorAssgined _callback = null)
    {
        storyToAssign = story;
        callback = _callback;

        InitCollaborators();

        gameObject.SetActive(true);

        if (GamepadGUIController.instance != null)
            GamepadGUIController.instance.StartPanel(gameObject);
        else
            Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
        
    }

    /// <summary>
    /// Entry 0 of the collaborator list is skipped: button i shows entry i+1 while Count-1 &gt; i.
    /// For example, with 3 entries, buttons 0 and 1 show entries 1 and 2, and every later button
    /// gets null.
    /// </summary>
    void InitCollaborators()
    {
        int maxCollaborators = Engine.Get().collaborators.Max();
        var playersbyLevel = Engine.Get().collaborators.Get();

        for (int i = 0; i < collaboratorButtons.Length; i++)
        {
            collaboratorButtons[i].Init(playersbyLevel.Count - 1 > i ? playersbyLevel[i + 1] : null, this);

        }

        // Clears any selection left from a previous opening, so Assign cannot run until a button
        // is pressed again.
        colaboratorSelectedId = 0;
    }

    /// <summary>
    /// Entry point from UIAssignEncargoCollaboratorButton.OnSelectButton. It needs a non-zero
    /// selection and story data; otherwise it only logs an error and the pop-up stays open.
    /// </summary>
    public void Assign()
    {
        if (colaboratorSelectedId != 0 && storyToAssign.data != null)
        {
            // Marcamos el encargo para que el youtuber lo lleve a cabo
            storyToAssign.AssignStory(colaboratorSelectedId);
            // Marcamos la historia como activa
            // Esto es necesario para todos los StoryDataMazeWinner cuyas Stories
            // se generan en una fase previa y estan inactivas
            if (!storyToAssign.active)
                storyToAssign.AcceptStory();

            // The story's data.Type is looked up as a Story_data row, and the row's Name is
            // compared with EStoryType names to pick the gaming, music or cooking branch. For any
            // other name, no video is created, but the story is still assigned, the callback still
            // runs and the pop-up still closes.
            DAO.Story_data story = DAO.DAOExcel.Story_data.getByid(storyToAssign.data.Type);

            // The second argument, false, is passed as it stands. If no player matches the id, no
            // video is built and an error is logged.
            PlayerStateManager playerSelected = Game.instance.GetPlayerFromId(colaboratorSelectedId, false);

            if (playerSelected != null && story != null)
            {
                DAO.Channel channel = ChannelDAO.getChannel();
                DAO.Network network = NetworkDAO.GetNetwork(channel);

                string nameYoutuber = playerSelected.youtuber.name;

                // The story's data parameters are read by position. Param1 is the game, song or
                // recipe id, Param2 is the video type, and Param3 is the instrument or utensil id.
                string videotype_name = VideoMaker.GetVideoTypeName(storyToAssign.data.Param2);
                string company = "";
                long min_views_network = 0;
                long min_subs_network = 0;

                if (story.Name == StoryDAO.EStoryType.MakeVideoGaming.ToString())
                {
                    Debug.Log("Asignamos Story de hacer video Gaming");
                    // Param1 gives the game, and the game's Id_platform gives the platform. The
                    // platform name then gives the console brand and the console's full name.
                    DAO.Gaming_game gameSelected = DAO.DAOExcel.Gaming_game.getByid((long)storyToAssign.data.Param1);
                    DAO.Gaming_platform platform = DAO.DAOExcel.Gaming_platform.getByid((long)gameSelected.Id_platform);
                    GamingPlatformDAO.GetConsoleEnumName(0);
                    company = platform != null ? GamingGameLibraryDAO.getConsoleBrand(platform.Name) : "";

                    string game_name = gameSelected != null ? gameSelected.Name : "";
                    string console = platform != null ? GamingGameLibraryDAO.getConsoleFullName(platform.Name) : "";


                    Debug.Log("name colaborator " + nameYoutuber + " company_name " + company + " videotype " + videotype_name + " game_name " + game_name + " console_name " + console);
                    // When the current network has Encargos equal to 1, the minimum views and
                    // subscribers are read from the type-specific story data; this needs
                    // storyToAssign to be a StoryMakeVideoGaming.
                    if (network != null && network.Encargos == 1)
                    {
                        min_views_network = ((StoryMakeVideoGaming)storyToAssign).data.Min_views;
                        min_subs_network = ((StoryMakeVideoGaming)storyToAssign).data.Min_subs;
                    }


                    long tmpVideoType = storyToAssign.data.Param2;
                    // Automatic = 1 marks the video as created by this assignment and not by the
                    // player. The video gets its best available technology and is added to the
                    // engine's list before the ownership check, so it exists in both outcomes.
                    VideoMakerGaming videoMaker = new VideoMakerGaming((VideoMaker.VideoType)tmpVideoType, (int)channel.Id, colaboratorSelectedId, gameSelected);
                    videoMaker.data.Title = GetNameAutoVideoEncargo(videoMaker, nameYoutuber);
                    videoMaker.data.Automatic = 1;
                    
                    Game.instance.CreateBestVideoTechnology(videoMaker);
                    Game.instance.GetEngine().videoMaker.Add(videoMaker);

                    // Only a Purchased state counts as owned. Both the game and its platform must
                    // be owned for recording to start.
                    bool gameOwned = GamingGamesOwnedDAO.isGameOwned((int)gameSelected.Id) == StoreDAO.PuchaseState.Purchased;
                    bool consoleOwned = GamingPlatformDAO.isGamingPlatformOwned((int)gameSelected.Id_platform) == StoreDAO.PuchaseState.Purchased;

                    if (gameOwned && consoleOwned)
                    {
                        // Advances the video one step and clears the collaborator's orders, then
                        // sets the collaborator to idle before CreateVideo. This lets CreateVideo
                        // start from a clean state.
                        videoMaker.NextStep();
                        playerSelected.CancelAllOrders();
                        playerSelected.ChangeState(EPlayerStates.PS_Idle);
                        Debug.Log("frito estoy");
                        if (playerSelected.CreateVideo((int)colaboratorSelectedId))
                            Debug.Log("Podemos crear video");
                        else
                            Debug.Log("NO podemos crear video");
                    }
                    else
                    {
                        // When an item is missing, the video is parked in WaitingNeeds and the
                        // collaborator is made angry. The collaborator buttons read that angry
                        // action and lock the collaborator's button the next time the pop-up
                        // opens.
                        videoMaker.status = VideoMaker.EState.WaitingNeeds;
                        playerSelected.CancelAllOrders();
                        PlayerCreateVideoHelper.GoAngry(playerSelected);
                        playerSelected.ChangeState(EPlayerStates.PS_Idle);

                        if (!gameOwned)
                            Debug.Log("Colaborador enfadado!! No tienes el juego! Abrelo!");
                        if (!consoleOwned)
                            Debug.Log("Colaborador enfadado!! No tienes la consola! Comprala!");
                    }

                    // Guardamos el video
                    videoMaker.Save();

                }
                else if (story.Name == StoryDAO.EStoryType.MakeVideoMusic.ToString())
                {
                    Debug.Log("Asignamos Story de hacer video Music");
                    // Same flow as the gaming branch. The song comes from Param1 and the
                    // instrument from Param3, and the company is the song's record label,
                    // localised.
                    DAO.Music_song songSelected = MusicLibraryDAO.GetSongForID((long)storyToAssign.data.Param1);
                    DAO.Instrument_data instrumentSelected = InstrumentDAO.GetInstrument((long)storyToAssign.data.Param3);
                    DAO.Company_data _company = songSelected != null ? CompanyDAO.GetCompanyById((long)songSelected.Id_company_discografica) : null;
                    company = _company != null ? LocaleManager.getLiteral(_company.Name) : "";

                    string song_name = songSelected != null ? songSelected.Name : "";
                    string instrument_name = instrumentSelected != null ? InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)instrumentSelected.Id) : "";

                    Debug.Log("name colaborator " + nameYoutuber + " company_name " + company + " videotype " + videotype_name + " song_name " + song_name + " instrument_name " + instrument_name);
                    if (network != null && network.Encargos == 1)
                    {
                        min_views_network = ((StoryMakeVideoMusic)storyToAssign).data.Min_views;
                        min_subs_network = ((StoryMakeVideoMusic)storyToAssign).data.Min_subs;
                    }

                    long tmpVideoType   = storyToAssign.data.Param2;
                    // The genre is taken from the song's Id_genre and passed to VideoMakerMusic
                    // along with the song and the instrument.
                    MusicLibraryDAO.MusicSongGenre genre_song = (MusicLibraryDAO.MusicSongGenre)songSelected.Id_genre;
                    VideoMakerMusic videoMaker = new VideoMakerMusic( (VideoMaker.VideoType)tmpVideoType, (int)channel.Id, colaboratorSelectedId, songSelected, instrumentSelected , genre_song);
                    videoMaker.data.Title = GetNameAutoVideoEncargo(videoMaker, nameYoutuber);
                    videoMaker.data.Automatic = 1;
                    Game.instance.CreateBestVideoTechnology(videoMaker);
                    Game.instance.GetEngine().videoMaker.Add(videoMaker);

                    // Both the song and the instrument must be Purchased. Otherwise the video
                    // waits in WaitingNeeds and the collaborator is made angry.
                    bool songOwned = MusicSongsOwnedDAO.IsSongOwned((int)songSelected.Id) == StoreDAO.PuchaseState.Purchased;
                    bool instrumentOwned = InstrumentDAO.IsInstrumentOwnedState((int)instrumentSelected.Id) == StoreDAO.PuchaseState.Purchased;

                    if (songOwned && instrumentOwned)
                    {
                        videoMaker.NextStep();
                        playerSelected.CancelAllOrders();
                        playerSelected.ChangeState(EPlayerStates.PS_Idle);
                        Debug.Log("frito estoy");
                        if (playerSelected.CreateVideo((int)colaboratorSelectedId))
                            Debug.Log("Podemos crear video");
                        else
                            Debug.Log("NO podemos crear video");
                    }
                    else
                    {
                        videoMaker.status = VideoMaker.EState.WaitingNeeds;
                        playerSelected.CancelAllOrders();
                        PlayerCreateVideoHelper.GoAngry(playerSelected);
                        playerSelected.ChangeState(EPlayerStates.PS_Idle);

                        if (!songOwned)
                            Debug.Log("Colaborador enfadado!! No tienes la canción! Abrela!");
                        if (!instrumentOwned)
                            Debug.Log("Colaborador enfadado!! No tienes el instrumento! Compralo!");
                    }

                    // Guardamos el video
                    videoMaker.Save();
                }
                else if (story.Name == StoryDAO.EStoryType.MakeVideoCocina.ToString())
                {
                    Debug.Log("Asignamos Story de hacer video Cooking");
                    // Same flow again. The recipe comes from Param1 and the main utensil from
                    // Param3, and the company is the utensil's maker.
                    DAO.Cocina_receta recetaselected                          = CocinaLibraryDAO.GetRecetaForID((long)storyToAssign.data.Param1);
                    DAO.Cocina_utensilio_data utensilioselected               = UtensilioDAO.GetUtensilio((long)storyToAssign.data.Param3);
                    DAO.Company_data _company                                       = utensilioselected != null ? CompanyDAO.GetCompanyById((long)utensilioselected.Id_companyia) : null;
                    company                                                         = _company != null ? LocaleManager.getLiteral(_company.Name) : "";

                    string receta_name                                              = recetaselected != null ? recetaselected.Name : "";
                    string utensillo_name                                           = utensilioselected != null ? UtensilioDAO.GetUtensilioName(utensilioselected.Id) : "";

                    Debug.Log("name colaborator " + nameYoutuber + " company_name " + company + " videotype " + videotype_name + " recipe_name " + receta_name + " utensillo_name " + utensillo_name);
                    if (network != null && network.Encargos == 1)
                    {
                        min_views_network = ((StoryMakeVideoCocina)storyToAssign).data.Min_views;
                        min_subs_network = ((StoryMakeVideoCocina)storyToAssign).data.Min_subs;
                    }

                    // Cooking videos also need a second utensil, chosen at random by
                    // GetExtraUtensilio from the other purchased ones.
                    DAO.Cocina_utensilio_data extra_utensilio = GetExtraUtensilio(utensilioselected);
                    Debug.Log("Utensilio extra " + extra_utensilio.Name);
                    long tmpVideoType = storyToAssign.data.Param2;
                    VideoMakerCocina videoMaker = new VideoMakerCocina((VideoMaker.VideoType)tmpVideoType, (int)channel.Id, colaboratorSelectedId, recetaselected,utensilioselected, extra_utensilio);
                    videoMaker.data.Title = GetNameAutoVideoEncargo(videoMaker, nameYoutuber);
                    videoMaker.data.Automatic = 1;
                    Game.instance.CreateBestVideoTechnology(videoMaker);
                    Game.instance.GetEngine().videoMaker.Add(videoMaker);

                    // Both the recipe and the main utensil must be Purchased. The extra utensil is
                    // not checked, because it was already picked from purchased items.
                    bool recetaOwned = CocinaRecetaOwnedDAO.isRecetaOwned((int)recetaselected.Id) == StoreDAO.PuchaseState.Purchased;
                    bool utensilioOwned = UtensilioDAO.IsUtensilioOwnedState((int)utensilioselected.Id) == StoreDAO.PuchaseState.Purchased;

                    if (recetaOwned && utensilioOwned)
                    {
                        videoMaker.NextStep();
                        playerSelected.CancelAllOrders();
                        playerSelected.ChangeState(EPlayerStates.PS_Idle);
                        Debug.Log("frito estoy");
                        if (playerSelected.CreateVideo((int)colaboratorSelectedId))
                            Debug.Log("Podemos crear video");
                        else
                            Debug.Log("NO podemos crear video");
                    }
                    else
                    {
                        videoMaker.status = VideoMaker.EState.WaitingNeeds;
                        playerSelected.CancelAllOrders();
                        PlayerCreateVideoHelper.GoAngry(playerSelected);
                        playerSelected.ChangeState(EPlayerStates.PS_Idle);

                        if (!recetaOwned)
                            Debug.Log("Colaborador enfadado!! No tienes la receta! Abrela!");
                        if (!utensilioOwned)
                            Debug.Log("Colaborador enfadado!! No tienes el utensilio! Compralo!");
                    }

                    // Guardamos el video
                    videoMaker.Save();
                }
            }
            else
            {
                Debug.LogError("PlayerStateManager from colaboratorSelectedId NULL");
            }

            // Cleared before the callback and Close, so nothing run by them sees the story that
            // was just assigned.
            storyToAssign = null;

            //Lanzamos el callback
            if (callback != null) callback(colaboratorSelectedId);

            // Quitamos el popup
            Close();
        }
        else
        {
            Debug.LogError("No collaborator assigned!");
        }
    }

    /// <summary>
    /// Picks one random utensil from those owned with Purchased state. Family 10 and the utensil
    /// already in use are left out. Random.Range with int bounds excludes the maximum, so with 4
    /// candidates the index is 0 to 3.
    /// </summary>
    DAO.Cocina_utensilio_data GetExtraUtensilio(DAO.Cocina_utensilio_data utensilio)
    {
        DAO.Cocina_utensilio_data tmpUtensilio = null;
        DAO.Cocina_utensilio_datas utensilios = UtensilioDAO.GetPhysicalOwnedUtensilios(StoreDAO.PuchaseState.Purchased);
        List<DAO.Cocina_utensilio_data> result = utensilios.FindAll(delegate (Cocina_utensilio_data ow) { return ow.Id_family != 10 && ow.Id != utensilio.Id; });
        return tmpUtensilio = result[Random.Range(0, result.Count)];
    }

    /// <summary>
    /// Builds a localised title for the automatic video from the item used, the video type, a
    /// sequence number and a "featuring" fragment naming the collaborator. A vTypeDAO with
    /// Channel_type -1, or a channel type with no branch here, falls back to the plain localised
    /// type name.
    /// </summary>
    public string GetNameAutoVideoEncargo(VideoMaker videMaker, string nameYoutuber)
    {
        VideoMaker.VideoType tmpVideoType = videMaker.videoType;
        string nameType = LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(tmpVideoType));
        string videoName = string.Empty;


        if (videMaker.channelType == ChannelDAO.ChannelType.Gaming && videMaker.vTypeDAO.Channel_type != -1)
        {
            DAO.Gaming_game gameUsed = ((VideoMakerGaming)videMaker).game;
            Dictionary<string, string> extra_info = new Dictionary<string, string>();
            extra_info.Add("juego", gameUsed.Name);
            extra_info.Add("tipo", nameType);
            // The sequence number is the count of videos already made on this channel with this
            // game and type, plus one. For example, 2 earlier videos give "3".
            extra_info.Add("n", (ChannelDAO.GetNumberVideosDone(videMaker.data.Id_channel, (int)gameUsed.Id, tmpVideoType) + 1).ToString());
            extra_info.Add("featuring", LocaleManager.getLiteral("_video_name_featuring", "friend", nameYoutuber));

            videoName = LocaleManager.getLiteral("_my_video_name", extra_info);
        }
        else if (videMaker.channelType == ChannelDAO.ChannelType.Music && videMaker.vTypeDAO.Channel_type != -1)
        {
            videoName = string.Empty;
            Dictionary<string, string> extra_info = new Dictionary<string, string>();
            DAO.Instrument_data instrumentUsed = ((VideoMakerMusic)videMaker).instrument;
            // Music lessons are titled after the instrument instead of a song. The instrument name
            // still goes under the "juego" key, so the same "_my_video_name" template works for
            // both.
            if (videMaker.videoType != VideoMaker.VideoType.Music_Lessons)
            {
                DAO.Music_song songUsed = ((VideoMakerMusic)videMaker).song;
                extra_info.Add("juego", songUsed.Name);
                extra_info.Add("tipo", nameType);
                extra_info.Add("n", (ChannelDAO.GetNumberVideosDone(videMaker.data.Id_channel, (int)songUsed.Id, tmpVideoType) + 1).ToString());
            }
            else
            {
                extra_info.Add("tipo", LocaleManager.getLiteral(nameType));
                extra_info.Add("juego", InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)instrumentUsed.Id));
                extra_info.Add("n", (ChannelDAO.GetNumberVideosDone(videMaker.data.Id_channel, (int)instrumentUsed.Id, tmpVideoType) + 1).ToString());
            }
            extra_info.Add("featuring", LocaleManager.getLiteral("_video_name_featuring", "friend", nameYoutuber));
            videoName = LocaleManager.getLiteral("_my_video_name", extra_info);
        }
        else if (videMaker.channelType == ChannelDAO.ChannelType.Cocina && videMaker.vTypeDAO.Channel_type != -1)
        {
            videoName = string.Empty;
            Dictionary<string, string> extra_info = new Dictionary<string, string>();
            DAO.Cocina_utensilio_data utensilioUsed = ((VideoMakerCocina)videMaker).utensilio1;
            // RepasandoTecnica videos are titled after the main utensil instead of the recipe.
            // Cooking uses the "receta" key and its own "cook_my_video_name" template.
            if (videMaker.videoType != VideoMaker.VideoType.RepasandoTecnica)
            {
                DAO.Cocina_receta recetaUsed = ((VideoMakerCocina)videMaker).receta;
                extra_info.Add("receta", recetaUsed.Name);
                extra_info.Add("tipo", nameType);
                extra_info.Add("n", (ChannelDAO.GetNumberVideosDone(videMaker.data.Id_channel, (int)recetaUsed.Id, tmpVideoType) + 1).ToString());
            }
            else
            {
                extra_info.Add("tipo", LocaleManager.getLiteral(nameType));
                extra_info.Add("receta", UtensilioDAO.GetUtensilioName(utensilioUsed.Id));
                extra_info.Add("n", (ChannelDAO.GetNumberVideosDone(videMaker.data.Id_channel, (int)utensilioUsed.Id, tmpVideoType) + 1).ToString());
            }
            extra_info.Add("featuring", LocaleManager.getLiteral("_video_name_featuring", "friend", nameYoutuber));

            videoName = LocaleManager.getLiteral("cook_my_video_name", extra_info);
        }
        else
        {
            Debug.Log("ENTRA A ELSE = " + tmpVideoType);

            videoName = LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(tmpVideoType));
        }
        return videoName;
    }

    /// <summary>
    /// While the gamepad controller reports that it is inside an item of this panel, the pop-up
    /// stays open. Otherwise deactivating it triggers OnDisable, which unbinds cancel, ends the
    /// gamepad panel and may resume time.
    /// </summary>
    public void Close()
    {
        if(GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(gameObject))
        {
            return;
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Bound to the cancel input while the pop-up is enabled. It shares Close's gamepad guard, then
    /// reopens the mission brief for the same story unless that brief is already showing.
    /// </summary>
    public void OnCloseButton()
    {
        if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(gameObject))
        {
            return;
        }
        Close();
        
        // volvemos a abrir al pop-up que creemos conveniente
        if (!UIController.instance.IsScreenActive(UIController.EPopup.MissionPopup))
            UIController.instance.ShowMissionBrief(storyToAssign);
    }
}
