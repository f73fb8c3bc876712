/*
 * Draws one row of a friend list and handles its buttons. Fill stores the slot index and agenda
 * box, and reloads the name and photo only on the first fill or when the youtuber id changes. It
 * then shows either the chat and profile buttons or the invite button, and sets the relation icon,
 * progress bar and hover text from the friend data. The button handlers use the youtuber,
 * posButton and agendaBox stored by the last Fill, so OnButtonInvite needs a Fill that passed an
 * agenda box.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIMobileFriendBox : MonoBehaviour {

	public GameObject chatButton;
	public GameObject profileButton;
	public GameObject inviteButton;

	public Image imageFace;
    public Text textName;
    public Image friendBar;
    public Image[] relationImages;
    public Image background;
    public HoverRelations hoverRelations;
    public Text hoverText;

	/// <summary>
	/// Youtuber index of the last load; with firstLoad it lets Fill skip reloading the name and
	/// photo for the same youtuber.
	/// </summary>
	int id;
	YoutuberController youtuber;
	[HideInInspector]
	public UIMobileAgendaBox agenda_event;

    int posButton;
    UIMobileAgendaBox  agendaBox;

    bool firstLoad = true;

    public IEnumerator Fill (int _posButton, int youIndex, Color32 rowColor, bool is_invite = false, UIMobileAgendaBox _agendaBox = null)
	{
		posButton = _posButton;
        agendaBox = _agendaBox;

        // firstLoad is needed because id starts at 0, which would otherwise match a first youIndex
        // of 0 and skip the load.
        if (firstLoad || id != youIndex)
        {
            id = youIndex;

            youtuber = YoutuberDAO.GetYoutuberController (id);

            textName.text = youtuber.name;

            // The photo arrives through a callback, which checks imageFace in case the row's image
            // has been destroyed before the reply.
            Game.instance.youtubeGen.GetPhoto(youtuber, delegate(Sprite s, UnityEngine.Object d){

                 if (imageFace != null)
                 imageFace.sprite = s;

            },null);

            firstLoad = false;
        }


        if (!is_invite)
        {
            chatButton.SetActive(true);
            profileButton.SetActive(true);
            inviteButton.SetActive(false);
        }
        else
        {
            chatButton.SetActive(false);
            profileButton.SetActive(false);
            inviteButton.SetActive(true);
			// agenda_event is set only in invite mode, and OnButtonInfoPressed passes it on to the
			// info box.
			agenda_event = agendaBox;
        }

        DAO.Friend_data frData = FriendData.GetByYoutuber(youIndex);

        // Every relation icon is hidden first so that only the one chosen below stays visible.
        foreach (Image i in relationImages)
        {
            i.gameObject.SetActive(false);
        }

        // For relation above 0 the bar shows Level over the next level, e.g. Level 30 with next
        // level 60 gives 0.5; relation 0 gets an empty bar.
        if (frData.Relation > 0)
        {
            double lvl = frData.Level / FriendData.GetNextLevel(frData);
            friendBar.fillAmount = (float)lvl;
            string level = frData.Relation.ToString();

            if (frData.Relation == 3)
                level += "_" + YoutuberDAO.GetYoutuberController((int)frData.Youtuber).avatar.sex;
        }
        else
            friendBar.fillAmount = 0;

        // The icon index equals the relation value when it falls inside the array.
        if ((int)frData.Relation < relationImages.Length)
        {
            relationImages[(int)frData.Relation].gameObject.SetActive(true);
        }

        // Relation 8 additionally turns on icon 6.
        if ((int)frData.Relation == 8)
        {
            relationImages[6].gameObject.SetActive(true);
        }

        hoverRelations.relationYoutuber = (int)frData.Relation;
        // Hover text reads like "30 / 60 50%", with level, next level and percentage all cast to
        // int.
        hoverText.text = ((int)frData.Level).ToString() + " / " + (int)FriendData.GetNextLevel(frData);
        hoverText.text += " " + (int)(frData.Level / FriendData.GetNextLevel(frData) * 100) + "%";

        this.gameObject.SetActive(true);

        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.ResetPanel();
        }
        else
        {
            Debug.LogError("GamepadGUIController NULL! en " + this.gameObject.name);
        }

        // Fill has no waits, so it finishes on its first step, and callers can still yield on it
        // as a coroutine.
        yield break;
    }

	public void ButtonViewPerfil()
    {
		Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.PerfilAmigo);

		UIController.instance.HideScreen(UIController.EPopup.Mobile);
        Game.instance.ShowProfile(youtuber);
    }

    public void ButtonViewChannel()
    {
        UIController.instance.HideScreen(UIController.EPopup.Mobile);
    }

    public void OnButtonInfoPressed()
    {
        // Switches the mobile screen from the friend list to the info box and fills that box with
        // this row's youtuber and agenda box.
        UIMobileDevice uiMobile = (UIMobileDevice)UIController.instance.GetScreen(UIController.EPopup.Mobile);
        uiMobile.friendListBox.SetActive(false);
        uiMobile.friendInfoBox.SetActive(true);
		uiMobile.uiFriendInfoBox.FillData(youtuber, agenda_event);
    }

    public void OnButtonInvite()
    {


        // Slot 0, 1 and 2 fill the agenda box's friend1Button, friend2Button and friend3Button;
        // any other value does nothing.
        switch (posButton) {
		case 0:
			Debug.Log ("onclick del 0");
			agendaBox.buttonAddFriendClicked (youtuber, agendaBox.friend1Button);
			break;
		case 1:
			Debug.Log ("onclick del 1");
			agendaBox.buttonAddFriendClicked (youtuber, agendaBox.friend2Button);
			break;
		case 2:
			Debug.Log ("onclick del 3");
			agendaBox.buttonAddFriendClicked (youtuber, agendaBox.friend3Button);
			break;
		}
    }
}
