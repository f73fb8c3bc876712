/*
 * Manages the music catalogue: it creates songs from default templates, from radio demand and from
 * company gifts, prices them from rating, royalty level and label popularity, and moves their
 * trending each tick until low trending retires them. Lookup tables for prices, player settings,
 * genres, name fragments, royalties and artists are held in static fields. Each table loads on
 * first access; Init drops all of them, and setRoyaltyLevel drops the player settings. Init must
 * run before anything prices a song, because pricing parses the royalty_level player row that Init
 * writes. The Update coroutine settles trending and retirement first and then refills radios, and
 * the query methods filter stored songs by launch and retire dates, ownership, composition,
 * company, genre and artist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Random = UnityEngine.Random;
using UnityEngine;

/// <summary>
/// Model containing methods and info related to elements that the player owns. Ex: Games
/// </summary>

public class MusicLibraryDAO
{
    /// <summary>
    /// Sort mode for the filtered GetActiveSongs overload; None and Random both pass no comparison,
    /// and only Random also sets the final FillData flag.
    /// </summary>
    public enum ESortBy
    {
        None,       //-- No Sort
        Score,      //-- Higher rating score        
        Trending,   //-- Trending weighted
        Date,    //-- Recently added
        Random      //-- Random
    }

    /// <summary>
    /// Values run from Rock = 14 to Reggae = 24, one above IdGamingPlatformGenre. Stored Id_genre
    /// values are cast to this enum to build genre names and sprite paths, so only ids in this
    /// range map to a named genre.
    /// </summary>
    public enum MusicSongGenre
    {
        Rock = 14,
        Pop,
        Metal,
        Punk,
        Hip_Hop,
        Classic,
        Jazz,
        Blues,
        Dance,
        Electronic,
        Reggae,
    };

    /// <summary>
    /// Matched against Gaming_name_generation.Name_type; getRandomName only asks for Song
    /// fragments.
    /// </summary>
    public enum NameType {
        Artist= 1,
        Song =2
    };

    private static Dictionary<string, Sprite> genereSprites;

    private const float SongLaunchDelay = 5;
    public const int IdGamingPlatformGenre = 13;

    public static int NUM_ROYALTIES = 4;
    public const int RoyaltyMaxStrike = 5;

    const int min_songs_per_instrument = 2; //-- Minimum amount of songs

    /// <summary>
    /// Bounds passed to MathFuncs.RandomRange for the duration of every default-copied or generated
    /// song.
    /// </summary>
    const int min_song_duration = 12; //-- In Seconds
    const int max_song_duration = 60; //-- In Seconds


    private static DAO.Music_song_price_datas _song_prices_data;
    /// <summary>
    /// Loads every price row on first read and keeps them until Init clears the cache.
    /// </summary>
    public static DAO.Music_song_price_datas Song_prices_data
    {
        get
        {
            if (_song_prices_data == null)
            {
                _song_prices_data = new DAO.Music_song_price_datas();
                _song_prices_data.GetAll();
            }
            return _song_prices_data;
        }
    }

    private static DAO.Player_datas _player_data;
    /// <summary>
    /// Player settings cache; setRoyaltyLevel and Init null it so the next read reloads the changed
    /// royalty_level row.
    /// </summary>
    public static DAO.Player_datas Player_data
    {
        get
        {
            if (_player_data == null)
            {
                _player_data = new DAO.Player_datas();
                _player_data.GetAll();
            }
            return _player_data;
        }
    }

    private static DAO.Gaming_genres _generes;
    /// <summary>
    /// Get the list of Gaming genres
    /// </summary>
    public static DAO.Gaming_genres Generes
    {
        get
        {
            if (_generes == null)
            {
                _generes = new DAO.Gaming_genres();
                // Only music-channel genres are kept, so generated songs never take a genre from
                // another channel type.
                _generes.FillData(delegate (DAO.Gaming_genre o)
                {
                    return o.Channel_type == (long)ChannelDAO.ChannelType.Music;
                });
                
            }
            return _generes;
        }
    }

    private static DAO.Gaming_name_generations _generationNames;
    /// <summary>
    /// Get the full list of Gaming names
    /// </summary>
    public static DAO.Gaming_name_generations GenerationNames
    {
        get
        {
            if (_generationNames == null)
            {
                _generationNames = new DAO.Gaming_name_generations();
                // Filtered to the music channel here; getRandomName filters further by position,
                // genre, name type and group.
                _generationNames.FillData(delegate (DAO.Gaming_name_generation o)
                {
                    return o.Channel_type == (long)ChannelDAO.ChannelType.Music;
                });
            }
            return _generationNames;
        }
    }

    private static DAO.Royalty_datas _royaltyData;
    public static DAO.Royalty_datas RoyaltyData
    {
        get
        {
            if (_royaltyData == null) {
                _royaltyData = new DAO.Royalty_datas();
                // Sorted by ascending Id, so RoyaltyData[0], the fallback used by getRoyaltyData,
                // is the row with the lowest Id.
                _royaltyData.FillData(null, delegate (DAO.Royalty_data p1, DAO.Royalty_data p2)
                {
                    int result = p1.Id.CompareTo(p2.Id);
                    return result;
                });
                
            }
            return _royaltyData;
        }
    }

    private static DAO.Music_song_artists _artists;
    public static DAO.Music_song_artists Artists
    {
        get
        {
            if (_artists == null)
            {
                _artists = new DAO.Music_song_artists();
                // Sorted by ascending Id; GetRandomArtist indexes into this list.
                _artists.FillData(null, delegate (DAO.Music_song_artist p1, DAO.Music_song_artist p2)
                {
                    int result = p1.Id.CompareTo(p2.Id);
                    return result;
                });
                
            }
            return _artists;
        }
    }

    /// <summary>
    /// Get a random Music style.
    /// </summary>
    /// <returns></returns>
    public static MusicSongGenre getRandomGenre()
    {
        // The enum has 11 values, so Next(11) picks an index from 0 to 10 with equal chance.
        System.Array values = System.Enum.GetValues(typeof(MusicSongGenre));
        System.Random random = new System.Random();
        MusicSongGenre tipo = (MusicSongGenre)values.GetValue(random.Next(values.Length));
        return tipo;
    }

    /// <summary>
    /// Drops every cached table so each one reloads on its next access, then saves the
    /// royalty_level player row with the value 1. getRoyaltyLevel parses this row, so it must exist
    /// before any song price is calculated.
    /// </summary>
    public static void Init()
    {
        _artists = null;
        _royaltyData = null;
        _generationNames = null;
        _generes = null;
        _player_data = null;
        _song_prices_data = null;
        //royaltyLevel
        DAO.Player_data pd = new DAO.Player_data();
        pd.Id = 0;
        pd.Name_field = "royalty_level";
        pd.Value_field = "1";
        pd.Save();
    }

    /// <summary>
    /// First creation of the Music Library
    /// </summary>
    public static void createLibrary(Engine eng, int savegame)
    {
        // Default songs are saved before the radios are filled, so they are already stored when
        // GenerateLaunchSongs looks for active songs.
        GenerateDefaultSongs();
        GenerateLaunchSongs();
        
        DAO.Music_song PaliThe80sSong = null;
        // The starting song is the first active song, or a freshly generated one from all music
        // genres when none is active; either way it is recorded as purchased.
        DAO.Music_songs songs = GetActiveSongs(Game.instance.GetEngine().current_day);
        if (songs.Count <= 0)
        {
            PaliThe80sSong = GenerateNewRandomSong(Game.instance.GetEngine().current_day, Generes, -1, -1);
        }
        else {
            PaliThe80sSong = songs[0];
        }
        MusicSongsOwnedDAO.AddPurchasedSong((int)PaliThe80sSong.Id, StoreDAO.PuchaseState.Purchased);

        // Instrument 1 is bought and marked purchased so the player starts the library with one
        // instrument.
        DAO.Instrument_data defaultInstrument = InstrumentDAO.GetInstrument(1);
        InstrumentDAO.PurchaseInstrument(defaultInstrument);
        InstrumentDAO.SetInstrumentOwnedState(defaultInstrument.Id, StoreDAO.PuchaseState.Purchased);

    }

    /// <summary>
    /// A date of -1 means the engine's current day. Each active radio then gets three songs.
    /// </summary>
    public static void GenerateLaunchSongs(float current_date = -1) {
        float today = current_date;
        if (today == -1)
        {
            today = Game.instance.GetEngine().current_day;
        }
        List<DAO.Radio_station_data> radios = RadioDAO.GetActiveRadios(today);
        foreach (DAO.Radio_station_data radio in radios)
        {
            GenerateRadioSongs(radio, today, 3);
        }
    }

    public static void GenerateDefaultSongs() {
        DAO.Music_song_defaults songs = new DAO.Music_song_defaults();
        songs.GetAll();
        foreach(DAO.Music_song_default song in songs)
        {
            DAO.Music_song newSong = new DAO.Music_song();
            newSong.Name = song.Name;
            newSong.Id_genre = song.Id_genre;
            newSong.Id_company_artist = song.Id_company_artist;
            newSong.Id_company_discografica = song.Id_company_discografica;
            newSong.Launch_date = song.Launch_date;
            // This retire date is far off; UpdateSongs moves it to the current date once trending
            // falls to 20 or below.
            newSong.Retire_date = newSong.Launch_date + 20 * 1000;
            newSong.Hype = song.Hype;
            newSong.Rating = song.Rating;
            newSong.Trending_start = song.Trending_start;
            newSong.Trending_grow = song.Trending_grow;
            newSong.Trending_date_change = song.Trending_date_change;
            newSong.Trending_decrease = song.Trending_decrease;
            // Trending starts at its start value, the same way GenerateNewRandomSong sets it.
            newSong.Trending_current = song.Trending_start;
            newSong.Duration = (float)MathFuncs.RandomRange(min_song_duration, max_song_duration);
            newSong.Composed = 0;
            newSong.Royalties_level = 1;
            newSong.Core_data = string.Empty;
            // The price is set after rating and label because calculateSongPrice reads both, and
            // it also needs the royalty_level row that Init writes.
            newSong.Price = MusicLibraryDAO.calculateSongPrice(newSong);
            newSong.Save();
        }
    }

    /// <summary>
    /// Fills songAmountToAdd slots on a radio. The first slots reuse active songs that are not yet
    /// on it, and the remaining slots get new songs whose genre cycles through the shuffled radio
    /// genres by slot index.
    /// </summary>
    static void GenerateRadioSongs(DAO.Radio_station_data radio, float current_date, int songAmountToAdd)
    {
        int[] genresArray = RadioDAO.getRadioGenres(radio);
        // Shuffling changes both the genre order passed to the query and the genre that each
        // generated slot uses.
        Utils.reshuffleArray(genresArray);
        DAO.Music_songs activeSongsForRadio = RadioDAO.getActiveSongsNotInRadio(radio, current_date, genresArray);

        for (int i = 0; i < songAmountToAdd; i++)
        {
            if (activeSongsForRadio.Count > i)
            {
                RadioDAO.setRadioSong(radio.Id, activeSongsForRadio[i].Id, current_date);
            }
            else
            {
                // Slot i uses genre genresArray[i % length]; with two genres, slots 0, 1 and 2 use
                // genres 0, 1 and 0.
                List<DAO.Gaming_genre> filtredGenres = Generes.FindAll(g => g.Id == genresArray[i % genresArray.Length]);
                DAO.Music_song newSong;
                if (radio.Value >= 0)
                {
                    // A non-negative radio Value sets the rating band. For example, Value 3 passes
                    // the bounds 5 and 8 to MathFuncs.RandomRange, and the result is later clamped
                    // to 0..10 as predefinedRating.
                    int stars = MathFuncs.RandomRange((int)(radio.Value * 2 - 1), (int)(radio.Value * 2 + 2));
                    newSong = GenerateNewRandomSong(current_date, filtredGenres, stars, -1);
                }
                else {
                    // With a negative Value, GenerateNewRandomSong rolls the rating from the
                    // song's hype instead.
                    newSong = GenerateNewRandomSong(current_date, filtredGenres);
                }
               
                RadioDAO.setRadioSong(radio.Id, newSong.Id, current_date);
            }
        }
    }

    /// <summary>
    /// Builds, prices and saves one song. It takes a random artist, a genre from the given list, a
    /// random label unless idCompany is given, a random duration and hype, a predefined or rolled
    /// rating, and a JumpingSharkGrafData trending curve shifted by rating and label popularity.
    /// </summary>
    public static DAO.Music_song GenerateNewRandomSong(float current_date, List<DAO.Gaming_genre> genres, int predefinedRating = -1, int idCompany = -1) {
        DAO.Music_song newSong = new DAO.Music_song();

        DAO.Music_song_artist artist = GetRandomArtist();

        // genres must hold at least one entry, since an index into it is always taken.
        int firstGenreIndex = MathFuncs.RandomRange(0, genres.Count);
        newSong.Id_genre = genres[firstGenreIndex].Id;
        newSong.Name = (MathFuncs.toTitleCase(getRandomName((int)newSong.Id_genre)));
        newSong.Id_company_artist = artist.Id;
        if (idCompany == -1)
        {
            newSong.Id_company_discografica = CompanyDAO.GetRandomRecord().Id;
        }
        else {
            newSong.Id_company_discografica = idCompany;
        }
        newSong.Duration = (float)MathFuncs.RandomRange(min_song_duration, max_song_duration);
        // Hype is drawn from MathFuncs.NormalizedRandom(0, 13, 4) and clamped to 0..10.
        newSong.Hype = Mathf.Clamp(MathFuncs.NormalizedRandom(0, 13,4), 0, 10);

        if (predefinedRating == -1)
        {
            // Rating roll: with hype 7 or more, a roll of 7 or more draws from NormalizedRandom(0,
            // 8, 4) and any other roll draws from (5, 13, 4). Lower hype draws from (0, 13, 4).
            // Each result is clamped to 0..10.
            if (newSong.Hype >= 7)
            {
                int probabilityHighRating = MathFuncs.RandomRange(0, 11);
                if (probabilityHighRating >= 7)
                {
                    newSong.Rating = Mathf.Clamp(MathFuncs.NormalizedRandom(0, 8,4), 0, 10);
                }
                else
                {
                    newSong.Rating = Mathf.Clamp(MathFuncs.NormalizedRandom(5, 13,4), 0, 10);
                }
            }
            else
            {
                newSong.Rating = Mathf.Clamp(MathFuncs.NormalizedRandom(0, 13,4), 0, 10);
            }
        }
        else
        {
            newSong.Rating = Mathf.Clamp(predefinedRating, 0, 10);
        }

        int additionalPoints = (int)newSong.Rating - 4;  //we want to earn points or lose points depending on the song rating.

        DAO.Company_data @record = CompanyDAO.GetCompanyById((int)newSong.Id_company_discografica);
        // Label popularity adds up to 3 points. For example, rating 8 and popularity 40 give 4 +
        // round(1.2) = 5, and the total is then clamped to -5..5.
        additionalPoints += (int)Mathf.Round(3 * (@record.Popularity / 100f));
        additionalPoints = Mathf.Clamp(additionalPoints, -5, 5);

        JumpingSharkGrafData curve = JumpingSharkGrafData.getRandomShark();
        newSong.Trending_grow     = curve.growing_ramp;
        newSong.Trending_decrease = curve.decrease_ramp;
        newSong.Trending_date_change = curve.jumping_shark_time;
        // The start value shifts by twice the bonus, so a bonus of 5 raises a starting value of 30
        // to 40. The growth ramp shifts by the bonus itself.
        newSong.Trending_start = Mathf.Clamp(curve.starting_value + additionalPoints*2, 0, 100);
        newSong.Trending_grow += additionalPoints;

        // A negative growth ramp is flattened to 0, and the switch to decay comes 2 units earlier,
        // never below 0.
        if (newSong.Trending_grow < 0)
        {
            newSong.Trending_grow = 0;
            newSong.Trending_date_change -= 2;
            if (newSong.Trending_date_change < 0)
            {
                newSong.Trending_date_change = 0;
            }
        }

        // Both values are clamped again so the song starts at its start value within 0..100.
        newSong.Trending_current = Mathf.Clamp(newSong.Trending_start, 0, 100);
        newSong.Trending_start = Mathf.Clamp(newSong.Trending_start, 0, 100);

        newSong.Launch_date = current_date;
        newSong.Retire_date = current_date + 20 *1000;
        newSong.Price = calculateSongPrice(newSong);

        // Makes sure the engine's audio core exists before the song is saved, initialising only
        // the audio core if it is missing.
        if (Engine.Get().audioCore == null)
        {
            Debug.Log("AudioCore no inicializado");
            Engine.Get().initSoloAudioCore();
        }

        newSong.Core_data = string.Empty;

        newSong.Save();

        return newSong;
    }

    /// <summary>
    /// Update function
    /// </summary>
    /// <param name="current_date"></param>
    /// <param name="day"></param>
    /// <param name="savegame"></param>
    /// <param name="delta_time"></param>
    /// <returns></returns>
    public static IEnumerator Update(float current_date, int day, int savegame, float delta_time)
    {
        // The coroutine yields a frame after each step, so trending and retirement are settled
        // before radios are refilled. This way the radios see the songs that retired this tick.
        UpdateSongs(current_date, delta_time, savegame);
        yield return null;
        UpdateRadios(day, current_date);
        yield return null;
    }

    public static void UpdateSongs(float current_date, float delta_time, int savegame)
    {
        // Trending moves by delta_time times the growth ramp until Launch_date +
        // Trending_date_change, and by minus the decrease ramp after that, clamped to 0..100. For
        // example, growth 3 with delta 0.5 adds 1.5. Only songs that have launched and are not yet
        // retired change.
        DAO.DAOExcel.Music_song.UpdateData(delegate (DAO.Music_song o) {
            o.Trending_current = Mathf.Clamp(o.Trending_current + delta_time * (current_date > o.Launch_date + o.Trending_date_change ? -o.Trending_decrease : o.Trending_grow),0,100);
        }, delegate (DAO.Music_song o) {
            return (o.Launch_date <= current_date && o.Retire_date > current_date);
        });

        // Runs after the trending pass so this tick's drops count. Songs launched before now,
        // still active and at trending 20 or less are retired by setting Retire_date to now; songs
        // launching exactly now are exempt this tick.
        DAO.DAOExcel.Music_song.UpdateData(delegate (DAO.Music_song o) {
            o.Retire_date = current_date;
        }, delegate (DAO.Music_song o) {
            return (o.Launch_date < current_date && o.Retire_date > current_date && o.Trending_current <= 20);
        });
        // Radios then drop any song that is now retired.
        RadioDAO.removeRetiredSongsFromRadios(current_date);
    }

    public static void UpdateRadios(int day, float current_day)
    {
        List<DAO.Radio_station_data> radios = RadioDAO.GetActiveRadios(current_day);

        for(int i = 0; i < radios.Count; i ++)
        {
            // hasToAddSongs gives the number of slots to fill; a radio with zero or fewer is
            // skipped.
            int addedNewSongsNumber = RadioDAO.hasToAddSongs(radios[i], current_day);
            if (addedNewSongsNumber>0) {
                GenerateRadioSongs(radios[i], current_day, addedNewSongsNumber);
            }
        }
    }

    /// <summary>
    /// Grants a free song from the given company. Return true if it is able to grant a free song
    /// </summary>
    /// <param name="idCompany"></param>
    /// <returns></returns>

    public static bool SendCompanyPresent(int idCompany)
    {
        // With no free song space, the alert appears only when no popup is open and no tutorial is
        // running. Either way the method returns false without granting a song.
        if (MusicSongsOwnedDAO.FreeSongsSpace() < 1)
        {
            if (!UIController.instance.IsTherePopupVisible() && !Engine.Get().tutorial.istutorialActive)
            {
                UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("_shop_no_song_space_text"), null);
            }
            return false;
        }
        // Prefers an active, unowned song from that company, picked at random by the shuffle.
        // Otherwise it generates a new song credited to the company.
        DAO.Music_songs songs = GetActiveNotOwnedSongsForCompany(idCompany);
        if (songs.Count > 0)
        {
            songs.Shuffle();
            // The present is marked collected before the song is handed to the engine, in both
            // branches.
            CompanyDAO.CollectCompanyPresent(idCompany);
            Engine.Get().CompanySongPresent(songs[0]);
        }
        else {
            List<DAO.Gaming_genre> genres = MusicLibraryDAO.Generes; 
            DAO.Music_song newSong = GenerateNewRandomSong(Engine.Get().current_day, genres, -1, idCompany);
            CompanyDAO.CollectCompanyPresent(idCompany);
            Engine.Get().CompanySongPresent(newSong);
        }

        return true;

    }

    /// <summary>
    /// Reads the stored royalty level and the song's label, then delegates to the full overload.
    /// </summary>
    public static float calculateSongPrice(DAO.Music_song song)
    {
        int royaltyLvl = getRoyaltyLevel();
        DAO.Company_data recordCompany = CompanyDAO.GetCompanyById((int)song.Id_company_discografica);
        return calculateSongPrice(song, royaltyLvl, recordCompany);
    }

    /// <summary>
    /// Reprices active songs that are not composed. Companies are loaded in one batch and indexed
    /// by Id, so each song finds its label without a separate lookup.
    /// </summary>
    public static void recalculateSongPrices()
    {
        DAO.Music_songs songsNotComposed = GetActiveSongsNotComposed(Engine.Get().current_day);
        List<long> idCompanies = new List<long>();
        int royaltyLvl = getRoyaltyLevel();
        foreach (DAO.Music_song song in songsNotComposed)
        {
            idCompanies.Add(song.Id_company_discografica);
        }
        DAO.Company_datas recordCompanies  = CompanyDAO.GetCompaniesByIds(idCompanies);
        Dictionary < long,DAO.Company_data > rCompanies = new Dictionary<long, DAO.Company_data>();
        foreach (DAO.Company_data record in recordCompanies)
        {
            rCompanies.Add(record.Id, record);
        }
        foreach (DAO.Music_song song in songsNotComposed)
        {            
            // Every song's label id must be in the loaded batch, or the dictionary indexer throws
            // KeyNotFoundException.
            song.Price = calculateSongPrice(song, royaltyLvl, rCompanies[song.Id_company_discografica]);
            song.Save();
        }
    }

    /// <summary>
    /// Picks the price row for the song's star count and royalty level, then blends Min_price and
    /// Max_price by label popularity as a percent. For example, min 100, max 300 and popularity 25
    /// give (100*75 + 300*25)/100 = 150.
    /// </summary>
    public static float calculateSongPrice(DAO.Music_song song, int royaltyLvl, DAO.Company_data record)
    {
        int songStars = getNumStarsRating(song.Rating);
        DAO.Music_song_price_data priceData = Song_prices_data.Find(item => item.Song_stars == songStars && item.Id_royalty == royaltyLvl);

        float p_salario = (priceData.Min_price * (100 - record.Popularity) + priceData.Max_price * record.Popularity) / 100;

        return p_salario;
    }

    public static void setRoyaltyLevel(int level)
    {
        // Rewrites the stored royalty_level row, then drops the cached player data so
        // getRoyaltyLevel reads the new value.
        DAO.DAOExcel.Player_data.UpdateData(delegate (DAO.Player_data o)
        {
            o.Value_field = level.ToString();
        }, delegate (DAO.Player_data o)
        {
            return o.Name_field == "royalty_level";
        });
        _player_data = null;
    }

    public static int getRoyaltyLevel()
    {
        // Expects the royalty_level row to exist and to hold an integer string; Init writes it as
        // "1".
        return int.Parse(Player_data.Find(item => item.Name_field == "royalty_level").Value_field);
    }

    public static string getRoyaltyName(string royalty_name)
    {
        // Builds the locale key by putting _music_license_ in front of the given name.
        return LocaleManager.getLiteral("_music_license_"+ royalty_name);
    }

    /// <summary>
    /// Returns the row whose Id equals the level. If none matches, it returns the lowest-Id row,
    /// and if no royalty rows load, it returns null.
    /// </summary>
    public static DAO.Royalty_data getRoyaltyData(int royaltyLvl)
    {
        DAO.Royalty_data data = null;
        if (RoyaltyData != null && RoyaltyData.Count > 0)
        {
            data = RoyaltyData.Find(item => item.Id == royaltyLvl);
            if (data == null)
            {
                data = RoyaltyData[0];
            }
        }
        return data;
    }

    /// <summary>
    /// Returns a random music artist.
    /// </summary>
    /// <returns></returns>
    public static DAO.Music_song_artist GetRandomArtist()
    {
        // Artists must not be empty; the index comes from MathFuncs.RandomRange(0, Count).
        int randomIndex = MathFuncs.RandomRange(0, Artists.Count);
        return Artists[randomIndex];
    }

    public static DAO.Music_song_artists GetArtists()
    {
        return Artists;
    }

    public static DAO.Instrument_datas GetActiveInstruments(int youtuberLevel)
    {
        DAO.Instrument_datas instruments = new DAO.Instrument_datas();
        // Talent 0 is always allowed, so instruments that need no talent pass. The Classico and
        // Modernillo talents add the stage and special instrument types.
        List<long> talents = new List<long>() { 0 };

        if (Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.Classico))
        {
            talents.Add((long)LevelupDAO.StatsScreenAssetType.StageInstruments);
        }
        if (Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.Modernillo))
        {
            talents.Add((long)LevelupDAO.StatsScreenAssetType.SpecialInstruments);
        }

        instruments.FillData(delegate (DAO.Instrument_data o)
        {
            return o.Min_level <= youtuberLevel && o.Platform_type == (long)ChannelDAO.ChannelType.Music && talents.Contains(o.Req_talent);
        });
        return instruments;
    }

    /// <summary>
    /// Logs a warning and returns null when the lookup throws.
    /// </summary>
    public static DAO.Music_song GetSongForID(long id)
    {
        DAO.Music_song song = null;
        try {
            song = DAO.DAOExcel.Music_song.getByid(id);
        } catch (Exception e) {
            Debug.LogWarning(e.Message);
        }
        return song;
    }

    /// <summary>
    /// Returns all the songs that are available
    /// </summary>
    /// <returns></returns>
    public static DAO.Music_songs GetActiveSongs(float current_date)
    {
        DAO.Music_songs songsDAO = new DAO.Music_songs();
        songsDAO.FillData(delegate (DAO.Music_song o)
        {
            // Active means launched on or before the date and retiring strictly after it.
            return (o.Launch_date <= current_date && o.Retire_date > (current_date));
        });
        return songsDAO;
    }

    public static DAO.Music_songs GetActiveSongsNotComposed(float current_date)
    {
        DAO.Music_songs songsDAO = new DAO.Music_songs();
        songsDAO.FillData(delegate (DAO.Music_song o)
        {
            // Same active window as GetActiveSongs, limited to songs that are not composed.
            return (o.Launch_date <= current_date && o.Retire_date > (current_date) && o.Composed == 0);
        });
        return songsDAO;
    }

    /// <summary>
    /// An empty genre or artist array means no filter on that field; when both are non-empty, a
    /// song must match both.
    /// </summary>
    public static DAO.Music_songs GetActiveSongs(float current_date, ESortBy sort, int[] genere, int[] idArtists)
    {
        DAO.Music_songs songsDAO = new DAO.Music_songs();
        List<long> artistList=new List<long>();
        foreach(int idArtist in idArtists)
        {
            artistList.Add(idArtist);
        }
        List<long> genereList = new List<long>();
        foreach (int gameGenere in genere)
        {
            genereList.Add(gameGenere);
        }
        Predicate<DAO.Music_song> filter = null;
        Comparison<DAO.Music_song> orderBy = null;

        if (genere.Length == 0 && idArtists.Length == 0)
        {
            filter = delegate (DAO.Music_song o)
            {
                return (o.Launch_date <= current_date && o.Retire_date > (current_date));
            };
        }
        else if (genere.Length == 0 && idArtists.Length>0)
        {
            filter= delegate (DAO.Music_song o)
            {
                return (o.Launch_date <= current_date && o.Retire_date > (current_date)&&artistList.Contains(o.Id_company_artist));
            };
        }else if(genere.Length > 0 && idArtists.Length==0)
        {
            filter = delegate (DAO.Music_song o)
            {
                return (o.Launch_date <= current_date && o.Retire_date > (current_date) && genereList.Contains(o.Id_genre));
            };
        }
        else
        {
            filter = delegate (DAO.Music_song o)
            {
                return (o.Launch_date <= current_date && o.Retire_date > (current_date)&&genereList.Contains(o.Id_genre) && artistList.Contains(o.Id_company_artist));
            };
        }


        if (sort == ESortBy.None)
        {
            orderBy = null;
        }
        else if (sort == ESortBy.Score)
        {
            orderBy = delegate (DAO.Music_song x, DAO.Music_song y)
            {
                    // Negating the comparison puts the highest rating first.
                    return - x.Rating.CompareTo(y.Rating);
            };
        }
        else if (sort == ESortBy.Trending)
        {
            orderBy = delegate (DAO.Music_song x, DAO.Music_song y)
            {
                // Swapped operands put the highest trending first.
                return y.Trending_current.CompareTo(x.Trending_current);
            };
        }
        else if (sort == ESortBy.Date)
        {
            orderBy = delegate (DAO.Music_song x, DAO.Music_song y)
            {
                // Swapped operands put the newest launch first.
                return y.Launch_date.CompareTo(x.Launch_date);
            };
        }
        else if (sort == ESortBy.Random)
        {
            orderBy = null;
        }

        // Random passes no comparison but sets the final FillData flag, the same flag
        // GetRandomSong uses.
        songsDAO.FillData(filter,orderBy,-1,sort==ESortBy.Random);
        return songsDAO;
    }

    public static DAO.Music_songs GetNextLaunchSongs()
    {
        DAO.Music_songs songsDAO = new DAO.Music_songs();
        songsDAO.FillData(delegate (DAO.Music_song o)
        {
            // Includes songs launching today, which GetActiveSongs also counts as active.
            return (o.Launch_date >= Engine.Get().current_day);
        });
        return songsDAO;
    }

    /// <summary>
    /// Returns a Random song name for the given genre
    /// </summary>
    /// <returns></returns>
    public static string getRandomName(int genre)
    {
        // A negative genre becomes 0, which then matches only fragments stored with Genre 0.
        if (genre < 0) genre = 0;

        // The group is 0 to 4. Group 1 names have three parts and the others have two, and every
        // part comes from the same group.
        int group = UnityEngine.Random.Range(0, 5);


        int numSections = 2;
        if (group == 1) numSections = 3;
        string name=string.Empty;       
        for(int position=0;position< numSections; position++)
        {
            // Fragment positions are 1-based, and a fragment qualifies when its Genre is 0 or the
            // requested genre. Positions with no fragment are skipped, so the name can have fewer
            // parts or be empty.
            List<DAO.Gaming_name_generation> generations = GenerationNames.FindAll(gn => gn.Position == position + 1 && (gn.Genre == 0 || gn.Genre == genre) && gn.Channel_type == (long)ChannelDAO.ChannelType.Music && gn.Name_type == (long)NameType.Song && gn.Group == group);
            if (generations.Count > 0)
            {
                DAO.Gaming_name_generation generation = generations[UnityEngine.Random.Range(0, generations.Count)];
                if (name != string.Empty)
                {
                    // A space goes only between parts, so the name never starts with a space.
                    name += " ";
                }
                name += generation.Name;
            }
        }

        return name;
    }

    /// <summary>
    /// Returns 1, 0 or -1, and unreleased songs give 0. Once the time since launch passes
    /// Trending_date_change, above 70 gives 1, above 50 gives 0 and anything else gives -1. Before
    /// that, the bands are above 40 and above 0. For example, trending 60 gives 1 while growing and
    /// 0 afterwards.
    /// </summary>
    public static int GetCurrentTrending(DAO.Music_song song, float current_date)
    {
        float time_since_release = current_date - song.Launch_date;

        if (time_since_release <= 0)
        {
            //Yet to release
            return 0;
        }

        //-- Has passed the threshold for the viral part
        if (time_since_release > song.Trending_date_change)
        {
            //-- Viral
            if (song.Trending_current > 70)
            {
                return 1;
            }
            //-- Neutral
            else if (song.Trending_current > 50)
            {
                return 0;
            }
            //-- Cold
            else
            {
                return -1;
            }
        }

        //-- Hyped Growth
        if (song.Trending_current > 40)
        {
            //-- Viral
            return 1;
        }
        else if (song.Trending_current > 0)
        {
            //-- Neutral
            return 0;
        }

        //-- Cold
        return -1;
    }

    public static int getNumStarsRating(long rating)
    {
        // Stars are half the integer rating, with a minimum of 1: rating 7 gives 3, rating 10
        // gives 5, and ratings 0 or 1 give 1.
        int songStars = (int)Mathf.Floor(((int)rating) / 2);
        if (songStars == 0)
        {
            songStars = 1;
        }
        return songStars;
    }

    public static DAO.Company_data GetSongCompany(DAO.Music_song song)
    {
        return CompanyDAO.GetCompanyById(song.Id_company_discografica);
    }

    public static string getGenreName(MusicSongGenre genre)
    {
        // The key uses the lower-case enum name; for example, Hip_Hop gives song_genre_hip_hop.
        return LocaleManager.getLiteral("song_genre_" + genre.ToString().ToLower());
    }

    /// <summary>
    /// A song counts as retired from its retire date itself onward.
    /// </summary>
    public bool isSongRetired(DAO.Gaming_game song, float current_day)
    {
        if (current_day >= song.Retire_date)
        {
            return true;
        }
        return false;
    }

    public static Sprite GetGenereSprite(long genereID)
    {
        // Id 14 maps to Rock and loads Generes/MusicStyles/Rock_icon; an id outside the enum puts
        // its number in the path instead.
        MusicSongGenre id = (MusicSongGenre)genereID;
        return Resources.Load<Sprite>("Generes/MusicStyles/" + id.ToString()+"_icon");

    }

    /// <summary>
    /// Counts ownership rows in the Purchased state without loading the songs themselves.
    /// </summary>
    public static int GetOwnedSongsCount()
    {
        DAO.Music_song_owneds ownedSongsDAO = new DAO.Music_song_owneds();
        ownedSongsDAO.FillData(delegate (DAO.Music_song_owned o)
        {
            return o.Purchasestate == (long)StoreDAO.PuchaseState.Purchased;
        });
        return ownedSongsDAO.Count;
    }

    /// <summary>
    /// Returns the song ids of purchased rows, ordered by ownership row Id from highest to lowest.
    /// </summary>
    static List<long> GetOwnedSongsIds()
    {
        DAO.Music_song_owneds ownedSongsDAO = new DAO.Music_song_owneds();
        ownedSongsDAO.FillData(delegate (DAO.Music_song_owned o)
        {
            return o.Purchasestate == (long)StoreDAO.PuchaseState.Purchased;
        }, delegate (DAO.Music_song_owned x, DAO.Music_song_owned y)
        {
            return y.Id.CompareTo(x.Id);
        });

        List<long> idOwnedSongs = new List<long>();
        foreach (DAO.Music_song_owned ownedSongDAO in ownedSongsDAO)
        {
            idOwnedSongs.Add(ownedSongDAO.Id_song);
        }

        return idOwnedSongs;
    }

    /// <summary>
    /// Loads each owned song in GetOwnedSongsIds order, optionally keeping one genre, and then
    /// pages the result. A limit above 0 takes the songs from start, shrinking the limit at the
    /// end; for example, 10 songs with start 8 and limit 5 return songs 8 and 9.
    /// </summary>
    public static DAO.Music_songs GetOwnedSongs(int start = 0, int limit = -1, int idGenre = -1)
    {
        List<long> idOwnedSongs = GetOwnedSongsIds(); 

        DAO.Music_songs finalSongs = new DAO.Music_songs();
        foreach (long idSong in idOwnedSongs)
        {
            if (idGenre == -1)
            {
                finalSongs.Add(DAO.DAOExcel.Music_song.getByid(idSong));
            }
            else
            {
                DAO.Music_song song = DAO.DAOExcel.Music_song.getByid(idSong);
                if (song.Id_genre == idGenre)
                {
                    finalSongs.Add(song);
                }
            }
        }

        if (limit > 0)
        {
            if (finalSongs.Count < start + limit)
            {
                limit = finalSongs.Count - start; //There are less games than requested
            }
            List<DAO.Music_song> rangeSongs = finalSongs.GetRange(start, limit);
            finalSongs = new DAO.Music_songs();
            foreach(DAO.Music_song song in rangeSongs)
            {
                finalSongs.Add(song);
            }
            
        }
        return finalSongs;
    }

    /// <summary>
    /// Paging happens before the composed filter, so fewer than limit songs can come back.
    /// </summary>
    public static DAO.Music_songs GetOwnedSongsNotComposed(int limit = -1, int idGenre = -1)
    {
        DAO.Music_songs songsNotComposed = new DAO.Music_songs();
        DAO.Music_songs allSongs = GetOwnedSongs(0, limit, idGenre);

        foreach (DAO.Music_song song in allSongs)
        {
            if (song.Composed == 0)
            {
                songsNotComposed.Add(song);
            }
        }
        return songsNotComposed;
    }

    public static DAO.Music_songs GetActiveNotOwnedSongs()
    {
        DAO.Music_songs songsDAO = new DAO.Music_songs();
        DAO.Music_songs ownedSongsDAO = GetOwnedSongs();
        List<long> ownsIds = new List<long>();
        for (int i = 0; i < ownedSongsDAO.Count; i++)
        {
            // Ids of owned songs; songs in this list are excluded below.
            ownsIds.Add((long)ownedSongsDAO[i].Id);
        }
        songsDAO.FillData(delegate (DAO.Music_song o)
        {
            // Here a song retiring on the current day still counts as active, unlike in
            // GetActiveSongs, and composed songs are left out.
            return !ownsIds.Contains(o.Id) && o.Launch_date <= Engine.Get().current_day && o.Composed==0 && o.Retire_date >= Engine.Get().current_day;
        });
        return songsDAO;
    }

    public static DAO.Music_songs GetActiveNotOwnedSongsForCompany(int idCompany)
    {
        DAO.Music_songs songsDAO = new DAO.Music_songs();
        DAO.Music_songs ownedSongsDAO = GetOwnedSongs();
        List<long> ownsIds = new List<long>();
        for (int i = 0; i < ownedSongsDAO.Count; i++)
        {
            ownsIds.Add((long)ownedSongsDAO[i].Id);
        }
        songsDAO.FillData(delegate (DAO.Music_song o)
        {
            // Composed songs are kept here; only songs from other companies and owned songs are
            // left out.
            return !ownsIds.Contains(o.Id) && o.Launch_date <= Engine.Get().current_day && o.Retire_date >= Engine.Get().current_day && o.Id_company_discografica==idCompany;
        });
        return songsDAO;
    }

    public static DAO.Music_songs GetCommingNotOwnedSongs()
    {
        DAO.Music_songs songsDAO = new DAO.Music_songs();
        DAO.Music_songs ownedSongsDAO = GetOwnedSongs();
        List<long> ownsIds = new List<long>();
        for (int i = 0; i < ownedSongsDAO.Count; i++)
        {
            ownsIds.Add((long)ownedSongsDAO[i].Id);
        }
        songsDAO.FillData(delegate (DAO.Music_song o)
        {
            // Upcoming means launching today or later, so today's launches also appear in the
            // active queries.
            return !ownsIds.Contains(o.Id) && o.Launch_date >= Engine.Get().current_day;
        });
        return songsDAO;
    }

    public static DAO.Music_songs GetNotOwnedSongs()
    {
        DAO.Music_songs songsDAO = new DAO.Music_songs();
        DAO.Music_songs ownedSongsDAO = GetOwnedSongs();
        List<long> ownsIds = new List<long>();
        for (int i = 0; i < ownedSongsDAO.Count; i++)
        {
            ownsIds.Add((long)ownedSongsDAO[i].Id);
        }
        songsDAO.FillData(delegate (DAO.Music_song o)
        {
            // Same as GetActiveNotOwnedSongs, except that composed songs are kept.
            return !ownsIds.Contains(o.Id) && o.Launch_date <= Engine.Get().current_day && o.Retire_date >= Engine.Get().current_day;
        });
        return songsDAO;
    }

    public static DAO.Music_song GetRandomSong()
    {
        DAO.Music_songs songsDAO = new DAO.Music_songs();
        // Loads every song with the final flag set, then takes the first one in the result.
        songsDAO.FillData(null, null, -1, true);
        return songsDAO[0];
    }

    public static MusicSongGenre[] GetGeneresOwned()
    {
        DAO.Music_songs selectedSongs = GetOwnedSongs();

        List<long> ownsIds = new List<long>();
        for (int i = 0; i < selectedSongs.Count; i++)
        {
            ownsIds.Add((long)selectedSongs[i].Id);
        }

        // Collects genres of songs the player owns; it returns an empty array when no song is
        // owned.
        DAO.Music_songs otherSongs = new DAO.Music_songs();
        otherSongs.FillData(delegate (DAO.Music_song o)
        {
            return ownsIds.Contains(o.Id);
        });

        if (otherSongs != null && otherSongs.Count>0)
        {
            List<MusicSongGenre> generesOwned = new List<MusicSongGenre>();
            for (int i = 0; i < otherSongs.Count; i++)
            {

                // Genres are kept in the order they first appear among the owned songs, with no
                // duplicates.
                if (!generesOwned.Contains((MusicSongGenre)otherSongs[i].Id_genre))
                {
                    generesOwned.Add((MusicSongGenre)otherSongs[i].Id_genre);
                }
            }
            return generesOwned.ToArray();
        }
        return new MusicSongGenre[0];
    }
}
