using System;
using System.Collections;
using System.Collections.Generic;
using DAO;
using UnityEngine;
using UnityEngine.UI;

public class UIRadiofyShop : UIGenericShop
{
    /// <summary>
    /// Pairs a song with the list row showing it, so the row's visual state can be reset when the
    /// entry is removed.
    /// </summary>
    public class SongItemCart
    {
        public Music_song song;
        public UISongListHolder uiHolder;

        public SongItemCart(Music_song _song, UISongListHolder _uiHolder)
        {
            song = _song;
            uiHolder = _uiHolder;
        }
    }

    [Header("Viewer")]
    public UIViewerShop viewer;

    [Header("Radios")]
    public GameObject uiRadioPrefab;

    public GameObject radioGrid;

    public UIRadioSubscribeList uiSubscribe;

    public UIRadioInfo radioInfo;

    [Header("Licences")]
    public GameObject licencePanel;
    public Image licencePanelIcon;
    public Text licenceName;
    public Text licenceViews;
    public Button licencePanelButton;
    public Text licencePanelButtonText;

    public Image licenceIcon;
    public Text licenceDescription;
    public Button upgradeLicenseButton;
    public Text upgradeLicenseButtonText;

    /// <summary>
    /// Keyed by artist Id. It is rebuilt from scratch on every FillShop.
    /// </summary>
    private Dictionary<int, Music_song_artist> artists;
    /// <summary>
    /// Sprite lookup keyed by sprite name. Radio_station_data.Image must match one of these names,
    /// or the indexer throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, Sprite> radioImages;
    /// <summary>
    /// Cached copy of the DAO's subscription list. The slot-layout code reads its Count as the
    /// number of populated slots, so it is reloaded after every subscribe or unsubscribe.
    /// </summary>
    private Radio_station_datas subscribedRadios;
    private const int max_subscribed_radios = 4;
    private List<GameObject> radiosGO;
    /// <summary>
    /// Index into radiosGO of the slot whose radio is playing, or -1 when none is.
    /// </summary>
    private int currentPlayingRadio;
    private UIWebShopScreen webShop;

    [HideInInspector]
    public Royalty_data currentRoyalty;
    public Royalty_data nextRoyalty;

    [Header("")]
    public Animator animCarritoText;

    private Radio_station_data radioPlaying;

    private List<SongItemCart> songItemList = new List<SongItemCart>();

    private void Start()
    {
    }

    public override void ResetFilter()
    {
    }

    public override void InitShop()
    {
        initialize();
    }

    /// <summary>
    /// Keeps the web shop reference, because the subscribe, unsubscribe, info and back handlers
    /// adjust its storeDepth.
    /// </summary>
    public override void InitShop(UIWebShopScreen _webShop)
    {
        webShop = _webShop;
        initialize();
    }

    public override void FillShop()
    {
        initShop();
    }

    /// <summary>
    /// Closes both sub-views, shows the grid again and restores gamepad focus on it. It does not
    /// change storeDepth itself.
    /// </summary>
    public override void backClicked()
    {
        uiSubscribe.back();
        radioInfo.back();
        radioGrid.SetActive(true);
        setFirstItemRadioGrid();
    }

    /// <summary>
    /// Unity runs each coroutine body up to its first yield inside StartCoroutine. So getRoyalty
    /// has already set currentRoyalty when initRoyalty reads it on the last line, and this order
    /// has to stay.
    /// </summary>
    private void initShop()
    {
        currentPlayingRadio = -1;
        viewer.initializeEmpty(this);
        StartCoroutine(getRoyalty());
        StartCoroutine(getArtists());
        StartCoroutine(fillSubscribedRadios());
        initRoyalty();
    }

