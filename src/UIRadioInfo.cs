/*
 * Shows the detail window for one radio station and its song list inside the radio shop.
 * initialize stores the station, its position and the shop, fills the header with name,
 * description, genres and stars, opens the window and starts the FillSongs coroutine. FillSongs
 * loads the station's songs, the player's owned songs and the record companies, applies the
 * company discount, reuses or creates list rows and initialises one row per frame. Later calls
 * from the shop refresh prices, owned state and the playing marker on those rows, and they rely on
 * songsGOList[i] matching songsInRadio[i].
 */
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;
using UnityEngine.UI;
using DAO;

public class UIRadioInfo : MonoBehaviour
{
    //Header Info
    [Header("Main Info")]
    public Image              radioCaratula;
    public Text               radioName;
    public Text               unfollowButtonText;
    public Button             unfollowButton;
    //Long Info
    [Header("Long Info")]
    public Text               radioNameTitle;
    public Text               radioDescription;
    public Image[]            genres;
    public Text[]             genresText;
    public Image[]            starImages;
    public Color32            activeStarColor;
    public Color32            disableStarColor;
    public GameObject         textRandomObj;
    public Text               respawnSongDaysText;
    public Text               maxSongsText;

    //Song List
    [Header("Song List")]
    public GameObject         songListContent;
    public GameObject         songElementPrefab;

    [Header("Other")]
    public GameObject         radioInfoWindow;

    [HideInInspector]

    public Radio_station_data radio;
    private UIRadiofyShop radiofy;
    private Music_songs songsInRadio;
    /// <summary>
    /// Record companies keyed by id, rebuilt by generateSongCompanies for the current song list.
    /// </summary>
    private Dictionary<int, Company_data> companies;
    /// <summary>
    /// Owned songs keyed by song id, used to mark rows as already owned.
    /// </summary>
    private Dictionary<int, Music_song_owned> ownedSongs;
    /// <summary>
    /// Row objects reused across stations; rows past the current song count are deactivated rather
    /// than destroyed.
    /// </summary>
    private List<GameObject> songsGOList;
    /// <summary>
    /// Position of this station, passed back to the shop when the player unfollows.
    /// </summary>
    private int index;
    private Sprite radioImage;

    public void initialize(Radio_station_data  _radio, int _index, UIRadiofyShop _radiofy, Sprite _radioImage)
    {
        radiofy = _radiofy;
        radio = _radio;
        index = _index;
        radioImage = _radioImage;
        fillRadioInfo();
        radioInfoWindow.SetActive(true);
        StartCoroutine(FillSongs());
    }

    /// <summary>
    /// Runs only while the window is open: it refetches the songs, reapplies the discount and
    /// updates prices on the rows that have a matching song.
    /// </summary>
    public void recalculateSongPrices()
    {
        
        if(radio != null && radioInfoWindow.activeSelf)
        {
            
            songsInRadio = RadioDAO.getSongsFromRadio((int)radio.Id);
            calculateSongDiscounts();
            int min = Mathf.Min(songsGOList.Count, songsInRadio.Count);
            for( int i = 0; i < min;i++)
            {
                songsGOList[i].GetComponent<UISongListHolder>().setPrice(songsInRadio[i].Price);
            }
           
        }

    }
    private void fillRadioInfo()
    {
        radioName.text = LocaleManager.getLiteral(radio.Name);
        radioNameTitle.text = LocaleManager.getLiteral(radio.Name);
        radioDescription.text = LocaleManager.getLiteral(radio.Name + "_description");
        radioCaratula.sprite = radioImage;
       
        // More than three genres collapses into a single all-genres slot; otherwise up to three
        // slots are shown, one per genre.
        int[] radioGenres = RadioDAO.getRadioGenres(radio);
     
        //Reset genres
        for (int i = 0; i < genres.Length; i++)
        {
            // Hiding through CanvasGroup alpha leaves the slots in the layout while making them
            // invisible.
            genres[i].gameObject.GetComponent<CanvasGroup>().alpha = 0;
        }

        if (radioGenres.Length > 3)
        {
            genres[0].GetComponent<CanvasGroup>().alpha = 1;
            genresText[0].text = LocaleManager.getLiteral("allgenres");

        }
        else
        {
            for (int i = 0; i < radioGenres.Length && i < 3; i++)
            {
                 
                genres[i].gameObject.GetComponent<CanvasGroup>().alpha = 1;
                genresText[i].text =  MusicLibraryDAO.getGenreName((MusicLibraryDAO.MusicSongGenre)radioGenres[i]);
                
            }
        }
      

        
        textRandomObj.SetActive(false);
        respawnSongDaysText.text = radio.Update_frequency.ToString();
        maxSongsText.text = radio.Limit_songs.ToString();
        
        // Stars follow radio.Value: with Value 3 and five stars, stars 0–2 are active and 3–4
        // disabled. A value of -1 leaves every star disabled and shows the random text instead.
        for (int i = 0; i < starImages.Length; i++)
        {
            starImages[i].color = disableStarColor;
            if (radio.Value == -1)
            {
                textRandomObj.SetActive(true);
            }
            else if (radio.Value > i)
            {
                starImages[i].color = activeStarColor;
            }
        }
    }

