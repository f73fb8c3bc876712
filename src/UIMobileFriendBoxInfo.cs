/*
 * Shows the detail view for one friend and offers the social actions available for them. FillData
 * stores the youtuber and agenda box, then fills name, level, photo, personality, channel and five
 * skill bars before calling SetRelation and FriendShipButtons. FriendShipButtons filters the NPC
 * cross-action table by relation and progress, shows the chat and invite prompts, and subscribes
 * OnButtonChatPressed and OnButtonInvitePressed to InputEventManager's Alt2 and Alt1 events, which
 * OnDisable removes. Both handlers ask the NPC engine whether the friend accepts, then show a
 * refusal popup or carry out the action, and close the mobile screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DAO;
using UnityEngine.UI;

public class UIMobileFriendBoxInfo : MonoBehaviour {

	public Image imageAvatar;
	public Text labelName;
	public Text labelLevel;

	public Image personalidadIcon;
	public Text personalidadName;
	public Sprite[] personalidadIcons;

	public Image imageChannelIcon;
	public Text channelName;
	public Sprite[] channelIcons;

	public UICustomBar[] skills;

	public GameObject[] imgsFriendStatus;
	public Text labelRelationType;
	public Image imageBarRelation;
	public Text hoverText;

    public GameObject ChatText;
    public GameObject InviteText;

	DAO.Friend_data friend;
    List<DAO.Channel> _channelList;
    /// <summary>
    /// Read-only view of the channel list, which FillData reloads from ChannelDAO on every call.
    /// </summary>
    public List<DAO.Channel> channelList { get { return _channelList; } }

    YoutuberController youtuber;

    UIMobileAgendaBox agenda_event;

    void OnEnable ()
    {

	}

    /// <summary>
    /// Removes the handlers added in FriendShipButtons so the hidden view stops reacting to Alt1
    /// and Alt2.
    /// </summary>
    void OnDisable()
    {
        InputEventManager.OnAlt2-= OnButtonChatPressed;
        InputEventManager.OnAlt1 -= OnButtonInvitePressed;
    }

    public void FillData(YoutuberController _youtuber, UIMobileAgendaBox _agenda_event)
    {
        youtuber = _youtuber;
		agenda_event = _agenda_event;
        _channelList = ChannelDAO.GetAllChannelsList();

        labelName.text = youtuber.name;
        labelLevel.text = youtuber.GetLevel().ToString();

		// The photo is cached on the youtuber: with no cached sprite it is requested and stored,
		// and later opens use the stored sprite directly.
		if (youtuber.spritePhoto == null)
		{
			Game.instance.youtubeGen.GetPhoto(youtuber, delegate(Sprite s, UnityEngine.Object d){

				if (youtuber != null)
					youtuber.spritePhoto = s;


				if (imageAvatar != null)
					imageAvatar.sprite = s;
				
			}, null);
		}
		else
		{
			if (imageAvatar != null)
			imageAvatar.sprite = youtuber.spritePhoto;
		}


        // The personality's localization key is its enum name in lower case, and personalidadIcons
        // is indexed by the enum value, so the sprite order must follow the enum.
        personalidadName.text = LocaleManager.getLiteral(youtuber.perks.ToString().ToLower());
        personalidadIcon.sprite = personalidadIcons[(int)youtuber.perks];

        DAO.Channel channel = channelList.Find(c => c.Id_youtuber == youtuber.GetID());
        // The channel icon shows only for a found channel whose type is not Undefined and is a
        // valid index into channelIcons; otherwise the name is blanked and the icon hidden.
        if (channel != null && channel.Type != (int)ChannelDAO.ChannelType.Undefined && channel.Type >= 0 && channel.Type < channelIcons.Length)
        {
            ChannelDAO.ChannelType c = (ChannelDAO.ChannelType)(int)channel.Type;
            // The channel name key is "channel_" plus the type's enum name in lower case.
            channelName.text = LocaleManager.getLiteral("channel_" + c.ToString().ToLower());
            imageChannelIcon.gameObject.SetActive(true);
            imageChannelIcon.sprite = channelIcons[(int)c];
        }
        else
        {
            channelName.text = string.Empty;
            imageChannelIcon.gameObject.SetActive(false);
        }       

        // skills needs at least five bars, each set against a maximum of 100.
        skills[0].SetPercent(youtuber.scripting, 100);
        skills[1].SetPercent(youtuber.acting, 100);
        skills[2].SetPercent(youtuber.sound, 100);
        skills[3].SetPercent(youtuber.editing, 100);
        skills[4].SetPercent(youtuber.effects, 100);

        SetRelation();

        FriendShipButtons();
    }    

    public void SetRelation()
    {
        friend = FriendData.GetByYoutuber(youtuber.GetID());

		// Relations 5 and 6 use a localization key with "_" and the avatar's sex appended to the
		// enum name; the others use the enum name alone.
		if (friend.Relation == 5 || friend.Relation == 6)
		{
			
			labelRelationType.text = LocaleManager.getLiteral(((FriendData.EFriendRelation)friend.Relation).ToString () + "_" + youtuber.avatar.sex);
		}
		else
			labelRelationType.text = LocaleManager.getLiteral((
                (FriendData.EFriendRelation)friend.Relation).ToString());
        
        for (int i = 0; i < imgsFriendStatus.Length; i++)
            imgsFriendStatus[i].SetActive(false);

        bool isNone = friend.Relation == 0;
        bool isFriend = friend.Relation == 1;
        bool isNeutral = friend.Relation == 3;
        bool isBoyfriend = friend.Relation == 5;
        bool isGirlfriend = friend.Relation == 6;
        bool isCloseFriend = friend.Relation == 7;
        bool isEnemy = friend.Relation == 2;
        bool isEx = friend.Relation == 4;
        bool isOver = friend.Relation == 8;

        // Status icon per relation: 0→1, 1→2, 2→3, 3→4, 4→7, 5→5, 6→6, 7→0, 8→6; any other value
        // leaves every icon hidden.
        if (isNone)
           imgsFriendStatus[1].SetActive(true);
        else if (isFriend)
            imgsFriendStatus[2].SetActive(true);
        else if (isNeutral)
            imgsFriendStatus[4].SetActive(true);
        else if (isBoyfriend)
            imgsFriendStatus[5].SetActive(true);
        else if (isGirlfriend)
            imgsFriendStatus[6].SetActive(true);
        else if (isCloseFriend)
            imgsFriendStatus[0].SetActive(true);
        else if (isEnemy)
            imgsFriendStatus[3].SetActive(true);
        else if (isEx)
            imgsFriendStatus[7].SetActive(true);
        else if (isOver)
            imgsFriendStatus[6].SetActive(true);

        imageBarRelation.fillAmount = friend.Level / FriendData.GetNextLevel(friend);

        // The hover text floors level at 0 and clamps the percentage to 0..100, e.g. Level -5 with
        // next level 50 reads "0 / 50 0%".
        hoverText.text = ((int)Mathf.Max(friend.Level, 0)).ToString() + " / " + (int)FriendData.GetNextLevel(friend);
        hoverText.text += " " + Mathf.Clamp((int)(friend.Level / FriendData.GetNextLevel(friend) * 100),0,100) + "%";
    }

    public void OnButtonChatPressed()
    {
		Debug.Log ("vamosa chatear");
        Debug.Log("chateando");
        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.PerfilAmigo);
        FriendData.EFriendActions action = FriendData.EFriendActions.Chat;
        // On refusal a popup is shown; on acceptance player 0's current action is cancelled before
        // the chat action runs with this friend's data.
        bool accept = Game.instance.GetEngine().npc.WillAcceptAction(action, youtuber.GetID());
        if (!accept)
        {            
            UIController.instance.ShowGenericPopupHomoYoutuber(youtuber.name, LocaleManager.getLiteral("_text_rechazo_mejorar_relacion"),youtuber ,null, 0, false);
        } else
        {

			DAO.Friend_data fdata = FriendData.GetByYoutuber(youtuber.GetID());
			Game.instance.player[0].CancelCurrentAction();
			Game.instance.GetEngine().npc.PerformAction(Game.instance.player[0], null, action, null,fdata, PlayerTalkState.ETalkSubject.None);
		}
        // The view and the mobile screen close whether or not the chat was accepted.
        this.gameObject.SetActive(false);
        UIController.instance.HideScreen(UIController.EPopup.Mobile);
    }

    public void OnButtonInvitePressed()
    {
        bool accept = Game.instance.GetEngine().npc.WillAcceptAction(FriendData.EFriendActions.InviteParty, youtuber.GetID());

		if (!accept)
		{
			Game.instance.youtubeGen.GetPhoto(youtuber, delegate(Sprite s, UnityEngine.Object d){

				UIController.instance.ShowGenericPopupHomo(youtuber.name, LocaleManager.getLiteral("_text_rechazo_mejorar_relacion"), s, null, 0, false);

			}, null);    
		} else
        {
            // Inviting needs the current friend count to be below the guest capacity of the
            // current house, e.g. capacity 4 with 3 friends present allows one more.
            int guestCount = Game.instance.friends.Count;
            if (guestCount < HouseData.guests[Game.instance.GetEngine().current_house])
            {
                PlayerStateManager fr = Game.instance.GetPlayerInSceneWithId(youtuber.GetID());
                // The friend is spawned only if not already in the scene; if present, no popup
                // shows but the screen still closes.
                if (fr == null)
                {
                    UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_ok_coming"), LocaleManager.getLiteral("_ok_coming_des"),youtuber,delegate (bool ok)
                    {
                    }, 0, false);
                    StartCoroutine(Game.instance.SpawnPlayer (youtuber.data, typeof(AI_IntruderPlay)));
                }
            }
            else
            {
                // The "full" popup shows the player's own youtuber rather than the invited friend.
                UIController.instance.ShowGenericPopupHomoYoutuber( LocaleManager.getLiteral("_invite_full_title"), LocaleManager.getLiteral("_invite_full_des"), Game.instance.GetEngine().youtuber,delegate (bool ok)
                {
                    
                }, 0, false);
            }
        }
        UIController.instance.HideScreen(UIController.EPopup.Mobile);
    }


    void FriendShipButtons()
    {
        // The follower entry decides whether FollowFB is swapped for UnfollowFB below.
        SocialNetworkFriend fb =  Game.instance.GetEngine().socialNetworkDAO.GetFollower(youtuber.GetID());

        DAO.Friend_data frdata = FriendData.GetByYoutuber(youtuber.GetID());
        // Progress percentage is floored, e.g. Level 45 with next level 60 gives 75, and only
        // actions with Available at most 75 pass the filter.
        int percentageLevel = (int)Mathf.Floor(100*frdata.Level / FriendData.GetNextLevel(frdata));

        DAO.Npc_cross_actionss actions = new DAO.Npc_cross_actionss();
        actions.FillData(delegate (DAO.Npc_cross_actions o)
        {
            // Only rows with Via 0 and the friend's exact relation are kept.
            return o.Via == 0 && o.Relation == frdata.Relation && o.Available <= percentageLevel;
        });
        
        // Both prompts are hidden before the house check so that outside a house neither stays
        // visible.
        if (ChatText != null) ChatText.SetActive(false);
        if (InviteText != null) InviteText.SetActive(false);
        //testeo extra, si pasa esto, no hay que dejar ninguno activo!
        bool In = Loader.IsInHouse();
        if (In == false)
        {
            return;
        }

        for (int i = 0; i < actions.Count; i++)
        {
            FriendData.EFriendActions action = (FriendData.EFriendActions)actions[i].Action;

			// While the social post-tutorial is active, only the chat action can be offered.
			if (Engine.Get().tutorial.istutorialActive && Engine.Get().tutorial.actualPostTutorialKey == TutorialManager.PostTutorial.Social) {
				if (action != FriendData.EFriendActions.Chat)
					continue;
			}

			if (action == FriendData.EFriendActions.StopRelation)
				continue;

			// Relation 4 gets neither chat nor invite.
			if (action == FriendData.EFriendActions.InviteParty || action == FriendData.EFriendActions.Chat) {
				if (frdata.Relation == 4)
					continue;
			}

			// No chat is offered with the youtuber who is the current unexpected intruder.
			if (action == FriendData.EFriendActions.Chat && Engine.Get().unexpectedIntruders.currentIntruder == youtuber.GetID())
				continue;

            // No invite is offered while player 0's queued order is chatting with this same
            // friend.
            if (action == FriendData.EFriendActions.InviteParty && Game.instance.player[0].currentOrderQueue != null && Game.instance.player[0].currentOrderQueue.order == EOrderActions.OA_ChatWithFriend && Game.instance.player[0].currentOrderQueue.friend.Youtuber == youtuber.GetID())
                continue;

			Debug.Log ("hay algo que activar:" + action.ToString());
			// An active NO_INVITAR punishment removes the invite action.
			if (action == FriendData.EFriendActions.InviteParty && CastigDAO.GetIsCastigActive((int)CastigDAO.ECastig.NO_INVITAR))
				continue;

            // FollowFB becomes UnfollowFB for friends already followed; neither has a prompt here,
            // so both reach the error log below.
            if (action == FriendData.EFriendActions.FollowFB && fb != null)            
                action = FriendData.EFriendActions.UnfollowFB;            

            if (action == FriendData.EFriendActions.Chat)
            {
                if (ChatText != null) ChatText.SetActive(true);
                // Each chat action found adds the handler to Alt2, and each invite action adds its
                // handler to Alt1.
                InputEventManager.OnAlt2 += OnButtonChatPressed;
            } else if (action == FriendData.EFriendActions.InviteParty)
            {
                if (InviteText != null) InviteText.SetActive(true);
                InputEventManager.OnAlt1 += OnButtonInvitePressed;
            } else
            {
				Debug.LogError ("accciones disponible pero no MOSTRADA!!!!! para :" + youtuber.name + " acc:" + action.ToString());
			}
        }
    }
}
