/*
 * Fills the events screen with one box per incoming event and handles inviting friends to an
 * event. fillDataNumerator hides all event boxes, then reuses or creates one per event in order
 * and waits for each box's own FillData coroutine. openFriendsPopup lists the friends who can fill
 * a chosen invite slot. buttonAddFriendClicked writes the picked friend into that slot of the
 * event's Friends_ids, saves the event and updates the box's avatar. buttonFriend and
 * idEventFriends carry the slot and event from the popup to the click handler, so the popup must
 * be opened first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Event = DAO.Event;
using System;

public class UIEventScreen : UIGenericScreen 
{
	
	public GameObject prefabBoxFiesta;	
	public GameObject contentScroll;
	public List<GameObject> prefabBoxes;
	public GameObject prefabFriends;
	public GameObject friendsBox;
	public Transform friendsParent;
	/// <summary>
	/// Pool of friend rows. It is created during the event fill with prefabFriends as its first
	/// entry, and openFriendsPopup iterates over it.
	/// </summary>
	List<GameObject> friendsList;
	public GameObject textNoFriends;

	/// <summary>
	/// Index of the slot in the event's Friends_ids list that the popup is currently filling.
	/// </summary>
	int buttonFriend;
	long idEventFriends;

	protected override void FillData()
	{
		if (Game.instance.loading)
			return;

		StartCoroutine(fillDataNumerator());
	}

	public IEnumerator fillDataNumerator()
	{
		DAO.Events eventsToCome = EventDAO.GetAllIncomingEvents();

		foreach(GameObject go in prefabBoxes)
			go.SetActive(false);

		if (eventsToCome.Count > 0)
		{
			for (int i = 0; i < eventsToCome.Count; i++)
			{
				DAO.Event eve = eventsToCome[i];
				DAO.Event_data eData = EventDAO.GetEventData((int)eve.Id_event);

				// While the cinema or party tutorial runs, only events of the matching type are
				// shown and the rest are skipped.
				if (Engine.Get().tutorial.istutorialActive && Engine.Get().tutorial.actualTutorial is TutorialStateCine && eData.Type != (long)EventDAO.EType.Cine)
				{
					continue;
				}
				else if(Engine.Get().tutorial.istutorialActive && Engine.Get().tutorial.actualTutorial is TutorialStateFiesta && eData.Type != (long)EventDAO.EType.Disco){
					continue;
				}


				// An event that is already paid completes the tutorial objective for buying an
				// event.
				if (eve.Payed > 0)
				{
					Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.ComprarEvento);
				}


				GameObject prefabBox;
				// Box i is reused when the pool has one, otherwise a new box is created and
				// pooled. The index follows the event index, skipped events included.
				if (prefabBoxes.Count > i)
				{
					prefabBox = prefabBoxes[i];
				}
				else
				{
					prefabBox = GameObject.Instantiate(prefabBoxFiesta, Vector3.zero, Quaternion.identity);
					prefabBoxes.Add(prefabBox);
				}
				prefabBox.transform.SetParent(contentScroll.transform);
				prefabBox.transform.localPosition = Vector3.zero;
				prefabBox.transform.localScale = Vector3.one;
				prefabBox.transform.localRotation = Quaternion.identity;
				prefabBox.SetActive(true);

				// Waits for this box to finish filling before moving on to the next event.
				yield return StartCoroutine(prefabBox.GetComponent<UIEventBox>().FillData(eve));

				if (friendsList == null)
				{
					friendsList = new List<GameObject>();
					friendsList.Add(prefabFriends);
				}

				friendsBox.SetActive(false);

			}
		}




	}

	public IEnumerator openFriendsPopup(long idEvent, int posButton){
		prefabFriends.SetActive(true);
		// Pressing the same slot's button while the popup is open closes it again.
		if(friendsBox.activeSelf && posButton == buttonFriend){
			friendsBox.SetActive(false);
			yield break;
		}
		if(posButton != buttonFriend){
			buttonFriend = posButton;
		}
		idEventFriends = idEvent;
		foreach(GameObject go in friendsList){
			go.SetActive(false);
		}
		DAO.Event eventToDo = DAO.DAOExcel.Event.getByid(idEvent);

		string invFriends = eventToDo.Friends_ids;
		// Friends_ids holds youtuber ids joined by '_', e.g. "12_40" splits into two slots.
		string[] invFriendsArr = invFriends.Split('_');
		friendsBox.SetActive(true);

		DAO.Event_data edata = DAO.DAOExcel.Event_data.getByid(eventToDo.Id_event);

		List<DAO.Friend_data> friendis = new List<DAO.Friend_data>();

		// Split always returns at least one element, so this branch runs every time. A friend is
		// eligible when its Relation is at least the event's Min_relation and its id is not
		// already in the invite list.
		if (invFriendsArr.Length > 0){
			friendis = FriendData.GetAll().FindAll(f =>	(int)f.Relation >= (int)edata.Min_relation && Array.IndexOf(invFriendsArr, f.Youtuber.ToString()) < 0);

		}

		// The "no friends" text stays visible only when no friend is eligible.
		textNoFriends.SetActive(true);
		for(int i = 0; i < friendis.Count; i++){
			textNoFriends.SetActive(false);
			GameObject friendPrefab;
			if(i < friendsList.Count)
			{
				friendPrefab = friendsList[i];
			}
			else
			{
				friendPrefab = GameObject.Instantiate(prefabFriends, Vector3.zero, Quaternion.identity);
				friendsList.Add(friendPrefab);
			}
			friendPrefab.transform.SetParent(friendsParent);
			friendPrefab.transform.localPosition = Vector3.zero;
			friendPrefab.transform.localScale = Vector3.one;
			friendPrefab.transform.localRotation = Quaternion.identity;
			friendPrefab.SetActive(true);

			yield return StartCoroutine(friendPrefab.GetComponent<UIEventFriendBox>().Fill((int)friendis[i].Youtuber));
		}
	}

	public void buttonAddFriendClicked(YoutuberController youtuber)
	{
		UIEventBox evboxComp = new UIEventBox();
		// Picks the box whose event matches idEventFriends, stopping at the first match.
		foreach(GameObject go in prefabBoxes)
		{
			evboxComp = go.GetComponent<UIEventBox>();
			if(evboxComp.eventReference.Id == idEventFriends)
				break;
		}

		Game.instance.youtubeGen.GetPhoto(youtuber, delegate(Sprite s, UnityEngine.Object d) {

			// The photo arrives asynchronously, and the bounds checks skip the update when the
			// slot index exceeds the box's avatar or plus lists.
			if(evboxComp != null && evboxComp.avatarFriend != null && evboxComp.avatarFriend.Count > buttonFriend &&  evboxComp.avatarFriend[buttonFriend] != null)
				evboxComp.avatarFriend[buttonFriend].sprite = s;
			
			if(evboxComp != null && evboxComp.plusFriends != null && evboxComp.plusFriends.Count > buttonFriend && evboxComp.plusFriends[buttonFriend] != null)
				evboxComp.plusFriends[buttonFriend].gameObject.SetActive(false);
		}, null);

		DAO.Event eventToDo = DAO.DAOExcel.Event.getByid(idEventFriends);
		string invFriends = eventToDo.Friends_ids;
		string[] invFriendsArr = invFriends.Split('_');

		// Replaces only the chosen slot, e.g. "12_40" with slot 1 set to 7 becomes "12_7".
		// buttonFriend must fall within the split array.
		invFriendsArr[buttonFriend] = youtuber.GetID().ToString();

		invFriends = string.Join("_", invFriendsArr);

		eventToDo.Friends_ids = invFriends;
		eventToDo.Save();
		friendsBox.SetActive(false);
	}

	public override void In(delegate_InFinished callback=null)
	{
		base.In(null);

		FillData();

		if (callback != null)
			callback();
	}

	public override void Out(delegate_OutFinished callback=null)
	{
		base.Out(null);

		if (callback != null)
			callback();
	}



	void Update ()
	{
	}
		

	public void OnButtonClose()
	{
		// Returns to the previously hidden screen when there is one; otherwise this screen plays
		// Out itself.
		bool isScreenLasthided = UIController.instance.HideAndActiveLastScreen();
		if (!isScreenLasthided)
			Out();
	}

	public void ScrollDown()
	{
	}

	public void ScrollUp()
	{
	}
}
