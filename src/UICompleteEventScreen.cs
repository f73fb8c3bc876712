/*
 * Shows the results of a finished event: its name, a deck of comments stepped one at a time and a
 * strip of newly gained friends, each of which can open a profile. FillData rebuilds all of it
 * from the engine's event controller whenever In runs, first destroying the previous comment cards
 * through Reset, and pauses the game until Out clears the pause. Comment cards are clones of a
 * hidden template, while the friend boxes are a fixed set reused as a rotating window over the
 * friend list.
 */
using DAO;
using Event = DAO.Event;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Card for one comment; the screen fills its fields when building it, and youtuber and the photo
/// are set only when the comment's author is found.
/// </summary>
public class UICompleteEventComment : MonoBehaviour
{
	public Text comment;

	public Image photo;

	public Text user;

	public YoutuberController youtuber;

	public UICompleteEventScreen parentScreen;

	public void ButtonClick()
	{
		Game.instance.ShowProfile(youtuber, contratar: false, parentScreen: true);
	}
}
public class UICompleteEventFriendBox : MonoBehaviour
{
	public Image imageAvatar;

	public Text labelName;

	public Text labelLevel;

	private Youtuber youtuber;

	/// <summary>
	/// Keeps the looked-up youtuber for ButtonClick, which does nothing when the id matched no one;
	/// an unknown id also leaves the labels and avatar as they were. The level text fills the "n"
	/// placeholder of the "level_n" literal with the controller's level.
	/// </summary>
	public void Fill(int youtuber_id)
	{
		Youtuber youtuber = YoutuberDAO.GetYoutuber(youtuber_id);
		this.youtuber = youtuber;
		if (youtuber != null)
		{
			YoutuberController youtuberController = new YoutuberController();
			youtuberController.Init(youtuber);
			labelName.text = youtuber.Name;
			labelLevel.text = LocaleManager.getLiteral("level_n", "n", youtuberController.GetLevel().ToString());
			Game.instance.youtubeGen.GetPhoto(youtuberController, delegate(Sprite s, UnityEngine.Object d)
			{
				// The photo arrives through a callback, possibly after this box was destroyed;
				// Unity's null comparison on the Image catches that case.
				if (imageAvatar != null)
				{
					imageAvatar.sprite = s;
				}
			});
		}
	}

	public void ButtonClick()
	{
		if (youtuber != null)
		{
			YoutuberController youtuberController = new YoutuberController();
			youtuberController.Init(youtuber);
			Game.instance.ShowProfile(youtuberController, contratar: false, parentScreen: true);
		}
	}
}
public class UICompleteEventScreen : UIGenericScreen
{
	public GameObject prefabComment;

	public Transform trContent;

	public Text labelNameEvent;

	public Image imageIcon;

	public Text numberComment;

	public UICompleteEventFriendBox[] friendBoxes;

	private List<GameObject> comments = new List<GameObject>();

	private int current_comment;

	/// <summary>
	/// Index in the new-friends list of the friend shown in the first box; the next and previous
	/// buttons keep it below the list length.
	/// </summary>
	private int current_friend_index;

	public GameObject friendArrowLeft;

	public GameObject friendArrowRgiht;

	public GameObject commentsArrowLeft;

	public GameObject commentsArrowRight;

	public GameObject BoxComments;

	private Event theEvent;

	private void Start()
	{
		prefabComment.SetActive(value: false);
	}

	/// <summary>
	/// Destroys the previous comment cards and rewinds both indices, so every fill starts at the
	/// first comment and the first friend.
	/// </summary>
	private void Reset()
	{
		foreach (GameObject comment in comments)
		{
			UnityEngine.Object.Destroy(comment);
		}
		comments.Clear();
		current_comment = 0;
		current_friend_index = 0;
	}

	protected override void FillData()
	{
		if (Game.instance.loading)
		{
			return;
		}
		Reset();
		theEvent = Game.instance.GetEngine().eventController.GetEvent();
		if (theEvent != null)
		{
			labelNameEvent.text = theEvent.Name;
		}
		EventController.MessageData[] messages = Game.instance.GetEngine().eventController.GetComments();
		if (messages.Length == 0)
		{
			BoxComments.SetActive(value: false);
		}
		else
		{
			BoxComments.SetActive(value: true);
		}
		for (int i = 0; i < messages.Length; i++)
		{
			UICompleteEventComment comment = GetBoxItem();
			comment.comment.text = messages[i].text;
			Youtuber youtuber = YoutuberDAO.GetYoutuber(messages[i].youtuber_id);
			if (youtuber != null)
			{
				comment.user.text = youtuber.Name;
				YoutuberController youtuberController = new YoutuberController();
				youtuberController.Init(youtuber);
				Game.instance.youtubeGen.GetPhoto(youtuberController, delegate(Sprite s, UnityEngine.Object data)
				{
					if (comment != null && comment.photo != null)
					{
						comment.photo.sprite = s;
					}
				});
				comment.youtuber = youtuberController;
			}
			comment.parentScreen = this;
			comments.Add(comment.gameObject);
			// current_comment stays 0 for the whole loop, so each pass plays the entry clip on the
			// first card and the counter ends as 1/N; with 3 messages it reads 1/3.
			comments[current_comment].GetComponent<Animator>().Play("InRight");
			numberComment.text = current_comment + 1 + "/" + comments.Count;
		}
		UpdateFriendBox();
		Game.instance.GetEngine().game_paused = true;
	}

