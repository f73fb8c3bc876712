// The social part of the table: the character's interaction states and its tappable body, the phone
// (New_GUI/UIMobile/UIMobile: wall, friends, agenda, selfie, notifications) and the HUD's phone, the selfie screen, the
// PC's friends ranking (New_GUI/UIFriends/UIFriends), the HUD's collaborator buttons, the relation notification's icons and
// the portraits' generator the people's faces come from (the HUD and house files place the last pieces).
using System.Linq;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The character's states that the social chains wait for (SceneBuilder.Controller form): each interaction's
        /// triggers (yes/no, active/passive) lead to the state tagged as its PlayerState waits for, which returns to idle once
        /// played (the disco's dance with a friend too); the phone in hand (tweet), the selfie pose and the dance alone.</summary>
        static readonly string[] SocialStates =
        {
            "talk:talk_yes_active,talk_yes_passive,talk_no_active,talk_no_passive",
            "flirt:flirt_yes_active,flirt_yes_passive,flirt_no_active,flirt_no_passive",
            "kiss:kiss_yes_active,kiss_yes_passive,kiss_no_active,kiss_no_passive",
            "kisspassion:kiss_passionate_yes_active,kiss_passionate_yes_passive,kiss_passionate_no_active,kiss_passionate_no_passive",
            "hug:hug_yes_active,hug_yes_passive,hug_no_active,hug_no_passive",
            "gift:gift_yes_active,gift_yes_passive,gift_no_active,gift_no_passive",
            "askdate:ask_date_yes_active,ask_date_yes_passive,ask_date_no_active,ask_date_no_passive",
            "askengage:ask_engage_yes_active,ask_engage_yes_passive,ask_engage_no_active,ask_engage_no_passive",
            "askcol:ask_col_yes_active,ask_col_yes_passive,ask_col_active_no,ask_col_passive_no",
            "break:break_relation_active,break_relation_passive",
            "breakcollaborator:break_collaborator_active,break_collaborator_passive",
            "gangnamstyle:gangnamstyle_yes,gangnamstyle_no_active,gangnamstyle_no_passive,toGangnam",
        };

        static partial void AddSocial()
        {
            CharacterStates += ";" + string.Join(";", SocialStates.Select(x => x.Split(':'))
                .Select(x => string.Join(";", x[1].Split(',').Select(t => x[0] + "<" + t)) + ";" + x[0] + "=>idle"))
                + ";anim_mobil_idle_noArm<mobile_in;anim_stand_selfie_idle<selfie_in;dance<dance_light;dance<dance_disco";
            Prefabs["New_GUI/UIMobile/UIMobile"] = Phone();
            Prefabs["New_GUI/UISelfie/UISelfie"] = SelfieScreen();
            Prefabs["New_GUI/UIFriends/UIFriends"] = FriendsRanking();
        }

        /// <summary>The HUD's phone (UIGameBoxMobile): its date and time, and the apps' buttons, each opening the phone on its
        /// screen (the buttons hide while the phone is open).</summary>
        static Obj PhoneWidget() => O("uiBoxMobile", "UIGameBoxMobile(frame=@phoneFrame, textDate=@phoneDate, textTime=@phoneTime)",
            Img("phoneFrame"), Text("phoneDate"), Text("phoneTime"),
            O("content", Button("buttonSocial", "UIGameBoxMobile.OpenNetworkButton"), Button("buttonSelfie", "UIGameBoxMobile.OpenSelfieButton"),
                Button("buttonFriends", "UIGameBoxMobile.OpenFriendsButton"), Button("buttonNews", "UIGameBoxMobile.OpenNewsButton"),
                Button("buttonAgenda", "UIGameBoxMobile.OpenAgendaButton")),
            O("menuBox"));

        /// <summary>The selfie's shutter and cancel buttons (UISelfieScreen, which answers OK and cancel while it is enabled): the
        /// screen prefab, and the overlay the selfie camera carries (SelfieCamera.ActivateSelfie switches the camera's object on).</summary>
        static Obj SelfieScreen() => Screen("UISelfie", "UnityEngine.Canvas", "UISelfieScreen",
            Button("shutter", "UISelfieScreen.OnTakePhoto"), Button("close", "UISelfieScreen.OnCancel"));

        /// <summary>The HUD's collaborator buttons (UIUserInfo.collaboratorButtons, F1-F5): each selects its youtuber, shows its
        /// photo, whether it works or has a result waiting, and whether it is the one selected.</summary>
        static Obj[] CollaboratorButtons() => Many(5, i => O("collaborator" + i,
            "UIGameCollaboratorButton(button=@, avatar=@photo, workingbox=@working, videoEndedbox=@videoEnded, selectedImage=@selected)",
            "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=UIGameCollaboratorButton.OnSelectButton)", Img("photo"), O("working"), O("videoEnded"), O("selected")));

        /// <summary>The portraits' generator (Game.youtubeGen, whose faces the people's popups, the phone's friends and the HUD's
        /// collaborators show) with a character of its own to dress and photograph: the one the scene's RealtimeCharacterGenerator
        /// holds goes with it when that generator, kept from an earlier scene, destroys the scene's copy.</summary>
        static Obj PortraitGenerator() => O("GenerateYoutubers", "GenerateYoutubers(player=@portraitModel)",
            Dressed("portraitModel"));

        /// <summary>The relation icons of a relation change's notification (UINotification.relations), one per relation.</summary>
        static Obj[] RelationIcons() => Many(System.Enum.GetValues(typeof(FriendData.EFriendRelation)).Length, i => O("relation" + i));

        /// <summary>The character's spine bone with the body's collider (a capsule from the feet to the head), to which
        /// BipedBones.AddColliders gives the TPlayer a tap on the character reaches.</summary>
        static Obj SpineBone() => O("spine", "UnityEngine.CapsuleCollider")
            .With("center", new UnityEngine.Vector3(0f, 0.9f, 0f)).With("radius", 0.3f).With("height", 1.8f);

        /// <summary>A wall post (UIMobileWallBox): its texts, avatar and photo; the row opens the poster's profile.</summary>
        static Obj WallBox(string name) => O(name, "UIMobileWallBox", "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=UIMobileWallBox.ButtonOpenProfile)",
            Text("userName"), Img("avatar"), Text("timeAgo"), Text("message"), Img("messagePhoto"));

        /// <summary>A friend of the phone's list (UIMobileFriendBox): one relation icon per relation it shows (0..6), its info
        /// button opens the friend's card, the channel button closes the phone, the invite button (agenda mode) adds the friend
        /// to an event.</summary>
        static Obj FriendBox() => O("UIMobileFriendBox", "UIMobileFriendBox", "UnityEngine.UI.Image",
                Button("buttonInfo", "UIMobileFriendBox.OnButtonInfoPressed"),
                Button("chatButton", "UIMobileFriendBox.OnButtonInfoPressed"), Button("profileButton", "UIMobileFriendBox.ButtonViewPerfil"),
                Button("channelButton", "UIMobileFriendBox.ButtonViewChannel"), Button("inviteButton", "UIMobileFriendBox.OnButtonInvite"),
                Img("imageFace"), Text("textName"), Img("friendBar"), Img("background"), O("hoverRelations", "HoverRelations"), Text("hoverText"))
            .With("relationImages", Many(7, i => Img("relation" + i))).With("agenda_event", null);

        /// <summary>A friend's card (UIMobileFriendBoxInfo): skills, personality and channel icons, relation status (8 images);
        /// chat over the PC and invite home.</summary>
        static Obj FriendCard() => O("friendInfoBox", "UIMobileFriendBoxInfo",
                Img("imageAvatar"), Text("labelName"), Text("labelLevel"), Img("personalidadIcon"), Text("personalidadName"),
                Img("imageChannelIcon"), Text("channelName"), Text("labelRelationType"), Img("imageBarRelation"), Text("hoverText"),
                Button("buttonChat", "UIMobileFriendBoxInfo.OnButtonChatPressed", Text("ChatText")),
                Button("buttonInvite", "UIMobileFriendBoxInfo.OnButtonInvitePressed", Text("InviteText")))
            .With("personalidadIcons", Sprites("perk", System.Enum.GetValues(typeof(YoutuberDAO.Perks)).Length))
            .With("channelIcons", Sprites("channel", System.Enum.GetValues(typeof(ChannelDAO.ChannelType)).Length))
            .With("skills", Many(5, i => O("skill" + i, "UICustomBar", Img("imgGreen"), Img("imgBlue"), Img("imgDanger"), Text("label"))))
            .With("imgsFriendStatus", Many(8, i => O("status" + i)));

        /// <summary>An agenda line (UIMobileAgendaBoxList): day, month, texts and icon; its detail button opens the entry.</summary>
        static Obj AgendaLine() => O("UIMobileAgendaBoxList", "UIMobileAgendaBoxList", "UnityEngine.UI.Image",
                Text("dayText"), Text("monthText"), Text("message"), Text("second_line_message"), O("asistirIcon"), Img("backgroundImage"), Img("icon"),
                Button("detailButton", "UIMobileAgendaBoxList.ShowInfoBox"), O("topExam"))
            .With("eventImages", Sprites("event", 32)).With("topExamLevel", Many(5, i => Img("examLevel" + i)));

        /// <summary>
        /// The phone (UIMobileDevice): the app buttons (each opening its screen), the wall (highlights, all posts by filter,
        /// the composer of a post), the new-message box a post or a selfie fills, friends (list and card), the agenda (list of
        /// the next entries, months, an entry's detail: pay, friend slots, a concert's promotion; the friends picker), the selfie
        /// and notifications screens. Rows are cloned from the prefabs.
        /// </summary>
        static Obj Phone() => Screen("UIMobile", "UIMobileDevice", Img("frame"), Text("textDate"), Text("textTime"),
                Button("wallButton", "UIMobileDevice.ButtonOpenWall"), Button("friendsButton", "UIMobileDevice.ButtonOpenFriends"),
                Button("agendaButton", "UIMobileDevice.ButtonOpenAgenda"), Button("selfieButton", "UIMobileDevice.ButtonOpenSelfie"),
                Button("notificationsButton", "UIMobileDevice.ButtonOpenNotifications"), Button("buttonBack", "UIMobileDevice.HideMobile"),
                Inactive(O("mainScreen")),
                Inactive(O("wallScreen",
                    Button("buttonNewPost", "UIMobileDevice.OnClickOpenPostScreen"),
                    Inactive(O("RecentScreen", Text("TitleDestacados"), WallBox("destacado1"), WallBox("destacado2"), WallBox("destacado3"),
                        Button("buttonAll", "UIMobileDevice.LoadWallAll"))),
                    Inactive(O("AllScreen", Text("filterText"), O("wallContainer", "UnityEngine.RectTransform"),
                        Button("buttonAll", "UIMobileDevice.LoadWallAll"), Button("buttonFans", "UIMobileDevice.LoadWallFans"),
                        Button("buttonBrand", "UIMobileDevice.LoadWallBrand"), Button("buttonInfluencers", "UIMobileDevice.LoadWallInfluencers"),
                        Button("buttonDestacados", "UIMobileDevice.OpenDestacados"))),
                    Inactive(O("PublishScreen", Img("Photo"), Img("HappyImg"), Text("publishText"),
                        Button("OtherOptions", "UIMobileDevice.FillNextPublishMessage"), O("PublicshButton", "UnityEngine.UI.Image", "UnityEngine.UI.Button"),
                        Button("buttonCancel", "UIMobileDevice.CancelPost"))),
                    O("option"))),
                Inactive(O("wallnewMessageContainer", Img("newWallAvatar"), Text("newWallText"), Img("newWallimage"),
                    Button("sendWall", "UIMobileDevice.ButtonSendNewMessageWall"), Button("cancelWall", "UIMobileDevice.ButtonCancelMessageWall"),
                    O("shareTwitterButton", "UnityEngine.UI.Image", "UnityEngine.UI.Button"))),
                Inactive(O("friendsScreen", O("friendListBox", O("friendsContainer", "UnityEngine.RectTransform")), Inactive(FriendCard()))),
                Inactive(O("agendaScreen",
                    O("agendaListBox", O("agendaContainer", "UnityEngine.RectTransform"),
                        Button("buttonPrevMonth", "UIMobileDevice.ButtonAgendaPrevMonth"), Button("buttonNextMonth", "UIMobileDevice.ButtonAgendaNextMonth")),
                    Inactive(O("agendaInfoBox", "UIMobileAgendaBox", Button("buyButton", "UIMobileAgendaBox.toggleAssistEvent"),
                            Button("friend1Button", "UIMobileAgendaBox.buttonFriendClicked:0"), Button("friend2Button", "UIMobileAgendaBox.buttonFriendClicked:1"),
                            Button("friend3Button", "UIMobileAgendaBox.buttonFriendClicked:2"),
                            Inactive(O("eventConcertPlay", Button("promoteButton", "UIMobileAgendaBox.buttonPromoteClicked", Text("promoteButtonText")))))
                        .With("eventImages", Sprites("event", 32)).With("relationIcons", Sprites("relation", 9))
                        .With("avatarFriend", Many(3, i => Img("avatarFriend" + i))).With("plusFriends", Many(3, i => Text("plusFriend" + i)))
                        .With("hoverRelations", Many(3, i => Text("hoverRelation" + i)))))),
                Inactive(O("selfieScreen")),
                Inactive(O("notificationsScreen", O("notificationsContainer", "UnityEngine.RectTransform"))),
                Inactive(O("eventFriendsScreen", "UIMobileEventFriends").With("prefabFriends", FriendBox())))
            .With("happyfaces", Sprites("happy", 4))
            .With("wallRowPrefab", WallBox("UIMobileWallBox"))
            .With("friendRowPrefab", FriendBox())
            .With("agendaRowPrefab", AgendaLine())
            .With("notificationsRowPrefab", O("UIMobileNotificationBox", "UIMobileNotificationBox", Img("background"), Img("image"), Text("title"), Text("date"), O("detail_panel")));

        /// <summary>The ranking of all youtubers (UIFriendsScreen): its first row is the pooled prefab (a UIFriendElement with one
        /// relation image per relation), the list under a layout group, the channel and relation filters, the scroll optimizer.</summary>
        static Obj FriendsRanking() => Screen("UIFriends", "UIFriendsScreen",
                O("content", "UnityEngine.RectTransform", "UnityEngine.UI.VerticalLayoutGroup",
                    O("prefab", "UIFriendElement", Button("goButtonChat", "UIFriendElement.OnButtonChatPressed"), Text("textNum"), Img("imageFace"),
                        Text("textName"), Text("textRol"), Text("textLevel"), Img("friendBar"), Text("textRelation"))
                        .With("relationImages", Many(System.Enum.GetValues(typeof(FriendData.EFriendRelation)).Length, i => Img("relation" + i)))),
                FilterList("popuplist_friend_channel"), FilterList("popuplist_friend_relation"),
                O("scrollOpti", "UnityEngine.RectTransform", "UnityEngine.UI.ScrollRect", "ScrollOptimizer"),
                Button("buttonClose", "UIFriendsScreen.OnButtonClose"));

        /// <summary>A drop-down filter (UIPopupList): its label, its panel with the items' holder, and the item it clones.</summary>
        static Obj FilterList(string name) => O(name, "UIPopupList(rectPanel=@panelList, trpanelContent=@panelList/items)", Text("mainLabel"),
                Inactive(O("panelList", "UnityEngine.RectTransform", "UnityEngine.UI.Image", O("items", "UnityEngine.RectTransform"))))
            .With("itemInstace", O("item", "UIPopupItem", "UnityEngine.UI.Toggle", Text("label")));
    }
}
