/*
 * Shows the card album screen, with cards grouped into four sections. In resets to all sections
 * and calls FillData, which starts the FillAlbum coroutine. FillAlbum clones one container per
 * section from cardContainer and one card box per card from cardReference, and caches them by
 * section key and card id so later openings reuse them. Card boxes call canChangeActive to check
 * deck limits before toggling a card, and call updateStats to refresh the counters. Tab input
 * steps current_cards_filter, and determineVisibility shows or hides each cached card. Out removes
 * the input handlers that In added.
 */
using DAO;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class UIAlbum : UIGenericScreen
{
	public GameObject cardReference;
	public GameObject cardContainer;
	public UICardBox refCardBox;
	/// <summary>
	/// Cached card objects keyed by card id, covering every section; their parents are the section
	/// containers in sectionsFull.
	/// </summary>
	Dictionary<long,GameObject> albumFull;
	Dictionary<long,GameObject> sectionsFull;
	private int current_section = 0; //a 0 es todos los sections a la vez
	
	public Text filtersLabel;
	public Text bombillas_average;
	public Text cards_count;
	/// <summary>
	/// Per-section title labels, indexed by section minus one; filled when a section container is
	/// first created.
	/// </summary>
	private Text[] section_cards_count;

	private int total_actives = 0;
	private float energy_cost = 0f;

	private List<UIAlbumPanel> panels;
	public GameObject panel_cards;

	public Sprite iconGaming;
	public Sprite iconCooking;
	public Sprite iconMusic;

	/// <summary>
	/// True after In, so cached card boxes are filled again on the next FillAlbum run; FillAlbum
	/// sets it to false when it finishes.
	/// </summary>
	bool refill = true;

	/// <summary>
	/// Active card count per section, indexed by section minus one; rebuilt by FillAlbum and
	/// adjusted by canChangeActive.
	/// </summary>
	private int [] total_actives_section = new int[4];
    
	public override void OnDisable()
	{
		// Removing these handlers here as well as in Out stops them from firing while the screen
		// is disabled; removing a delegate that is not subscribed does nothing.
		base.OnDisable();
		InputEventManager.OnCancel -= OnButtonClose;
		InputEventManager.OnTabRight -= RBClick;
		InputEventManager.OnTabLeft -= LBClick;
	}

	public override void In(delegate_InFinished callback = null)
	{
		base.In();

		refill = true;

		current_section = 0;
		
		// With current_section at 0, this reaches OnButtonSectionShow and starts the FillAlbum
		// coroutine, so the cards appear over the following frames.
		FillData();

		callback?.Invoke();

		InputEventManager.OnHUDOption += OnHUDOption;
		InputEventManager.OnCancel += OnButtonClose;
		InputEventManager.OnTabRight += RBClick;
		InputEventManager.OnTabLeft += LBClick;
	}

	public override void Out(delegate_OutFinished callback = null)
	{
		base.Out();

		InputEventManager.OnHUDOption -= OnHUDOption;
		InputEventManager.OnCancel -= OnButtonClose;
		InputEventManager.OnTabRight -= RBClick;
		InputEventManager.OnTabLeft -= LBClick;

		callback?.Invoke();

		if(UIController.instance.uiGame.fromMenuHud)
		{
			UIController.instance.uiGame.ShowBoxOptions();
		}
	}

	int current_cards_filter = 0; //0 -> all, 1-> owned, 2-> deck
	protected override void FillData()
	{
		// While the game is loading, nothing is built; the filter and section state keep their
		// previous values.
		if(Game.instance.loading) {
			return;
		}
		
		current_cards_filter = 0;

		if(panels == null)
		{
			// Five null slots are created once; only these lines in this file touch panels.
			panels = new List<UIAlbumPanel>(5);
			for(int i = 0; i < 5; i++)
			{
				panels.Add(null);
			}
		}

		OnButtonSectionShow(current_section);

		UpdateFilterVisibility();
	}

	/// <summary>
	/// Decides whether a card box may flip its active state, and updates the counters when it can.
	/// Example: if MAX_CARDS_DECK is {5,5,5,5}, max_total is 20. A section-2 card is then refused
	/// activation once total_actives_section[1] reaches 5, even when the overall total is below 20.
	/// Section is 1-based, so it is shifted by one to index the arrays.
	/// </summary>
	public bool canChangeActive(UICardBox cb) {
		int max_total = 0;
		for(int k = 0; k < CardsDAO.MAX_CARDS_DECK.Length; k++) {
			max_total += CardsDAO.MAX_CARDS_DECK[k];
		}
		int min_total = 0;
		for(int k = 0; k < CardsDAO.MAX_CARDS_DECK.Length; k++) {
			min_total += CardsDAO.MIN_CARDS_DECK[k];
		}

		if(cb.isActive) {
			//desactivarla
			if(total_actives <= min_total) {
				// The alert is suppressed while another popup is open or a tutorial runs, but the
				// deactivation is still refused.
				if(!UIController.instance.IsTherePopupVisible() && !Engine.Get().tutorial.istutorialActive) {
					UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("popup_minimo_coleccion_cartas"));
				}
				return false;
			}
			if(total_actives_section[cb.card.Section - 1] <= CardsDAO.MIN_CARDS_DECK[cb.card.Section - 1]) {
				if(!UIController.instance.IsTherePopupVisible() && !Engine.Get().tutorial.istutorialActive) {
					UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("popup_minimo_coleccion_cartas"));
				}
				return false;
			}
			total_actives_section[cb.card.Section - 1]--;
			total_actives--;
		} else {
			//activarla
			if(total_actives >= max_total) {
				return false;
			}
			if(total_actives_section[cb.card.Section - 1] >= CardsDAO.MAX_CARDS_DECK[cb.card.Section - 1]) {
				return false;
			}
			total_actives_section[cb.card.Section - 1]++;
			total_actives++;
		}
		return true;
	}

	public IEnumerator FillAlbum()
	{
		if(section_cards_count == null) {
			section_cards_count = new Text[4];
		}
		// Cards and owned cards are initialized on every run, before any card box is filled from
		// them.
		CardsDAO.checkFullCardsAchievement();

		Action_cards allCards = CardsDAO.InitializeCards();
		CardsDAO.InitializeOwneds();
		
		if(albumFull == null || albumFull.Count == 0) {
			albumFull = new Dictionary<long, GameObject>();
		}

		if(sectionsFull == null || sectionsFull.Count == 0) {
			sectionsFull = new Dictionary<long, GameObject>();
		}

		cardReference.SetActive(false);
		cardContainer.SetActive(false);

		Dictionary<int, List<Action_card>> sections = new Dictionary<int, List<Action_card>>();
		sections.Add(1, allCards.FindAll(a => a.Section == 1));
		sections.Add(2, allCards.FindAll(a => a.Section == 2));
		sections.Add(3, allCards.FindAll(a => a.Section == 3));
		sections.Add(4, allCards.FindAll(a => a.Section == 4));
		
		CardsDAO.cards_unread = 0;
		// The total comes from CardsDAO, but the per-section counts are zeroed here and rebuilt
		// card by card below. Until the coroutine ends, the section labels show partial counts.
		total_actives = CardsDAO.GetNumCardsActive();
		for(int i = 0; i < total_actives_section.Length; i++) {
			total_actives_section[i] = 0;
		}

		updateStats();

		foreach (var section in sections)
		{
			GameObject refAlbum = cardContainer;
			if(sectionsFull.ContainsKey(section.Key)) {
				refAlbum = sectionsFull[section.Key];
			} else {
				// First visit to a section: its container is cloned next to the template, and its
				// title label is captured for updateStats.
				refAlbum = GameObject.Instantiate(cardContainer);
				refAlbum.transform.SetParent(cardContainer.transform.parent, false);
				section_cards_count[section.Key - 1] = refAlbum.transform.Find("CartasSeccion/Title").GetComponent<Text>();
				section_cards_count[section.Key - 1].text = LocaleManager.getLiteral("num_cards_section", "section_name", LocaleManager.getLiteral("section_" + ((CardsDAO.CardSection)section.Key).ToString()));
				sectionsFull.Add(section.Key, refAlbum);
			}
			
			// A nonzero current_section shows only that section and hides the others; 0 shows all
			// four.
			if(current_section == 0 || current_section == section.Key) {
				refAlbum.transform.Find("Title").GetComponent<Text>().text = LocaleManager.getLiteral("section_"+((CardsDAO.CardSection)section.Key).ToString());

				// 1-based position of the card within its section, passed to Fill.
				int cardNums = 1;
				int unreads = 0;
				foreach (Action_card card in section.Value)
				{
					UICardBox cardBox;
					GameObject cardToShow;
					if(albumFull.ContainsKey(card.Id)) {
						cardToShow = albumFull[card.Id];
						cardBox = cardToShow.GetComponent<UICardBox>();
						if(refill) { //refilleamos TODO, por realidad aumentada
							cardBox.album = this;
							cardBox.Fill(card,() => {updateStats();},true,false, cardNums);
						}
					} else {
						cardToShow = GameObject.Instantiate(cardReference, Vector3.zero, Quaternion.identity);
						albumFull.Add(card.Id, cardToShow);
						cardToShow.transform.SetParent(refAlbum.transform);
						cardToShow.transform.localPosition = Vector3.zero;
						cardToShow.transform.localRotation = Quaternion.identity;
						cardToShow.transform.localScale = Vector3.one;
						cardBox = cardToShow.GetComponent<UICardBox>();
						cardBox.album = this;
						cardBox.Fill(card,() => {updateStats();},true,false, cardNums);
					}

					cardNums++;
					determineVisibility(cardBox, cardToShow);

					if(cardBox.isActive) {
						total_actives_section[section.Key - 1]++;
					}
					if(cardBox.isNew) {
						unreads++;
					}

					// Yields after each card, so one card is processed per frame.
					yield return null;
				}
				refAlbum.SetActive(true);
				updateStats();
			} else {
				refAlbum.SetActive(false);
			}
		}

		refill = false;

        // Check if no GamepadGUIController asset in scene
        if (GamepadGUIController.instance != null)
            GamepadGUIController.instance.ResetPanel();
        else
            Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);

		// The post-tutorial for the cards screen starts only when the box options panel is not
		// active.
		if(!UIController.instance.uiGame.uiBoxOptions.activeSelf) {
			Engine.Get().tutorial.StartPostTutorial(TutorialManager.PostTutorial.PantallaCartas);
		}
	}
	
	void determineVisibility(UICardBox cardBox, GameObject cardToShow) {
		// Filter 1 shows owned cards, filter 2 shows owned active cards, and any other value shows
		// every card.
		if(current_cards_filter == 1) {
			if(cardBox.isOwned) {
				cardToShow.SetActive(true);
			} else {
				cardToShow.SetActive(false);
			}
		} else if(current_cards_filter == 2) {
			if(cardBox.isOwned && cardBox.isActive) {
				cardToShow.SetActive(true);
			} else {
				cardToShow.SetActive(false);
			}
		} else {
			cardToShow.SetActive(true);
		}
	}

	void updateVisibility() {
		// Applies the current filter to every cached card, including cards in hidden sections.
		foreach (var item in albumFull)
		{
			determineVisibility(item.Value.GetComponent<UICardBox>(), item.Value);
		}
	}
	public void updateStats()
	{
		int max_total = 0;
		for(int i = 0; i < CardsDAO.MAX_CARDS_DECK.Length; i++) {
			max_total += CardsDAO.MAX_CARDS_DECK[i];
		}
		
		long total_cost = CardsDAO.GetCardsActiveEnergyCost();

		energy_cost = 0;
		if(total_actives > 0) {
			// Average energy cost of the active cards, scaled by the channel's maximum clip count.
			// Example: a cost of 30 over 10 active cards with 3 max clips gives 30/10*3 = 9.0. The
			// float cast avoids integer division, and zero active cards leave the value at 0.
			energy_cost = total_cost / (float)total_actives  * VideoMaker.GetMaxClipsMyChannel();
		}

		bombillas_average.text = LocaleManager.formatNumber(energy_cost, 1);
		if(cards_count != null) {
			// Renders as, for example, "12<size=28>/20</size>", with the maximum drawn smaller.
			cards_count.text = LocaleManager.formatNumber(total_actives) + "<size=28>/"+max_total+"</size>";
		}

		if(section_cards_count != null) {
			for(int i = 0; i < section_cards_count.Length; i++) {
				if(section_cards_count[i] != null) {
					// Each section label becomes its localized title followed by active/max, for
					// example " <size=24>3</size>/5".
					section_cards_count[i].text = LocaleManager.getLiteral("num_cards_section", "section_name", LocaleManager.getLiteral("section_" + ((CardsDAO.CardSection)(i + 1)).ToString())) + " <size=24>"+total_actives_section[i]+"</size>/"+CardsDAO.MAX_CARDS_DECK[i];
				}
			}
		}
	}

	public void OnButtonSectionShow(int _section)
	{
		current_section = _section;

		// Any nonzero section is stored but nothing is rebuilt here.
		if(current_section == 0)
		{
			StartCoroutine(FillAlbum());
		}
	}

	public void OnHUDOption(UIGame.HUDOptions op){
		if(op == UIGame.HUDOptions.Cards) {
			OnButtonClose();
		}
	}

	public void OnButtonClose()
	{
        // Closing is ignored while GamepadGUIController.InItem reports true for this screen, and
        // while a tutorial is active.
        if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(gameObject))
            return;

		if(Engine.Get().tutorial.istutorialActive) {
			return;
		}

		Out();
	}

	public void LBClick()
	{
		// Stays at 0 or above, so the left tab never goes below the all-cards filter.
		if(current_cards_filter > 0) {
			current_cards_filter--;
		}
		UpdateFilterVisibility();
		updateVisibility();
		GamepadGUIController.instance.ResetPanel();
	}

	public void RBClick()
	{
		// The right tab moves the filter to 1 at most, so these handlers never select filter 2.
		if(current_cards_filter < 1) {
			current_cards_filter++;
		}

		UpdateFilterVisibility();
		updateVisibility();
		GamepadGUIController.instance.ResetPanel();
	}

	void UpdateFilterVisibility()
	{
		// Only filters 0 and 1 have a label; any other value leaves the previous text unchanged.
		if(current_cards_filter == 0)
		{
			filtersLabel.text = LocaleManager.getLiteral("_cards_select_all");
		}
		else if (current_cards_filter == 1)
		{
			filtersLabel.text = LocaleManager.getLiteral("_cards_select_available");
		}
	}
}