	private void UpdateFriendBox()
	{
		Debug.Log("entra?");
		int[] newFriends = Game.instance.GetEngine().eventController.GetNewFriends();
		Debug.Log(newFriends.Length.ToString());
		// When every friend fits, boxes past the end of the list are hidden and both arrows are
		// off; with 2 friends and 3 boxes, box 2 is hidden.
		if (newFriends.Length <= friendBoxes.Length)
		{
			for (int i = 0; i < friendBoxes.Length; i++)
			{
				if (i < newFriends.Length)
				{
					friendBoxes[i].gameObject.SetActive(value: true);
					friendBoxes[i].Fill(newFriends[i]);
				}
				else
				{
					friendBoxes[i].gameObject.SetActive(value: false);
				}
			}
			friendArrowRgiht.SetActive(value: false);
			friendArrowLeft.SetActive(value: false);
			return;
		}
		for (int boxIndex = 0; boxIndex < friendBoxes.Length; boxIndex++)
		{
			friendBoxes[boxIndex].gameObject.SetActive(value: true);
			// One subtraction is enough to wrap, because current_friend_index is below the list
			// length and boxIndex is below the box count, which is smaller here. With 5 friends, 3
			// boxes and index 4, the boxes show friends 4, 0 and 1.
			int friendIndex = current_friend_index + boxIndex;
			if (friendIndex >= newFriends.Length)
			{
				friendIndex -= newFriends.Length;
			}
			friendBoxes[boxIndex].Fill(newFriends[friendIndex]);
		}
		friendArrowRgiht.SetActive(value: true);
		friendArrowLeft.SetActive(value: true);
	}

	public override void In(delegate_InFinished callback = null)
	{
		base.In();
		FillData();
		callback?.Invoke();
	}

	public override void Out(delegate_OutFinished callback = null)
	{
		base.Out();
		Game.instance.GetEngine().game_paused = false;
		callback?.Invoke();
	}

	private UICompleteEventComment GetBoxItem()
	{
		GameObject commentObject = UnityEngine.Object.Instantiate(prefabComment, Vector3.zero, Quaternion.identity);
		commentObject.transform.SetParent(trContent);
		commentObject.transform.localPosition = Vector3.zero;
		commentObject.transform.localScale = Vector3.one;
		commentObject.SetActive(value: true);
		return commentObject.GetComponent<UICompleteEventComment>();
	}

	public void ButtonFriendNext()
	{
		int[] newFriends = Game.instance.GetEngine().eventController.GetNewFriends();
		current_friend_index++;
		// Wraps from the last friend back to 0; the previous button wraps the other way, to the
		// last index.
		if (current_friend_index >= newFriends.Length)
		{
			current_friend_index = 0;
		}
		UpdateFriendBox();
	}

	public void ButtonFriendPrev()
	{
		int[] newFriends = Game.instance.GetEngine().eventController.GetNewFriends();
		current_friend_index--;
		if (current_friend_index < 0)
		{
			current_friend_index = newFriends.Length - 1;
		}
		UpdateFriendBox();
	}

	public void OnButtonNextComment()
	{
		// Stops at the last card; the current card leaves to the left while the next one enters
		// from the right, and the previous button mirrors this with index 0 as its bound.
		if (current_comment + 1 >= comments.Count)
		{
			return;
		}
		comments[current_comment].GetComponent<Animator>().Play("OutLeft");
		current_comment++;
		comments[current_comment].GetComponent<Animator>().Play("InRight");
		numberComment.text = current_comment + 1 + "/" + comments.Count;
	}

	public void OnButtonPrevComment()
	{
		if (current_comment > 0)
		{
			comments[current_comment].GetComponent<Animator>().Play("OutRight");
			current_comment--;
			comments[current_comment].GetComponent<Animator>().Play("InLeft");
			numberComment.text = current_comment + 1 + "/" + comments.Count;
		}
	}
}
