// The social part of the table (issue 13, jobs 29-31): the phone (New_GUI/UIMobile/UIMobile: wall, friends, agenda,
// selfie, notifications), the selfie screen, the PC's friends ranking (New_GUI/UIFriends/UIFriends).
using System.Linq;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The character's states that the social chains wait for (SceneBuilder.Controller form): each interaction's
        /// triggers (yes/no, active/passive) lead to the state tagged as its PlayerState waits for, which returns to idle once
        /// played; the phone in hand (tweet) and the selfie pose.</summary>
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
        };

        static partial void AddSocial()
        {
            Controllers["Animator/Bip Controller"] += ";" + string.Join(";", SocialStates.Select(x => x.Split(':'))
                .Select(x => string.Join(";", x[1].Split(',').Select(t => x[0] + "<" + t)) + ";" + x[0] + "=>idle"))
                + ";anim_mobil_idle_noArm<mobile_in;anim_stand_selfie_idle<selfie_in";
            Prefabs["New_GUI/UIMobile/UIMobile"] = Phone();
            Prefabs["New_GUI/UISelfie/UISelfie"] = SelfieScreen();
            Prefabs["New_GUI/UIFriends/UIFriends"] = FriendsRanking();
        }

        /// <summary>The HUD's phone (UIGameBoxMobile): its date and time, and the apps' buttons, each opening the phone on its
        /// screen (the buttons hide while the phone is open).</summary>
        static Obj PhoneWidget() => O("uiBoxMobile", "UIGameBoxMobile", ImageOf("frame"), TextOf("textDate"), TextOf("textTime"),
            O("content", ButtonTo("buttonSocial", "UIGameBoxMobile.OpenNetworkButton"), ButtonTo("buttonSelfie", "UIGameBoxMobile.OpenSelfieButton"),
                ButtonTo("buttonFriends", "UIGameBoxMobile.OpenFriendsButton"), ButtonTo("buttonNews", "UIGameBoxMobile.OpenNewsButton"),
                ButtonTo("buttonAgenda", "UIGameBoxMobile.OpenAgendaButton")),
            O("menuBox"));

        /// <summary>The selfie's shutter and cancel buttons (UISelfieScreen, which answers OK and cancel while it is enabled): the
        /// screen prefab, and the overlay the selfie camera carries (SelfieCamera.ActivateSelfie switches the camera's object on).</summary>
        static Obj SelfieScreen() => Screen("UISelfie", "UnityEngine.Canvas", "UISelfieScreen",
            ButtonTo("buttonPhoto", "UISelfieScreen.OnTakePhoto"), ButtonTo("buttonCancel", "UISelfieScreen.OnCancel"));

        /// <summary>The HUD's collaborator buttons (UIUserInfo.collaboratorButtons, F1-F5): each selects its youtuber, shows its
        /// photo, whether it works or has a result waiting, and whether it is the one selected.</summary>
        static Obj[] CollaboratorButtons() => Many(5, i => O("collaborator" + i, "UIGameCollaboratorButton(button=@)", "UnityEngine.UI.Image",
            "UnityEngine.UI.Button(onClick=UIGameCollaboratorButton.OnSelectButton)", ImageOf("avatar"), O("workingbox"), O("videoEndedbox"), O("selectedImage")));

        /// <summary>The character's spine bone with the body's collider (a capsule from the feet to the head), to which
        /// BipedBones.AddColliders gives the TPlayer a tap on the character reaches.</summary>
        static Obj SpineBone() => O("spine", "UnityEngine.CapsuleCollider")
            .With("center", new UnityEngine.Vector3(0f, 0.9f, 0f)).With("radius", 0.3f).With("height", 1.8f);

        static UnityEngine.Sprite[] BlankSprites(string name, int n) =>
            Enumerable.Range(0, n).Select(i => (UnityEngine.Sprite)UnityEngine.Resources.Placeholder(name + i, typeof(UnityEngine.Sprite))).ToArray();

        static Obj TextOf(string name) => O(name, "UnityEngine.UI.Text");
        static Obj ImageOf(string name) => O(name, "UnityEngine.UI.Image");
        /// <summary>A button calling that handler (Type.Method[:arg]) when clicked.</summary>
        static Obj ButtonTo(string name, string handler, params object[] parts) =>
            O(name, new object[] { "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=" + handler + ")" }.Concat(parts).ToArray());

        /// <summary>A wall post (UIMobileWallBox): its texts, avatar and photo; the row opens the poster's profile.</summary>
        static Obj WallBox(string name) => O(name, "UIMobileWallBox", "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=UIMobileWallBox.ButtonOpenProfile)",
            TextOf("userName"), ImageOf("avatar"), TextOf("timeAgo"), TextOf("message"), ImageOf("messagePhoto"));

        /// <summary>A friend of the phone's list (UIMobileFriendBox): one relation icon per relation it shows (0..6), its info
        /// button opens the friend's card, the invite button (agenda mode) adds the friend to an event.</summary>
        static Obj FriendBox() => O("UIMobileFriendBox", "UIMobileFriendBox", "UnityEngine.UI.Image",
                ButtonTo("buttonInfo", "UIMobileFriendBox.OnButtonInfoPressed"),
                ButtonTo("chatButton", "UIMobileFriendBox.OnButtonInfoPressed"), ButtonTo("profileButton", "UIMobileFriendBox.ButtonViewPerfil"),
                ButtonTo("inviteButton", "UIMobileFriendBox.OnButtonInvite"),
                ImageOf("imageFace"), TextOf("textName"), ImageOf("friendBar"), ImageOf("background"), O("hoverRelations", "HoverRelations"), TextOf("hoverText"))
            .With("relationImages", Many(7, i => ImageOf("relation" + i))).With("agenda_event", null);

        /// <summary>A friend's card (UIMobileFriendBoxInfo): skills, personality and channel icons, relation status (8 images);
        /// chat over the PC and invite home.</summary>
        static Obj FriendCard() => O("friendInfoBox", "UIMobileFriendBoxInfo",
                ImageOf("imageAvatar"), TextOf("labelName"), TextOf("labelLevel"), ImageOf("personalidadIcon"), TextOf("personalidadName"),
                ImageOf("imageChannelIcon"), TextOf("channelName"), TextOf("labelRelationType"), ImageOf("imageBarRelation"), TextOf("hoverText"),
                ButtonTo("buttonChat", "UIMobileFriendBoxInfo.OnButtonChatPressed", TextOf("ChatText")),
                ButtonTo("buttonInvite", "UIMobileFriendBoxInfo.OnButtonInvitePressed", TextOf("InviteText")))
            .With("personalidadIcons", BlankSprites("perk", System.Enum.GetValues(typeof(YoutuberDAO.Perks)).Length))
            .With("channelIcons", BlankSprites("channel", System.Enum.GetValues(typeof(ChannelDAO.ChannelType)).Length))
            .With("skills", Many(5, i => O("skill" + i, "UICustomBar", ImageOf("imgGreen"), ImageOf("imgBlue"), ImageOf("imgDanger"), TextOf("label"))))
            .With("imgsFriendStatus", Many(8, i => O("status" + i)));

        /// <summary>An agenda line (UIMobileAgendaBoxList): day, month, texts and icon; its detail button opens the entry.</summary>
        static Obj AgendaLine() => O("UIMobileAgendaBoxList", "UIMobileAgendaBoxList", "UnityEngine.UI.Image",
                TextOf("dayText"), TextOf("monthText"), TextOf("message"), TextOf("second_line_message"), O("asistirIcon"), ImageOf("backgroundImage"), ImageOf("icon"),
                ButtonTo("detailButton", "UIMobileAgendaBoxList.ShowInfoBox"), O("topExam"))
            .With("eventImages", BlankSprites("event", 32)).With("topExamLevel", Many(5, i => ImageOf("examLevel" + i)));

        /// <summary>
        /// The phone (UIMobileDevice): the app buttons (each opening its screen), the wall (highlights, all posts by filter,
        /// the composer of a post), the new-message box a post or a selfie fills, friends (list and card), the agenda (list of
        /// the next entries, months, an entry's detail), the selfie and notifications screens. Rows are cloned from the prefabs.
        /// </summary>
        static Obj Phone() => Screen("UIMobile", "UIMobileDevice", ImageOf("frame"), TextOf("textDate"), TextOf("textTime"),
                ButtonTo("wallButton", "UIMobileDevice.ButtonOpenWall"), ButtonTo("friendsButton", "UIMobileDevice.ButtonOpenFriends"),
                ButtonTo("agendaButton", "UIMobileDevice.ButtonOpenAgenda"), ButtonTo("selfieButton", "UIMobileDevice.ButtonOpenSelfie"),
                ButtonTo("notificationsButton", "UIMobileDevice.ButtonOpenNotifications"), ButtonTo("buttonBack", "UIMobileDevice.HideMobile"),
                Inactive(O("mainScreen")),
                Inactive(O("wallScreen",
                    ButtonTo("buttonNewPost", "UIMobileDevice.OnClickOpenPostScreen"),
                    Inactive(O("RecentScreen", TextOf("TitleDestacados"), WallBox("destacado1"), WallBox("destacado2"), WallBox("destacado3"),
                        ButtonTo("buttonAll", "UIMobileDevice.LoadWallAll"))),
                    Inactive(O("AllScreen", TextOf("filterText"), O("wallContainer", "UnityEngine.RectTransform"),
                        ButtonTo("buttonAll", "UIMobileDevice.LoadWallAll"), ButtonTo("buttonFans", "UIMobileDevice.LoadWallFans"),
                        ButtonTo("buttonBrand", "UIMobileDevice.LoadWallBrand"), ButtonTo("buttonInfluencers", "UIMobileDevice.LoadWallInfluencers"),
                        ButtonTo("buttonDestacados", "UIMobileDevice.OpenDestacados"))),
                    Inactive(O("PublishScreen", ImageOf("Photo"), ImageOf("HappyImg"), TextOf("publishText"),
                        ButtonTo("OtherOptions", "UIMobileDevice.FillNextPublishMessage"), O("PublicshButton", "UnityEngine.UI.Image", "UnityEngine.UI.Button"),
                        ButtonTo("buttonCancel", "UIMobileDevice.CancelPost"))),
                    O("option"))),
                Inactive(O("wallnewMessageContainer", ImageOf("newWallAvatar"), TextOf("newWallText"), ImageOf("newWallimage"),
                    ButtonTo("sendWall", "UIMobileDevice.ButtonSendNewMessageWall"), ButtonTo("cancelWall", "UIMobileDevice.ButtonCancelMessageWall"),
                    O("shareTwitterButton", "UnityEngine.UI.Image", "UnityEngine.UI.Button"))),
                Inactive(O("friendsScreen", O("friendListBox", O("friendsContainer", "UnityEngine.RectTransform")), Inactive(FriendCard()))),
                Inactive(O("agendaScreen",
                    O("agendaListBox", O("agendaContainer", "UnityEngine.RectTransform"),
                        ButtonTo("buttonPrevMonth", "UIMobileDevice.ButtonAgendaPrevMonth"), ButtonTo("buttonNextMonth", "UIMobileDevice.ButtonAgendaNextMonth")),
                    Inactive(O("agendaInfoBox", "UIMobileAgendaBox")))),
                Inactive(O("selfieScreen")),
                Inactive(O("notificationsScreen", O("notificationsContainer", "UnityEngine.RectTransform"))),
                Inactive(O("eventFriendsScreen", "UIMobileEventFriends")))
            .With("happyfaces", BlankSprites("happy", 4))
            .With("wallRowPrefab", WallBox("UIMobileWallBox"))
            .With("friendRowPrefab", FriendBox())
            .With("agendaRowPrefab", AgendaLine())
            .With("notificationsRowPrefab", O("UIMobileNotificationBox", "UIMobileNotificationBox", ImageOf("background"), ImageOf("image"), TextOf("title"), TextOf("date"), O("detail_panel")));

        /// <summary>The ranking of all youtubers (UIFriendsScreen): its first row is the pooled prefab (a UIFriendElement with one
        /// relation image per relation), the list under a layout group, the channel and relation filters, the scroll optimizer.</summary>
        static Obj FriendsRanking() => Screen("UIFriends", "UIFriendsScreen",
                O("content", "UnityEngine.RectTransform", "UnityEngine.UI.VerticalLayoutGroup",
                    O("prefab", "UIFriendElement", ButtonTo("goButtonChat", "UIFriendElement.OnButtonChatPressed"), TextOf("textNum"), ImageOf("imageFace"),
                        TextOf("textName"), TextOf("textRol"), TextOf("textLevel"), ImageOf("friendBar"), TextOf("textRelation"))
                        .With("relationImages", Many(System.Enum.GetValues(typeof(FriendData.EFriendRelation)).Length, i => ImageOf("relation" + i)))),
                O("popuplist_friend_channel", "UIPopupList", TextOf("mainLabel")), O("popuplist_friend_relation", "UIPopupList", TextOf("mainLabel")),
                O("scrollOpti", "ScrollOptimizer"), ButtonTo("buttonClose", "UIFriendsScreen.OnButtonClose"));
    }
}
