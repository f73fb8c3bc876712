/*
 * Runs a three-step concert creation screen: pick a venue tab, name, type, genre, song, date,
 * price and recording option, then assign instruments to collaborators, then confirm. Each opening
 * resets every control through InitializeData, and a concert handed in beforehand with
 * setPredefinedConcert instead locks and prefills the form. Dropdowns keep a placeholder at option
 * 0, so a dropdown value n maps to element n-1 of the matching array or list, and 0 means nothing
 * chosen. Choices build up in shared fields: slot arrays for collaborators and instruments, the
 * type position, the venue tab and the difficulty. ConcertCreate turns these into a saved event,
 * concert data and agenda rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DAO;
using Event = DAO.Event;

public class UIConcert : UIGenericScreen
{
	/// <summary>
	/// Box i on the collaborators step shows collaboratorsList[i], so slot indexes in the selection
	/// arrays line up with this list.
	/// </summary>
	private List<YoutuberController> collaboratorsList;
	/// <summary>
	/// Owned genres in dropdown order; genre dropdown value n (n ≥ 1) reads element n-1.
	/// </summary>
	private MusicLibraryDAO.MusicSongGenre[] musicSongGenreRel;
	/// <summary>
	/// Songs behind the song dropdown; song dropdown value n (n ≥ 1) reads element n-1.
	/// FiltroCancionPorGenero replaces it whenever a genre is chosen.
	/// </summary>
	private Music_songs musicSongsList;

	#region Step Settings Variables

	[Header ("Settings Concert")]
	public GameObject StepOneObject;
	public InputField nameConcertInputField;
	public Button randomNameConcertButton;
	public Toggle[] typeConcertToggle;
	public Text[] titleConcertText;
	public Text[] collabsRequireText;
	public Text[] publicConcertText;
	public Text[] priceConcertText;
	public Dropdown musicSongGenreDropdown;
	public Dropdown musicSongsDropdown;
	public Dropdown dateDropdown;
	public Dropdown priceDropdown;
	public Dropdown preorderDropdown;
	public GameObject[] activeDropdown;
	public Text recConcertText;
	public GameObject recHover;
	public Toggle recConcertToggle;
	public Slider difficultySlider;
	public Button nextButton;
	public Text dificultadText;
	public int Dificultad = 0;
	public GameObject dificulty1;
	public GameObject dificulty2;
	public GameObject dificulty3;
	public Sprite emptyGenere;
	#endregion

	#region Step Collaborators Variables
	[Header ("Settings Collaborators")]
	public GameObject StepTwoObject;
	public GameObject[] infoCollaboratorBox;
	public Button createButton;
	/// <summary>
	/// Five slots holding the instrument Id picked for each collaborator box, or -1 when the slot
	/// is empty.
	/// </summary>
	private int[] instrumentsSelected;
	/// <summary>
	/// Five slots holding the collaborator ID for each box that has an instrument, or -1 when the
	/// slot is empty.
	/// </summary>
	private int[] collabsSelected;

    [Header("Legend")]
    public GameObject randomButton;

    int[] concertPrices;
	int[] concertDatesInWeeks;
	/// <summary>
	/// Recomputed by CheckMaxCollabsSelected: true while fewer collaborators are picked than the
	/// concert type requires. Passed on to the boxes.
	/// </summary>
	bool maxCollabsBool = false;
	int maxCollabsRequired = 0;
	int numCollabsSelected = 0;

	[Header("New screnn settings")]

	public GameObject paso1;
	public GameObject paso2;
	public GameObject paso3;
	public Text TabTitle;
	public Sprite[] localesImages;
	public Text MusicosText;
	public Text AforoText;
	public Text AlquilerText;
	public Image PlaceImage;
	public Button CreateButton2;
	/// <summary>
	/// Venue tab shown on the left side, cycled by RBClick and LBClick. ConcertCreate also uses it
	/// to choose the event data type.
	/// </summary>
	private int index = 0;
	[HideInInspector]
	public int genreSelected;
	/// <summary>
	/// Concert type toggle position (0 to 2), used as the index into the ConcertDAO record and
	/// venue price arrays.
	/// </summary>
	private int posToggle;

	#endregion

	#region Magic Methods

	void OnEnable()
	{
		// Cancel is subscribed in In rather than here; OnDisable removes both.
		InputEventManager.OnAlt1 += OnClickGenerateRandomName;

		InputEventManager.OnTabRight += RBClick;
		InputEventManager.OnTabLeft += LBClick;

	}


	public override void OnDisable()
	{
		base.OnDisable();
		InputEventManager.OnCancel -= ButtonClose;
		InputEventManager.OnAlt1 -= OnClickGenerateRandomName;
		InputEventManager.OnTabRight -= RBClick;
		InputEventManager.OnTabLeft -= LBClick;
	}

	protected override void FillData()
	{
        // While the game is still loading, the controls are left untouched.
        if(Game.instance.loading == true)
            return;

        InitializeData();

		GamepadGUIController.instance.ResetPanel();
	}

	/// <summary>
	/// Moves the venue tab right and wraps around. The highest reachable tab depends on the
	/// player's ranking against two balance thresholds. With thresholds 10 and 25: rank 5 gives
	/// maxindex 2 (tabs 0→1→2→0), rank 15 gives maxindex 1, and rank 30 gives maxindex 0, so the
	/// tab stays on 0.
	/// </summary>
	public void RBClick()
    {
		int unlock2Rank = 10;
		int unlock3Rank = 25;
		unlock2Rank = (int)DAOExcel.Game_balance.music_concert_unlock_2.Value;
		unlock3Rank = (int)DAOExcel.Game_balance.music_concert_unlock_3.Value;
		int rank = YoutuberDAO.GetRanking(Engine.Get().youtuber.data);
		Debug.Log("ranking organicer:" + rank);

		int maxindex = 0;
		if (rank < unlock2Rank)
			maxindex = 2;
		else if (rank < unlock3Rank)
			maxindex = 1;

		if (index < maxindex )
		{
			index += 1;
			loadLeftside(index);
		}
		else
        {
            if (index == maxindex)
                index = 0;
            loadLeftside(index);
        }
		Debug.Log("Right TAb:" + index+ " maxindex:"+maxindex );

	}
	/// <summary>
	/// Moves the venue tab left, using the same ranking limit as RBClick. From tab 0 it wraps to
	/// maxindex.
	/// </summary>
	public void LBClick()
	{
		int unlock2Rank = 10;
		int unlock3Rank = 25;
		unlock2Rank = (int)DAOExcel.Game_balance.music_concert_unlock_2.Value;
		unlock3Rank = (int)DAOExcel.Game_balance.music_concert_unlock_3.Value;
		int rank = YoutuberDAO.GetRanking(Engine.Get().youtuber.data);
		Debug.Log("ranking organicer:" + rank);
		int maxindex = 0;
		if (rank < unlock2Rank)
			maxindex = 2;
		else if (rank < unlock3Rank)
			maxindex = 1;



		if (index > 0 ){
			index -= 1;
			loadLeftside(index);
		}
		else
        {
            if (index == 0)
                index = maxindex;
            loadLeftside(index);
        }
		Debug.Log("Left TAb:" + index + " maxindex:" + maxindex);
	}

	/// <summary>
	/// Venue info is only refreshed while step one is visible. The tab index picks the image, a
	/// title key numbered from 1, and the member limit, capacity and rent from the parallel
	/// ConcertDAO arrays.
	/// </summary>
	private void loadLeftside(int index)
    {
		if (StepOneObject.activeSelf)
		{
			PlaceImage.sprite = localesImages[index];
			TabTitle.text = LocaleManager.getLiteral("titulo_Concierto_" + (index + 1));
			MusicosText.text = LocaleManager.formatNumber(ConcertDAO.concertMaxMembers[index].ToString());
			AforoText.text = LocaleManager.formatNumber(ConcertDAO.concertSalaCapacity[index].ToString());

			AlquilerText.text = LocaleManager.formatMoneyShort(ConcertDAO.concertSalaPrice[index],1).ToString();
        }
	}

	/// <summary>
	/// Runs only while the random-name button is visible. With no genre chosen it asks for a name
	/// with genre 0; otherwise it uses the selected genre's value.
	/// </summary>
	public void OnClickGenerateRandomName()
	{
        if (randomButton.activeSelf)
        {
            int genre = 0;
            if (musicSongGenreDropdown.value != 0)
            {
                genre = (int)musicSongGenreRel[musicSongGenreDropdown.value - 1];
            }
            nameConcertInputField.text = MusicLibraryDAO.getRandomName(genre);
            CreateButton2.interactable=true;
        }
    }

	/// <summary>
	/// Turns the second create button on once a name exists; clearing the name later does not turn
	/// it back off.
	/// </summary>
	public void OnChangeValues()
	{
		if (nameConcertInputField.text != string.Empty && nameConcertInputField.text.Length > 0)
			CreateButton2.interactable = true;
	}

	/// <summary>
	/// Handles cancel differently for each step. If the gamepad cursor sits inside this screen on
	/// anything other than an instrument box, it does nothing, and the same holds during the
	/// tutorial. On step two, cancelling on an instrument box only closes that box's instrument
	/// list.
	/// </summary>
	public void ButtonClose()
	{
		Selectable selected = GamepadGUIController.instance.GetSelectedItem();
		UIConcertInstrumentBox uIConcertInstrumentBox = null;

		if (selected != null)
			uIConcertInstrumentBox = selected.GetComponent<UIConcertInstrumentBox>();

		if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(gameObject) && uIConcertInstrumentBox == null)
			return;

		if (Engine.Get().tutorial.istutorialActive) return;

		if (StepOneObject.activeSelf)
		{
			Out();
		}
		else if (StepTwoObject.activeSelf)
		{
			if (selected != null)
			{
				if (uIConcertInstrumentBox != null)
				{
					UIConcertCollaboratorBox parentUIConcertCollaboratorBox = uIConcertInstrumentBox.transform.GetComponentInParent<UIConcertCollaboratorBox>();

					if (parentUIConcertCollaboratorBox != null)
						parentUIConcertCollaboratorBox.HideInstrumentsBox();
				}
				else
				{
					Back();
					GamepadGUIController.instance.ResetCursor();
				}
			}
			else if (!InputEventManager.IsGamePadControlled)
			{
				Back();
			}
		}
		else if (paso3.activeSelf)
		{
			Back();
			GamepadGUIController.instance.ResetCursor();
		}


	}

	/// <summary>
	/// Data is refilled on every opening before the callback runs, so the callback sees reset
	/// controls.
	/// </summary>
	public override void In (UIGenericScreen.delegate_InFinished callback = null)
	{
		base.In ();
		FillData();
		if (callback != null) {
			callback();			
		}
		InputEventManager.OnCancel += ButtonClose;
	}

	public override void Out (UIGenericScreen.delegate_OutFinished callback = null)
	{
		base.Out ();

		// Clearing this makes the next opening a fresh concert unless setPredefinedConcert is
		// called again before In.
		predefinedConcert = null;

		if (callback != null) {
			callback();
		}
	}
    #endregion

	#region Steps Methods/Functions

	/// <summary>
	/// Returns every control to a blank step one. It needs collaboratorsList to be set already,
	/// because concertTypeSelected reads it.
	/// </summary>
	void DefaultSettings ()
	{
        // Five slots, matching the five collaborator boxes; -1 marks an empty slot.
        instrumentsSelected = new int[5] { -1, -1, -1, -1, -1 };
		collabsSelected = new int[5] { -1, -1, -1, -1, -1 };

		StepOneObject.SetActive (true);
		nameConcertInputField.text = string.Empty;
		typeConcertToggle [0].isOn = true;
		recConcertToggle.isOn = false;
		nextButton.interactable = false;

		StepTwoObject.SetActive (false);
		paso3.SetActive(false);
		createButton.interactable = false;
		CreateButton2.interactable = false;


		// Each dropdown gets a "none" entry at option 0, so the real options added later start at
		// value 1.
		dateDropdown.value = 0;
		dateDropdown.options.Clear ();
		dateDropdown.captionText.text = LocaleManager.getLiteral("_elige_fecha");
		dateDropdown.options.Add (new Dropdown.OptionData () { text = LocaleManager.getLiteral ("none") });
		priceDropdown.value = 0;
		priceDropdown.options.Clear ();
		priceDropdown.captionText.text = LocaleManager.getLiteral("_elige_precio");
		priceDropdown.options.Add (new Dropdown.OptionData () { text = LocaleManager.getLiteral ("none") });
		musicSongGenreDropdown.value = 0;
		musicSongGenreDropdown.options.Clear ();
		musicSongGenreDropdown.captionText.text = LocaleManager.getLiteral("_elige_estilo");
		musicSongGenreDropdown.options.Add (new Dropdown.OptionData () { text = LocaleManager.getLiteral ("none") });
		preorderDropdown.gameObject.SetActive(false);

		
		// The song list gets no placeholder here; FiltroCancionPorGenero adds one when it fills
		// the list for a genre.
		musicSongsDropdown.value = 0;
		musicSongsDropdown.options.Clear ();
		musicSongsDropdown.captionText.text = LocaleManager.getLiteral("_elige_cancion");
		musicSongsDropdown.gameObject.SetActive (false);
		difficultySlider.value = 0;

        concertTypeSelected (0);

		posToggle = 0;
		toClear = false;
		nameConcertInputField.interactable = true;
		randomNameConcertButton.gameObject.SetActive(false);
		typeConcertToggle [0].interactable = true;
		typeConcertToggle [1].interactable = true;
		typeConcertToggle [2].interactable = true;
		// Until the concert tutorial is done, only the first concert type can be chosen.
		if (!Engine.Get().tutorial.IsCompleted<TutorialStateCrearConcierto> ()) {
			typeConcertToggle [1].interactable = false;
			typeConcertToggle [2].interactable = false;
		}
		dateDropdown.interactable = true;
		priceDropdown.interactable = true;

		if (Engine.Get ().talentController.talentTree.getProgress (TalentTree.TalentType.ConcertLive)) {
			recConcertToggle.interactable = true;
			string price = LocaleManager.formatMoneyShortDigits (ConcertDAO.concertRecordPrice [posToggle], 0, 3);
			recConcertText.text = LocaleManager.getLiteral ("concert_creator_7", "price", price);
		} else {
			recConcertToggle.interactable = false;
			recConcertText.text ="-";
		}

        for (int i = 0; i < activeDropdown.Length; i++)
        {
            activeDropdown[i].SetActive(false);
        }
		// In the Casa6 scene the type is forced to the third toggle and locked.
		if(Loader.ActualScene == Loader.Escenario.Casa6)
        {
			typeConcertToggle[0].interactable = false;
			typeConcertToggle[1].interactable = false;
			typeConcertToggle[2].interactable = false;
			typeConcertToggle[2].isOn = true;
		}

	}

	private Concert_data predefinedConcert = null;

	/// <summary>
	/// Must be called before In so that InitializeData prefills from this concert; Out clears it
	/// again.
	/// </summary>
	public void setPredefinedConcert(Concert_data concert)
    {
		predefinedConcert = concert;
	}

	/// <summary>
	/// The order matters: DefaultSettings needs the collaborators, FillConcertData needs the owned
	/// genres, and the predefined prefill sets dropdown values that only exist once FillConcertData
	/// has added the options.
	/// </summary>
	void InitializeData()
	{
		collaboratorsList = Engine.Get().collaborators.Get ();

		DefaultSettings ();

        musicSongGenreRel = MusicLibraryDAO.GetGeneresOwned();

        // --step1--// Rellena los datos de la concierto
        FillConcertData ();

		// --step2--// Rellena los datos de los colaboradores
		FillDataCollaborators ();

        index = 0;
        loadLeftside(0);

        if (predefinedConcert != null)
        {
			fillPredefinedInfo();
        }
        dificulty1.SetActive(true);
        dificulty2.SetActive(false);
        dificulty3.SetActive(false);
    }

    /// <summary>
    /// Locks the form to the predefined event. The type toggle is found by taking 26 from the event
    /// Id, which reverses the 26 + posToggle set in ConcertCreate. Date option 1 is the first real
    /// date, and the price option comes from MathFuncs.RandomRange(3,7).
    /// </summary>
    private void fillPredefinedInfo()
    {
		// SET TYPE
        Event evento = EventDAO.GetEventByParam1((int)predefinedConcert.Id);
        nameConcertInputField.text = evento.Name;
		nameConcertInputField.interactable = false;
		randomNameConcertButton.gameObject.SetActive(false);
		typeConcertToggle [0].interactable = false;
		typeConcertToggle [1].interactable = false;
		typeConcertToggle [2].interactable = false;
		typeConcertToggle[evento.Id_event-26].isOn = true;
		dateDropdown.interactable=false;
		dateDropdown.value = 1;
		priceDropdown.interactable=false;
		priceDropdown.value = MathFuncs.RandomRange(3,7);

		activeDropdown[1].SetActive(true);
		activeDropdown[2].SetActive(true);
		activeDropdown[3].SetActive(true);
		activeDropdown[5].SetActive(true);
		recConcertToggle.interactable = false;

		fillSavedInfo();    
    }

	private bool toClear;

	/// <summary>
	/// Decides whether the saved lineup can be reused. toClear is set when any member other than
	/// the player has a friend relation other than 4, when any saved instrument is not owned, or
	/// when the song is not owned. If there are no saved instruments it returns early and leaves
	/// toClear false.
	/// </summary>
	private void fillSavedInfo()
    {
		toClear = false;
		YoutuberController[] members = ConcertDAO.GetConcertPlayers(predefinedConcert, true);
		Instrument_data[] instruments = ConcertDAO.GetConcertInstruments(predefinedConcert);

		if (instruments.Length == 0) return;
		for (int i = 0; i < members.Length; i++)
		{
			if (members[i].GetID() != Engine.Get().youtuber.GetID()) {
				if (FriendData.GetByYoutuber(members[i].GetID()).Relation != 4) {
					toClear = true;
				}
			}
		}

		for (int i = 0; i < instruments.Length; i++)
        {
            if (!InstrumentDAO.IsInstrumentOwned((int) instruments[i].Id))
            {
                toClear = true;
			}
		}

		// Member i is paired with instrument i, so the two arrays are expected to be in the same
		// order.
		if (!toClear)
		{
			for (int i = 0; i < members.Length; i++)
			{
				infoCollaboratorBox[i].GetComponent<UIConcertCollaboratorBox>().InitializeData(this, members[i], true, i);
				infoCollaboratorBox[i].GetComponent<UIConcertCollaboratorBox>().SelectedInstrument(instruments[i]);
			}
		}
		Music_song song = MusicLibraryDAO.GetSongForID(predefinedConcert.Song);
        if (song != null)
        {
            Music_song_owned songOwned = MusicSongsOwnedDAO.GetSongOwnedById((int)song.Id);
            if (songOwned == null)
            {
                toClear = true;
			}
			else
			{
	            // The +1 skips the placeholder option, giving the dropdown value for this genre.
	            for (int i = 0; i < musicSongGenreRel.Length; i++)
	            {
	                if ((int)musicSongGenreRel[i] == song.Id_genre)
	                    musicSongGenreDropdown.value = i + 1;
	            }

				// The song is looked up in whatever musicSongsList holds at this point; if it is
				// absent, the song dropdown stays unchanged.
				for (int i = 0; i < musicSongsList.Count; ++i)
				{
					if (musicSongsList[i].Id == song.Id)
					{
						musicSongsDropdown.value = i + 1;
						musicSongsDropdown.gameObject.SetActive(true);
					}
				}
			}
		}

        if (toClear)
			setNotAssisting();
	}

	/// <summary>
	/// Marks the predefined event as unpaid and resyncs the events so the change is picked up.
	/// </summary>
	private void setNotAssisting()
	{
		Event evento = EventDAO.GetEventByParam1((int)predefinedConcert.Id);
		evento.Payed=0;
		evento.Save();

		Engine.Get().events.SyncEvents();
	}

    /// <summary>
    /// Shows a marker for each step-one field that has a value. Next becomes available only when
    /// genre, date, price and song are all chosen; the name is not required.
    /// </summary>
    public void CheckStepOne()
    {

        for (int i = 0; i < activeDropdown.Length; i++)
        {
            activeDropdown[i].SetActive(false);
        }

        if (musicSongGenreDropdown.value != 0)
        {

            activeDropdown[0].SetActive(true);
        }
        if (dateDropdown.value != 0)
        {
            activeDropdown[1].SetActive(true);
        }
        if (priceDropdown.value != 0)
        {
            activeDropdown[2].SetActive(true);
        }
        if (musicSongsDropdown.value != 0)
        {
            activeDropdown[4].SetActive(true);
        }
        if (nameConcertInputField.text != string.Empty)
        {
            activeDropdown[5].SetActive(true);
        }
        if (musicSongGenreDropdown.value != 0 && dateDropdown.value != 0 && priceDropdown.value != 0 && musicSongsDropdown.value != 0)
        {
            nextButton.interactable = true;                      
        }
        else
        {
            nextButton.interactable = false;
        }
        setDificuty();
    }

    /// <summary>
    /// The bounds check skips value 0 (no song) and any value beyond the list. Difficulty 0 shows
    /// low, 1 shows medium, and anything else shows high, with exactly one of the three indicators
    /// active.
    /// </summary>
    private void setDificuty()
    {

        if (musicSongsList != null && musicSongsDropdown.value - 1 >= 0 && musicSongsList.Count > musicSongsDropdown.value - 1 )
        {
            Dificultad = Engine.Get().audioCore.CheckDificultad(musicSongsList[musicSongsDropdown.value - 1]);
            if (Dificultad == 0)
            {
                dificultadText.text = LocaleManager.getLiteral("_dificultad_Baja");
                dificulty1.SetActive(true);
                dificulty2.SetActive(false);
                dificulty3.SetActive(false);
            }
            else if (Dificultad == 1)
            {
                dificultadText.text = LocaleManager.getLiteral("_dificultad_Media"); ;
                dificulty1.SetActive(false);
                dificulty2.SetActive(true);
                dificulty3.SetActive(false);
            }
            else
            {
                dificultadText.text = LocaleManager.getLiteral("_dificultad_Alta"); ;
                dificulty1.SetActive(false);
                dificulty2.SetActive(false);
                dificulty3.SetActive(true);
            }
        }
    }

    /// <summary>
    /// In Casa6, before narrative step 37 is completed, creation needs an instrument in all five
    /// slots. Otherwise an instrument in slot 0 is enough.
    /// </summary>
    void CheckCreate ()
	{
		if (Loader.ActualScene == Loader.Escenario.Casa6 && !Engine.Get ().narrativa.IsPasoCompleted (37))
        {
			int selected = 0;
			for (int i = 0; i < instrumentsSelected.Length; i++)
			{
				if (instrumentsSelected[i] != -1)
					selected++;
			}
			if (selected >= 5)
			{
				createButton.interactable = true;
			}
			else
			{
				createButton.interactable = false;
			}
		}
		else
		{
			if (instrumentsSelected [0] != -1)
				createButton.interactable = true;
			else
				createButton.interactable = false;
		}
	}

	/// <summary>
	/// Types 0, 1 and 2 require 1, 2 and 5 collaborators. Any other value keeps the previous
	/// requirement and position but still clears the selections.
	/// </summary>
	public void concertTypeSelected (int i)
	{
		switch (i) {
		case 0:
				maxCollabsRequired = 1;
			posToggle = i;
			break;
		case 1:
				maxCollabsRequired = 2;
			posToggle = i;
			break;
		case 2:
				maxCollabsRequired = 5;
			posToggle = i;
			break;
		}

		// Only boxes that have a collaborator are cleared, and the selected count starts again
		// from zero.
		for (int i2 = 0; i2 < infoCollaboratorBox.Length; i2++) {
			if (i2 < collaboratorsList.Count) {
				instrumentsSelected [i2] = -1;
				infoCollaboratorBox [i2].GetComponent<UIConcertCollaboratorBox> ().CleanSelection (true);
			}
		}
		numCollabsSelected = 0;
	}

	/// <summary>
	/// CheckCreate runs first so the create button is correct when step two appears. An open
	/// tutorial popup is confirmed before the tutorial objective is completed.
	/// </summary>
	public void Next ()
	{
		CheckCreate ();
		StepOneObject.SetActive (false);
		StepTwoObject.SetActive (true);

		if (UIController.instance != null && UIController.instance.tutorial.popup.activeInHierarchy)
            UIController.instance.tutorial.ButtonPopupOK();

		Engine.Get ().tutorial.CompleteObjective (TutorialState.EObjective.CrearConciertoSiguiente);

		checkSelectedsAnimation();
	}

	public void Next2()
	{

		StepOneObject.SetActive(false);
		StepTwoObject.SetActive(false);
		paso3.SetActive(true);

		randomNameConcertButton.gameObject.SetActive(false);
		GamepadGUIController.instance.ResetPanel();
	}

	/// <summary>
	/// For a reusable predefined lineup, asks every box to show its preselected instrument.
	/// </summary>
	void checkSelectedsAnimation()
	{
		if (predefinedConcert != null && !toClear) {
			for (int i = 0; i < infoCollaboratorBox.Length; i++)
				infoCollaboratorBox[i].GetComponent<UIConcertCollaboratorBox>().checkInstrumentSelected();
		}
	}

	/// <summary>
	/// Steps back by one: step two to step one, or step three to step two. On step one it does
	/// nothing.
	/// </summary>
	public void Back ()
	{
		if (StepTwoObject.activeSelf)
		{
			StepOneObject.SetActive(true);
			StepTwoObject.SetActive(false);
			paso3.SetActive(false);
			return;
		}
		if (paso3.activeSelf)
		{
			StepOneObject.SetActive(false);
			StepTwoObject.SetActive(true);
			paso3.SetActive(false);
			return;
		}
	}

	List<bool> DropdownSelectable;
	/// <summary>
	/// Index i follows musicSongGenreRel, without the placeholder, so it matches genre dropdown
	/// option i+1.
	/// </summary>
	public bool IsSelectableSongGenre (int i)
	{
		return DropdownSelectable [i];
	}

	/// <summary>
	/// Caps the song dropdown entries; entry i+1 still maps to musicSongsList[i] because the list
	/// is only cut at the end.
	/// </summary>
	private int MAX_SONGS = 12;

	/// <summary>
	/// Genres with no owned songs still get an option but show the emptyGenere image and are marked
	/// not selectable. After the loop, musicSongsList holds the songs of the last genre queried.
	/// </summary>
	void FillConcertData ()
	{
		concertPrices = ConcertDAO.GetConcertPrices ();
		concertDatesInWeeks = ConcertDAO.concertDatesInWeeks;

		DropdownSelectable = new List<bool> ();

		for (int i = 0; i < musicSongGenreRel.Length; i++)
		{
			Dropdown.OptionData newOption = new Dropdown.OptionData();
			newOption.text = MusicLibraryDAO.getGenreName(musicSongGenreRel[i]);
			musicSongsList = MusicLibraryDAO.GetOwnedSongs(0, -1, (int)musicSongGenreRel[i]);
			if (musicSongsList.Count == 0) {
				newOption.image = emptyGenere;
				DropdownSelectable.Add (false);
			} else {
				DropdownSelectable.Add (true);
			}
			musicSongGenreDropdown.options.Add (newOption);
		}

		for (int i = 0; i < concertDatesInWeeks.Length; i++) {
			dateDropdown.options.Add(new Dropdown.OptionData() { text = LocaleManager.getLiteral("_concert_date_weeks", "num", concertDatesInWeeks[i].ToString()) });
		}

		for (int i = 0; i < concertPrices.Length; i++) {
			priceDropdown.options.Add (new Dropdown.OptionData () { text = LocaleManager.formatMoneyShortDigits (concertPrices [i], 0, 3) });
		}
	}

	/// <summary>
	/// Updates the recording cost label for the current concert type, but only when recording is
	/// available.
	/// </summary>
	public void RefreshRecordPrice ()
	{
		if (recConcertToggle.interactable)
		{
			string price = LocaleManager.formatMoneyShortDigits(ConcertDAO.concertRecordPrice[posToggle], 0, 3);
			recConcertText.text = LocaleManager.getLiteral("concert_creator_7", "price", price);
		}
	}



	/// <summary>
	/// Rebuilds the song dropdown for the chosen genre: a "none" entry followed by up to MAX_SONGS
	/// owned song names. If the genre has no songs, the dropdown is disabled and shows a message;
	/// choosing no genre hides it.
	/// </summary>
	public void FiltroCancionPorGenero ()
	{
		if (musicSongGenreDropdown.value != 0) {


            
            int songGenre = (int)musicSongGenreRel [musicSongGenreDropdown.value - 1];
       
			genreSelected = songGenre;

			musicSongsList = MusicLibraryDAO.GetOwnedSongs (0, -1, songGenre);

			musicSongsDropdown.gameObject.SetActive (true);
			musicSongsDropdown.value = 0;
			musicSongsDropdown.options.Clear ();
			if (musicSongsList.Count != 0)
			{				
				musicSongsDropdown.interactable = true;
				musicSongsDropdown.captionText.text = LocaleManager.getLiteral("_elige_cancion");
				musicSongsDropdown.options.Add (new Dropdown.OptionData () { text = LocaleManager.getLiteral ("none") });
				for (int i = 0; i < musicSongsList.Count && i < MAX_SONGS; i++)
				{

					musicSongsDropdown.options.Add (new Dropdown.OptionData () { text = musicSongsList [i].Name });
                }
			}
			else
			{
                
				musicSongsDropdown.interactable = false;
				musicSongsDropdown.captionText.text = LocaleManager.getLiteral("_no_tienes_canciones");
			}
		} else {
			musicSongsDropdown.gameObject.SetActive (false);
		}
	}
		
	/// <summary>
	/// Slot 0 is always enabled. Slot 1 is enabled with the Dueto or RockBand talent, and slots 2
	/// and up only with RockBand. Boxes without a collaborator are set up empty under the same
	/// rules.
	/// </summary>
	void FillDataCollaborators ()
	{
		for (int i = 0; i < infoCollaboratorBox.Length; i++)
		{
			if (i < collaboratorsList.Count)
			{
				if (i == 0)
					infoCollaboratorBox[i].GetComponent<UIConcertCollaboratorBox>().InitializeData(this, collaboratorsList[i], true, i);
				else if (i < 2 && Engine.Get().talentController.talentTree.getProgress (TalentTree.TalentType.Dueto))
					infoCollaboratorBox[i].GetComponent<UIConcertCollaboratorBox>().InitializeData(this, collaboratorsList[i], true, i);
				else if (Engine.Get().talentController.talentTree.getProgress (TalentTree.TalentType.RockBand))
					infoCollaboratorBox[i].GetComponent<UIConcertCollaboratorBox>().InitializeData(this, collaboratorsList[i], true, i);
				else
					infoCollaboratorBox[i].GetComponent<UIConcertCollaboratorBox>().InitializeData(this, collaboratorsList[i], false, i);
			}
			else
			{
				if (i < 2 && Engine.Get ().talentController.talentTree.getProgress (TalentTree.TalentType.Dueto))
					infoCollaboratorBox[i].GetComponent<UIConcertCollaboratorBox>().InitializeDataEmpty(true);
				else if (Engine.Get ().talentController.talentTree.getProgress (TalentTree.TalentType.RockBand))
					infoCollaboratorBox[i].GetComponent<UIConcertCollaboratorBox>().InitializeDataEmpty(true);
				else
					infoCollaboratorBox[i].GetComponent<UIConcertCollaboratorBox>().InitializeDataEmpty(false);
			}
		}
	}
	
	void CheckMaxCollabsSelected ()
	{
		if (numCollabsSelected < maxCollabsRequired)
		{
			maxCollabsBool = true;
		}
		else
		{
			maxCollabsBool = false;
		}
	}

	/// <summary>
	/// Assigns an instrument to slot index, keeping each instrument on a single slot. The count
	/// rises only up to the type's requirement. Any other slot holding the same instrument is
	/// cleared and counted down. Example with type 2 (five needed): guitar on slot 0 makes the
	/// count 1; guitar on slot 1 raises it to 2, then slot 0 is freed, bringing it back to 1.
	/// </summary>
	public void AddInstrumentList (Instrument_data instrument, int index)
	{
		if (numCollabsSelected < maxCollabsRequired)
			numCollabsSelected++;

		for (int i = 0; i < collaboratorsList.Count; i++)
		{
			if (instrumentsSelected[i] == (int)instrument.Id && i != index)
			{
				numCollabsSelected--;
				CheckMaxCollabsSelected();
				infoCollaboratorBox[i].GetComponent<UIConcertCollaboratorBox>().CleanSelection(maxCollabsBool);
				collabsSelected[i] = -1;
				instrumentsSelected[i] = -1;
			}
		}

		CheckMaxCollabsSelected();
		collabsSelected[index] = collaboratorsList[index].GetID();
		instrumentsSelected[index] = (int)instrument.Id;
		// Every box is refreshed with the full slot array so it can reflect instruments taken
		// elsewhere.
		for (int i = 0; i < collaboratorsList.Count; i++)
		{
			infoCollaboratorBox[i].GetComponent<UIConcertCollaboratorBox>().RefreshInstruments(instrumentsSelected, maxCollabsBool);
		}
		CheckCreate ();
	}

	/// <summary>
	/// Updates the predefined concert if there is one; otherwise builds a new event. Either way the
	/// screen closes at the end, except when money is short.
	/// </summary>
	public void ConcertCreate ()
	{
		if (predefinedConcert != null)
			updatePredefined();
        else
        {
			// The cost is the venue rent for the concert type, plus the recording price when
			// recording is on.
			int price = 0;
			if (recConcertToggle.isOn)
				price += ConcertDAO.concertRecordPrice[posToggle];

			price += ConcertDAO.concertSalaPrice[posToggle];

			bool skipView = Engine.Get().tutorial.IsCompleted<TutorialStateCrearConcierto>();

			// The money check and payment only apply once the concert tutorial is completed;
			// during the tutorial creation is free.
			if (price > Game.instance.GetEngine().Money && skipView)
			{
				if (UIController.instance.IsTherePopupVisible() == false)
				{
					UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("_no_tienes_dinero_alquilar_sala_desc"), null);
				}
				return;
			}

			// Money is subtracted at this point so if we want to cancel in the middle of tutorial (close the game for example) we avoid paying for nothing.
			// Without this, if the player canceled while "conversation bubble" it would still pay.
			if (skipView)
				Engine.Get().PayConcertCreation(price);

			Event Concert = new Event ();
			// The default event Id is 26 plus the type position. It is replaced below by the first
			// event data matching the venue tab, if there is one.
			Concert.Id_event = 26 + posToggle;
			// The chosen date is counted in weeks from today, then moved forward to the first day
			// with no event. Example: today is day 100 and 2 weeks are picked, giving 114; if 114
			// already has an event, 115 is tried, and so on.
			int day = (int)Game.instance.GetEngine ().current_day + ConcertDAO.concertDatesInWeeks [dateDropdown.value - 1] * 7;
			Event possibleConcert = EventDAO.GetEventByDay(day);
			while (possibleConcert != null)
            {
				day += 1;
				possibleConcert = EventDAO.GetEventByDay(day);
            }
			Concert.Day = day;

			Concert.Name = nameConcertInputField.text;
			Concert.Assisted = 0;
			Concert.Dresscode_color = 0;
			Concert.Id_savegame = Engine.GetSavegame ();
			// The price dropdown value minus one gives the ticket price chosen from concertPrices.
			Concert.Cost = concertPrices [priceDropdown.value - 1];
			Concert.Payed = 1;
			Concert.Is_game = 1;
			Concert.Friends_ids = "10_x_x";
			Concert.Dresscode =0;
			
			Event_datas datas = new Event_datas();
			// Uses the venue tab field index, not the type toggle, to pick the Concierto1 to
			// Concierto3 event data.
			switch (index) {
                case 0:
				datas.FillData(o => o.Type == (int)(EventDAO.EType.Concierto1), null,-1,false);
						break;
					case 1:
				datas.FillData(o => o.Type == (int)(EventDAO.EType.Concierto2), null,-1,false);
						break;

					case 2:

				datas.FillData(o => o.Type == (int)(EventDAO.EType.Concierto3), null,-1,false);
						break;
                        
					}
			
			if(datas != null && datas.Count > 0)
				Concert.Id_event = datas [0].Id;

			// OrganizeConcert's result is stored as Param1 and then used as the Id to load the
			// concert data.
			Concert.Param1 = ConcertDAO.OrganizeConcert (Concert, 1, musicSongsList [musicSongsDropdown.value - 1].Id, Dificultad,recConcertToggle.isOn);

			Concert.Save ();
			
			Concert_data concert = ConcertDAO.GetConcertById(Concert.Param1);
			// In Casa6, between narrative steps 36 and 37, the score to beat comes from the
			// narrative balance value.
			if (Loader.ActualScene == Loader.Escenario.Casa6)
            {
				if(Engine.Get().narrativa.IsPasoCompleted(36) && !Engine.Get().narrativa.IsPasoCompleted(37))
                {
					concert.Score_to_beat = DAOExcel.Game_balance_narrativa.Casa6_ConciertoScoreToBeat.Value;
				}
			}
			ConcertDAO.UpdateConcertData(concert, collabsSelected, instrumentsSelected, musicSongsList[musicSongsDropdown.value - 1]);

			// Adds the concert on its day to the agenda, plus a notice createConcertFrequency days
			// from today, and then resyncs the events.
			Engine.Get ().agendaDAO.InsertNewRow(Concert.Day,(int)Game.instance.GetEngine ().current_day,Concert.Name, YoutubersEnums.AgendaDAORowType.evento, Concert.Id.ToString());

			Engine.Get ().agendaDAO.InsertNewRow (Game.instance.GetEngine ().current_day + ConcertDAO.createConcertFrequency,(int)Game.instance.GetEngine ().current_day,LocaleManager.getLiteral ("_nuevo_concierto_disponible"), YoutubersEnums.AgendaDAORowType.aviso, "Noconcierto");
			Engine.Get ().events.SyncEvents ();           


			Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.CrearConciertoFin);
        }
        Out();
    }

    /// <summary>
    /// Marks the existing event as paid and read, then stores the chosen song, difficulty and
    /// lineup on the predefined concert.
    /// </summary>
    private void updatePredefined()
    {
		Event evento = EventDAO.GetEventByParam1((int)predefinedConcert.Id);
		evento.Payed = 1;
		evento.Read = 1;
		evento.Save();

		Engine.Get().events.SyncEvents();
		predefinedConcert.Song = musicSongsList[musicSongsDropdown.value - 1].Id;
		predefinedConcert.Difficulty = Dificultad;

		predefinedConcert.Save();
		ConcertDAO.UpdateConcertData(predefinedConcert, collabsSelected, instrumentsSelected, musicSongsList[musicSongsDropdown.value - 1]);
	}
	#endregion

	/// <summary>
	/// The recording hint only appears when the ConcertLive talent is missing; hideRecHover hides
	/// it unconditionally.
	/// </summary>
	public void checkShowRecHover()
    {
        if (!Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.ConcertLive))
        {
            if (!recHover.activeSelf)
            {
                recHover.SetActive(true);
            }
        }
    }

    public void hideRecHover()
    {
        recHover.SetActive(false);
    }

}
