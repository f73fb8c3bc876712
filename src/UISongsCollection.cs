/*
 * Shows the owned songs as pages of boxes under a row of tabs, and opens per-song panels for
 * creating, selling and license renewal. FillData rebuilds the tab row, hides every cached box,
 * and reads one page of owned songs along with record companies, instruments, skills and video
 * counts. It then starts IterateShelfContent, which fills one box per frame and reveals the
 * content when done. Boxes are cached in songBoxes by song id and reused across pages, and the
 * field first tells the coroutine which box to select once it finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DAO;
using UnityEngine;

public class UISongsCollection : UIGenericScreen
{
	public GameObject videoEntryPrefab;

	public Transform scrollParent;

	public ScrollRectSnap scrollSnap;

	public GameObject loadingBox;

	public GameObject contentBox;

	public GameObject libraryPanel;

	public GameObject optionsPanel;

	/// <summary>
	/// Boxes by song id; each box is created once and reused whenever that song is on the shown
	/// page again.
	/// </summary>
	private Dictionary<long, UICollectionSongInfo> songBoxes;

	private Music_songs songsOwned;

	private Company_datas songRecords;

	private Instrument_datas ownedInstruments;

	private Youtuber_skills skills;

	private InstrumentDAO.InstrumentFamilyType favouriteFamily;

	public bool initialized;

	public static bool MultiplayerGamePending;

	public static long MultiplayerGameYoutuberId = -1L;

	private Dictionary<KeyValuePair<long, VideoMaker.VideoType>, long> numVideosRelation;

	public GameObject PADBox;

	public GameObject renovarLicenciaPAD;

	[Header("Tabs")]
	public Transform tabs;

	public GameObject tab;

	public int tab_count;

	public int current_tab;

	/// <summary>
	/// Index on the page of the box to select after loading, where -1 selects nothing; the tab
	/// buttons set it to the first or last box, depending on the direction moved.
	/// </summary>
	private int first = -1;

	public int MaxTabs = 10;

	public int BoxesPerTab = 5;

	public override void OnDisable()
	{
		base.OnDisable();
		InputEventManager.OnTabRight -= RBClick;
		InputEventManager.OnTabLeft -= LBClick;
		InputEventManager.OnCancel -= OnButtonClose;
		InputEventManager.OnAlt1 -= OnButtonSell;
		InputEventManager.OnAlt2 -= OnButtonLicense;
	}

	private void Awake()
	{
		songBoxes = new Dictionary<long, UICollectionSongInfo>();
	}

	protected override void FillData()
	{
		if (!Game.instance.loading)
		{
			int ownedSongsCount = MusicLibraryDAO.GetOwnedSongsCount();
			// Tab count is ceil(owned / BoxesPerTab), capped at MaxTabs. With 12 songs and 5 per
			// tab that is 3 tabs; with 0 songs it is 0, and current_tab is then set to 0.
			tab_count = Mathf.Min(Mathf.CeilToInt(1f * ownedSongsCount / BoxesPerTab), MaxTabs);
			// Adds clones of the tab template until the row reaches tab_count, then removes
			// surplus children from the end; Destroy completes at frame end, but the loop reads
			// each child by its index, so the right ones are removed.
			for (int i = tabs.childCount; i < tab_count; i++)
			{
				GameObject obj = UnityEngine.Object.Instantiate(tab.gameObject, Vector3.zero, Quaternion.identity);
				obj.transform.SetParent(tabs, worldPositionStays: false);
			}
			for (int childIndex = tabs.childCount - 1; childIndex >= tab_count; childIndex--)
			{
				UnityEngine.Object.Destroy(tabs.GetChild(childIndex).gameObject);
			}
			// Keeps current_tab on an existing tab after songs are gone; with no tabs it becomes
			// 0.
			if (current_tab >= tab_count)
			{
				current_tab = Mathf.Max(tab_count - 1, 0);
			}
			loadingBox.SetActive(value: true);
			contentBox.SetActive(value: false);
			libraryPanel.SetActive(value: false);
			// Limits the page size to the current house's games space; tab_count above was already
			// computed with the value from before this clamp.
			BoxesPerTab = Mathf.Min(BoxesPerTab, HouseData.gamesSpace[Engine.Get().current_house]);
			if (songBoxes != null)
			{
				foreach (UICollectionSongInfo songBox in songBoxes.Values)
				{
					songBox.gameObject.SetActive(value: false);
				}
			}
			numVideosRelation = ChannelDAO.GetGlobalVideosDone();
			// Reads one page: on tab 2, with 5 boxes per tab, this asks for at most 5 songs
			// starting at offset 10.
			songsOwned = MusicLibraryDAO.GetOwnedSongs(current_tab * BoxesPerTab, BoxesPerTab);
			songRecords = CompanyDAO.GetRecords();
			ownedInstruments = InstrumentDAO.GetPhysicalOwnedInstruments();
			skills = YoutuberSkillDAO.getAllYoutuberSkills(Engine.Get().youtuber.GetID());
			favouriteFamily = InstrumentDAO.getFavouriteInstrumentFamily();
			PADBox.SetActive(InputEventManager.IsGamePadControlled);
			StartCoroutine(IterateShelfContent());
			Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.Estanteria);
		}
	}

	public void OnTab(Transform tab)
	{
		// Turns off the old tab's highlight, its first child, before switching; the coroutine
		// lights the new one.
		tabs.GetChild(current_tab).GetChild(0).gameObject.SetActive(value: false);
		current_tab = tab.GetSiblingIndex();
		FillData();
	}

	public IEnumerator IterateShelfContent()
	{
		int i = 0;
		// Yields after each song, so a page is built over several frames; GetBoxItem places new
		// boxes at the song's position on the page.
		while (i < songsOwned.Count)
		{
			Music_song song = songsOwned[i];
			UICollectionSongInfo box = GetBoxItem(song.Id, i);
			Company_data discografica = songRecords.Find((Company_data a) => a.Id == song.Id_company_discografica);
			box.Init(this, song, discografica);
			if (!songBoxes.ContainsKey(song.Id))
			{
				songBoxes.Add(song.Id, box);
			}
			yield return null;
			i++;
		}
		// Clamps the selection to the last box of a shorter page; with no songs it becomes -1, and
		// nothing is selected.
		first = Mathf.Min(first, songsOwned.Count - 1);
		// Guards the tab lookup when there are no tabs, where current_tab and tab_count are both
		// 0.
		if (current_tab < tab_count)
		{
			tabs.GetChild(current_tab).GetChild(0).gameObject.SetActive(value: true);
		}
		loadingBox.SetActive(value: false);
		contentBox.SetActive(value: true);
		libraryPanel.SetActive(value: true);
		GamepadGUIController.instance.ResetPanel();
		if (first >= 0)
		{
			GamepadGUIController.instance.SetFirstItem(songBoxes[songsOwned[first].Id].botonCrear);
		}
		initialized = true;
	}

	public override void In(delegate_InFinished callback = null)
	{
		base.In();
		FillData();
		callback?.Invoke();
		// Each handler added here is removed again in OnDisable.
		InputEventManager.OnTabRight += RBClick;
		InputEventManager.OnTabLeft += LBClick;
		InputEventManager.OnCancel += OnButtonClose;
		InputEventManager.OnAlt1 += OnButtonSell;
		InputEventManager.OnAlt2 += OnButtonLicense;
	}

	public override void Out(delegate_OutFinished callback = null)
	{
		// While the gamepad controller is inside an item of this screen, the options sub-boxes are
		// closed before the panel is hidden.
		if (GamepadGUIController.instance.InItem(base.gameObject))
		{
			UICollectionSongOptions songOptions = optionsPanel.GetComponent<UICollectionSongOptions>();
			songOptions.CloseBox();
			songOptions.CloseColabBox();
			songOptions.CloseGenreBox();
			songOptions.CloseInstrumentBox();
		}
		optionsPanel.SetActive(value: false);
		base.Out();
		callback?.Invoke();
	}

	private UICollectionSongInfo GetBoxItem(long idSong, int position)
	{
		// Cached boxes keep their earlier sibling position; only a newly created box is placed at
		// the given position.
		if (songBoxes.ContainsKey(idSong))
		{
			return songBoxes[idSong];
		}
		GameObject obj = UnityEngine.Object.Instantiate(videoEntryPrefab, Vector3.zero, Quaternion.identity);
		obj.transform.SetParent(scrollParent, worldPositionStays: false);
		obj.transform.SetSiblingIndex(position);
		obj.SetActive(value: true);
		return obj.GetComponent<UICollectionSongInfo>();
	}

	public void OnButtonClose()
	{
		// Cancel closes the innermost layer first: the options panel's sub-boxes or the panel
		// itself, then an open license window, and only after that the screen.
		if (optionsPanel.activeInHierarchy)
		{
			if (GamepadGUIController.instance.InItem(base.gameObject))
			{
				UICollectionSongOptions songOptions = optionsPanel.GetComponent<UICollectionSongOptions>();
				songOptions.CloseBox();
				songOptions.CloseColabBox();
				songOptions.CloseGenreBox();
				songOptions.CloseInstrumentBox();
			}
			else
			{
				optionsPanel.SetActive(value: false);
				contentBox.SetActive(value: true);
				libraryPanel.SetActive(value: true);
			}
			return;
		}
		UICollectionSongInfo componentInParent = ((!(GamepadGUIController.instance.GetSelectedItem() != null)) ? null : GamepadGUIController.instance.GetSelectedItem().GetComponentInParent<UICollectionSongInfo>());
		if (componentInParent != null && componentInParent.licenciaWindow.activeInHierarchy)
		{
			componentInParent.onClickCloseLicence();
			return;
		}
		// Leaving clears the stored selection and cancels player 0's collection order, if there is
		// one, before closing.
		first = -1;
		GamepadGUIController.instance.SetFirstItem(null);
		OrderQueue orderQueue = Game.instance.player[0].actionQueue.Find((OrderQueue o) => o.order == EOrderActions.OA_Collection);
		if (orderQueue != null)
		{
			Game.instance.player[0].CancelCurrentAction(orderQueue.id);
		}
		Out();
	}

	public void ScrollDown()
	{
	}

	public void ScrollUp()
	{
	}

	public void OnButtonStore()
	{
		// Cancels player 0's current action only when one exists, then closes and queues a shop
		// order set to open the music store.
		if (Game.instance.player != null && Game.instance.player.Length > 0 && Game.instance.player[0] != null && Game.instance.player[0].currentOrderQueue != null)
		{
			Game.instance.player[0].CancelCurrentAction();
		}
		Out();
		UIWebShopScreen.directOpenStore = UIWebShopScreen.StoreType.Music;
		Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Shop, Game.instance.player[0]));
	}

	public void OnButtonCreate(UICollectionSongInfo currentSong)
	{
		// Hides the list and hands the options panel the data read in FillData for the chosen
		// song.
		if (GamepadGUIController.instance == null || !GamepadGUIController.instance.InItem(base.gameObject))
		{
			GamepadGUIController.instance.SetFirstItem(null);
			contentBox.SetActive(value: false);
			libraryPanel.SetActive(value: false);
			optionsPanel.GetComponent<UICollectionSongOptions>().Init(this, currentSong, numVideosRelation, ownedInstruments, (int)favouriteFamily, skills);
		}
	}

	public void OnButtonLicense()
	{
		// Works only with the options panel closed and the license hint shown, and acts on the box
		// holding the selected gamepad item.
		if ((GamepadGUIController.instance == null || !GamepadGUIController.instance.InItem(base.gameObject)) && !optionsPanel.activeSelf && renovarLicenciaPAD.activeSelf)
		{
			UICollectionSongInfo componentInParent = GamepadGUIController.instance.GetSelectedItem().GetComponentInParent<UICollectionSongInfo>();
			componentInParent.onClickOpenLicence();
		}
	}

	public void OnButtonSell()
	{
		if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(base.gameObject))
		{
			return;
		}
		GamepadGUIController.instance.SetFirstItem(null);
		UICollectionSongInfo componentInParent = ((!(GamepadGUIController.instance.GetSelectedItem() != null)) ? null : GamepadGUIController.instance.GetSelectedItem().GetComponentInParent<UICollectionSongInfo>());
		if (!optionsPanel.activeSelf && componentInParent != null)
		{
			GamepadGUIController.instance.SetFirstItem(null);
			componentInParent.OpenSellMenu();
		}
	}

	public void RBClick()
	{
		// Moves one tab right unless already on the last tab, and selects the first box of the new
		// page.
		if ((GamepadGUIController.instance == null || !GamepadGUIController.instance.InItem(base.gameObject)) && current_tab < tab_count - 1)
		{
			tabs.GetChild(current_tab).GetChild(0).gameObject.SetActive(value: false);
			current_tab++;
			first = 0;
			if (GamepadGUIController.instance.GetSelectedItem() != null)
			{
				Utils.ItemExit(GamepadGUIController.instance.GetSelectedItem().gameObject);
			}
			FillData();
		}
	}

	public void LBClick()
	{
		// Moves one tab left unless already on the first tab, and selects the last box of that
		// page.
		if ((GamepadGUIController.instance == null || !GamepadGUIController.instance.InItem(base.gameObject)) && current_tab > 0)
		{
			tabs.GetChild(current_tab).GetChild(0).gameObject.SetActive(value: false);
			current_tab--;
			first = BoxesPerTab - 1;
			if (GamepadGUIController.instance.GetSelectedItem() != null)
			{
				Utils.ItemExit(GamepadGUIController.instance.GetSelectedItem().gameObject);
			}
			FillData();
		}
	}
}
