/*
 * Shows one song's details in a collection list row: name, star rating, genre, trend arrow, cover
 * art and, for licensed songs, how many licensed views remain. Init caches the song, its owned
 * record and its label, then prepareUISong fills the licence section and decides whether a renewal
 * is offered. The licence window opens and closes through onClickOpenLicence and
 * onClickCloseLicence, and onClickRenoveLicence pays for the renewal and redraws the row. Selling
 * and closing hand control back to the parent collection screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UICollectionSongInfo : MonoBehaviour
{
	public Image caratula;
	public Image genero;
	public Text nombre;
	public Text remainingViews;
	public Image remainingViewsBar;
	public Text discografica;
	public Image[] stars;
	public GameObject[] trend;
	public Text trendValue;

	public Button botonCrear;
	public Button sellButton;

	[Header("Licencia")]
	public GameObject conLicencia;
	public GameObject sinLicencia;
	public GameObject licenciaWindow;
	public Text licenciaTitle;
	public Text licenciaName;
	public Text licenciaVisualizaciones;
	public Text licenciaButtonText;
	public Image licenciaIcon;
	/// <summary>
	/// Indexed 0 to 2 by prepareUISong: 0 for a healthy share of remaining views, 1 for middling, 2
	/// for low; barviewColors follows the same order.
	/// </summary>
	public Color[] licenseColors;
	public Sprite[] barviewColors;
	public GameObject renewLicenceGo;
	public GameObject openLicenceGo;
	public GameObject closeLicenceGo;


	bool initialized = false;
	bool initializedPhoto = false;
	UISongsCollection parent;


	public DAO.Company_data sDiscografica;
	public DAO.Music_song_owned songOwned;
	public DAO.Music_song song;

	/// <summary>
	/// playerRoyalties comes from the player's current royalty level and fills the licence window;
	/// songRoyalties comes from the song's owned record and drives the bar and the renew threshold.
	/// </summary>
	DAO.Royalty_data playerRoyalties;
	DAO.Royalty_data songRoyalties;


	// Use this for initialization
	public void Init(UISongsCollection _parent, DAO.Music_song s, DAO.Company_data _discografica)
	{
		parent						= _parent;

		if(closeLicenceGo != null)
		{
			closeLicenceGo.SetActive(false);
		}
	
		if(renewLicenceGo != null)
		{
			renewLicenceGo.SetActive(false);
		}

		if(licenciaWindow != null)
		{
			licenciaWindow.SetActive(false);
		}

		// The song and its owned record are only reloaded on the first call or when the song id
		// changes. On the first call song is still null, but the !initialized check short-circuits
		// before song.Id is read.
		if(!initialized || song.Id != s.Id)
		{
			sDiscografica = _discografica;
			song = s;
			songOwned = MusicSongsOwnedDAO.GetSongOwnedById((int)song.Id);
			initialize();

			InitializePhoto();
		}

		initialized = true;

		// The trend result is shifted by one to index the arrows, so -1 selects trend[0], 0
		// selects trend[1] and 1 selects trend[2].
		int current = MusicLibraryDAO.GetCurrentTrending(song, Game.instance.GetEngine().current_day);
        for(int i=0; i<trend.Length; i++)
        {
            trend[i].SetActive(false);
        }

        trend[current+1].SetActive(true);
        trendValue.text = "" + (int)song.Trending_current;


		prepareUISong();

		// While the tutorial is active the sell button is left visible but not clickable.
		if(sellButton!=null)
		{
			if(Engine.Get().tutorial.istutorialActive)
				sellButton.interactable = false;
			else
				sellButton.interactable = true;
		}


		gameObject.SetActive(true);

	}

	void initialize()
	{
		nombre.text		= song.Name;



		int numStars = MusicLibraryDAO.getNumStarsRating(song.Rating);
		for(int i = 0; i < 5; i++)
		{
			if(i < numStars)
			{
				stars[i].enabled = true;
			}
			else
			{
				stars[i].enabled = false;
			}
		}

		genero.sprite	= MusicLibraryDAO.GetGenereSprite(song.Id_genre);

		MusicLibraryDAO.MusicSongGenre[] typs = (MusicLibraryDAO.MusicSongGenre[])System.Enum.GetValues(typeof(MusicLibraryDAO.MusicSongGenre));
		
	}


	void prepareUISong()
	{

		// Composed equal to zero marks a licensed song with a royalty record; any other value
		// shows the unlicensed panel and the youtuber's name in place of a label.
		if(song.Composed==0)
		{
			songRoyalties = MusicLibraryDAO.getRoyaltyData((int)songOwned.Id_royalty);

			remainingViews.text					= LocaleManager.formatNumberShort(songOwned.Remaining_views , 0) + " / " + LocaleManager.formatNumberShort(songRoyalties.Views,0);

			float	viewsPct = 0f;

			if(songRoyalties.Views > 0)
			{
				// The fraction of licensed views left picks the colour, for example 250 of 1000
				// gives 0.25, which is below 0.3 and uses index 2.
				viewsPct 								= (float)songOwned.Remaining_views / (float)songRoyalties.Views ;
				remainingViewsBar.fillAmount			= viewsPct;
				
				if(viewsPct < 0.3f)
				{
					remainingViews.color					= licenseColors[2];
					remainingViewsBar.sprite				= barviewColors[2];
				}
				else if(viewsPct < 0.6f)
				{
					remainingViews.color					= licenseColors[1];
					remainingViewsBar.sprite				= barviewColors[1];
				}
				else
				{
					remainingViews.color					= licenseColors[0];
					remainingViewsBar.sprite				= barviewColors[0];
				}

			}
			else
			{
				// With a zero view allowance the bar is shown full and the colours are left as
				// they were.
				remainingViewsBar.fillAmount			= 1f;
			}


			discografica.text					= LocaleManager.getLiteral(sDiscografica.Name);

			if(botonCrear != null)
			{
				// Renewal is offered once fewer than half the views remain: with 1000 views, 400
				// remaining shows the open button and 500 hides it.
				if(songOwned.Remaining_views >= songRoyalties.Views/2)
				{
					if(openLicenceGo != null)
					{
						openLicenceGo.SetActive(false);
					}
				}
				else
				{
					if(openLicenceGo != null)
					{
						openLicenceGo.SetActive(true);
					}

					if(InputEventManager.IsGamePadControlled && parent.renovarLicenciaPAD != null)
					{
						EventTrigger trigger =	botonCrear.GetComponent<EventTrigger>();
						// The trigger is built only when the button has none, so repeated calls do
						// not stack listeners; onClickRenoveLicence destroys it, which lets a
						// later call build it again.
						if(trigger == null)
						{
							trigger =		botonCrear.gameObject.AddComponent<EventTrigger>();

							EventTrigger.Entry entry = new EventTrigger.Entry();
							entry.eventID				= EventTriggerType.Select;
							
							entry.callback.AddListener( (data)=>{
								parent.renovarLicenciaPAD.SetActive(true);
							});
							trigger.triggers.Add(entry);
							
							
							
							entry = new EventTrigger.Entry();
							entry.eventID				= EventTriggerType.Deselect;
							
							entry.callback.AddListener( (data)=>{
								// Moving gamepad focus off the button also closes an open licence
								// window before the hint is hidden.
								if(licenciaWindow.activeInHierarchy)
									onClickCloseLicence();
								
								parent.renovarLicenciaPAD.SetActive(false);
							});
							trigger.triggers.Add(entry);
							
						}
					}
				}
			}
			

			discografica.gameObject.SetActive(true);
			conLicencia.SetActive(true);
			sinLicencia.SetActive(false);

		}
		else
		{
			conLicencia.SetActive(false);
			sinLicencia.SetActive(true);
			discografica.text				= Engine.Get().youtuber.name;
		}
	}


	public void OpenSellMenu()
	{
		if (Engine.Get ().tutorial.istutorialActive)
			return;

		CloseScreen();
		UISellItem.wantToSellType = UISellItem.SellType.Song;
		UISellItem.sellId 		= song.Id;
		UISellItem.gameImage	= caratula.sprite;

		UIController.instance.ShowScreen(UIController.EPopup.SellItem);
	}


	public void OnOK()
	{
		// The same confirm action creates content while the licence window is closed and renews
		// the licence while it is open.
		if(!licenciaWindow.activeSelf)
            parent.OnButtonCreate(this);
        else
            onClickRenoveLicence();
    }


    public void CloseScreen()
    {
		// Closing is skipped while the gamepad controller is focused inside the parent collection,
		// and during the tutorial.
		if(GamepadGUIController.instance != null && parent != null && GamepadGUIController.instance.InItem(parent.gameObject))
		{
			return;
		}

		if (Engine.Get ().tutorial.istutorialActive)
			return;

		// Only the first queued collection order of player 0 is cancelled before the parent screen
		// is left.
		OrderQueue earningsOrder = Game.instance.player[0].actionQueue.Find(o => o.order == EOrderActions.OA_Collection);
		if (earningsOrder != null)
		{
			Game.instance.player[0].CancelCurrentAction (earningsOrder.id);
		}
		
		parent.Out(null);
    }



	public void InitializePhoto()
	{
		CaratulaGenerator.Instance.GetCaratulaForSong(
		song,
		caratula,
		(tex, data)=>{


			// The sprite rect starts at the texture's bottom-left and stops 28 pixels short of its
			// full height.
			Sprite newSprite = Sprite.Create((Texture2D)tex, new Rect(0,0, tex.width, tex.height - 28), new Vector2(0, 0), 128.0f);
			(data as Image).sprite = newSprite;

		},
		true
		);


		initializedPhoto = true;
	}


	public void onClickOpenLicence()
	{
		licenciaWindow.SetActive(true);
		// The window shows the player's current royalty level, not the song's own royalty record,
		// while the renewal price is taken from song.Price.
		playerRoyalties = MusicLibraryDAO.getRoyaltyData(MusicLibraryDAO.getRoyaltyLevel());
		licenciaTitle.text						= LocaleManager.getLiteral(playerRoyalties.Name);
		licenciaVisualizaciones.text			= LocaleManager.getLiteral("views") + ": " + LocaleManager.formatNumberShort(playerRoyalties.Views,0);
		licenciaIcon.sprite						= Resources.Load<Sprite>("GUI/Musica/Licenses/copyright_" + playerRoyalties.Name);
		licenciaName.text						= MusicLibraryDAO.getRoyaltyName(playerRoyalties.Name);

		licenciaButtonText.text					= LocaleManager.getLiteral("renew") + " "+ LocaleManager.formatMoney(song.Price,0);
		closeLicenceGo.SetActive(true);
		openLicenceGo.SetActive(false);
		renewLicenceGo.SetActive(true);
		parent.PADBox.SetActive(false);
	}
	
	public void onClickCloseLicence()
	{
		licenciaWindow.SetActive(false);
		closeLicenceGo.SetActive(false);
		// Restores the open button with the same half-of-views rule, using songRoyalties cached by
		// prepareUISong.
		openLicenceGo.SetActive(songOwned.Remaining_views < songRoyalties.Views/2);
		renewLicenceGo.SetActive(false);
		parent.PADBox.SetActive(true);
	}
	
	public void onClickRenoveLicence()
	{

		// When money falls short, the warning popup appears only if no other popup is visible and
		// the tutorial is off.
		if(song.Price > Game.instance.GetEngine().Money)
		{
			if(!UIController.instance.IsTherePopupVisible() && !Engine.Get().tutorial.istutorialActive)
			{
				UIController.instance.ShowGenericPopupHomoYoutuber(
				LocaleManager.getLiteral("_shop_no_money_title"),
				LocaleManager.getLiteral("_shop_no_money_desc"),
				Narrativa.GetYoutuberController(),
				null
				);
				
			}
		}
		else
		{		
			Game.instance.GetEngine().refreshSongLicence(song);
			
			SoundManager.playSound("tienda_comprar",0f);

 			// The owned record is reloaded after the refresh so the new remaining views are the
 			// ones displayed.
 			songOwned = MusicSongsOwnedDAO.GetSongOwnedById((int)song.Id);
			remainingViews.text					= LocaleManager.formatNumberShort(songOwned.Remaining_views , 0) + " / " + LocaleManager.formatNumberShort(songRoyalties.Views,0);
			remainingViews.color					= licenseColors[0];
			remainingViewsBar.fillAmount			= 1f;
			remainingViewsBar.sprite				= barviewColors[0];

			// prepareUISong then recomputes colours and the open button from the reloaded record,
			// and closing the window restores the parent's PAD box.
			prepareUISong();	
			onClickCloseLicence();
			openLicenceGo.SetActive(false);
			// Removing the EventTrigger drops the gamepad select and deselect listeners that were
			// built for renewal.
			Destroy(botonCrear.GetComponent<EventTrigger>());
			parent.renovarLicenciaPAD.SetActive(false);
		}
	}
}