    private IEnumerator FillSongs()
    {

        // The songs must be loaded first, because the company lookup and the discount step both
        // read songsInRadio.
        songsInRadio = RadioDAO.getSongsFromRadio((int)radio.Id);
       
        ownedSongs = prepareOwnedSongs();
        
        generateSongCompanies();
       
        calculateSongDiscounts();
       
        if (songsGOList == null)
        {
            songsGOList = new List<GameObject>();
        }
        
        
        // Rows beyond the new song count are hidden, so a shorter station does not show stale
        // songs.
        for (int i = songsInRadio.Count ; i < songsGOList.Count; i++)
        {
            if (songsGOList[i].activeSelf) {
                songsGOList[i].SetActive(false);
            }
            
        }
        
        // New rows are created only for the shortfall between the existing children and the number
        // of songs.
        for (int i = songListContent.transform.childCount; i < songsInRadio.Count ; i++)
        {
            GameObject songGO = Instantiate(songElementPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            songGO.transform.SetParent(songListContent.transform, false);
            songsGOList.Add(songGO);
        }
        // Waits one frame after creating rows before initialising them.
        yield return null;

        // Rows are initialised one per frame to spread the work; each company name is looked up by
        // the song's company id.
        for (int i = 0; i < songsInRadio.Count ; i++)
        {
            
            songsGOList[i].SetActive(true);
            int companyRecordID = (int)songsInRadio[i].Id_company_discografica;
            bool alreadyOwned = ownedSongs.ContainsKey((int)songsInRadio[i].Id);
            
            songsGOList[i].GetComponent<UISongListHolder>().initialize(songsInRadio[i], companies[companyRecordID].Name, radiofy, i, alreadyOwned);
            // The row for the song the viewer is currently playing gets the playing marker and
            // becomes the gamepad's first item.
            if (radiofy.viewer.currentSong != null && radiofy.viewer.currentSong.Id == songsInRadio[i].Id)
            {
                songsGOList[i].GetComponent<UISongListHolder>().setPlaying(true);
                GamepadGUIController.instance.SetFirstItem(songsGOList[i].GetComponent<UISongListHolder>().addButton);

            }

            yield return null;
        }

    }

    /// <summary>
    /// Collects the company id of every song, fetches all of them in one call and keeps the first
    /// record per id, so duplicate ids do not throw on Add.
    /// </summary>
    private void generateSongCompanies()
    {
        List<long> companyIDList = new List<long>();
        for(int i = 0; i < songsInRadio.Count; i++)
        {
        
            companyIDList.Add(songsInRadio[i].Id_company_discografica);
           
        }
       
        Company_datas datas = CompanyDAO.GetCompaniesByIds(companyIDList);
        companies = new Dictionary<int, Company_data>();
        for (int i = 0; i < datas.Count; i++)
        {
            if (!companies.ContainsKey((int)datas[i].Id))
            {
                companies.Add((int)datas[i].Id,datas[i]);
            }
        }
       
    }
       

    /// <summary>
    /// Songs from companies of level 2 or more get 15% off, e.g. a price of 100 becomes 85. The new
    /// price is written onto the loaded song objects.
    /// </summary>
    private void calculateSongDiscounts()
    {
        for ( int i = 0; i < songsInRadio.Count ; i++)
        {
            int level = CompanyDAO.getCompanyLevel((int)songsInRadio[i].Id_company_discografica);
            if (level >= 2) {
                songsInRadio[i].Price = songsInRadio[i].Price * 0.85f;
            }
        }
        
    }

        


    /// <summary>
    /// Builds a map from song id to owned record, keeping the first record when the same song
    /// appears more than once.
    /// </summary>
    private Dictionary<int, Music_song_owned> prepareOwnedSongs()
    {

        ownedSongs = new Dictionary<int, Music_song_owned>();
        Music_song_owneds music_Song_Owneds = MusicSongsOwnedDAO.GetSongsOwned();
        Dictionary<int, Music_song_owned> temp = new Dictionary<int, Music_song_owned>();
        foreach (Music_song_owned ms in music_Song_Owneds)
        {
            if (!temp.ContainsKey((int)ms.Id_song))
            {
                temp.Add((int)ms.Id_song, ms);
            }
        }
        return temp;
    }

    /// <summary>
    /// Asks the shop to unsubscribe this station by its index, then closes the window.
    /// </summary>
    public void onClickUnfollow()
    {
        radiofy.unsubscribeRadioClicked(radio, index);
        radioInfoWindow.SetActive(false);
    }

    /// <summary>
    /// Closes the window and tells the shop to step back one level.
    /// </summary>
    public void onClickExit()
    {
        radioInfoWindow.SetActive(false);
        radiofy.lessDepth();
    }

    public void back()
    {
        radioInfoWindow.SetActive(false);
    }

    private void destroyChildren(Transform transform)
    {
        int numberOfChildren = transform.childCount;
        for (int i = numberOfChildren - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        transform.DetachChildren();
    }

    /// <summary>
    /// Finds the row for the song by id and refreshes it; nothing happens when the window is
    /// closed, the song is not listed or its index has no row.
    /// </summary>
    public void refreshSong(Music_song song)
    {
        
        if (songsInRadio != null && radioInfoWindow.activeSelf)
        {
            
            
            int index = songsInRadio.FindIndex(delegate (Music_song item)
            {
                return item.Id == song.Id;
            });
            
            if (index > -1 && index < songsGOList.Count)
            {
                
                songsGOList[index].GetComponent<UISongListHolder>().refreshState();
            }
        }
    }
    /// <summary>
    /// Rows beyond the song list get id -1, so they never match an owned song and are set to
    /// normal; active rows whose song is owned are set to owned.
    /// </summary>
    public void refreshAllSongs()
    {
        if (songsGOList != null && songsInRadio != null)
        {
            ownedSongs = prepareOwnedSongs();
            for (int i = 0; i < songsGOList.Count; i++)
            {
                long id = i < songsInRadio.Count ? songsInRadio[i].Id : -1;
                
                if (songsGOList[i].activeSelf && ownedSongs.ContainsKey((int)id))
                {
                   
                   
                    songsGOList[i].GetComponent<UISongListHolder>().ChangeState(UISongListHolder.itemState.owned);

                }
                else
                {
                    songsGOList[i].GetComponent<UISongListHolder>().ChangeState(UISongListHolder.itemState.normal);
                }
            }
        }
    }

    /// <summary>
    /// Clears the playing marker on every row.
    /// </summary>
    public void setOthersStop()
    {
        if(songsGOList != null)
        {
            ownedSongs = prepareOwnedSongs();
            for (int i = 0; i < songsGOList.Count; i++)
            {
                songsGOList[i].GetComponent<UISongListHolder>().setPlaying(false);

            }
        }
    }
    /// <summary>
    /// Marks only the active row whose song id matches playingSong and clears the rest, checking
    /// only rows that have a matching song.
    /// </summary>
    public void showPlayingSong(Music_song playingSong)
    {
        if (songsGOList != null && songsInRadio != null)
        {

            int min = Mathf.Min(songsGOList.Count, songsInRadio.Count);
            for (int i = 0; i < min; i++)
            {
                UISongListHolder holder = songsGOList[i].GetComponent<UISongListHolder>();
                if (songsGOList[i].activeSelf && songsInRadio[i].Id == playingSong.Id)
                {
                    holder.setPlaying(true);
                }else
                {
                    holder.setPlaying(false);
                }
                
            }
        }
    }

}