    /// <summary>
    /// Idempotent: the slot objects and the sprite dictionary are created only on the first call,
    /// and later calls just show the grid and refocus it.
    /// </summary>
    private void initialize()
    {
        radioGrid.SetActive(true);
        actionButtonText.gameObject.SetActive(true);
        if (radiosGO == null)
        {
            radiosGO = new List<GameObject>();
            // Always builds exactly max_subscribed_radios slots. Later code indexes radiosGO
            // directly by slot number 0..3.
            for (int i = 0; i < max_subscribed_radios; i++)
            {
                GameObject o = Instantiate(uiRadioPrefab, Vector3.zero, Quaternion.identity);
                o.transform.SetParent(radioGrid.transform, false);
                radiosGO.Add(o);
            }

            if (GamepadGUIController.instance != null)
            {
                GamepadGUIController.instance.ResetPanel();
            }
            else
            {
                Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
            }
        }


        if (radioImages == null)
        {
            radioImages = new Dictionary<string, Sprite>();
            Sprite[] images = Resources.LoadAll<Sprite>("GUI/Musica/MusicStations");
            for (int i = 0; i < images.Length; i++)
            {
                // Dictionary.Add throws if two sprites in the folder share a name.
                radioImages.Add(images[i].name, images[i]);
            }
        }

        setFirstItemRadioGrid();
    }

    /// <summary>
    /// Moves gamepad focus to the last populated slot, or to the empty background of slot 0 when
    /// nothing is subscribed. It then fakes a pointer-enter so the button shows its hover state.
    /// Example: with 3 subscriptions, radiosGO[2].fullButton gets focus.
    /// </summary>
    private void setFirstItemRadioGrid()
    {
        if (GamepadGUIController.instance != null)
        {
            subscribedRadios = RadioDAO.getSubscribedRadios();

            if (subscribedRadios.Count > 0)
            {
                UIRadioPrefab firstRadio = radiosGO[subscribedRadios.Count - 1].GetComponent<UIRadioPrefab>();
                if (firstRadio)
                {
                    GamepadGUIController.instance.SetFirstItem(firstRadio.fullButton);


                    UIRadioPrefabButton firstButton =
                        firstRadio.fullButton.GetComponent<UIRadioPrefabButton>();
                    // The button needs a back-reference to this shop before the simulated hover.
                    firstButton.uiRadiofyShop = this;
                    firstButton.OnPointerEnter(null);
                }
            }
            else
            {
                UIRadioPrefab firstRadio = radiosGO[0].GetComponent<UIRadioPrefab>();
                if (firstRadio)
                {
                    GamepadGUIController.instance.SetFirstItem(firstRadio.backgroundEmpty);


                    UIRadioPrefabButton firstButton =
                        firstRadio.backgroundEmpty.GetComponent<UIRadioPrefabButton>();
                    firstButton.uiRadiofyShop = this;
                    firstButton.OnPointerEnter(null);
                }
            }
        }
        else
        {
            Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
        }
    }

    private IEnumerator getRoyalty()
    {
        currentRoyalty = MusicLibraryDAO.getRoyaltyData(MusicLibraryDAO.getRoyaltyLevel());
        // Id 4 is the highest tier, so nextRoyalty is only loaded below it. At the top tier it
        // keeps whatever value it already had.
        if (currentRoyalty.Id < 4)
        {
            nextRoyalty = MusicLibraryDAO.getRoyaltyData((int) (currentRoyalty.Id + 1));
        }

        yield return null;
    }

    private IEnumerator getArtists()
    {
        artists = new Dictionary<int, Music_song_artist>();
        Music_song_artists arts = MusicLibraryDAO.GetArtists();
        foreach (Music_song_artist a in arts)
        {
            // Dictionary.Add throws if the DAO returns two artists with the same Id.
            artists.Add((int) a.Id, a);
        }

        yield return null;
    }

    /// <summary>
    /// Lays out the four slots from the subscription list. Slots below Count show a radio, the slot
    /// at index Count becomes the "new" empty slot (flag true), and any later slots are plain empty
    /// ones. Example: with 2 subscriptions, slots 0 and 1 are filled, slot 2 is new and slot 3 is
    /// empty.
    /// </summary>
    private IEnumerator fillSubscribedRadios()
    {
        subscribedRadios = RadioDAO.getSubscribedRadios();
        int indexToAdd = 0;
        bool firstAdded = false;
        for (int radioIter = 0; radioIter < max_subscribed_radios; radioIter++)
        {
            UIRadioPrefab radio = radiosGO[radioIter].GetComponent<UIRadioPrefab>();
            if (radio != null)
            {
                if (radioIter < subscribedRadios.Count)
                {
                    //set populated radio
                    radio.initializeRadio(this, subscribedRadios[radioIter], radioIter,
                        radioImages[subscribedRadios[radioIter].Image]);
                    if (!firstAdded)
                    {
                        firstAdded = true;
                        indexToAdd = radioIter;
                    }
                }
                else if (radioIter == subscribedRadios.Count)
                {
                    //set new radio slot
                    radio.initializeEmpty(this, true, radioIter);
                }
                else
                {
                    //set empty radio slot
                    radio.initializeEmpty(this, false, radioIter);
                }
            }
        }

        yield return null;
    }

