/*
 * Shows a panel that lists the friends who can be invited to an agenda event. FillData turns the
 * panel on and starts cFillData, which fills the header from the given values and hides every row
 * from an earlier fill. It then reads the event's minimum relation and fetches every friend at
 * that relation or better, and fills one row per friend, waiting on each row's Fill coroutine in
 * turn. Rows live in friendsList and are reused by index, so a new row is created only when a list
 * is longer than any before it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIMobileEventFriends : MonoBehaviour {

	public GameObject prefabFriends;
	public Transform friendsParent;

	/// <summary>
	/// Row pool, created in cFillData and grown by GetFriendBox; index i always maps to the same
	/// row object across fills.
	/// </summary>
	private List<GameObject> friendsList;

	public YoutuberController youtuber;

    public GameObject textNoFriends;

    public Text day_text;
    public Text title_text;
    public Text subtitle_text;
    public Image iconImage;
    public Image backgroundDay;

    public Color pijamaGray = new Color(216,216,216, 255);
    /// <summary>
    /// Stripe flag for alternating row colours; it is a field and is not reset per fill, so a new
    /// list's first colour depends on how many rows the previous fill drew.
    /// </summary>
    bool isPairRow = true;

	/// <summary>
	/// The object is activated first because Unity cannot start a coroutine on an inactive
	/// GameObject.
	/// </summary>
	public void FillData (long idEvent, int posButton, Sprite icon, string title, string subtitle, string day, Color col, UIMobileAgendaBox agendaBox) {
		gameObject.SetActive (true);
		this.StartCoroutine(cFillData(idEvent, posButton, icon, title, subtitle, day, col, agendaBox));

	}

	private IEnumerator cFillData(long idEvent, int posButton, Sprite icon, string title, string subtitle, string day, Color col, UIMobileAgendaBox agendaBox)
    {

		if (friendsList == null) {
			friendsList = new List<GameObject> ();
		}

        agendaBox.InfoBox.SetActive(false);

        day_text.text = day;
        title_text.text = title;
        subtitle_text.text = subtitle;
        iconImage.sprite = icon;
        backgroundDay.color = col;

		// Hides every pooled row so rows left from a longer earlier list stay hidden; GetFriendBox
		// reactivates only the ones this fill uses.
		foreach (GameObject g in friendsList) {
			g.SetActive (false);
		}
	
		DAO.Event eventToDo = DAO.DAOExcel.Event.getByid(idEvent);
		string invFriends = eventToDo.Friends_ids;
		string[] invFriendsArr = invFriends.Split (new char[]{ '_' });

		// Event_data is looked up by the event row's Id_event, and its Min_relation is the filter
		// passed to FindEqualOrBetterThan.
		DAO.Event_data edata = DAO.DAOExcel.Event_data.getByid(eventToDo.Id_event);
		List<DAO.Friend_data> friendis = new List<DAO.Friend_data>();
		if (invFriendsArr.Length > 0) {
			//buscamos los que ya estan disponibles en el juego.
			friendis = FriendData.FindEqualOrBetterThan((FriendData.EFriendRelation)edata.Min_relation);
		}

		Debug.Log ("minima relacion requerida:" + edata.Min_relation);
		Debug.Log ("lista de amigos disponibles:" + friendis.Count);
        // The "no friends" text shows only when the relation filter returned nothing.
        textNoFriends.SetActive(friendis.Count <= 0);

        UIMobileFriendBox fBox = null;
		for (int i = 0; i < friendis.Count; i++) {
			GameObject friendPrefab = GetFriendBox (i);
			Color colorRow = Color.white;
			// Starting from true, rows come out white, gray, white, gray; the flag flips after
			// each row.
			if (!isPairRow) {
				colorRow = pijamaGray;
			}

			isPairRow = !isPairRow;
			// Every row gets the same slot index, which UIMobileFriendBox.OnButtonInvite uses to
			// pick which of the agenda box's three friend buttons to fill.
			int posButtonaux = posButton;
			fBox = friendPrefab.GetComponent<UIMobileFriendBox> ();
			// Rows are filled one after another because each Fill is awaited before the next row
			// is taken.
			yield return StartCoroutine (fBox.Fill (posButtonaux, (int)friendis[i].Youtuber, colorRow, true, agendaBox));
		}
		//al ultimo hacemos un reset del panel para que se vea el back.
		if (fBox != null) GamepadGUIController.instance.ResetPanel ();

	}

	/// <summary>
	/// Returns the pooled row at idf, or creates one when idf equals the pool size, e.g. with 2
	/// pooled rows idf 2 instantiates a row and stores it at index 2.
	/// </summary>
	GameObject GetFriendBox(int idf){
		GameObject friend;
		if (idf < friendsList.Count) {
			friend = friendsList [idf];
		} else {
			friend =  (GameObject)Instantiate (prefabFriends, Vector3.zero, Quaternion.identity);
			friendsList.Add (friend);
		}

		// Reparenting and resetting the local transform puts reused and new rows alike at the
		// parent's origin with unit scale, leaving layout to the parent.
		friend.transform.SetParent (friendsParent);
		friend.transform.localPosition = Vector3.zero;
		friend.transform.localScale = Vector3.one;
		friend.transform.localRotation = Quaternion.identity;

		friend.SetActive(true);
		return friend;
	}

	/// <summary>
	/// Only the panel is hidden; pooled rows stay for the next FillData.
	/// </summary>
	public void OnCloseFriends()
	{
		Debug.Log ("OnCloseFriends");
		gameObject.SetActive (false);
	}
}
