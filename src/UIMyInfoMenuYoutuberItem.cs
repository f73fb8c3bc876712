/*
 * Shows one team member as a row, with avatar, name, localized level and channel icon, and routes
 * selection back to the owning screen. Fill stores the youtuber, its id and the hire flag, then
 * wires the input. OnSelect calls the stored callback unless the screen already shows this
 * youtuber, then sets the screen's legend. OnDismiss forwards to the screen's contract action for
 * anyone but the main youtuber.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIMyInfoMenuYoutuberItem : MonoBehaviour
{
	public Image imageAvatar;
	public Text labelName;
	public Text labelLevel;
	public GameObject selectedBoxGo;
	public Image imageChannelIcon;

	public UIMyInfoScreen parentScreen;

	public delegate void Delegate_OnPointerEnter(YoutuberController _youtuber, UIMyInfoMenuYoutuberItem item);
	Delegate_OnPointerEnter pointerEnter;
	YoutuberController _youtuber;
	bool canFire = false;
	public bool _hire;
	public long yid = -1;

	public void Fill(YoutuberController youtuber, Delegate_OnPointerEnter _callback, bool odd, UIMyInfoScreen infoScreen, bool hire)
	{
		pointerEnter = _callback;
		_youtuber = youtuber;
		yid = _youtuber.GetID(); // this id is used in the parent menu to selectboxGo
		_hire = hire;
		labelName.text = youtuber.name;
		labelLevel.text = LocaleManager.getLiteral("level_n", "n", youtuber.GetLevel().ToString());

		Button bt = GetComponent<Button>();

		// With mouse input, a click selects the row, and RemoveAllListeners keeps repeated Fill
		// calls from stacking handlers. Under gamepad control, pointer enter selects and a click
		// dismisses. That wiring is added only once, when no EventTrigger exists yet.
		if (bt != null && !InputEventManager.IsGamePadControlled)
		{
			bt.onClick.RemoveAllListeners();
			bt.onClick.AddListener(() => { OnSelect(); });
		}
		else
		{
			EventTrigger trigger = GetComponent<EventTrigger>();

			if (trigger == null)
			{
				trigger = gameObject.AddComponent<EventTrigger>();

				EventTrigger.Entry entryFocus = new EventTrigger.Entry();
				entryFocus.eventID = EventTriggerType.PointerEnter;
				entryFocus.callback.AddListener((data) => { OnSelect(); });
				trigger.triggers.Add(entryFocus);

				bt.onClick.AddListener(() => { OnDismiss(); });
			}
		}

		// Without a cached photo, the sprite is requested with a callback. The callback stores it
		// on the youtuber so later rows reuse it, and it checks imageAvatar before assigning.
		if (youtuber.spritePhoto == null)
			Game.instance.youtubeGen.GetPhoto(youtuber, delegate (Sprite s, Object d)
			{
				if (youtuber != null)
					youtuber.spritePhoto = s;
				if (imageAvatar != null)
					imageAvatar.sprite = s;
			}
			);
		else if (imageAvatar != null)
			imageAvatar.sprite = youtuber.spritePhoto;


		if (odd) selectedBoxGo.SetActive(true);
		else selectedBoxGo.SetActive(false);

		DAO.Channel ok = infoScreen.channelList.Find(c => c.Id_youtuber == youtuber.GetID());
		// The icon shows only when this youtuber owns a channel whose Type is a valid index into
		// channelIcons. For example, Type 2 with four icons shows channelIcons[2], while Type 4
		// hides the icon.
		if (ok != null && ok.Type != -1 && ok.Type >= 0 && ok.Type < infoScreen.channelIcons.Length)
		{
			imageChannelIcon.gameObject.SetActive(true);
			imageChannelIcon.sprite = infoScreen.channelIcons[(int)ok.Type];
		}
		else
		{
			imageChannelIcon.sprite = null;
			imageChannelIcon.gameObject.SetActive(false);
		}

		selectedBoxGo.SetActive(false);
	}

	/// <summary>
	/// method used in menu
	/// </summary>
	public void SetActive()
	{
		selectedBoxGo.SetActive(true);
	}

	public void SetInactive()
	{
		selectedBoxGo.SetActive(false);
	}

	/// <summary>
	/// The callback fires only when this row's youtuber differs from the one the screen shows, so
	/// reselecting the current row does not reload.
	/// </summary>
	public void OnSelect()
	{
		if (pointerEnter != null)
		{
			if (!parentScreen.IsCurrentYoutuber(_youtuber))
			{
				pointerEnter(_youtuber, this);
			}
		}


		// For anyone but the main youtuber, team rows get the fire text and the hire row gets the
		// hire text. The hire legend is activated only while more collaborators can be hired. For
		// the main youtuber the legend is hidden.
		if (_youtuber.GetID() != Engine.Get().youtuber.GetID())
		{
			if (!_hire)
			{
				parentScreen.fireLegend.GetComponent<Text>().text = LocaleManager.getLiteral("_despedir").ToUpper();
				parentScreen.ActivateFireLegend(true);


			}
			else
			{
				parentScreen.fireLegend.GetComponent<Text>().text = LocaleManager.getLiteral("_contratar").ToUpper();
				if (Engine.Get().collaborators.CanHireMorecollaborators())
					parentScreen.ActivateFireLegend(true);
			}
		}
		else
		{
			parentScreen.ActivateFireLegend(false);
		}
	}

	public void OnDismiss()
	{
		if (_youtuber.GetID() != Engine.Get().youtuber.GetID())
		{
			parentScreen.OnButtonContratarDespedir();
		}
	}
}
