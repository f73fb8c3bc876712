/*
 * Shows the owned games as pages of BoxesPerTab boxes, with at most MaxTabs pages. In calls
 * FillData and subscribes the gamepad handlers. FillData rebuilds the tab row and loads the
 * current page of games and the video counts, then IterateShelfContent fills cached or new boxes
 * one frame at a time and reveals the list. OnButtonCreate opens the options panel for a box, and
 * Out starts the shelf's camera transition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DAO;

public class UIGamesCollection : UIGenericScreen
{
	public GameObject videoEntryPrefab;
	public Transform scrollParent;
	public GameObject loadingBox;
	public GameObject contentBox;
	public GameObject libraryPanel;
	public GameObject optionsPanel;
	
	/// <summary>
	/// Game boxes keyed by game Id, reused whenever the same game appears again on a later visit to
	/// its page.
	/// </summary>
	private Dictionary<long, UICollectionGameInfo> gameBoxes;
	private Gaming_games allGamesOwned;

	public bool initialized;
	public Text actionText;
	public static long MultiplayerGameYoutuberId = -1L;
	public static bool MultiplayerGamePending = false;
	private Dictionary<KeyValuePair<long, VideoMaker.VideoType>, long> numVideosRelation;

	[Header("Tabs")]
	public Transform tabs;
	public GameObject tab;
	public int tab_count;
	public int current_tab;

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
	}

	private void Awake()
	{
		this.gameBoxes = new Dictionary<long, UICollectionGameInfo>();
	}

	protected override void FillData()
	{
		if(Game.instance.loading){
			return;
		}

		int owned = GamingGameLibraryDAO.GetOwnedGamesCount();
		// Float division rounds a partial page up: 7 games at 5 per tab give 1.4, which becomes 2
		// tabs, while 0 games give 0 tabs.
		tab_count = Mathf.Min(Mathf.CeilToInt(1f * owned / BoxesPerTab), MaxTabs);

		//Generate Tabs
		for (int i = tabs.childCount; i < tab_count; i++)
		{
			GameObject go = Instantiate(tab.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
			go.transform.SetParent(tabs, false);
		}

		//Delete tabs if necessary
		for (int i = tabs.childCount - 1; i >= tab_count; i--)
		{
			Destroy(tabs.GetChild(i).gameObject);
		}

		if(current_tab >= tab_count){
			// With no games owned, tab_count is 0, and Mathf.Max keeps current_tab at 0 instead of
			// -1.
			current_tab = Mathf.Max(tab_count-1, 0);
		}

		this.loadingBox.SetActive(true);
		this.contentBox.SetActive(false);
		this.libraryPanel.SetActive(false);
		this.optionsPanel.SetActive(false);

		if(gameBoxes != null){
			foreach(UICollectionGameInfo it in gameBoxes.Values){
				it.gameObject.SetActive(false);
			}
		}
		
		if(current_tab >= tab_count){
			current_tab = Mathf.Max(tab_count-1, 0);
		}

		numVideosRelation = ChannelDAO.GetGlobalVideosDone();

		// The page starts at current_tab * BoxesPerTab, so tab 1 at 5 per tab asks for 5 games
		// from position 5.
		allGamesOwned = GamingGameLibraryDAO.GetOwnedGames(current_tab * BoxesPerTab, BoxesPerTab);
		
		StartCoroutine(IterateShelfContent());
		
		Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.Estanteria);
	}

	public void OnTab(Transform tab){
		tabs.GetChild(current_tab).GetChild(0).gameObject.SetActive(false);
		current_tab = tab.GetSiblingIndex();
		this.FillData();
	}

	public IEnumerator IterateShelfContent()
	{
		for(int i = 0; i < allGamesOwned.Count; i++)
		{
			Gaming_game gg = allGamesOwned[i];
			UICollectionGameInfo box = GetBoxItem(gg.Id, i);
			box.Init(this, gg);

			if(!gameBoxes.ContainsKey(gg.Id))
				gameBoxes.Add(gg.Id, box);

			yield return null;
		}

		// Clamps the focus index to the number of games on the page, so 4 becomes 1 when the page
		// holds 2. A value of -1 stays below 0 and sets no focus.
		first = Mathf.Min(first, allGamesOwned.Count - 1);

		// Skips the tab marker when current_tab has no tab, as happens when no games are owned and
		// tab_count is 0.
		if(current_tab < tab_count)
			tabs.GetChild(current_tab).GetChild(0).gameObject.SetActive(true);
		this.loadingBox.SetActive(false);
		this.contentBox.SetActive(true);
		this.libraryPanel.SetActive(true);
		GamepadGUIController.instance.ResetPanel();
		if(first >= 0)
			GamepadGUIController.instance.SetFirstItem(gameBoxes[allGamesOwned[first].Id].botonCrear);

		initialized = true;
	}

	public override void In(UIGenericScreen.delegate_InFinished callback = null)
	{
		base.In(null);

		FillData();

		if(callback != null)
		{
			callback();
		}

		InputEventManager.OnTabRight += RBClick;
		InputEventManager.OnTabLeft += LBClick;
		InputEventManager.OnCancel += OnButtonClose;
		InputEventManager.OnAlt1 += OnButtonSell;
	}

	public override void Out(UIGenericScreen.delegate_OutFinished callback = null)
	{
		// The shelf camera transition starts only when the game is not loading, while the callback
		// always runs.
		if(!Game.instance.loading){
			Game.instance.GetEngine().gamesShelf.StartCloseCameraTransition();
		}
		
		base.Out(null);

		if(callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Returns the cached box for the Id, or instantiates a new one at the given row position under
	/// scrollParent.
	/// </summary>
	private UICollectionGameInfo GetBoxItem(long idGame, int position){
		if(gameBoxes.ContainsKey(idGame)){
			return gameBoxes[idGame];
		}
		
		GameObject go = Instantiate(videoEntryPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		go.transform.SetParent(scrollParent, false);
		go.transform.SetSiblingIndex(position);
		go.SetActive(true);
		
		return go.GetComponent<UICollectionGameInfo>();
	}

	public void OnButtonClose()
	{
		// Cancel closes the options panel and shows the list when the panel is open. Otherwise it
		// clears the focus memory, cancels player 0's queued collection order if there is one, and
		// closes the screen.
		if (optionsPanel.activeInHierarchy == true)
		{
			optionsPanel.SetActive(false);
			contentBox.SetActive(true);
			libraryPanel.SetActive(true);
		}
		else
		{
			first = -1;
			GamepadGUIController.instance.SetFirstItem(null);
			OrderQueue queue = Game.instance.player[0].actionQueue.Find(o => o.order == EOrderActions.OA_Collection);
			if (queue != null)
			{
				Game.instance.player[0].CancelCurrentAction(queue.id);
			}
			this.Out();
		}
	}	
	
	public void OnButtonStore()
	{
		// Cancels player 0's current action if there is one, closes the screen and queues a shop
		// order with directOpenStore set to Games.
		if (Game.instance.player != null && Game.instance.player.Length > 0 && Game.instance.player[0] != null && Game.instance.player[0].currentOrderQueue != null)
		{
			Game.instance.player[0].CancelCurrentAction();
		}
		this.Out();
		UIWebShopScreen.directOpenStore = UIWebShopScreen.StoreType.Games;
		Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Shop, Game.instance.player[0]));
	}
	
	public void OnButtonCreate(UICollectionGameInfo currentGame){
		// Ignored while the gamepad is inside an item here. Otherwise it hides the list and opens
		// the options panel for the chosen game along with the video counts.
		if((GamepadGUIController.instance != null) && (GamepadGUIController.instance.InItem(this.gameObject))){
			return;
		}
		GamepadGUIController.instance.SetFirstItem(null);

		this.contentBox.SetActive(false);
		this.libraryPanel.SetActive(false);

		UICollectionGameOptions options = this.optionsPanel.GetComponent<UICollectionGameOptions>();
		options.Init(this, currentGame, numVideosRelation);
	}

	public void OnButtonSell(){
		
		if((GamepadGUIController.instance != null) && (GamepadGUIController.instance.InItem(this.gameObject))){
			return;
		}

		GamepadGUIController.instance.SetFirstItem(null);

		// The game box is looked up among the selected item's ancestors. Selling is skipped while
		// the options panel is visible or when no game box is found.
		UICollectionGameInfo currentGame = GamepadGUIController.instance.GetSelectedItem().GetComponentInParent<UICollectionGameInfo>();
		
		if (optionsPanel.activeSelf == true || currentGame == null){
			return;
		}

		GamepadGUIController.instance.SetFirstItem(null);
		
		currentGame.OpenSellMenu();
	}

	public void RBClick(){
		
		if(((GamepadGUIController.instance != null) && (GamepadGUIController.instance.InItem(this.gameObject)))){
			return;
		}

		// Moves to the next page only if one exists. Focus goes to that page's first box after
		// Utils.ItemExit runs on the selected item.
		if (current_tab < tab_count - 1)
		{
			tabs.GetChild(current_tab).GetChild(0).gameObject.SetActive(false);
			current_tab++;
			first = 0;

			if(GamepadGUIController.instance.GetSelectedItem() != null)
			{
				Utils.ItemExit(GamepadGUIController.instance.GetSelectedItem().gameObject);
			}

			FillData();
		}
	}

	public void LBClick(){

		if(((GamepadGUIController.instance != null) && (GamepadGUIController.instance.InItem(this.gameObject)))){
			return;
		}

		// Moves to the previous page only when above tab 0. Focus goes to that page's last slot,
		// which IterateShelfContent clamps.
		if (current_tab > 0)
		{
			tabs.GetChild(current_tab).GetChild(0).gameObject.SetActive(false);
			current_tab--;
			first = BoxesPerTab-1;

			if(GamepadGUIController.instance.GetSelectedItem() != null)
			{
				Utils.ItemExit(GamepadGUIController.instance.GetSelectedItem().gameObject);
			}

			FillData();
		}
	}
}
