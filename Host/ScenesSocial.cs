// The social part of the table (issue 13, jobs 29-31): the phone (New_GUI/UIMobile/UIMobile: wall, friends, agenda,
// selfie, notifications), the selfie screen, the PC's friends ranking (New_GUI/UIFriends/UIFriends).
using System.Linq;

namespace Host
{
    public static partial class Scenes
    {
        static partial void AddSocial()
        {
            Prefabs["New_GUI/UIMobile/UIMobile"] = Phone();
            Prefabs["New_GUI/UISelfie/UISelfie"] = Screen("UISelfie", "UISelfieScreen",
                O("buttonPhoto", "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=UISelfieScreen.OnTakePhoto)"),
                O("buttonCancel", "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=UISelfieScreen.OnCancel)"));
            Prefabs["New_GUI/UIFriends/UIFriends"] = FriendsRanking();
        }

        /// <summary>The character's spine bone with the body's collider (a capsule from the feet to the head), to which
        /// BipedBones.AddColliders gives the TPlayer a tap on the character reaches.</summary>
        static Obj SpineBone() => O("spine", "UnityEngine.CapsuleCollider")
            .With("center", new UnityEngine.Vector3(0f, 0.9f, 0f)).With("radius", 0.3f).With("height", 1.8f);

        static UnityEngine.Sprite[] Sprites(string name, int n) =>
            Enumerable.Range(0, n).Select(i => (UnityEngine.Sprite)UnityEngine.Resources.Placeholder(name + i, typeof(UnityEngine.Sprite))).ToArray();

        static Obj Txt(string name) => O(name, "UnityEngine.UI.Text");
        static Obj Img(string name) => O(name, "UnityEngine.UI.Image");
        /// <summary>A button calling that handler (Type.Method[:arg]) when clicked.</summary>
        static Obj Btn(string name, string handler, params object[] parts) =>
            O(name, new object[] { "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=" + handler + ")" }.Concat(parts).ToArray());

        /// <summary>A wall post (UIMobileWallBox): its texts, avatar and photo; the row opens the poster's profile.</summary>
        static Obj WallBox(string name) => O(name, "UIMobileWallBox", "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=UIMobileWallBox.ButtonOpenProfile)",
            Txt("userName"), Img("avatar"), Txt("timeAgo"), Txt("message"), Img("messagePhoto"));

        /// <summary>A friend of the phone's list (UIMobileFriendBox): one relation icon per relation it shows (0..6), its info
        /// button opens the friend's card, the invite button (agenda mode) adds the friend to an event.</summary>
        static Obj FriendBox() => O("UIMobileFriendBox", "UIMobileFriendBox", "UnityEngine.UI.Image",
                Btn("buttonInfo", "UIMobileFriendBox.OnButtonInfoPressed"),
                Btn("chatButton", "UIMobileFriendBox.OnButtonInfoPressed"), Btn("profileButton", "UIMobileFriendBox.ButtonViewPerfil"),
                Btn("inviteButton", "UIMobileFriendBox.OnButtonInvite"),
                Img("imageFace"), Txt("textName"), Img("friendBar"), Img("background"), O("hoverRelations", "HoverRelations"), Txt("hoverText"))
            .With("relationImages", Many(7, i => Img("relation" + i))).With("agenda_event", null);

        /// <summary>A friend's card (UIMobileFriendBoxInfo): skills, personality and channel icons, relation status (8 images);
        /// chat over the PC and invite home.</summary>
        static Obj FriendCard() => O("friendInfoBox", "UIMobileFriendBoxInfo",
                Img("imageAvatar"), Txt("labelName"), Txt("labelLevel"), Img("personalidadIcon"), Txt("personalidadName"),
                Img("imageChannelIcon"), Txt("channelName"), Txt("labelRelationType"), Img("imageBarRelation"), Txt("hoverText"),
                Btn("buttonChat", "UIMobileFriendBoxInfo.OnButtonChatPressed", Txt("ChatText")),
                Btn("buttonInvite", "UIMobileFriendBoxInfo.OnButtonInvitePressed", Txt("InviteText")))
            .With("personalidadIcons", Sprites("perk", System.Enum.GetValues(typeof(YoutuberDAO.Perks)).Length))
            .With("channelIcons", Sprites("channel", System.Enum.GetValues(typeof(ChannelDAO.ChannelType)).Length))
            .With("skills", Many(5, i => O("skill" + i, "UICustomBar", Img("imgGreen"), Img("imgBlue"), Img("imgDanger"), Txt("label"))))
            .With("imgsFriendStatus", Many(8, i => O("status" + i)));

        /// <summary>An agenda line (UIMobileAgendaBoxList): day, month, texts and icon; its detail button opens the entry.</summary>
        static Obj AgendaLine() => O("UIMobileAgendaBoxList", "UIMobileAgendaBoxList", "UnityEngine.UI.Image",
                Txt("dayText"), Txt("monthText"), Txt("message"), Txt("second_line_message"), O("asistirIcon"), Img("backgroundImage"), Img("icon"),
                Btn("detailButton", "UIMobileAgendaBoxList.ShowInfoBox"), O("topExam"))
            .With("eventImages", Sprites("event", 32)).With("topExamLevel", Many(5, i => Img("examLevel" + i)));

