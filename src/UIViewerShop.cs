/*
 * Song preview panel for one radio station's shop. initialize loads the station's songs, builds
 * lookups for record companies, artists and owned songs, applies company discounts, shuffles a
 * play order and starts the first song. Next, previous and Update walk that order and wrap at both
 * ends. Each shown song plays through the engine's audio core, and its cart state (owned, in cart
 * or plain) is recomputed from the owned set and the parent shop. initializeEmpty and ClearViewer
 * hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
using DAO;

public class UIViewerShop : MonoBehaviour {
    private UIRadiofyShop radiofy;
    [Header("Song Info")]
    public Text songText;
    public Image songCaratula;
    public Image trendingImage;
    public Text songGenre;
    public Text songPrice;
    public Sprite playIcon;
    public Sprite pauseIcon;
    public Slider slider;
    public GameObject viewerHolder;
    public Image[] stars;
    public Sprite[] trendingSprites;

    // COLORS;
    public Color colorSelected;
    public Color colorOwned;
    public Color colorNormal;

    [HideInInspector]
    public Radio_station_data radio;

    private Music_songs songs;
    private Dictionary<int, Company_data> songCompanies;
    private Dictionary<int, Music_song_artist> songArtists;
    /// <summary>
    /// Keyed by song id; rebuilt from the owned-song records after purchases.
    /// </summary>
    private Dictionary<int, Music_song_owned> ownedSongs;

    /// <summary>
    /// A position in randomOrderList, not an index into songs.
    /// </summary>
    private int playingSongIndex = 0;
    private List<int> randomOrderList;
    private float timeCounter;

    [HideInInspector]
    public Music_song currentSong;
    private bool playing;

    private SongState itemState;
    public enum SongState {
        normal = 0,
        selected,
        owned,
    }

    // Use this for initialization
    public void initialize(UIRadiofyShop _radiofy, Radio_station_data _radio)
    {
        radiofy = _radiofy;
        radio = _radio;
        songs = RadioDAO.getSongsFromRadio((int)radio.Id);
        generateSongCompanies();
        calculateSongDiscounts();
        prepareOwnedSongs();
        // Discounts are applied before prices reach the UI, and the shuffled order must exist
        // before prepareSongUI reads it.
        generateRandomOrderList();
        playingSongIndex = 0;
        playing = true;
        timeCounter = 0;
        viewerHolder.SetActive(true);
        prepareSongUI();
    }

    public void ClearViewer() {
        // Music is stopped only when the channel type is Music; otherwise the audio core is left
        // alone.
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
        {
            Engine.Get().audioCore.StopMusic();
        }

        viewerHolder.SetActive(false);
    }

    public void PlaySong(Music_song song)
    {
        if (!viewerHolder.activeSelf) viewerHolder.SetActive(true);

        // stop custom music
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
        {
            Engine.Get().audioCore.StopMusic();
        }

        // The cover arrives through a callback. Because Rect starts at the bottom-left corner, the
        // sprite drops the top 28 rows of the texture; it uses 128 pixels per unit.
        CaratulaGenerator.Instance.GetCaratulaForSong(song, null,
            delegate (Texture tex, object data) {
                Texture2D texAux = (Texture2D)tex;
                Sprite sprite = Sprite.Create(texAux, new Rect(0f, 0f, texAux.width, texAux.height - 28), new Vector2(0f, 0f), 128f);
                this.songCaratula.sprite = sprite;
            }
        );

        // play new music song
        SoundManager.stopMusic();
        Engine.Get().audioCore.CargarCancion(song);
        Engine.Get().audioCore.PlayMusic();
        this.currentSong = song;

        // Through a zero-delay Utils.DelayedFunction call, refreshes the legend of the list
        // holding the selected gamepad item, when that item's parent has a UISongListHolder.
        StartCoroutine(Utils.DelayedFunction(() =>
        {
            Selectable currentSelectable = GamepadGUIController.instance.GetSelectedItem();
            if (currentSelectable != null)
            {
                UISongListHolder uiSongListHolder = currentSelectable.transform.parent.GetComponent<UISongListHolder>();
                if (uiSongListHolder != null)
                {
                    uiSongListHolder.updateTextLegend();
                }
                else Debug.LogWarning("uiSongListHolder currentSelectable NULL");
            }
            else Debug.LogWarning("currentSelectable NULL");
        }, 0.0f));
    }

    public void UpdateText(Music_song song) {
        songText.text = song.Name;
        songGenre.text = MusicLibraryDAO.getGenreName((MusicLibraryDAO.MusicSongGenre)song.Id_genre);
        songPrice.text = LocaleManager.formatMoney(song.Price, 0);
        int songRatingStars = MusicLibraryDAO.getNumStarsRating(song.Rating);
        // Shows the first songRatingStars of five stars. With 3, stars 0 to 2 are active and stars
        // 3 and 4 are hidden.
        for (int i = 0; i < 5; i++)
        {
            if (i <= songRatingStars - 1)
            {
                stars[i].gameObject.SetActive(true);
            }
            else stars[i].gameObject.SetActive(false);
        }

        // A value of 70 or more uses sprite 2, 40 up to below 70 uses sprite 1, and below 40 uses
        // sprite 0; for example, 55 picks index 1.
        if (song.Trending_current >= 70)
        {
            trendingImage.sprite = trendingSprites[2];
        }
        else if (song.Trending_current >= 40)
        {
            trendingImage.sprite = trendingSprites[1];
        }
        else trendingImage.sprite = trendingSprites[0];

        currentSong = song;
        // Resets the timer and slider and sets the shuffled position back to the first entry, but
        // does not start playback itself.
        playingSongIndex = 0;
        timeCounter = 0;
        slider.value = 0;
        playing = true;
        refreshSongState();
    }

    public void initializeEmpty(UIRadiofyShop _radiofy)
    {
        radiofy = _radiofy;
        songText.text = string.Empty;
        songGenre.text = string.Empty;
        songPrice.text = string.Empty;
        playing = false;
        viewerHolder.SetActive(false);
        timeCounter = 0;
        slider.value = 0;
    }

    private void generateSongCompanies() {
        List<long> companyIds = new List<long>();
        for (int i = 0; i < songs.Count; i++) {
            companyIds.Add(songs[i].Id_company_discografica);
        }

        Company_datas songCompaniesData = CompanyDAO.GetCompaniesByIds(companyIds);
        songCompanies = new Dictionary<int, Company_data>();
        for (int i = 0; i < songCompaniesData.Count; i++) {
            // Dictionary.Add throws on a repeated key, so each company id must appear only once in
            // the returned data. The same holds for artist ids below.
            songCompanies.Add((int)(songCompaniesData[i].Id), songCompaniesData[i]);
        }

        Music_song_artists songArtistsData = MusicLibraryDAO.GetArtists();
        songArtists = new Dictionary<int, Music_song_artist>();
        for (int i = 0; i < songArtistsData.Count; i++) {
            songArtists.Add((int)(songArtistsData[i].Id), songArtistsData[i]);
        }
    }

    private void calculateSongDiscounts() {
        for (int i = 0; i < songs.Count; i++) {
            int songCompanyLevel = CompanyDAO.getCompanyLevel((int)(songs[i].Id_company_discografica));
            // Companies at level 2 or above give 15% off, so a price of 100 becomes 85. The loaded
            // song objects themselves are changed.
            if (songCompanyLevel >= 2) {
                songs[i].Price = songs[i].Price * 0.85f;
            }
        }
    }

    private void prepareOwnedSongs() {
        ownedSongs = new Dictionary<int, Music_song_owned>();
        Music_song_owneds ownedSongsList = MusicSongsOwnedDAO.GetSongsOwned();
        foreach (Music_song_owned song in ownedSongsList) {
            // When a song id appears more than once, the first record is kept.
            if (!ownedSongs.ContainsKey((int)song.Id_song))
            {
                ownedSongs.Add((int)song.Id_song, song);
            }
        }
    }

    private void generateRandomOrderList() {
        randomOrderList = new List<int>();
        for (int i = 0; i < songs.Count; i++) {
            // Redraws until the index is not yet in the list, so the result holds songs.Count
            // distinct indices. Later positions need more retries, each with a Contains scan.
            int randomPos = MathFuncs.RandomRange(0, songs.Count);
            while (randomOrderList.Contains(randomPos))
            {
                randomPos = MathFuncs.RandomRange(0, songs.Count);
            }

            randomOrderList.Add(randomPos);
        }
    }

    private void prepareSongUI() {

        // stop the current music
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
        {
            Engine.Get().audioCore.StopMusic();
        }

        // Reads songs through the shuffled order; for example, order [2,0,1] at position 0 shows
        // songs[2].
        currentSong = songs[randomOrderList[playingSongIndex]];
        songText.text = currentSong.Name;
        songGenre.text = MusicLibraryDAO.getGenreName((MusicLibraryDAO.MusicSongGenre)currentSong.Id_genre);
        songPrice.text = LocaleManager.formatMoney(currentSong.Price, 0);
        int songRatingStars = MusicLibraryDAO.getNumStarsRating(currentSong.Rating);
        for (int i = 0; i < 5; i++) {
            if (i <= songRatingStars - 1) {
                stars[i].gameObject.SetActive(true);
            }
            else stars[i].gameObject.SetActive(false);
        }

        if (currentSong.Trending_current >= 70)
        {
            trendingImage.sprite = trendingSprites[2];
        }
        else if (currentSong.Trending_current >= 40)
        {
            trendingImage.sprite = trendingSprites[1];
        }
        else trendingImage.sprite = trendingSprites[0];

        PlaySong(currentSong);

        // Updates the parent shop's info panel to the same song.
        this.radiofy.radioInfo.showPlayingSong(currentSong);

        refreshSongState();
    }

    public void onClickPlayPause() {
        // While paused, Update stops advancing the timer, so the slider holds its position.
        if (playing)
        {
            Engine.Get().audioCore.StopMusic();
        }
        else Engine.Get().audioCore.PlayMusic();

        playing = !playing;
    }

    public void onClickNextSong() {
        // Builds the order on first use when it does not exist yet.
        if (randomOrderList == null) generateRandomOrderList();
        // Wraps at the end: with 4 songs, position 3 goes to 0.
        if (playingSongIndex < randomOrderList.Count - 1)
        {
            playingSongIndex++;
        }
        else playingSongIndex = 0;
        timeCounter = 0;
        slider.value = 0;
        prepareSongUI();
    }

    public void onClickPreviousSong() {
        if (randomOrderList == null) generateRandomOrderList();
        // Wraps at the start: with 4 songs, position 0 goes to 3.
        if (playingSongIndex > 0)
        {
            playingSongIndex--;
        }
        else playingSongIndex = randomOrderList.Count - 1;
        timeCounter = 0;
        slider.value = 0;
        prepareSongUI();
    }

    private void Update() {
        if (playing) {
            timeCounter += Time.deltaTime;
            // Once elapsed time reaches the song's Duration, the next song starts. The slider
            // shows elapsed / Duration, so 90 s of 180 s gives 0.5.
            if (timeCounter >= currentSong.Duration) {
                onClickNextSong();
            }
            slider.value = timeCounter / currentSong.Duration;
        }
    }

    public void onClickAddToCart() {
        radiofy.currentlyPlayingSongSelected(currentSong);
        refreshSongState();
    }

    public void refreshSongsBought()
    {
        prepareOwnedSongs();
        refreshSongState();
    }

    public void refreshSongPrices()
    {
        if(radio != null)
        {
            // Prices are reloaded from storage, so the company discount is applied once to this
            // fresh list.
            songs = RadioDAO.getSongsFromRadio((int)radio.Id);
            calculateSongDiscounts();
            if (playing)
            {
                prepareSongUI();
            }
        }
    }

    public void refreshSongState()
    {
        // Does nothing until owned songs and a current song exist. Ownership takes precedence over
        // being in the cart.
        if (ownedSongs != null && currentSong != null)
        {
            if (ownedSongs.ContainsKey((int)currentSong.Id))
            {
                setState(SongState.owned);
            }
            else if (radiofy.isAlreadyInCart(currentSong, null))
            {
                setState(SongState.selected);
            }
            else
            {
                setState(SongState.normal);
            }
        }
    }

    private void setState(SongState newState)
    {
    }
}
