/*
 * Runs a two-stage song composition screen. In resets the settings panel and fills the genre
 * dropdown. StartThinking queues a create-music action for the local player and stores the chosen
 * name, style, inverted slider values and genre on the player's youtuber. ShowResult reads that
 * info back, generates and plays a song for the genre, scores melody and rhythm against a
 * per-genre target table and animates the star rating. SaveSong stores the song and an owned-song
 * record, while DiscardSong only leaves; both restore the background music.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIComposition : UIGenericScreen
{
    //Variables Canva Settings
    [Header("Settings")]
    public GameObject settingsBox;
    public InputField songNameInputField;
    public Dropdown musicalStyleDropdown;
    public Slider melodySlider;
    public Slider rhythmSlider;
    public Button crearButton;

    //Variables Canva Resultado
    [Header("Resultado")]
    public GameObject resultBox;
    public Text songNameText;
    public Image songImage;
    public Image musicalStyleImage;
    public Text musicalStyleText;
    public Image[] rateSong;
    public Sprite[] imageGenere;
    public Color32 starActive, starDisabled;
    public Button discardSongButton;
    public Button saveSongButton;
    public Image BackGroundSlider1;
    public Image BackGroundSlider2;

    //Legend
    [Header("Legend")]
    public GameObject randomButton;

    /// <summary>
    /// Genres in enum order; dropdown value i maps to musicalStyleList[i - 1] because option 0 is
    /// the "---" placeholder.
    /// </summary>
    private List<MusicLibraryDAO.MusicSongGenre> musicalStyleList;
    /// <summary>
    /// Song data generated in CalculateResult and reused as Core_data when saving.
    /// </summary>
    private string cancion = string.Empty;
    /// <summary>
    /// Set inside CalcularEstrellas and read afterwards for the cover, the genre sprite and the
    /// saved Id_genre.
    /// </summary>
    private MusicLibraryDAO.MusicSongGenre generoCreado;
    /// <summary>
    /// Rating from 0 to 10 (the 0–5 score doubled and truncated), used for the saved Rating, the
    /// trending values and the achievement.
    /// </summary>
    private int estrellasConseguidas;

    /// <summary>
    /// Target melody and rhythm per genre, rebuilt by GenerarTabla on every In.
    /// </summary>
    private List<tabla> tablaGeneros = new List<tabla>();
    public struct CreateMusicInfo
    {
        public string name;
        public string musicalStyle;
        public float melody, rhythm;
        public MusicLibraryDAO.MusicSongGenre genre;
    }

    /// <summary>
    /// One row of the target table: a genre with its ideal melody and rhythm, all between 1 and 10.
    /// </summary>
    public class tabla
    {
        public MusicLibraryDAO.MusicSongGenre genero;
        public int melodia, ritmo;

        public tabla(MusicLibraryDAO.MusicSongGenre gen, int mel, int rit)
        {
            genero = gen;
            melodia = mel;
            ritmo = rit;
        }
    }

    /// <summary>
    /// Sliders and their backgrounds are made clickable only when input is not gamepad-driven.
    /// </summary>
    private void OnEnable()
    {
        InputEventManager.OnAlt1 += OnClickGenerateRandomName;
        if (!InputEventManager.IsGamePadControlled)
        {
            BackGroundSlider1.raycastTarget = true;
            BackGroundSlider2.raycastTarget = true;
            melodySlider.interactable = true;
            rhythmSlider.interactable = true;
        }
    }

    public override void OnDisable()
	{
		base.OnDisable();
        // OnCancel is subscribed in In and OnAlt1 in OnEnable; both are removed here so handlers
        // do not pile up across openings.
        InputEventManager.OnCancel -= ButtonClose;
        InputEventManager.OnAlt1 -= OnClickGenerateRandomName;
    }

    void Start()
    {
    }

    void DefaultSettings()
    {
        settingsBox.SetActive(true);
        resultBox.SetActive(false);
        songNameInputField.text = string.Empty;
        // Value 0 is the "---" placeholder, so Check keeps the create button disabled until a real
        // genre is picked.
        musicalStyleDropdown.value = 0;
        crearButton.interactable = false;
        // Overrides any star colors set in the inspector each time the screen opens.
        starActive = new Color32(255, 255, 255, 255);
        starDisabled = new Color32(0, 0, 0, 100);
        melodySlider.value = 5f;
        rhythmSlider.value = 5f;
    }

    void Init()
    {
        // Options are cleared and refilled on every open, so they never accumulate.
        musicalStyleDropdown.ClearOptions();
        musicalStyleList = Enum.GetValues(typeof(MusicLibraryDAO.MusicSongGenre)).Cast<MusicLibraryDAO.MusicSongGenre>().ToList();
        musicalStyleDropdown.options.Add(new Dropdown.OptionData() { text = "---" });
        for (int i = 0; i < musicalStyleList.Count; i++)
        {
            musicalStyleDropdown.options.Add(new Dropdown.OptionData() { text = MusicLibraryDAO.getGenreName(musicalStyleList[i]) });
        }

        GenerarTabla();
    }

    void GenerarTabla()
    {
        tablaGeneros.Clear();
        tablaGeneros.Add(new tabla(MusicLibraryDAO.MusicSongGenre.Blues, 4, 5));
        tablaGeneros.Add(new tabla(MusicLibraryDAO.MusicSongGenre.Classic, 7, 2));
        tablaGeneros.Add(new tabla(MusicLibraryDAO.MusicSongGenre.Dance, 8, 8));
        tablaGeneros.Add(new tabla(MusicLibraryDAO.MusicSongGenre.Electronic, 7, 4));
        tablaGeneros.Add(new tabla(MusicLibraryDAO.MusicSongGenre.Hip_Hop, 5, 3));
        tablaGeneros.Add(new tabla(MusicLibraryDAO.MusicSongGenre.Jazz, 6, 5));
        tablaGeneros.Add(new tabla(MusicLibraryDAO.MusicSongGenre.Metal, 1, 9));
        tablaGeneros.Add(new tabla(MusicLibraryDAO.MusicSongGenre.Pop, 10, 6));
        tablaGeneros.Add(new tabla(MusicLibraryDAO.MusicSongGenre.Punk, 2, 10));
        tablaGeneros.Add(new tabla(MusicLibraryDAO.MusicSongGenre.Reggae, 3, 2));
        tablaGeneros.Add(new tabla(MusicLibraryDAO.MusicSongGenre.Rock, 6, 8));
    }

    public void Check()
    {
        // Create is enabled only with a non-empty name and a dropdown value above 0.
        if (songNameInputField.text != string.Empty && musicalStyleDropdown.value != 0)
        {
            crearButton.interactable = true;
        }
        else
        {
            crearButton.interactable = false;
        }
    }

    public void StartThinking()
    {
        // Nothing happens when no player matches the engine's youtuber id.
        PlayerStateManager p = Game.instance.GetPlayerFromId(Engine.Get().youtuber.GetID());

        if (p != null)
        {
            OrderQueue q = new OrderQueue(EOrderActions.OA_CreateMusic, p, null);
            p.EnqueueAction(q);

            UIController.instance.HideAllScreens();

            // Rock is used if the placeholder is still selected.
            MusicLibraryDAO.MusicSongGenre genre = MusicLibraryDAO.MusicSongGenre.Rock;
            if (musicalStyleDropdown.value > 0)
            {
                genre = musicalStyleList[musicalStyleDropdown.value - 1];
            }

            CreateMusicInfo createMusicInfo = new CreateMusicInfo {
                name = songNameInputField.text,
                musicalStyle = musicalStyleDropdown.captionText.text,
                melody = 11 - Mathf.Round(melodySlider.value), // 11 es el valor maximo de la melodia; se hace esto para cambiar el sistema inverso de la barra
                rhythm = 11 - Mathf.Round(rhythmSlider.value), // 11 es el valor maximo del ritmo; se hace esto para cambiar el sistema inverso de la barra
                genre = genre
            };
            // Stored on the player so ShowResult can read it back through GetCreateMusicInfo.
            p.youtuber.SetCreateMusicInfo(createMusicInfo);
        }
    }
    
    public void ShowResult()
    {
        PlayerStateManager p = Game.instance.GetPlayerFromId(Engine.Get().youtuber.GetID());

        if (p != null)
        {
            settingsBox.SetActive(false);
            resultBox.SetActive(true);
            CalculateResult(p.youtuber.GetCreateMusicInfo());
            GamepadGUIController.instance.SetFirstItem(saveSongButton);
        }
    }

    /// <summary>
    /// Loads and plays a generated song for the genre in place of the background music, then fills
    /// the result panel. CalcularEstrellas must run before the cover and genre sprite lines because
    /// it sets generoCreado.
    /// </summary>
    void CalculateResult(CreateMusicInfo mInfo)
    {
        cancion = Engine.Get().audioCore.GenerarCancion(mInfo.genre);

        DAO.Music_song nancion = new DAO.Music_song();
        nancion.Core_data = cancion;

        Engine.Get().audioCore.CargarCancion(nancion);
        SoundManager.stopMusic();
        Engine.Get().audioCore.PlayMusic();

        // Example: Pop targets (10, 6); sliders at 3 and 5 invert to melody 8 and rhythm 6,
        // deviations 2 + 0 = 2, score 5 - 1 = 4, doubled to 8.
        float estrellas = CalcularEstrellas(mInfo.melody, mInfo.rhythm, mInfo.genre) * 2;

        songNameText.text = mInfo.name;
        musicalStyleText.text = mInfo.musicalStyle;

        DAO.Music_song cancionCaratula = new DAO.Music_song();
        cancionCaratula.Name = string.Empty;
        cancionCaratula.Id_genre = (long)generoCreado;

        CaratulaGenerator.Instance.GetCaratulaForSong(cancionCaratula, null, (tex, data) =>
        {
            // The sprite rect drops the top 28 pixel rows of the cover texture, with a bottom-left
            // pivot and 128 pixels per unit.
            Sprite newSprite = Sprite.Create((Texture2D)tex, new Rect(0f, 0f, tex.width, tex.height - 28), new Vector2(0f, 0f), 128f);
            songImage.sprite = newSprite;
        });

        // The sprite array is indexed by the genre's numeric value minus 14, so its order must
        // follow the enum from that value onward.
        musicalStyleImage.sprite = imageGenere[(int)generoCreado - 14];
        estrellasConseguidas = (int) estrellas;
        // The 0–10 rating is turned into a star count by getNumStarsRating before animating.
        int nStar = MusicLibraryDAO.getNumStarsRating(estrellasConseguidas);
        StartCoroutine(AnimStars(nStar));
        
    }

    /// <summary>
    /// Lights active stars one by one with a half-second pause before each, firing the "Active"
    /// trigger on an Animator each star must carry. The remaining stars are dimmed right after the
    /// last active one.
    /// </summary>
    System.Collections.IEnumerator AnimStars(int ratingStar)
    {
        for(int i = 0; i < rateSong.Length; i++)
        {
            if (i < ratingStar)
            {
                yield return new WaitForSeconds(0.5f);
                rateSong[i].gameObject.GetComponent<Animator>().SetTrigger("Active");
                rateSong[i].color = starActive;
            }
            else
            {
                rateSong[i].color = starDisabled;
            }
        }
    }

    /// <summary>
    /// Returns 0 to 5: each point of total deviation from the genre's targets costs half a star,
    /// clamped at 0, so a deviation of 10 or more scores 0. A genre missing from the table scores
    /// 1.
    /// </summary>
    float CalcularEstrellas(float melodia, float ritmo, MusicLibraryDAO.MusicSongGenre generoDrop)
    {
        generoCreado = generoDrop;
        tabla tabla = DameTablaDeGenero(generoDrop);

        if (tabla == null)
        {
            return 1f;
        }
        else
        {
            // The inputs are already whole numbers from rounding in StartThinking, so the int
            // casts lose nothing.
            int melodiaRest = Mathf.Abs(tabla.melodia - (int)melodia);
            int ritmoRest = Mathf.Abs(tabla.ritmo - (int)ritmo);
            int suma = melodiaRest + ritmoRest;

            float calculado = 5 - (suma * 0.5f);
            if (calculado < 0f)
            {
                calculado = 0f;
            }
            return calculado;
        }
    }

    tabla DameTablaDeGenero(MusicLibraryDAO.MusicSongGenre gen)
    {
        foreach (tabla t in tablaGeneros)
        {
            if (t.genero == gen)
            {
                return t;
            }
        }
        return null;
    }

    public void DiscardSong()
    {
        Salir();
    }

    /// <summary>
    /// Passes 0 while the placeholder is selected, otherwise the selected genre's enum value.
    /// </summary>
    public void OnClickGenerateRandomName()
    {
        int iMusicSongGenre = 0;
        if (musicalStyleDropdown.value != 0)
            iMusicSongGenre = (int)musicalStyleList[musicalStyleDropdown.value - 1];

        songNameInputField.text = MusicLibraryDAO.getRandomName(iMusicSongGenre);
    }

    /// <summary>
    /// Stores the composed song first, then an owned-song record that takes newSong.Id after
    /// newSong.Save has run.
    /// </summary>
    public void SaveSong()
    {
        DAO.Music_song newSong = new DAO.Music_song();
        newSong.Name = songNameText.text;
        newSong.Id_genre = (long)generoCreado;
        newSong.Core_data = cancion;
        newSong.Id_company_artist = 0;
        newSong.Id_company_discografica = 0;
        newSong.Launch_date = Engine.Get().current_day;
        newSong.Retire_date = Single.PositiveInfinity;
        newSong.Hype = 0;
        newSong.Rating = estrellasConseguidas;
        // Example with 50000 subscribers and status 50: start = 5 × 0.5 = 2.5, clamped to 0–100; a
        // rating of 8 gives grow = 16 × 0.65 = 10.4; date change = 15 + 0.5 × 15 = 22.5.
        newSong.Trending_start = Mathf.Clamp((ChannelDAO.getChannel().Subscribers / 10000f) * (ChannelDAO.getChannel().Status / 100f), 0, 100);
        newSong.Trending_grow = (estrellasConseguidas*2) * (0.3f + 0.7f * (ChannelDAO.getChannel().Status / 100f));
        newSong.Trending_date_change = 15f + (ChannelDAO.getChannel().Status / 100f) * (15f);
        // Falls as the rating rises: a rating of 4 gives (5 - 4 + 1) × 5 = 10.
        newSong.Trending_decrease = (5 - estrellasConseguidas + 1) * 5;
        newSong.Trending_current = newSong.Trending_start;
        newSong.Price = 0;
        newSong.Composed = 1;
        newSong.Royalties_level = 0;
        newSong.Save();

        DAO.Music_song_owned songOwned = new DAO.Music_song_owned();
        songOwned.Id_song = newSong.Id;
        songOwned.Purchasestate = 4;
        songOwned.Remaining_views = 0;
        songOwned.Id_royalty = 0;
        songOwned.Save();

        AnalyticsTracker.TrackEvent("FeatureUsage", "SongComposed", "Stars_" + estrellasConseguidas, 1);
        Salir();
        // A rating of 10 needs zero deviation on both sliders for a genre in the table.
        if (newSong.Rating >= 10)
            Logros.Unlock(Logros.LogroID.ACH_COMPOSE);
    }

    /// <summary>
    /// Stops the composed song only on Music-type channels, resumes the background music, then
    /// closes through Out, which stops the audio core music again.
    /// </summary>
    void Salir()
    {
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
        {
            Engine.Get().audioCore.StopMusic();
        }
        SoundManager.playMusic();
        Out();
    }

    public void ButtonClose()
    {
        // Close is ignored while the gamepad controller reports this object through InItem.
        if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(this.gameObject))
        {
            return;
        }

        if (Engine.Get().tutorial.istutorialActive) //no debe cerrar los teléfonos en medio del tutorial
        {
            return;
        }

        // Closing only works from the settings stage; the result stage is left through DiscardSong
        // or SaveSong.
        if (settingsBox.activeSelf)
            Out();
    }

    public override void In(delegate_InFinished callback = null)
    {
        // base.In gets no callback; it is invoked here after setup instead. While the game is
        // loading, the method returns before setup and before OnCancel is subscribed.
        base.In();
		
        if (Game.instance.loading)
            return;

        DefaultSettings();
        Init();
        GamepadGUIController.instance.SetFirstItem(songNameInputField);

        if (callback != null)
        {
            callback();
        }

        InputEventManager.OnCancel += ButtonClose;
    }

    public override void Out(delegate_OutFinished callback = null)
    {
        // Stops the generated song on every exit; base.Out gets no callback, which is invoked here
        // afterwards.
        Engine.Get().audioCore.StopMusic();
        base.Out();

        if (callback != null)
        {
            callback();
        }
    }
}