        /// <summary>
        /// The phone (UIMobileDevice): the app buttons (each opening its screen), the wall (highlights, all posts by filter,
        /// the composer of a post), the new-message box a post or a selfie fills, friends (list and card), the agenda (list of
        /// the next entries, months, an entry's detail), the selfie and notifications screens. Rows are cloned from the prefabs.
        /// </summary>
        static Obj Phone() => Screen("UIMobile", "UIMobileDevice", Img("frame"), Txt("textDate"), Txt("textTime"),
                Btn("wallButton", "UIMobileDevice.ButtonOpenWall"), Btn("friendsButton", "UIMobileDevice.ButtonOpenFriends"),
                Btn("agendaButton", "UIMobileDevice.ButtonOpenAgenda"), Btn("selfieButton", "UIMobileDevice.ButtonOpenSelfie"),
                Btn("notificationsButton", "UIMobileDevice.ButtonOpenNotifications"), Btn("buttonBack", "UIMobileDevice.HideMobile"),
                Inactive(O("mainScreen")),
                Inactive(O("wallScreen",
                    Btn("buttonNewPost", "UIMobileDevice.OnClickOpenPostScreen"),
                    Inactive(O("RecentScreen", Txt("TitleDestacados"), WallBox("destacado1"), WallBox("destacado2"), WallBox("destacado3"),
                        Btn("buttonAll", "UIMobileDevice.LoadWallAll"))),
                    Inactive(O("AllScreen", Txt("filterText"), O("wallContainer", "UnityEngine.RectTransform"),
                        Btn("buttonAll", "UIMobileDevice.LoadWallAll"), Btn("buttonFans", "UIMobileDevice.LoadWallFans"),
                        Btn("buttonBrand", "UIMobileDevice.LoadWallBrand"), Btn("buttonInfluencers", "UIMobileDevice.LoadWallInfluencers"),
                        Btn("buttonDestacados", "UIMobileDevice.OpenDestacados"))),
                    Inactive(O("PublishScreen", Img("Photo"), Img("HappyImg"), Txt("publishText"),
                        Btn("OtherOptions", "UIMobileDevice.FillNextPublishMessage"), O("PublicshButton", "UnityEngine.UI.Image", "UnityEngine.UI.Button"),
                        Btn("buttonCancel", "UIMobileDevice.CancelPost"))),
                    O("option"))),
                Inactive(O("wallnewMessageContainer", Img("newWallAvatar"), Txt("newWallText"), Img("newWallimage"),
                    Btn("sendWall", "UIMobileDevice.ButtonSendNewMessageWall"), Btn("cancelWall", "UIMobileDevice.ButtonCancelMessageWall"),
                    O("shareTwitterButton", "UnityEngine.UI.Image", "UnityEngine.UI.Button"))),
                Inactive(O("friendsScreen", O("friendListBox", O("friendsContainer", "UnityEngine.RectTransform")), Inactive(FriendCard()))),
                Inactive(O("agendaScreen",
                    O("agendaListBox", O("agendaContainer", "UnityEngine.RectTransform"),
                        Btn("buttonPrevMonth", "UIMobileDevice.ButtonAgendaPrevMonth"), Btn("buttonNextMonth", "UIMobileDevice.ButtonAgendaNextMonth")),
                    Inactive(O("agendaInfoBox", "UIMobileAgendaBox")))),
                Inactive(O("selfieScreen")),
                Inactive(O("notificationsScreen", O("notificationsContainer", "UnityEngine.RectTransform"))),
                Inactive(O("eventFriendsScreen", "UIMobileEventFriends")))
            .With("happyfaces", Sprites("happy", 4))
            .With("wallRowPrefab", WallBox("UIMobileWallBox"))
            .With("friendRowPrefab", FriendBox())
            .With("agendaRowPrefab", AgendaLine())
            .With("notificationsRowPrefab", O("UIMobileNotificationBox", "UIMobileNotificationBox", Img("background"), Img("image"), Txt("title"), Txt("date"), O("detail_panel")));

        /// <summary>The ranking of all youtubers (UIFriendsScreen): its first row is the pooled prefab (a UIFriendElement with one
        /// relation image per relation), the list under a layout group, the channel and relation filters, the scroll optimizer.</summary>
        static Obj FriendsRanking() => Screen("UIFriends", "UIFriendsScreen",
                O("content", "UnityEngine.RectTransform", "UnityEngine.UI.VerticalLayoutGroup",
                    O("prefab", "UIFriendElement", Btn("goButtonChat", "UIFriendElement.OnButtonChatPressed"), Txt("textNum"), Img("imageFace"),
                        Txt("textName"), Txt("textRol"), Txt("textLevel"), Img("friendBar"), Txt("textRelation"))
                        .With("relationImages", Many(System.Enum.GetValues(typeof(FriendData.EFriendRelation)).Length, i => Img("relation" + i)))),
                O("popuplist_friend_channel", "UIPopupList", Txt("mainLabel")), O("popuplist_friend_relation", "UIPopupList", Txt("mainLabel")),
                O("scrollOpti", "ScrollOptimizer"), Btn("buttonClose", "UIFriendsScreen.OnButtonClose"));
    }
}
