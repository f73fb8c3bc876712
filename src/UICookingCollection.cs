/*
 * Shows the owned cooking recipes as pages ("tabs") of BoxesPerTab boxes, with at most MaxTabs
 * pages. In calls FillData and subscribes the gamepad handlers. FillData rebuilds the tab row and
 * loads the current page's recipes, the utensils, the skills and the video counts, then starts
 * IterateShelfContent, which fills the boxes one frame at a time and reveals the list.
 * OnButtonCreate passes a box and the data FillData loaded to the options panel, so FillData must
 * have run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DAO;

public class UICookingCollection : UIGenericScreen
{
	public GameObject recetaBox;
	public Transform scrollParent;
	public GameObject loadingBox;
	public GameObject contentBox;
	public GameObject libraryPanel;
	public GameObject optionsPanel;
	/// <summary>
	/// Recipe boxes keyed by recipe Id. Nothing in this class removes entries, so boxes from pages
	/// seen earlier stay under scrollParent, hidden, and are reused when their recipe comes back.
	/// </summary>
	private Dictionary<long, UICollectionCookingInfo> recetaBoxes;
	/// <summary>
	/// Set by FillData together with the next two fields; the utensils and skills are used here
	/// only to be passed to the options panel in OnButtonCreate.
	/// </summary>
	private Cocina_recetas recetasOwned;
	private Cocina_utensilio_datas ownedUtensilios;
	private Youtuber_skills skills;
	public bool initialized;
	public static long MultiplayerVideoYoutuberId = -1L;
	public static bool MultiplayerVideoPending = false;
	private Dictionary<KeyValuePair<long, VideoMaker.VideoType>, long> numVideosRelation;

	[Header("Tabs")]
	public Transform tabs;
	public GameObject tab;
	public int tab_count;
	public int current_tab;

	/// <summary>
	/// Position within the current page of the box that gets gamepad focus after loading, where -1
	/// means none. RBClick sets it to 0, LBClick sets it to the last slot and OnButtonClose resets
	/// it to -1.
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
	}

	private void Awake()
	{
		this.recetaBoxes = new Dictionary<long, UICollectionCookingInfo>();
	}

	protected override void FillData()
	{
		if(Game.instance.loading){
			return;
		}

		int owned = CocinaLibraryDAO.GetOwnedRecetasCount();
		// Multiplying by 1f forces float division, so a partial page still gets a tab. For
		// example, 12 recipes at 5 per tab give 2.4, which rounds up to 3 tabs, while 60 recipes
		// give 12, which is capped to MaxTabs 10.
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
			current_tab = tab_count-1;
		}

		this.loadingBox.SetActive(true);
		this.contentBox.SetActive(false);
		this.libraryPanel.SetActive(false);

		// Hides every cached box, so only the boxes of the page being loaded are set up again by
		// the coroutine.
		if(recetaBoxes != null){
			foreach(UICollectionCookingInfo it in recetaBoxes.Values){
				it.gameObject.SetActive(false);
			}
		}
		
		if(current_tab >= tab_count){
			current_tab = tab_count-1;
		}

		numVideosRelation = ChannelDAO.GetGlobalVideosDone();

		// The page starts at current_tab * BoxesPerTab, so tab 2 with 5 per tab asks for 5 recipes
		// from position 10.
		recetasOwned = CocinaLibraryDAO.GetOwnedRecetas(current_tab * BoxesPerTab, BoxesPerTab);
		ownedUtensilios = UtensilioDAO.GetPhysicalOwnedUtensilios(StoreDAO.PuchaseState.Purchased);
		skills = new Youtuber_skills();
		
		StartCoroutine(IterateShelfContent());
		
		Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.Estanteria);
	}

	public void OnTab(Transform tab){
		tabs.GetChild(current_tab).GetChild(0).gameObject.SetActive(false);
		current_tab = tab.GetSiblingIndex();
		this.FillData();
	}

	/// <summary>
	/// Builds one box per recipe on the page and yields a frame after each one. It then turns the
	/// tab marker on, swaps the loading box for the content, resets the gamepad panel and focuses
	/// the create button of box 'first'.
	/// </summary>
	public IEnumerator IterateShelfContent()
	{
		for(int i = 0; i < recetasOwned.Count; i++){
			Cocina_receta receta = recetasOwned[i];

			UICollectionCookingInfo box = GetBoxItem(receta.Id, i);
			box.Init(this, receta);
			
			if(!recetaBoxes.ContainsKey(receta.Id))
				recetaBoxes.Add(receta.Id, box);
	
			yield return null;
		}

		// Clamps the focus index to the page size: LBClick sets 4 at 5 per tab, but a page holding
		// 2 recipes brings it down to 1. A value of -1 stays below 0 and sets no focus.
		first = Mathf.Min(first, recetasOwned.Count - 1);

		tabs.GetChild(current_tab).GetChild(0).gameObject.SetActive(true);
		this.loadingBox.SetActive(false);
		this.contentBox.SetActive(true);
		this.libraryPanel.SetActive(true);
		GamepadGUIController.instance.ResetPanel();
		if(first >= 0)
			GamepadGUIController.instance.SetFirstItem(recetaBoxes[recetasOwned[first].Id].botonCrear);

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
		// While the gamepad is inside an item of this screen, the options panel's three sub-boxes
		// are closed before the panel is hidden. The callback is skipped while the game is
		// loading.
		if (GamepadGUIController.instance.InItem(this.gameObject))
		{
			UICollectionCookingOptions options = optionsPanel.GetComponent<UICollectionCookingOptions>();
			options.CloseBox();
			options.CloseCoccionBox();
			options.ClosePreparacionBox();
		}
		optionsPanel.SetActive(false);
		base.Out(null);

		if(!Game.instance.loading)
		{
			if(callback != null)
			{
				callback();
			}
		}
	}
	
	private UICollectionCookingInfo GetBoxItem(long idSong, int position){
		if(recetaBoxes.ContainsKey(idSong)){
			return recetaBoxes[idSong];
		}
		
		GameObject go = Instantiate(recetaBox, Vector3.zero, Quaternion.identity) as GameObject;
		go.transform.SetParent(scrollParent, false);
		go.transform.SetSiblingIndex(position);
		go.SetActive(true);
		
		return go.GetComponent<UICollectionCookingInfo>();
	}

	//Controls
	public void OnButtonClose()
	{
		// Cancel first backs out of the options panel, either by closing its sub-boxes when the
		// gamepad is inside an item or by hiding the panel and showing the list. With no options
		// panel open, it clears the focus memory, cancels player 0's queued collection order if
		// there is one, and closes the screen.
		if (optionsPanel.activeInHierarchy == true)
		{
			if (GamepadGUIController.instance.InItem(this.gameObject))
			{
				UICollectionCookingOptions options = optionsPanel.GetComponent<UICollectionCookingOptions>();
				options.CloseBox();
				options.CloseCoccionBox();
				options.ClosePreparacionBox();
			}
			else
			{
				optionsPanel.SetActive(false);
				this.contentBox.SetActive(true);
				this.libraryPanel.SetActive(true);
			}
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

	public void ScrollDown(){
	}

	public void ScrollUp(){
	}

	public void OnButtonStore()
	{
		// Cancels player 0's current action when there is one, closes this screen and queues a
		// shop order with UIWebShopScreen.directOpenStore set to Music.
		if (Game.instance.player != null && Game.instance.player.Length > 0 && Game.instance.player[0] != null && Game.instance.player[0].currentOrderQueue != null)
		{
			Game.instance.player[0].CancelCurrentAction();
		}
		this.Out();
		UIWebShopScreen.directOpenStore = UIWebShopScreen.StoreType.Music;
		Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Shop, Game.instance.player[0]));
	}
	
	public void OnButtonCreate(UICollectionCookingInfo currentCooking)
	{
		// Ignored while the gamepad is inside an item here. Otherwise it hides the list and gives
		// the options panel the chosen box along with the data FillData loaded.
		if(GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(this.gameObject)){
			return;
		}
		GamepadGUIController.instance.SetFirstItem(null);

		this.contentBox.SetActive(false);
		this.libraryPanel.SetActive(false);
		optionsPanel.GetComponent<UICollectionCookingOptions>().Init(this, currentCooking, numVideosRelation, ownedUtensilios, skills);
	}

	public void OnButtonSell(){
		if(GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(this.gameObject)){
			return;
		}

		GamepadGUIController.instance.SetFirstItem(null);
		// The currently selected item must sit under a recipe box; otherwise there is nothing to
		// sell.
		var selectedItem = GamepadGUIController.instance.GetSelectedItem();
		UICollectionCookingInfo currentCooking = selectedItem != null ? selectedItem.GetComponentInParent<UICollectionCookingInfo>() : null;
		
		if (optionsPanel.activeSelf == true || currentCooking == null){
			return;
		}
		GamepadGUIController.instance.SetFirstItem(null);
		currentCooking.OpenSellMenu();
	}

	public void RBClick(){
		
		if(GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(this.gameObject)){
			return;
		}

		// Moves to the next page only when one exists. Focus goes to that page's first box, and
		// Utils.ItemExit runs on the selected item before the page is rebuilt.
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

		if(GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(this.gameObject)){
			return;
		}

		// Moves to the previous page only when current_tab is above 0. Focus goes to that page's
		// last slot, which IterateShelfContent then clamps.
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
