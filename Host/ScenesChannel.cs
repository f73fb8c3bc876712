// The channel part of the scene table: the channel screen (info, stats, videos, ranking, companies; the channel's
// name field), the networks screen, the commissions screen and its assign popup, and the commissions board in the house.
using System.Linq;

namespace Host
{
    public static partial class Scenes
    {
        static partial void AddChannel()
        {
            Prefabs["New_GUI/UIChannel/UIChannel"] = ChannelScreen();
            Prefabs["New_GUI/UINetworks/UINetworks"] = NetworksScreen();
            Prefabs["New_GUI/UIEncargos/UIEncargos"] = CommissionsScreen();
            HouseObjects.Add(WhiteBoard());
        }

        /// <summary>n blank sprites (icon arrays that the code indexes).</summary>
        static UnityEngine.Sprite[] ChannelIcons(string name, int n) =>
            Enumerable.Range(0, n).Select(i => (UnityEngine.Sprite)UnityEngine.Resources.Placeholder(name + i, typeof(UnityEngine.Sprite))).ToArray();

        static string ChannelButton(string handler) => "UnityEngine.UI.Button(onClick=" + handler + ")";
        static Obj[] ChannelTexts(string name, int n, params string[] more) => Many(n, i => O(name + i, new[] { "UnityEngine.UI.Text" }.Concat(more).ToArray()));

        /// <summary>A channel screen (UIChannelScreen): a tab button per tab (OnButtonTabClicked), the tabs, a close button.</summary>
        static Obj TabbedScreen(string name, UIGame.HUDOptions option, params Obj[] tabs) =>
            Screen(name, "UIChannelScreen(channelType=" + option + ")", O("buttonClose", ChannelButton("UIChannelScreen.OnButtonClose")))
                .With("ButtonsTabs", Many(tabs.Length, i => O("buttonTab" + i, ChannelButton("UIChannelScreen.OnButtonTabClicked:" + i))))
                .With("tabs", tabs);

        /// <summary>The channel screen (C): its name field (typing ends the edit: ChannelNameChangedEnd) over the tabs info (its
        /// status icons, three rows of the ranking around the player, the network's icon), stats (a bar per video), videos (a
        /// box per video), ranking (a box per channel) and companies (an item per company, the selected one's profile).</summary>
        static Obj ChannelScreen()
        {
            Obj info = O("info", "UIChannelScreenSectionInfo").With("status_icons", ChannelIcons("status", 4)).With("network_icons", ChannelIcons("network", 1));
            foreach (string rows in new[] { "rankingAlias", "rankingChannel", "rankingNumber", "rankingLevel", "rankingSubs" })
                info.With(rows, ChannelTexts(rows, 3));
            info.With("rankingAvatar", Many(3, i => O("rankingAvatar" + i, "UnityEngine.UI.Image")));
            Obj stats = O("stats", "UIChannelScreenSectionStats")
                .With("prefabGraphicBar", O("graphicBar", "UIGraphicBar", ChannelButton("UIGraphicBar.OnVideoDetailsClick")));
            Obj videos = O("videos", "UIChannelScreenSectionVideos")
                .With("boxVideoPrefab", O("boxVideo", "UIBoxVideo", O("buttonVideo", ChannelButton("UIBoxVideo.OnVideoClick"))));
            Obj ranking = O("ranking", "UIChannelScreenSectionRanking").With("boxRankingPrefab", O("boxRanking", "UIBoxRanking").With("network_icons", ChannelIcons("network", 1)));
            Obj companies = O("companies", "UIChannelSectionCompanies", O("collectReward", ChannelButton("UIChannelSectionCompanies.OnClickCollectReward")))
                .With("companyPrefab", O("company", "UICompanyItem", O("companyButton", ChannelButton("UICompanyItem.onClickCompany"))))
                .With("Textos", ChannelTexts("rankText", 4, "UnityEngine.CanvasGroup")).With("goodTexts", ChannelTexts("goodText", 5)).With("badTexts", ChannelTexts("badText", 3));
            Obj screen = TabbedScreen("UIChannel", UIGame.HUDOptions.Channel, info, stats, videos, ranking, companies);
            screen.Children.Add(O("channelName", "UnityEngine.UI.InputField(onValueChanged=UIChannelScreen.ChannelNameChangedEnd)"));
            return screen;
        }

