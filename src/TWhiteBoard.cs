/*
 * Shows one paper per pending network story, plus a new-story alert. While enabled it listens for
 * story, network and scene-load events, and each one refreshes the papers. A new story also shows
 * the alert and hides it again after 20 seconds. Clicking offers one entry that hides the alert
 * and opens the network assignments screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TWhiteBoard : TActionObject
{
	public GameObject alert_new_story;

	public Transform papersParent;

	private GameObject[] papersFromBoard;

	public override void Start()
	{
		base.Start();
		alert_new_story.SetActive(false);
		if (papersParent != null)
		{
			// Caches and hides every paper; UpdateNetworkStories then shows them by count.
			papersFromBoard = new GameObject[papersParent.childCount];
			for (int i = 0; i < papersFromBoard.Length; i++)
			{
				papersFromBoard[i] = papersParent.GetChild(i).gameObject;
				papersFromBoard[i].SetActive(false);
			}
		}
	}

	private void OnEnable()
	{
		// OnEnable runs before Start, so events arriving before Start find papersFromBoard null
		// and are ignored.
		EventMessagingManager.AddListener<EventNetworkStory>(OnNewNetworkStory);
		EventMessagingManager.AddListener<EventStoryRefresh>(OnRefreshStory);
		EventMessagingManager.AddListener<EventUpdateNewNetwork>(OnNewNetwork);
		EventMessagingManager.AddListener<EventOnSceneLoaded>(OnSceneLoaded);
	}

	private void OnDisable()
	{
		// Removes the same four subscriptions so a disabled board receives no events.
		EventMessagingManager.RemoveListener<EventNetworkStory>(OnNewNetworkStory);
		EventMessagingManager.RemoveListener<EventStoryRefresh>(OnRefreshStory);
		EventMessagingManager.RemoveListener<EventUpdateNewNetwork>(OnNewNetwork);
		EventMessagingManager.RemoveListener<EventOnSceneLoaded>(OnSceneLoaded);
	}

	private void OnNewNetworkStory(EventNetworkStory storyevent)
	{
		alert_new_story.SetActive(true);
		// Restarts the hide timer so the alert stays up 20 seconds after the latest story; this
		// also stops any other coroutine on this behaviour.
		StopAllCoroutines();
		StartCoroutine(WaitAndHideAlert());
		UpdateNetworkStories();
	}

	private void OnRefreshStory(EventStoryRefresh storyevent)
	{
		UpdateNetworkStories();
	}

	private void OnNewNetwork(EventUpdateNewNetwork networkEvent)
	{
		UpdateNetworkStories();
	}

	private void OnSceneLoaded(EventOnSceneLoaded loadEvent)
	{
		UpdateNetworkStories();
	}

	private void UpdateNetworkStories()
	{
		if (papersFromBoard == null)
		{
			return;
		}
		int pendingNetworkStoriesCount = Engine.Get().storyFactory.GetPendingNetworkStoriesCount();
		for (int i = 0; i < papersFromBoard.Length; i++)
		{
			// Paper i shows while i is below the pending count. For example, 2 pending stories
			// with 4 papers shows papers 0 and 1.
			bool showPaper = pendingNetworkStoriesCount > i;
			// Only papers whose state changes are toggled.
			if (showPaper != papersFromBoard[i].activeSelf)
			{
				papersFromBoard[i].SetActive(showPaper);
			}
		}
	}

	private IEnumerator WaitAndHideAlert()
	{
		yield return new WaitForSeconds(20f);
		alert_new_story.SetActive(false);
	}

	public override void ClickedObject(Vector3 world)
	{
		if (!Engine.Get().IsSelectedYoutuberInteractable())
		{
			return;
		}
		base.ClickedObject(world);
		if (!canDoClick)
		{
			return;
		}
		List<UICircularMenu.MenuData> menuEntries = new List<UICircularMenu.MenuData>();
		menuEntries.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_contextual_network_encargos"), 1));
		UISpawner.CreateMenu(world, menuEntries.ToArray(), OnActionClicked, this);
	}

	private void OnActionClicked(int index)
	{
		NotClickedObject();
		if (index != -1 && index == 1)
		{
			alert_new_story.SetActive(false);
			UIController.instance.ShowScreen(UIController.EPopup.EncargosNetwork);
		}
	}
}
