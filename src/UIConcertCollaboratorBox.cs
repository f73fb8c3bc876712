/*
 * Drives one collaborator slot of the concert setup screen. InitializeData or InitializeDataEmpty
 * chooses which of three box states is shown, and for a filled slot it loads the collaborator's
 * name, photo, level and skill list. ShowInstrumentsBox opens a picker with one
 * UIConcertInstrumentBox row per instrument returned by InstrumentDAO.GetPhysicalOwnedInstruments.
 * Each row receives this box, the skill amount for its family and whether its id is already among
 * the selected ones. When a row is picked, SelectedInstrument shows it here and reports it to the
 * owning UIConcert with this slot's index. UIConcert later pushes the selection array back through
 * RefreshInstruments or resets the slot with CleanSelection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DAO;

public class UIConcertCollaboratorBox : MonoBehaviour {

    #region Variables
    private UIConcert uiConcert;

    //Collaborator Box
    [Header("Collaborator Box")]
    public GameObject disabledBoxObject;
    public GameObject selectableBoxObject;
    public GameObject selectedBoxObject;
    public Text nameText;
    public Image avatarImage;
    public Text levelText;
    public Text instrumentNameText;
    public Sprite instrumentDefaultImage;
    public Button instrumentSelectButton;

    //Instruments Box
    [Header("Instruments Box")]
    private List<Instrument_data> instrumentsList;
    public GameObject instrumentsListBoxObject;
    public Image instrumentImage;
    public GameObject contentInstrumentsBoxObject;

    public GameObject instrumentBoxPrefab;

    private bool iHaveTalent;
    /// <summary>
    /// Position of this slot; the comments below treat 0 as the owner, and it indexes the array
    /// passed to RefreshInstruments.
    /// </summary>
    private int index;
    /// <summary>
    /// Set false by DefaultSettings and true once the picker rows are built, so rows are rebuilt on
    /// the first open after each InitializeData and reused on later opens.
    /// </summary>
    private bool instrumentsInstantiated;

    /// <summary>
    /// Ids handed down by UIConcert; a picker row is drawn as selected when its instrument id
    /// appears anywhere in this array. It starts as { -1 } so no instrument matches.
    /// </summary>
    private int[] instrumentsSelected;
    private List<GameObject> instrumentsGO;

    private YoutuberController collaborator;
    private Youtuber_skills skills;
    private Instrument_data instrumentSelected = null;

    /// <summary>
    /// Instrument family value whose picker rows receive the favourite marker.
    /// </summary>
    private int favouriteFamily;
    private int genreSelected;
    #endregion

    /// <summary>
    /// Resets the box and then fills it for the given collaborator. The favourite family is worked
    /// out before DefaultSettings runs; if a non-player collaborator has no best skill, the field
    /// keeps whatever value it already held. skills is loaded only on the talented path, and
    /// FillInstrumentsList reads it.
    /// </summary>
    public void InitializeData(UIConcert _uiConcert, YoutuberController _collaborator, bool iHaveTalent, int _index)
    {
        index = _index;
        collaborator = _collaborator;
        uiConcert = _uiConcert;
        instrumentSelected = null;

        instrumentsList = InstrumentDAO.GetPhysicalOwnedInstruments(StoreDAO.PuchaseState.Purchased);

        // Obtener la Instrument_Family más cara
        if (collaborator.GetID() ==  Engine.Get().youtuber.GetID())
        {
            favouriteFamily = (int)InstrumentDAO.getFavouriteInstrumentFamily();
        }
        else {
             //el directo no es Player, asique buscamos el mejor skill y lo ponemos fav
            Youtuber_skill instrumentType = YoutuberSkillDAO.getBestSkill(YoutuberSkillDAO.getAllYoutuberSkills(collaborator.GetID()));
            if (instrumentType != null)
            {
                favouriteFamily = (int)instrumentType.Skill_type;
            }
        }
        // DefaultSettings forces the disabled state and clears the labels, so the state chosen
        // below overrides it.
        DefaultSettings();

        if (iHaveTalent)
        {
            SelectedBox();
            FillCollaboratorData(collaborator);
            skills = YoutuberSkillDAO.getAllYoutuberSkills(collaborator.GetID());
        }
        else
        {
            DisabledBox();
        }
    }

    /// <summary>
    /// Used for a slot with no collaborator: shows the selectable box when talent allows it,
    /// otherwise the disabled box, and touches no other field.
    /// </summary>
    public void InitializeDataEmpty(bool iHaveTalent)
    {
        if (iHaveTalent)
        {
            SelectableBox();
        }
        else
        {
            DisabledBox();
        }
    }

    /// <summary>
    /// Restores the blank look and discards picker state; instrumentsGO gets an empty list, but
    /// existing row objects under the content stay until FillInstrumentsList rebuilds them.
    /// </summary>
    private void DefaultSettings()
    {
        instrumentsSelected = new int[] { -1 };
        instrumentsGO = new List<GameObject>();

        disabledBoxObject.SetActive(true);
        selectableBoxObject.SetActive(false);
        selectedBoxObject.SetActive(false);
        instrumentsInstantiated = false;

        instrumentImage.sprite = instrumentDefaultImage;
        nameText.text = string.Empty;
        levelText.text = string.Empty;

        instrumentNameText.text = "-";
        RefreshButton(true);

        instrumentsListBoxObject.SetActive(false);
    }

    /// <summary>
    /// The three box objects are mutually exclusive, and each of these three methods activates
    /// exactly one of them.
    /// </summary>
    private void DisabledBox()
    {
        disabledBoxObject.SetActive(true);
        selectableBoxObject.SetActive(false);
        selectedBoxObject.SetActive(false);
    }

    private void SelectableBox()
    {
        disabledBoxObject.SetActive(false);
        selectableBoxObject.SetActive(true);
        selectedBoxObject.SetActive(false);
    }

    private void SelectedBox()
    {
        disabledBoxObject.SetActive(false);
        selectableBoxObject.SetActive(false);
        selectedBoxObject.SetActive(true);
    }

    private void FillCollaboratorData(YoutuberController collaborator)
    {
        nameText.text = collaborator.name;
        // The photo arrives through a callback that can run after this box is destroyed, so
        // avatarImage is null-checked before the sprite is assigned.
        Game.instance.youtubeGen.GetPhoto(collaborator, delegate(Sprite photo, UnityEngine.Object data)
        {
            if (avatarImage != null)
            {
                avatarImage.sprite = photo;
            }
        }, null);
        levelText.text = collaborator.mainLevel.ToString();
        instrumentNameText.text = "-";

        //Solo el propietario tiene instrumentos
        if(index == 0)
        {
            RefreshButton(true);
        }else
        {
            RefreshButton(false);
        }
        
    }

    /// <summary>
    /// genreSelected is re-read from UIConcert on every open, so the adecuation hints follow the
    /// current genre even when rows are reused.
    /// </summary>
    public void ShowInstrumentsBox()
    {
        instrumentsListBoxObject.SetActive(true);
        genreSelected = uiConcert.genreSelected;
        FillInstrumentsList();
    }

    private void FillInstrumentsList()
    {
        if (instrumentsInstantiated == false)
        {
            instrumentsGO = new List<GameObject>();

            // Destroy only takes effect at the end of the frame, so DetachChildren is needed to
            // remove the old rows from the content transform immediately.
            int numberOfChildren = contentInstrumentsBoxObject.transform.childCount;
            for (int i = numberOfChildren - 1; i >= 0; i--)
            {
                Destroy(contentInstrumentsBoxObject.transform.GetChild(i).gameObject);
            }
            contentInstrumentsBoxObject.transform.DetachChildren();
            

            // Rows are created in list order, one per owned instrument.
            for (int i = 0; i < instrumentsList.Count; i++)
            {
                GameObject instrumentGO = Instantiate(instrumentBoxPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                instrumentGO.transform.SetParent(contentInstrumentsBoxObject.transform, false);
                instrumentsGO.Add(instrumentGO);
            }

            instrumentsInstantiated = true;
        }

        // Runs on every open and reinitialises each row with fresh selection, skill and hint data.
        for (int i = 0; i < instrumentsGO.Count; i++)
        {
            float cantidad = 0;
            // Skill amount for the instrument's family; when the collaborator has no matching
            // skill, the amount stays 0 and a warning is logged.
            Youtuber_skill skill = skills.Find(s => s.Skill_type == instrumentsList[i].Instrument_family);
            if (skill != null)
            {
                cantidad = skill.Skill_amount;
            }
            else
            {
                Debug.LogWarning("(" + collaborator.GetID() + ") SKILL NOT FOUND: " + instrumentsList[i].Instrument_family);
            }

            if (instrumentsSelected.Contains((int)instrumentsList[i].Id))
            {
                instrumentsGO[i].GetComponent<UIConcertInstrumentBox>().InitializeData(this, instrumentsList[i], true, genreSelected, cantidad);
            }
            else
            {
                instrumentsGO[i].GetComponent<UIConcertInstrumentBox>().InitializeData(this, instrumentsList[i], false, genreSelected, cantidad);
                
            }
            //pintamos la caja de fav si está en el Youtuber que toca 
            if ((int)instrumentsList[i].Instrument_family == favouriteFamily)
            {
                // Called after InitializeData because InitializeData resets the row's favourite
                // flag to false.
                instrumentsGO[i].GetComponent<UIConcertInstrumentBox>().setFavourite();
            }
            
            // The adecuation pips are made visible only when a hint exists for this instrument id
            // and the current genre.
            if (ChannelDAO.existsHint((int) instrumentsList[i].Id, genreSelected, UICommentBox.CommentHintType.Item)){
                instrumentsGO[i].GetComponent<UIConcertInstrumentBox>().showAdecuation(); //pintamos su adecuacion
            }
        }
    }

    public void HideInstrumentsBox()
    {
        instrumentsListBoxObject.SetActive(false);
    }

    /// <summary>
    /// Called by a picker row: it updates this slot's image and name, then forwards the instrument
    /// to UIConcert together with this slot's index.
    /// </summary>
    public void SelectedInstrument(Instrument_data instrument)
    {
        instrumentSelected = instrument;
        instrumentImage.sprite = InstrumentDAO.GetInstrumentImage(instrument);
        instrumentNameText.text = InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument) (int) instrument.Id);
        uiConcert.AddInstrumentList(instrument, index);
    }

    public void checkInstrumentSelected() {
    
    }

    /// <summary>
    /// selecteds is indexed by slot, so it needs at least index + 1 entries; -1 at this slot means
    /// no instrument has been chosen for it.
    /// </summary>
    public void RefreshInstruments(int[] selecteds, bool maxCollabsBool)
    {
        instrumentsSelected = selecteds;
        if(selecteds[index] != -1)
        {
            RefreshButton(true);
        }else
        {
            RefreshButton(maxCollabsBool);
        }
    }

    /// <summary>
    /// Puts the placeholder image and "-" back; the selection array and the picker rows are left
    /// unchanged.
    /// </summary>
    public void CleanSelection(bool maxCollabsBool)
    {
        instrumentSelected = null;
        instrumentImage.sprite = instrumentDefaultImage;
        instrumentNameText.text = "-";
        //Solo el propietario siempre tiene Instrumento
        if (index == 0)
        {
            RefreshButton(true);
        }
        else
        {
            RefreshButton(false);
        }
    }
    public void RefreshButton(bool maxCollabsBool)
    {
        if (maxCollabsBool)
        {
            instrumentSelectButton.interactable = true;
        }
        else
        {
            instrumentSelectButton.interactable = true;
        }
    }
}