        /// <summary>The networks screen (N): one tab, the network section: the list of networks (a box each, its join button),
        /// the joined network's view (its terms, this month's stats, a box per member) and its leave and "your network" buttons.</summary>
        static Obj NetworksScreen()
        {
            Obj view = O("panelNetwork", O("membersContainer"), O("icon", "UnityEngine.UI.Image"), O("events"), O("encargos"));
            foreach (string text in new[] { "title", "cpm", "strike_protection", "stats_views", "stats_subs", "stats_videos", "stats_money" })
                view.Children.Add(O(text, "UnityEngine.UI.Text"));
            foreach (string condition in new[] { "cond_views", "cond_subs", "cond_events", "cond_encargos" })
                view.Children.Add(O(condition, O(condition + "_num", "UnityEngine.UI.Text")));
            return TabbedScreen("UINetworks", UIGame.HUDOptions.Bussiness,
                O("network", "UIChannelScreenSectionNetwork", O("panelList", O("networksContainer")), view,
                        O("panelAbandonNetworkButton", ChannelButton("UIChannelScreenSectionNetwork.ButtonAbandonarNetwork")),
                        O("YourNetWorkButton", ChannelButton("UIChannelScreenSectionNetwork.FillPanel:false")))
                    .With("boxNetworkPrefab", O("boxNetwork", "UIBoxNetwork", O("buttonJoin", ChannelButton("UIBoxNetwork.OnJoinButton"))))
                    .With("boxMemberPrefab", O("boxMember", "UIBoxMember")).With("network_icons", ChannelIcons("network", 1)));
        }

        /// <summary>The commissions screen (the board's menu): the events and commissions tabs (a box each per pending story,
        /// cloned from baseEncargoBox), the selected one's panel (its CanvasGroup dims it), take (OnOk), assign (AssignStory), close.</summary>
        static Obj CommissionsScreen() => Screen("UIEncargos", "UIEncargos",
            O("leftButtonTab", ChannelButton("UIEncargos.LBClick")), O("rightButtonTab", ChannelButton("UIEncargos.RBClick")),
            O("eventosPanel", O("eventosParentAnchor")), O("encargosPanel", O("encargosParentAnchor")),
            O("baseEncargoBox", "UIEncargosBox", O("mainButton", "UnityEngine.UI.Button")),
            O("gameObject", "UnityEngine.CanvasGroup", O("infoContent", O("title", "UnityEngine.UI.Text"), O("description", "UnityEngine.UI.Text"),   // RightInfoPanel
                O("durationTime", "UnityEngine.UI.Text"), O("rewardExperiencePanel", O("rewardExperienceText", "UnityEngine.UI.Text")),
                O("rewardMoneyPanel", O("rewardMoneyText", "UnityEngine.UI.Text")))),
            O("buttonOk", ChannelButton("UIEncargos.OnOk")), O("buttonAssign", ChannelButton("UIEncargos.AssignStory")), O("buttonClose", ChannelButton("UIEncargos.OnButtonClose")));

        /// <summary>UIController.assignEncargo: a button per collaborator (choosing one assigns the commission) and close.</summary>
        public static Obj AssignEncargoPopup() => Inactive(O("assignEncargo", "UIAssignEncargo", O("buttonClose", ChannelButton("UIAssignEncargo.OnCloseButton")))
            .With("collaboratorButtons", Many(3, i => O("collaborator" + i, "UIAssignEncargoCollaboratorButton",
                O("button", ChannelButton("UIAssignEncargoCollaboratorButton.OnSelectButton"))))));

        /// <summary>The commissions board at its own spot on the right wall, behind the bookshelf: its menu opens the commissions
        /// screen; a paper shows for each pending commission, and an alert for a new one.</summary>
        static Obj WhiteBoard() => At(Box(O("WhiteBoard", "TWhiteBoard", "OutlineObject", O("papersParent", O("paper0"), O("paper1"), O("paper2"))),
            0.2f, 1.5f, 1.2f), 3.7f, 0f, 2.6f).With("player", null);
    }
}
