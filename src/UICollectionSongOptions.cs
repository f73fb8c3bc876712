/*
 * Drives the panel where the player sets up a music video for one collection song by picking a
 * video type, a playing instrument, a music genre and, in a pending multiplayer game, the
 * partner's instrument. Init must run first. It stores the song, instruments and skills, resets
 * every choice, locks video type slots by talent and song kind, and fills the combo row with this
 * song's videos on the channel. The Open methods fill and show a picker list, the Select methods
 * called by list items record a choice, and each choice rechecks the create button.
 * ButtonSelectSong cancels pending orders and hands a VideoMakerMusic built from the choices to
 * the engine.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DAO;


public class UICollectionSongOptions : MonoBehaviour
{
    /// <summary>
    /// Song info subpanel; Init passes it the parent, song and company data on every call.
    /// </summary>
    public UICollectionSongInfo info;
    /// <summary>
    /// Set after the first Init, so initialize runs once per component while the rest of Init runs
    /// every time.
    /// </summary>
    private bool initialized = false;

    /// <summary>
    /// Owning collection screen; ButtonSelectSong calls its Out before building the video.
    /// </summary>
    private UISongsCollection parent;

    /// <summary>
    /// Combo row arrays are parallel by slot; Init takes focusBox.Length as the slot count and
    /// indexes the other arrays over the same range.
    /// </summary>
    [Header("Combos")]
    public GameObject[] focusBox;      // ultimo mostrado en vas un combo de 5
    //Combos
    public Text[] interrogationText;
    public Image[] filledImage;
    public GameObject[] successBox;
    public GameObject[] failBox;
    public Text[] videotypeText;
    /// <summary>
    /// Text colours for a finished video scoring 50 or more, one scoring under 50, and a video
    /// below status 6.
    /// </summary>
    public Color successColor;
    public Color failColor;
    public Color noneColor;
    public Button botonCrear;

    //Videotypes
    [Header("Boxes VideoTypes")]
    public Animator AnimVideoTypeBoxx;
    public UnityEngine.UI.Button videotypeBut;
    public GameObject videoBox;
    /// <summary>
    /// Video type controls below are parallel arrays indexed by slot 0 to 4, the slots mapped in
    /// dropdownVideoTypeRelations.
    /// </summary>
    public Button[] boxes;  
    public UnityEngine.UI.Text[] numberVideos;  
    public UnityEngine.UI.Image[] lockets;  
    public GameObject[] selecteds;
    public UnityEngine.UI.Image imageChosen;
    public UnityEngine.UI.Text textChosen;
    public GameObject inactiveSelect;
    public GameObject activeSelect;
    
    /// <summary>
    /// Adequacy markers per slot; setBoxColor clears all three and then shows at most one.
    /// </summary>
    public GameObject[] veryGoods;
    public GameObject[] goods;
    public GameObject[] bads;

    /// <summary>
    /// Slot index to video type: 0 Cover, 1 OriginalSong, 2 Music_Lessons, 3 VideoClip, 4 Duet.
    /// </summary>
    private Dictionary<int, VideoMaker.VideoType> dropdownVideoTypeRelations;
    /// <summary>
    /// Copied from UISongsCollection.MultiplayerGamePending in Init; while true the type is fixed
    /// to Duet and a partner instrument is required.
    /// </summary>
    private bool MultiplayerForcedVideo = false;


    /// <summary>
    /// Per slot icon and label; SelectVideoType copies the icon and uses the label text as a locale
    /// key.
    /// </summary>
    public UnityEngine.UI.Image[] imageTypes;
    public UnityEngine.UI.Text[] textTypes;
    public UnityEngine.UI.Text numVideosOfSelected;

    public Color enabledTypeColor;
    public Color disabledTypeColor;
 
    /// <summary>
    /// Video count per (song id, video type) pair; a missing key is read as 0.
    /// </summary>
    private Dictionary<KeyValuePair<long, VideoMaker.VideoType>, long> numVideosRelation;

    //vboxintrument

    private Instrument_datas ownedInstruments;
    /// <summary>
    /// Instrument family matched against each owned instrument's Instrument_family to mark
    /// favourites in the local player's list.
    /// </summary>
    private int favouriteFamily;
    
    [Header("Boxes Instruments")]
    public Animator AnimInstrumentBoxx;
    public UnityEngine.UI.Button instrumentBut;
    public UnityEngine.UI.Image imageChosenInstr;
    public UnityEngine.UI.Text textChosenInstr;
    public UnityEngine.UI.Text numVideosOfSelectedInstr;
    public GameObject instrumentBox;
    public GameObject[] instrumentItems;
    public UnityEngine.UI.Text titleInstrument;
    public GameObject inactiveInstrumentSelect;
    public GameObject activeInstrumentSelect;

    //VboxGenre
    [Header("Boxes MusicGenres")]
    public Animator AnimGenreBoxx;
    public UnityEngine.UI.Button genreBut;
    public UnityEngine.UI.Image imageChosenGenre;
    public UnityEngine.UI.Text textChosenGenre;
    public UnityEngine.UI.Text numVideosOfSelectedGenre;
    
    public GameObject genreBox;
    public GameObject[] genreItems;
    public Sprite[] genreImages;

    public UnityEngine.UI.Text titleGenre;
    public GameObject inactiveGenreSelect;
    public GameObject activeGenreSelect;

        //boxColab
    [Header("Boxes Colaborador")]
    public Animator AnimColabBoxx;
    public UnityEngine.UI.Button colabBut;
    public UnityEngine.UI.Image imageChosenColab;
    public UnityEngine.UI.Text textChosenColab;
    public UnityEngine.UI.Text numVideosOfSelectedColab;
    public GameObject colabBox;
    /// <summary>
    /// Partner instrument items, indexed like ownedInstruments.
    /// </summary>
    public GameObject[] colabInstruments;
    public UnityEngine.UI.Text titleColab;
    public GameObject inactiveColabSelect;
    public GameObject activeColabSelect;
    public GameObject colabPanel;

    //selections
    private VideoMaker.VideoType videoTypeSelected;
    /// <summary>
    /// Current choices; each is only meaningful while its flag below is true.
    /// </summary>
    private DAO.Instrument_data instrumentSelected;
    private MusicLibraryDAO.MusicSongGenre songGenreSelected;
    private DAO.Instrument_data instrumentColabSelected;

    //state
    private bool videoTSel = false;
    private bool instSel = false;
    private bool genreSel = false;
    private bool colabSel = false;


    //info



    private Company_data sDiscografica;
    private Music_song_owned songOwned;
    private Music_song song;
   


    private Royalty_data playerRoyalties;
    /// <summary>
    /// Loaded by prepareUISong from songOwned's royalty id, and only for songs with Composed == 0.
    /// </summary>
    private Royalty_data songRoyalties;


    /// <summary>
    /// Local player's skills; OpenInstrumentBox reads the Skill_amount of each instrument's family.
    /// </summary>
    private DAO.Youtuber_skills skills;
    /// <summary>
    /// Partner skills, reloaded each time the partner list opens.
    /// </summary>
    private DAO.Youtuber_skills colabSkills;


    public void Init(UISongsCollection _parent, UICollectionSongInfo _info, Dictionary<KeyValuePair<long, VideoMaker.VideoType>, long> _numVideosRelation, 
        DAO.Instrument_datas _ownedInstruments, int _favouriteFamily, DAO.Youtuber_skills _skills)
    {
        this.numVideosRelation = _numVideosRelation;
        this.parent = _parent;
        this.sDiscografica = _info.sDiscografica;
        this.song = _info.song;
        this.songOwned = _info.songOwned;

        this.ownedInstruments = _ownedInstruments;
        this.favouriteFamily = _favouriteFamily;
        this.skills = _skills;

        // The info subpanel is refreshed on every call, unlike the one-time initialize below.
        this.info.Init(parent, song, sDiscografica);


        if (!initialized)
            initialize();

        initialized = true;

        // Each picker shows its empty state until a choice is made.
        inactiveSelect.SetActive(true);
        activeSelect.SetActive(false);


        inactiveInstrumentSelect.SetActive(true);
        activeInstrumentSelect.SetActive(false);

        inactiveGenreSelect.SetActive(true);
        activeGenreSelect.SetActive(false);

        numVideosOfSelectedGenre.gameObject.SetActive(false);
        numVideosOfSelectedInstr.gameObject.SetActive(false);

        // Stays disabled until checkenableCreateButton sees every needed choice.
        botonCrear.interactable = false;

        videoTSel = false;
        genreSel = false;
        instSel = false;
        colabSel = false;

        // Clear any genre highlight left from a previous song.
        for (int i = 0; i < genreItems.Length; i++)
        {
            genreItems[i].GetComponent<UIBoxMusicGenre>().setNotSelected();
        }

        MultiplayerForcedVideo = UISongsCollection.MultiplayerGamePending;

        // CheckUnlockeds runs before ForceMultiplayer, which disables every slot again and keeps
        // only Duet; prepareUISong runs after both, so its settings for slots 0 and 1 replace
        // theirs.
        CheckUnlockeds();
        if (MultiplayerForcedVideo)
        {
            ForceMultiplayer();
            ShowColabPanel();
        }
        else
        {
            HideColabPanel();
            // Outside a multiplayer game the Duet slot is never selectable, even when its talent
            // is unlocked.
            boxes[4].interactable = false;
            selecteds[4].SetActive(false);
        }

        prepareUISong();

        // numberVideos must not be longer than the five mapped slots, or the dictionary lookup
        // throws.
        for (int i = 0; i < numberVideos.Length;i++) 
        {
            KeyValuePair<long, VideoMaker.VideoType> k = new KeyValuePair<long, VideoMaker.VideoType>(song.Id, dropdownVideoTypeRelations[i]);
            long videoCount = numVideosRelation.ContainsKey(k) ? numVideosRelation[k] : 0;
            numberVideos[i].text = videoCount.ToString();
            
        }

        // --- combos lo mismo que en UIsongcards
        int totalAmountOfVideos = focusBox.Length;
        // Ask for at most one video per combo slot for this song on the channel.
        DAO.Channel channel = ChannelDAO.getChannel();
        // Si lo quereis se puede guardar en una variable, para coger solo X videos.
        List<DAO.Video> victorias = ChannelDAO.GetFirstItemVideos(song.Id, channel.Id, totalAmountOfVideos);

        int videoQuantity = victorias.Count;
        // A filled slot shows the video's type icon; at status 6 or more it shows
        // Trending_video_type, so 72 gets the success box and colour and 30 the fail box, while a
        // lower status shows "?" and neither box.
        for (int i = 0; i < videoQuantity; ++i)
        {
            filledImage[i].sprite = VideoMaker.GetVideoTypeIcon(victorias[i].Video_type);
            filledImage[i].enabled = true;
            if (victorias[i].Status >= 6)
            {
                videotypeText[i].text = LocaleManager.formatNumber(victorias[i].Trending_video_type, 0);

                bool isSuccess = (victorias[i].Trending_video_type >= 50);
                successBox[i].SetActive(isSuccess);
                failBox[i].SetActive(!isSuccess);

                videotypeText[i].color = (isSuccess) ? successColor : failColor;
            }
            else
            {
                videotypeText[i].text = "?";
                successBox[i].SetActive(false);
                failBox[i].SetActive(false);

                videotypeText[i].color = noneColor;
            }
            videotypeText[i].enabled = true;

            focusBox[i].SetActive(false);
            interrogationText[i].enabled = false;
        }
        // With five slots and three videos, slots 3 and 4 are cleared and slot 3 alone gets the
        // focus box and question mark; when every slot is filled this block is skipped and no slot
        // is focused.
        if (videoQuantity < totalAmountOfVideos)
        {
            for (int i = videoQuantity; i < totalAmountOfVideos; ++i)
            {
                filledImage[i].enabled = false;
                videotypeText[i].enabled = false;
                successBox[i].SetActive(false);
                failBox[i].SetActive(false);
                videotypeText[i].color = noneColor;

                focusBox[i].SetActive(false);
                interrogationText[i].enabled = false;
            }

            focusBox[videoQuantity].SetActive(true);
            interrogationText[videoQuantity].enabled = true;
        }
        botonCrear.gameObject.SetActive(true);
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Builds the slot-to-type map and binds genre item i to the i-th MusicSongGenre value
    /// (Enum.GetValues sorts by value) and genreImages[i], so genreItems must not outnumber either.
    /// </summary>
    private void initialize()
    {
        //dropdown
        dropdownVideoTypeRelations = new Dictionary<int, VideoMaker.VideoType>();
        dropdownVideoTypeRelations.Clear();

        dropdownVideoTypeRelations.Add(0, VideoMaker.VideoType.Cover);
        dropdownVideoTypeRelations.Add(1, VideoMaker.VideoType.OriginalSong);
        dropdownVideoTypeRelations.Add(2, VideoMaker.VideoType.Music_Lessons);
        dropdownVideoTypeRelations.Add(3, VideoMaker.VideoType.VideoClip);
        dropdownVideoTypeRelations.Add(4, VideoMaker.VideoType.Duet);


        MusicLibraryDAO.MusicSongGenre[] gen = (MusicLibraryDAO.MusicSongGenre[])System.Enum.GetValues(typeof(MusicLibraryDAO.MusicSongGenre));
        for (int i = 0; i < genreItems.Length; i++)
        {
            genreItems[i].GetComponent<UIBoxMusicGenre>().init(gen[i],genreImages[i], this, false);
        }

    }

    /// <summary>
    /// A song with Composed == 0 loads its royalty data and allows Cover but not OriginalSong; any
    /// other song allows OriginalSong and locks Cover.
    /// </summary>
    private void prepareUISong()
    {
        if (song.Composed == 0)
        {

            songRoyalties = MusicLibraryDAO.getRoyaltyData((int)songOwned.Id_royalty);

            //songType 0=cover, 1= composed
            videoTypeEnabling(0, true);
            videoTypeEnabling(1, false);
        }
        else
        {
            videoTypeEnabling(0, false);
            videoTypeEnabling(1, true);
        }
    }
    /// <summary>
    /// Does nothing in a multiplayer game, where the type is fixed to Duet.
    /// </summary>
    public void OpenBox()
    {
        if (!MultiplayerForcedVideo)
        {
            videotypeBut.interactable = false;
            AnimVideoTypeBoxx.SetTrigger("In");
            videoBox.SetActive(true);
        }
        
    }

    /// <summary>
    /// Rebuilds the local player's instrument list on each opening so it reflects the current type,
    /// genre and partner choices.
    /// </summary>
    public void OpenInstrumentBox()
    {
        for (int i = 0; i < ownedInstruments.Count; i++)
        {
            instrumentItems[i].SetActive(true);
            bool favouriteFamilyBool = false;
            if (favouriteFamily == ownedInstruments[i].Instrument_family)
            {
                favouriteFamilyBool = true;
            }

            // Skill is the local Skill_amount for the instrument's family.
            int instrumentSkill = (int)skills.Find(s => s.Skill_type == ownedInstruments[i].Instrument_family).Skill_amount;
            // Genre fit stays 0 until a genre is chosen.
            int adecuacionaGenero = 0;
            if (genreSel)
            {
                adecuacionaGenero = InstrumentDAO.GetGenreAdecuation(ownedInstruments[i], (int)songGenreSelected);
            }
            // The local pick is drawn as selected, and the instrument the partner already holds is
            // hidden so one instrument cannot serve both players.
            if (instSel && ownedInstruments[i].Id == instrumentSelected.Id)
            {
                instrumentItems[i].GetComponent<UIBoxInstrumentSelect>().init(ownedInstruments[i], this, true, i, instrumentSkill, adecuacionaGenero, favouriteFamilyBool);
            }
            else if (colabSel && ownedInstruments[i].Id == instrumentColabSelected.Id)
            {
                instrumentItems[i].SetActive(false);
            }
            else
            {
                instrumentItems[i].GetComponent<UIBoxInstrumentSelect>().init(ownedInstruments[i], this, false, i, instrumentSkill, adecuacionaGenero, favouriteFamilyBool);
            }
            // Type-dependent info is added once a type is chosen, or, after a partner pick, to
            // every item but the partner's; in that case videoTypeSelected is already Duet from
            // ShowColabPanel.
            if ((videoTSel && !colabSel) || (colabSel && ownedInstruments[i].Id != instrumentColabSelected.Id))
            {
                instrumentItems[i].GetComponent<UIBoxInstrumentSelect>().completeInfo(videoTypeSelected, song);
            }
            // The hint lookup uses genre 0 when no genre is chosen.
            int songgenre = 0;
            if(genreSel)
                songgenre = (int)songGenreSelected;
            if (ChannelDAO.existsHint((int)ownedInstruments[i].Id, songgenre, UICommentBox.CommentHintType.Item))
                instrumentItems[i].GetComponent<UIBoxInstrumentSelect>().showAdecuation();
        }
        // Hide item slots beyond the owned instruments.
        for(int i = ownedInstruments.Count; i < instrumentItems.Length; i++)
        {
            instrumentItems[i].SetActive(false);
        }
        AnimInstrumentBoxx.SetTrigger("In");
        instrumentBox.SetActive(true);
    }
    public void OpenInstrumentColabBox()
    {
        // Partner skills come from the youtuber id of the pending multiplayer game; its best
        // skill's type gives the partner's favourite family, or 0 when there is none.
        colabSkills = YoutuberSkillDAO.getAllYoutuberSkills((int)UISongsCollection.MultiplayerGameYoutuberId);
        int partnerFavouriteFamily = 0;
        Youtuber_skill s = YoutuberSkillDAO.getBestSkill(colabSkills);
        if (s != null)
            partnerFavouriteFamily = (int)s.Skill_type;
        for (int i = 0; i < ownedInstruments.Count; i++)
        {
            bool favouriteFamilyBool = false;
            if (partnerFavouriteFamily == ownedInstruments[i].Instrument_family)
            {
                favouriteFamilyBool = true;
            }
            colabInstruments[i].SetActive(true);
            DAO.Youtuber_skill partnerFamilySkill = colabSkills.Find(partnerSkill => partnerSkill.Skill_type == ownedInstruments[i].Instrument_family);
            // A skill of 10 is used where the partner has no entry for the family.
            int instrumentSkill = 10;
            if (partnerFamilySkill != null)
                instrumentSkill = (int)partnerFamilySkill.Skill_amount;
            int adecuacionaGenero = 0;
            if (genreSel)
            {
                adecuacionaGenero = InstrumentDAO.GetGenreAdecuation(ownedInstruments[i], (int)songGenreSelected);
            }

            // Mirror of the local list: the partner's pick is drawn as selected and the local
            // player's instrument is hidden.
            if (colabSel && ownedInstruments[i].Id == instrumentColabSelected.Id)
            {
                colabInstruments[i].GetComponent<UIBoxInstrumentSelect>().initColab(ownedInstruments[i], this, true, i, instrumentSkill, adecuacionaGenero, favouriteFamilyBool);
            }
            else if (instSel && ownedInstruments[i].Id == instrumentSelected.Id)
            {
                colabInstruments[i].SetActive(false);
            }
            else
            {
                colabInstruments[i].GetComponent<UIBoxInstrumentSelect>().initColab(ownedInstruments[i], this, false, i, instrumentSkill, adecuacionaGenero, favouriteFamilyBool);
            }
            if ((videoTSel && !instSel) || (instSel && ownedInstruments[i].Id != instrumentSelected.Id))
            {
               
                colabInstruments[i].GetComponent<UIBoxInstrumentSelect>().completeInfo(videoTypeSelected, song);
            }
            int songgenre = 0;
            if (genreSel)
                songgenre = (int)songGenreSelected;
            if (ChannelDAO.existsHint((int)ownedInstruments[i].Id,songgenre, UICommentBox.CommentHintType.Item))
                colabInstruments[i].GetComponent<UIBoxInstrumentSelect>().showAdecuation();

        }
        for (int i = ownedInstruments.Count; i < instrumentItems.Length; i++)
        {
            colabInstruments[i].SetActive(false);
        }
        AnimColabBoxx.SetTrigger("In");
        colabBox.SetActive(true);
    }


    /// <summary>
    /// Genre items get type-dependent info only after a video type is chosen.
    /// </summary>
    public void OpenGenreBox()
    {
        if (videoTSel)
        {
            for (int i = 0; i < genreItems.Length; i++)
            {
                genreItems[i].GetComponent<UIBoxMusicGenre>().completeInfo(videoTypeSelected, song);
            }
        }
        AnimGenreBoxx.SetTrigger("In");
        genreBox.SetActive(true);
    }
    /// <summary>
    /// Re-enables all four picker buttons; the Out trigger is only set on an initialized animator.
    /// </summary>
    public void CloseBox()
    {
        videotypeBut.interactable = true;
        instrumentBut.interactable = true;
        genreBut.interactable = true;
        colabBut.interactable = true;
        if (AnimVideoTypeBoxx.isInitialized)
        {
            AnimVideoTypeBoxx.SetTrigger("Out");
        }
        videoBox.SetActive(false);
    }

    public void CloseInstrumentBox()
    {
        instrumentBut.interactable = true;
        if (AnimInstrumentBoxx.isInitialized)
        {
            AnimInstrumentBoxx.SetTrigger("Out");
        }
        instrumentBox.SetActive(false);
    }

    public void CloseGenreBox()
    {
        genreBut.interactable = true;
        if (AnimGenreBoxx.isInitialized)
        {
            AnimGenreBoxx.SetTrigger("Out");
        }
        genreBox.SetActive(false);
    }

    public void CloseColabBox()
    {
        colabBut.interactable = true;
        if (AnimColabBoxx.isInitialized)
        {
            AnimColabBoxx.SetTrigger("Out");
        }
        colabBox.SetActive(false);
    }


    /// <summary>
    /// Copies the label text into the picker title.
    /// </summary>
    public void ChangeTitleInstrument(UnityEngine.UI.Text label)
    {
        titleInstrument.text = label.text;
    }
    public void ChangeTitleGenre(UnityEngine.UI.Text label)
    {
        titleGenre.text = label.text;
    }

    public void ChangeTitleColab(UnityEngine.UI.Text label)
    {
        titleColab.text = label.text;
    }

    /// <summary>
    /// Fixes the type to Duet and shows the partner picker in its empty state.
    /// </summary>
    private void ShowColabPanel()
    {
        this.videoTypeSelected = VideoMaker.VideoType.Duet;
        colabPanel.SetActive(true);

        inactiveColabSelect.SetActive(true);
        activeColabSelect.SetActive(false);
    }
    private void HideColabPanel()
    {
        colabPanel.SetActive(false);
    }
    /// <summary>
    /// Every slot is disabled and deselected, then only Duet is re-enabled and selected.
    /// SelectVideoType ends in CloseBox, which makes videotypeBut interactable again, but OpenBox
    /// still refuses while MultiplayerForcedVideo is true.
    /// </summary>
    private void ForceMultiplayer()
    {
        for (int i = 0; i < boxes.Length; i++)
        {
            boxes[i].interactable = false;
            selecteds[i].SetActive(false);
        }
        videoTypeEnabling(4, true);
        videotypeBut.interactable = false;
        this.videoTypeSelected = VideoMaker.VideoType.Duet;
        SelectVideoType(4);
    }

  
    /// <summary>
    /// Marks a slot by VideoMakerMusic.getVideoComboAdequation for its type and this song: 2 shows
    /// very good, 1 good, -1 bad, and any other value such as 0 leaves all markers hidden.
    /// </summary>
    private void setBoxColor(int box) 
    {
        veryGoods[box].SetActive(false);
        goods[box].SetActive(false);
        bads[box].SetActive(false);

        switch (VideoMakerMusic.getVideoComboAdequation(dropdownVideoTypeRelations[box], song.Id))
        {
            case 2:
                veryGoods[box].SetActive(true);
                break;
            case 1:
                goods[box].SetActive(true);
                break;
            case -1:
                bads[box].SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The lock icon is the inverse of interactability; markers are only recomputed when enabling,
    /// so disabling leaves them as they were.
    /// </summary>
    private void videoTypeEnabling(int index, bool enabled)
    {
        boxes[index].interactable = enabled;
        lockets[index].gameObject.SetActive(!enabled);

        if (!enabled)
        {
        }
        else
        {
            setBoxColor(index);
        }
    }
    /// <summary>
    /// Every slot is first enabled and deselected, then OriginalSong is locked without its talent
    /// or for a song with Composed == 0, and VideoClip and Duet without their talents; slots 0 and
    /// 2 stay open here.
    /// </summary>
    private void CheckUnlockeds()
    {
        for (int i = 0; i < boxes.Length; i++)
        {
            selecteds[i].SetActive(false);
            videoTypeEnabling(i, true);
        }
        TalentTree talentTree = Engine.Get().talentController.talentTree;

        if (!talentTree.GetUnlockedValue(TalentTree.TalentType.OriginalSong) || song.Composed == 0)
            videoTypeEnabling(1, false);
        if (!talentTree.GetUnlockedValue(TalentTree.TalentType.VideoClip))
            videoTypeEnabling(3, false);
        if (!talentTree.GetUnlockedValue(TalentTree.TalentType.Dueto))
            videoTypeEnabling(4, false);
    }
    /// <summary>
    /// Called with a slot index 0 to 4; records the type, marks only that slot, shows its icon,
    /// localized label and video count, then closes the list.
    /// </summary>
    public void SelectVideoType(int videoTypeNum)
    {
        videoTSel = true;
        for (int i = 0; i < selecteds.Length; i++)
        {
            selecteds[i].SetActive(false);
        }
        imageChosen.sprite = imageTypes[videoTypeNum].sprite;
        textChosen.text = LocaleManager.getLiteral(textTypes[videoTypeNum].text);
        videoTypeSelected = dropdownVideoTypeRelations[videoTypeNum];

        selecteds[videoTypeNum].SetActive(true);

        KeyValuePair<long, VideoMaker.VideoType> k = new KeyValuePair<long, VideoMaker.VideoType>(song.Id, dropdownVideoTypeRelations[videoTypeNum]);
        long videoCount = numVideosRelation.ContainsKey(k) ? numVideosRelation[k] : 0;
        numVideosOfSelected.text = videoCount.ToString();
        

        checkenableCreateButton();
        inactiveSelect.SetActive(false);
        activeSelect.SetActive(true);

        // Counts already shown for a chosen instrument or genre depend on the type, so they are
        // fetched again for the new type.
        if (instSel)
        {
            numVideosOfSelectedInstr.text = ChannelDAO.GetNumberVideosSameExtraID(song.Id, videoTypeSelected, instrumentSelected.Id, "2").ToString();
        }
        if (genreSel)
        {
            numVideosOfSelectedGenre.text = ChannelDAO.GetNumberVideosSameExtraID(song.Id, videoTypeSelected, (int)songGenreSelected, "3").ToString();
        }
        CloseBox();

    }
    /// <summary>
    /// Called by an instrument item with its index in ownedInstruments and the video count it
    /// computed.
    /// </summary>
    public void SelectInstrument(int instrumentNum, int numVideos)
    {
        numVideosOfSelectedInstr.gameObject.SetActive(true);
        numVideosOfSelectedInstr.text = numVideos.ToString();
        instSel = true;
        instrumentSelected = this.ownedInstruments[instrumentNum];
        imageChosenInstr.sprite = InstrumentDAO.GetInstrumentImage(instrumentSelected);
        // The display name comes from casting the instrument Id to InstrumentDAO.Instrument.
        textChosenInstr.text = InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)(int)(instrumentSelected.Id));

        AnimInstrumentBoxx.SetTrigger("Out");

        inactiveInstrumentSelect.SetActive(false);
        activeInstrumentSelect.SetActive(true);
        checkenableCreateButton();
        CloseInstrumentBox();
    }

    /// <summary>
    /// Records the partner's instrument by its index in ownedInstruments; no video count is shown
    /// for it.
    /// </summary>
    public void SelectColabInstrument(int instrumentNum)
    {
        colabSel = true;
        instrumentColabSelected = this.ownedInstruments[instrumentNum];
        imageChosenColab.sprite = InstrumentDAO.GetInstrumentImage(instrumentColabSelected);

        textChosenColab.text = InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)(int)(instrumentColabSelected.Id));

        AnimColabBoxx.SetTrigger("Out");

        inactiveColabSelect.SetActive(false);
        activeColabSelect.SetActive(true);
        checkenableCreateButton();
        CloseColabBox();
    }
    

    /// <summary>
    /// Called by a genre item with its genre and video count; the item of the previously chosen
    /// genre, if any, is set back to not selected.
    /// </summary>
    public void SelectGenre(MusicLibraryDAO.MusicSongGenre _genre, int numVideos)
    {
        numVideosOfSelectedGenre.gameObject.SetActive(true);
        numVideosOfSelectedGenre.text = numVideos.ToString();
        MusicLibraryDAO.MusicSongGenre[] gen = (MusicLibraryDAO.MusicSongGenre[])System.Enum.GetValues(typeof(MusicLibraryDAO.MusicSongGenre));
        if (genreSel)
        {
            for (int i = 0; i < gen.Length; i++)
            {
                if (gen[i] == this.songGenreSelected)
                {
                    genreItems[i].GetComponent<UIBoxMusicGenre>().setNotSelected();
                }
            }
        }
        genreSel = true;
        songGenreSelected = _genre;
        AnimGenreBoxx.SetTrigger("Out");
        textChosenGenre.text = MusicLibraryDAO.getGenreName(songGenreSelected);
        // The image index is the genre's offset from the first enum value; if genres started at 1,
        // genre 3 would use genreImages[2].
        imageChosenGenre.sprite = genreImages[(int)_genre - (int)gen[0]];

        inactiveGenreSelect.SetActive(false);
        activeGenreSelect.SetActive(true);
        checkenableCreateButton();
        CloseGenreBox();
    }

    //escoges juego
    public void ButtonSelectSong()
    {
        // The player state is looked up from the first player's collection youtuber id, and that
        // id is kept to compare with the engine's active youtuber at the end.
        PlayerStateManager currentPlayer = Game.instance.GetPlayerFromId(Game.instance.player[0].id_youtuber_collection, true);

        YoutuberController currentYoutuber = currentPlayer.youtuber;
        
        int savedYotuberId = Game.instance.player[0].id_youtuber_collection;


        Channel chanel = ChannelDAO.getChannel(ChannelDAO.ChannelType.Music);
        // Cancel any queued collection order of the first player before hiding the screen.
        OrderQueue order = Game.instance.player[0].actionQueue.Find(o => o.order == EOrderActions.OA_Collection);
        //cancel all orders of this order
        if (order != null)
        {
            Game.instance.player[0].CancelCurrentAction(order.id);
        }
        // ocultamos los canvas
        parent.Out();
        Engine.Get().CancelCurrentWorkingVideo(currentPlayer.youtuber.GetID());


        //ui order to youtuber
        OrderQueue createVideoOrder = currentPlayer.actionQueue.Find(a => a.order == EOrderActions.OA_CreateVideo);
        // Drop any create-video order, queued or running, so the one added at the end is the only
        // one.
        if (createVideoOrder != null)
        {
            currentPlayer.CancelCurrentAction(createVideoOrder.id);
        }

        if (currentPlayer.currentOrderQueue != null && currentPlayer.currentOrderQueue.order == EOrderActions.OA_CreateVideo)
        {
            currentPlayer.CancelCurrentAction(-1);
        }
        
        
        // Built from the current choices; the button is only interactable once type, instrument
        // and genre are set.
        VideoMakerMusic video = new VideoMakerMusic(videoTypeSelected, (int)chanel.Id, currentYoutuber.GetID(), song, instrumentSelected, songGenreSelected); 
        
        video.collaborator = YoutuberDAO.GetYoutuberController((int)UISongsCollection.MultiplayerGameYoutuberId);
        // With a partner who is not in the scene the method stops here, after the screen was
        // hidden and the earlier orders cancelled, so no video is added.
        if(video.IsWithFriend() && Game.instance.GetPlayerInSceneWithId(video.collaborator.GetID()) == null)
        {
            video = null;
            return;
        }
        // The partner's instrument goes into instrument2 only when a collaborator was found.
        if (video.collaborator != null)
        {
            video.instrument2 = instrumentColabSelected;
        }
        
        Game.instance.GetEngine().videoMaker.Add(video);
        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.EscogeJuego);
        video.NextStep();

        // When the engine's active youtuber is not the collection youtuber and that id is
        // non-zero, the player is reset to idle, given a local create-video order and started with
        // CreateVideo(0); otherwise the order is just queued.
        if (Engine.Get().youtuber.GetID() != savedYotuberId && savedYotuberId != 0)
        {
            currentPlayer.CancelAllOrders();
            currentPlayer.ChangeState(EPlayerStates.PS_Idle);
            OrderQueue qorder = new OrderQueue(EOrderActions.OA_CreateVideo, currentPlayer); //in local
            currentPlayer.currentOrderQueue = qorder;
            Debug.Log("frito estoy");
            currentPlayer.CreateVideo(0);
        }
        else
        {
            currentPlayer.EnqueueAction(new OrderQueue(EOrderActions.OA_CreateVideo, currentPlayer));
        }
    }
    /// <summary>
    /// Example: type, instrument and genre chosen outside multiplayer enables the button unless the
    /// type is Duet; in multiplayer it also needs colabSel. The button is never disabled here
    /// otherwise, so Init resets it.
    /// </summary>
    private void checkenableCreateButton()
    {
        int savedYotuberId = Game.instance.player[0].id_youtuber_collection;


        if (videoTSel && instSel && genreSel)
        {
            if(!MultiplayerForcedVideo || colabSel)
            {
                botonCrear.interactable = true;
                if (!MultiplayerForcedVideo && videoTypeSelected == VideoMaker.VideoType.Duet)
                {
                    botonCrear.interactable = false;
                }
            }
        }        
    }
}