    /// <summary>
    /// Opens the subscribe list one level deeper in the web shop and relabels the shared action
    /// button.
    /// </summary>
    public void emptySlotClicked()
    {
        uiSubscribe.initialize(this);
        webShop.storeDepth++;
        radioGrid.SetActive(false);
        actionButtonText.text = LocaleManager.getLiteral("concert_creator_11").ToUpper();
    }

    /// <summary>
    /// Only one slot plays at a time. The previous slot is told to stop before the index moves to
    /// the new one.
    /// </summary>
    public void playRadioClicked(Radio_station_data radio, int radioIndex)
    {
        if (currentPlayingRadio != -1)
        {
            radiosGO[currentPlayingRadio].GetComponent<UIRadioPrefab>().stopRadio();
        }

        currentPlayingRadio = radioIndex;
        viewer.initialize(this, radio);
    }

    public void initializePlayer()
    {
        viewer.initialize(this, radioInfo.radio);
    }

    /// <summary>
    /// Shifts every radio after the removed one down by a slot. This uses the count from before the
    /// DAO removal. Example: 3 subscriptions and index 1 puts radio 2 into slot 1, makes slot 2 the
    /// new empty slot and leaves slot 3 empty.
    /// </summary>
    public void unsubscribeRadioClicked(Radio_station_data radio, int index)
    {
        for (int i = index; i < max_subscribed_radios; i++)
        {
            if (i < subscribedRadios.Count - 1)
            {
                //Shift the next radio into this slot
                radiosGO[i].GetComponent<UIRadioPrefab>().initializeRadio(this, subscribedRadios[i + 1], i,
                    radioImages[subscribedRadios[i + 1].Image]);
            }
            else if (i == subscribedRadios.Count - 1)
            {
                //Set new empty slot
                radiosGO[i].GetComponent<UIRadioPrefab>().initializeEmpty(this, true, i);
            }
            else
            {
                //Set empty slot
                radiosGO[i].GetComponent<UIRadioPrefab>().initializeEmpty(this, false, i);
            }
        }

        // The subscription is removed from storage only after the slots are redrawn, and the cache
        // is then reloaded so Count drops by one.
        RadioDAO.unsubscribeFromRadio(radio);
        subscribedRadios = RadioDAO.getSubscribedRadios();
        viewer.ClearViewer();

        webShop.storeDepth--;
        radioGrid.SetActive(true);

        // Focus goes to slot 0: its full button if radios remain, otherwise its empty background.
        UIRadioPrefab firstRadio = radiosGO[0].GetComponent<UIRadioPrefab>();
        if (subscribedRadios.Count > 0)
        {
            GamepadGUIController.instance.SetFirstItem(firstRadio.fullButton);
        }
        else
        {
            GamepadGUIController.instance.SetFirstItem(firstRadio.backgroundEmpty);
        }
    }

    /// <summary>
    /// The old Count is the index of the slot that receives the new radio. Example: with 2
    /// subscriptions the radio goes into slot 2, and slot 3 becomes the new empty slot. With 3
    /// subscriptions it fills slot 3 and no slot follows.
    /// </summary>
    public void subscribeToRadio(Radio_station_data radio)
    {
        RadioDAO.subscribeToRadio(radio);
        radiosGO[subscribedRadios.Count].GetComponent<UIRadioPrefab>().initializeRadio(this, radio,
            subscribedRadios.Count, radioImages[radio.Image]);

        if (subscribedRadios.Count < max_subscribed_radios - 1)
        {
            radiosGO[subscribedRadios.Count + 1].GetComponent<UIRadioPrefab>().initializeEmpty(this, true,
                subscribedRadios.Count + 1);
        }

        subscribedRadios = RadioDAO.getSubscribedRadios();

        webShop.storeDepth--;
        radioGrid.SetActive(true);

        // After the reload, Count - 1 is the slot just filled, so focus lands on the new radio.
        UIRadioPrefab firstRadio = radiosGO[subscribedRadios.Count - 1].GetComponent<UIRadioPrefab>();
        if (firstRadio != null && GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.SetFirstItem(firstRadio.fullButton);
        }
    }

