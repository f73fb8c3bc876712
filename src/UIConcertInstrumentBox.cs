/*
 * Renders one row of the instrument picker. InitializeData stores the instrument, skill amount,
 * genre and selection flag passed in by the collaborator box, then draws the name, image, a 0–100
 * skill slider and coloured genre-adecuation pips. The pips start hidden and the favourite marker
 * starts off; the collaborator box turns them on afterwards through showAdecuation and
 * setFavourite. Clicking the row calls AddInstrument, which hands the instrument back to its
 * collaborator box and closes the picker.
 */
using UnityEngine;
using UnityEngine.UI;
using DAO;

public class UIConcertInstrumentBox : MonoBehaviour {

    private Instrument_data instrument;
    private UIConcertCollaboratorBox infoCollaboratorBox;

    public GameObject instrumentObject;
    public Button instrumentButton;
    public Image instrumentImage;
    public GameObject instrumentFavObject;
    public Image[] instrumentAdecuationImage;
    public Color32[] colorAdecuation;
    public Text instrumentNameText;
    public Text instrumentLevelText;
    public Slider instrumentLevelSlider;
    public GameObject instrumentSelectedObject;

    private bool selected;
    private int genreSelected;
    private float skill;
    private bool favourite;
    public void InitializeData(UIConcertCollaboratorBox _infoCollaboratorBox, Instrument_data _instrument, bool _selected , int _genreSelected, float _skill)
    {
        instrument = _instrument;
        skill = _skill;
        favourite = false;
        genreSelected = _genreSelected;
        infoCollaboratorBox = _infoCollaboratorBox;
        selected = _selected;

        FillInstrumentData(instrument, selected);
    }

    private void FillInstrumentData(Instrument_data instrument, bool selected)
    {
        // The slider is fixed to the range 0–100; the label shows the skill truncated, so 57.8
        // displays as 57 while the slider sits at 57.8.
        instrumentLevelSlider.minValue = 0;
        instrumentLevelSlider.maxValue = 100;

        instrumentNameText.text = InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)(int)instrument.Id);
        instrumentImage.sprite = InstrumentDAO.GetInstrumentImage(instrument);
        instrumentLevelText.text = ((int) skill).ToString();
        instrumentLevelSlider.value = skill;

        instrumentFavObject.SetActive(favourite);
        // calcu is how many pips are filled: pip i takes colorAdecuation[i] when i < calcu,
        // otherwise colorAdecuation[5]. With calcu 2 and four pips, pips 0–1 get their own colours
        // and pips 2–3 get the slot-5 colour, so colorAdecuation needs at least six entries.
        int calcu = InstrumentDAO.GetGenreAdecuation(instrument, genreSelected);
        for (int i = 0; i < instrumentAdecuationImage.Length; i++)
        {
            if (i < calcu)
            {
                instrumentAdecuationImage[i].color = colorAdecuation[i];
            }
            else
            {
                instrumentAdecuationImage[i].color = colorAdecuation[5];
            }
            // Pips are hidden here in every case; showAdecuation reveals them.
            instrumentAdecuationImage[i].gameObject.SetActive(false);
        }

        if (selected == true)
        {
            instrumentSelectedObject.SetActive(true);
        }else
        {
            instrumentSelectedObject.SetActive(false);
        }
    }

    /// <summary>
    /// HideInstrumentsBox runs after SelectedInstrument, so the picker closes only once the choice
    /// is recorded.
    /// </summary>
    public void AddInstrument()
    {
        infoCollaboratorBox.SelectedInstrument(instrument);
        infoCollaboratorBox.HideInstrumentsBox();
    }

    public void setFavourite() {
        favourite = true;
        instrumentFavObject.SetActive(favourite);
    }

    public void showAdecuation() {
        for (int i = 0; i < instrumentAdecuationImage.Length; i++)
        {
            instrumentAdecuationImage[i].gameObject.SetActive(true);
        }
    }

}
