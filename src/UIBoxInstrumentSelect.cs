/*
 * Drives one selectable instrument tile in a song options list. init and initColab only set the
 * colab flag before the shared initBase, which stores the data and selection state and fills the
 * tile with its name, icon, favourite marker and a zero video count. showAdecuation later colours
 * the quality bars, and completeInfo loads the real video count. A click reports the tile's index
 * to the owning UICollectionSongOptions, through the colab or normal selection method.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBoxInstrumentSelect : MonoBehaviour {

	public Image background;
	public GameObject selected;
	public Image icon;
	public Text numText;
	public Text instrumentText;
	public Image disabled;
	public Image[] calidad;
	/// <summary>
	/// Index 5 is the neutral bar colour, so this array needs at least six entries, plus one entry
	/// per bar index below adecuacion.
	/// </summary>
	public Color32[] colorAdecuation;
	public Image iconFab;
	public GameObject textRandomObj;

	private UICollectionSongOptions uiBox;
	private DAO.Instrument_data instrument;
	private bool isSelected;
	private int index;

	private int instrumentSkill;
	private int adecuacion;

	/// <summary>
	/// Chooses which owner method onClickInstrument calls; it is set by init or initColab.
	/// </summary>
	private bool isColab = false;

	private bool favourite = false;

	private int numVideos = 0;

	public void init(DAO.Instrument_data _instrument, UICollectionSongOptions _uiBox, bool _isSelected, int _index, int _instrumentSkill, int _adecuacion, bool _favourite)
	{
		isColab = false;
		initBase (_instrument, _uiBox, _isSelected, _index, _instrumentSkill, _adecuacion, _favourite);
	}

	public void initColab(DAO.Instrument_data _instrument, UICollectionSongOptions _uiBox, bool _isSelected, int _index, int _instrumentSkill, int _adecuacion, bool _favourite)
	{
		isColab = true;
		initBase (_instrument, _uiBox, _isSelected, _index, _instrumentSkill, _adecuacion, _favourite);
	}

	private void initBase(DAO.Instrument_data _instrument, UICollectionSongOptions _uiBox, bool _isSelected, int _index, int _instrumentSkill, int _adecuacion, bool _favourite)
	{
		uiBox = _uiBox;
		instrument = _instrument;
		instrumentSkill = _instrumentSkill;
		isSelected = _isSelected;
		index = _index;
		favourite = _favourite;
		adecuacion = _adecuacion;

		selected.SetActive(isSelected);

		prepareUI();
	}

	private void prepareUI()
	{
		// The count starts at 0 until completeInfo runs, so a click before then reports 0 videos.
		numVideos = 0;
		numText.text = numVideos.ToString();
		// The numeric Id is cast through int to the InstrumentDAO.Instrument enum to look up the
		// display name.
		instrumentText.text = InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)(int)instrument.Id);

		icon.sprite = InstrumentDAO.GetInstrumentImage(instrument);

		iconFab.gameObject.SetActive (favourite);

		disabled.gameObject.SetActive(false);
		textRandomObj.SetActive(true);

		for(int i=0; i<calidad.Length; i++)
			calidad[i].color = colorAdecuation[5];
	}

	/// <summary>
	/// Marks only this tile as selected; setNotSelected is the way to clear the mark.
	/// </summary>
	public void onClickInstrument()
	{
		selected.SetActive (true);

		if (isColab) {
			uiBox.SelectColabInstrument (index);
		} else {
			uiBox.SelectInstrument (index, numVideos);
		}
	}

	public void setNotSelected()
	{
		selected.SetActive (false);
	}

	public void showAdecuation()
	{
		for (int i = 0; i < calidad.Length; i++)
			calidad [i].gameObject.SetActive (true);
		for (int i = 0; i < calidad.Length; i++)
		{
			// The first adecuacion bars take their own slot colour, and the rest stay neutral. For
			// example, adecuacion 3 with 5 bars colours bars 0 to 2 and leaves bars 3 and 4
			// neutral.
			if (i < adecuacion)
				calidad[i].color = colorAdecuation[i];
			else
				calidad[i].color = colorAdecuation[5];
		}

		textRandomObj.SetActive(false);
	}

	public void completeInfo(VideoMaker.VideoType type, DAO.Music_song song)
	{
		// Counts existing videos for this song, type and instrument Id; the result is truncated to
		// int and is also what the next click reports.
		numVideos = (int)ChannelDAO.GetNumberVideosSameExtraID (song.Id, type, instrument.Id, "2");
		numText.text = numVideos.ToString();
	}
}