    /// <summary>
    /// Opens the detail view one level deeper, passing the station sprite looked up by image name.
    /// </summary>
    public void radioInfoClicked(Radio_station_data radio, int index)
    {
        radioInfo.initialize(radio, index, this, radioImages[radio.Image]);
        webShop.storeDepth++;
        radioGrid.SetActive(false);

        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.ResetPanel();
        }
        else
        {
            Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
        }
    }

    /// <summary>
    /// Returns false, with no change, at the top tier or when money is short. The alert popup is
    /// skipped while another popup is visible or a tutorial is active.
    /// </summary>
    public bool upgradeRoyaltyLevel()
    {
        if (currentRoyalty.Id >= 4)
            return false;

        if (nextRoyalty.Price > Game.instance.GetEngine().Money)
        {
            if (!UIController.instance.IsTherePopupVisible() &&
                !Engine.Get().tutorial.istutorialActive)
            {
                UIController.instance.ShowAlertPopup(
                    LocaleManager.getLiteral("_shop_no_money_desc"),
                    null);
            }

            return false;
        }

        // After the purchase the next tier becomes current and its successor is loaded. Song
        // prices shown in the info view and the viewer are recalculated because they depend on the
        // tier.
        Game.instance.GetEngine().purchaseLicenseUpgrade(nextRoyalty);
        currentRoyalty = nextRoyalty;
        if (currentRoyalty.Id < 4)
        {
            nextRoyalty = MusicLibraryDAO.getRoyaltyData((int) (currentRoyalty.Id + 1));
        }

        radioInfo.recalculateSongPrices();
        viewer.refreshSongPrices();
        SoundManager.playSound("tienda_comprar", 0f);

        return true;
    }

    /// <summary>
    /// Counterpart to the storeDepth increments made when a sub-view opens. It returns to the grid
    /// and refocuses it.
    /// </summary>
    public void lessDepth()
    {
        webShop.storeDepth--;
        radioGrid.SetActive(true);

        setFirstItemRadioGrid();
    }

    /// <summary>
    /// Resets the row's look before removing the entry, because the row would otherwise keep its
    /// in-cart state.
    /// </summary>
    public void OnRadiofyDeleteClicked(int i)
    {
        SongItemCart cartItem = songItemList[i];
        if (cartItem.uiHolder != null)
        {
            cartItem.uiHolder.ChangeState(UISongListHolder.itemState.normal);
        }

        songItemList.RemoveAt(i);
    }

    /// <summary>
    /// Matches by song Id. On a hit it rebinds the entry to the given row, so a later delete resets
    /// the row now on screen.
    /// </summary>
    public bool isAlreadyInCart(Music_song song, UISongListHolder uiHolder)
    {
        SongItemCart songOnCart = songItemList.Find(item => item.song.Id == song.Id);

        if (songOnCart != null)
        {
            songOnCart.uiHolder = uiHolder;
            return true;
        }

        return false;
    }

    public void OnRadiofyPurchaseClicked()
    {
        Debug.LogError("NO CART AVAILABLE");
    }

    /// <summary>
    /// Buys the song at once instead of holding it in a cart. It checks free song space against the
    /// cart size plus this song, then checks money, and shows at most one alert. After a purchase
    /// the cart list is emptied and both the info view and the viewer refresh their bought state.
    /// </summary>
    public void SongItemSelected(Music_song song, UISongListHolder songGO)
    {
        if (songItemList == null)
        {
            return;
        }

        // The space check compares free slots with the cart size plus one more song.
        if (MusicSongsOwnedDAO.FreeSongsSpace() < songItemList.Count + 1)
        {
            if (!UIController.instance.IsTherePopupVisible() &&
                !Engine.Get().tutorial.istutorialActive)
            {
                UIController.instance.ShowAlertPopup(
                    LocaleManager.getLiteral("_shop_no_song_space_text"),
                    null);
            }
        }

        else if (song.Price > Game.instance.GetEngine().Money)
        {
            if (!UIController.instance.IsTherePopupVisible() &&
                !Engine.Get().tutorial.istutorialActive)
            {
                UIController.instance.ShowAlertPopup(
                    LocaleManager.getLiteral("_shop_no_money_desc"),
                    null);
            }
        }
        else
        {
            Game.instance.GetEngine().purchaseSong(song);
            songItemList.Clear();
            radioInfo.refreshAllSongs();

            viewer.refreshSongsBought();
        }
    }

    /// <summary>
    /// Passes no row, so there is no list row to update for this song.
    /// </summary>
    public void currentlyPlayingSongSelected(Music_song song)
    {
        SongItemSelected(song, null);
    }

    public void KillAux(GameObject destrozado)
    {
        Destroy(destrozado);
    }

    #region Viewer Songs

    /// <summary>
    /// The viewer is rebuilt for the radio shown in the info view when it holds a different radio.
    /// That way the song plays in the context of the open station.
    /// </summary>
    public void SongSelection(Music_song cancion)
    {
        if (viewer.radio != radioInfo.radio)
        {
            initializePlayer();
        }

        viewer.PlaySong(cancion);
        viewer.UpdateText(cancion);
        radioInfo.showPlayingSong(cancion);
    }

    #endregion

    /// <summary>
    /// Builds the rich-text licence summary from currentRoyalty and loads the icon by a path built
    /// from the tier name. It enables the upgrade button only below tier 4.
    /// </summary>
    private void initRoyalty()
    {
        string infoLic = LocaleManager.getLiteral("licence_copyright") + " <color=#00B7FF>" +
                         LocaleManager.getLiteral(currentRoyalty.Name) + "</color>\n";
        infoLic += LocaleManager.getLiteral("views") + ": <color=#00B7FF>" + LocaleManager.formatNumber(currentRoyalty.Views) + "</color>";
        licenceIcon.sprite = Resources.Load<Sprite>("GUI/Musica/Licenses/copyright_" + currentRoyalty.Name);
        licenceDescription.text = infoLic;

        if (currentRoyalty.Id < 4)
        {
            upgradeLicenseButtonText.text = LocaleManager.getLiteral("update_pc");
            upgradeLicenseButton.interactable = true;
        }
        else
        {
            upgradeLicenseButtonText.text = LocaleManager.getLiteral("upgraded_to_max");
            upgradeLicenseButton.interactable = false;
        }

        // Adds the helper component only once, so repeated refreshes do not stack copies. The
        // helper is given the shared action button.
        if (upgradeLicenseButton.GetComponent<UINoRadioPrefabButton>() == null)
        {
            upgradeLicenseButton.gameObject.AddComponent<UINoRadioPrefabButton>().actionButton =
                actionButtonText.gameObject;
        }
    }

    /// <summary>
    /// On success the summary is rebuilt for the new tier and the panel closes. On failure the
    /// panel stays open.
    /// </summary>
    public void onClickUpgradeLicense()
    {
        bool succeeded = upgradeRoyaltyLevel();
        if (succeeded)
        {
            initRoyalty();
            onClickCloseLicensePanel();
        }
    }

    public void onClickShowUpgradeLicencePanel()
    {
        licencePanel.SetActive(true);
        refreshLicencePanel();
    }

    public void onClickCloseLicensePanel()
    {
        licencePanel.SetActive(false);
    }

    /// <summary>
    /// Shows the tier after the stored level, or the stored level itself when it is already 4.
    /// Example: level 2 shows tier 3's name, views and price. The button state follows
    /// currentRoyalty.Id instead.
    /// </summary>
    public void refreshLicencePanel()
    {
        int copyrightLvl = MusicLibraryDAO.getRoyaltyLevel();
        if (copyrightLvl < 4) copyrightLvl++;
        Royalty_data copyright = MusicLibraryDAO.getRoyaltyData(copyrightLvl);
        licenceName.text = LocaleManager.getLiteral(copyright.Name);
        licenceViews.text = LocaleManager.formatNumberShort(copyright.Views, 0);
        licencePanelIcon.sprite = Resources.Load<Sprite>("GUI/Musica/Licenses/copyright_" + copyright.Name);

        if (currentRoyalty.Id < 4)
        {
            licencePanelButton.interactable = true;
            licencePanelButtonText.text =
                LocaleManager.getLiteral("update_pc") + " " + LocaleManager.formatMoneyShort(copyright.Price, 0);
        }
        else
        {
            licencePanelButtonText.text = LocaleManager.getLiteral("upgraded_to_max");
            licencePanelButton.interactable = false;
        }
    }
}
