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

        /// <summary>A channel screen (UIChannelScreen): a tab button per tab (OnButtonTabClicked), the tabs, a close button.</summary>
        static Obj TabbedScreen(string name, UIGame.HUDOptions option, params Obj[] tabs) =>
            Screen(name, "UIChannelScreen(channelType=" + option + ")", Button("buttonClose", "UIChannelScreen.OnButtonClose"))
                .With("ButtonsTabs", Many(tabs.Length, i => Button("buttonTab" + i, "UIChannelScreen.OnButtonTabClicked:" + i)))
                .With("tabs", tabs);

        /// <summary>The channel screen (C): its name field (typing ends the edit: ChannelNameChangedEnd) over the tabs info (its
        /// status icons, three rows of the ranking around the player, three penalized videos, the network's icon), stats (a bar
        /// per video), videos (a box per video), ranking (a box per channel: its profile, its follow button) and companies (an
        /// item per company, the selected one's profile).</summary>
        static Obj ChannelScreen()
        {
            // A row of the ranking (its click opens that youtuber's profile) holds its texts and avatar; a penalized video's row
            // (its click resolves the strike) its title and cover.
            string[] texts = { "rankingAlias", "rankingChannel", "rankingNumber", "rankingLevel", "rankingSubs" };
            string Rows(string field) => string.Join("|", Enumerable.Range(0, 3).Select(i => "@rankingRow" + i + "/" + field + i));
            string Strikes(string child) => string.Join("|", Enumerable.Range(0, 3).Select(i => "@strikeResolveButton" + i + "/" + child));
            Obj info = O("info", "UIChannelScreenSectionInfo(" + string.Join(", ", texts.Append("rankingAvatar").Select(f => f + "=" + Rows(f)))
                    + ", strikeResolveButtons=" + Each("strikeResolveButton", 3) + ", strikeResolveVideoTitles=" + Strikes("strikeResolveVideoTitle")
                    + ", strikeResolveImages=" + Strikes("strikeResolveImage") + ")")
                .With("status_icons", Sprites("status", 4)).With("network_icons", Sprites("network", 1));
            info.Children.AddRange(Many(3, i => Button("rankingRow" + i, "UIChannelScreenSectionInfo.ButtonVerPerfil:" + i,
                texts.Select(t => (object)Text(t + i)).Append(Img("rankingAvatar" + i)).ToArray())));
            info.Children.AddRange(Many(3, i => Button("strikeResolveButton" + i, "UIChannelScreenSectionInfo.ButtonResolveClicked:" + i,
                Text("strikeResolveVideoTitle"), Img("strikeResolveImage"))));
            Obj stats = O("stats", "UIChannelScreenSectionStats")
                .With("prefabGraphicBar", Button("graphicBar", "UIGraphicBar.OnVideoDetailsClick", "UIGraphicBar"));
            Obj videos = O("videos", "UIChannelScreenSectionVideos")
                .With("boxVideoPrefab", O("boxVideo", "UIBoxVideo", Button("buttonVideo", "UIBoxVideo.OnVideoClick")));
            Obj ranking = O("ranking", "UIChannelScreenSectionRanking").With("boxRankingPrefab", Button("boxRanking", "UIBoxRanking.ButtonVerPerfil", "UIBoxRanking",
                Button("buttonAddSocial", "UIBoxRanking.ButtonAddSocial")).With("network_icons", Sprites("network", 1)));
            Obj companies = O("companies", "UIChannelSectionCompanies", Button("collectReward", "UIChannelSectionCompanies.OnClickCollectReward"))
                .With("companyPrefab", O("company", "UICompanyItem", Button("companyButton", "UICompanyItem.onClickCompany")))
                .With("Textos", Many(4, i => O("rankText" + i, "UnityEngine.UI.Text", "UnityEngine.CanvasGroup")))
                .With("goodTexts", Many(5, i => Text("goodText" + i))).With("badTexts", Many(3, i => Text("badText" + i)));
            Obj screen = TabbedScreen("UIChannel", UIGame.HUDOptions.Channel, info, stats, videos, ranking, companies);
            screen.Children.Add(O("channelName", "UnityEngine.UI.InputField(onValueChanged=UIChannelScreen.ChannelNameChangedEnd)"));
            return screen;
        }

        /// <summary>The networks screen (N): one tab, the network section: the list of networks (a box each, its join button),
        /// the joined network's view (its terms, this month's stats, a box per member, whose click opens the member's profile) and
        /// its leave and "your network" buttons.</summary>
        static Obj NetworksScreen()
        {
            Obj view = O("panelNetwork", O("membersContainer"), Img("icon"), O("events"), O("encargos"));
            foreach (string text in new[] { "title", "cpm", "strike_protection", "stats_views", "stats_subs", "stats_videos", "stats_money" })
                view.Children.Add(Text(text));
            foreach (string condition in new[] { "cond_views", "cond_subs", "cond_events", "cond_encargos" })
                view.Children.Add(O(condition, Text(condition + "_num")));
            return TabbedScreen("UINetworks", UIGame.HUDOptions.Bussiness,
                O("network", "UIChannelScreenSectionNetwork", O("panelList", O("networksContainer")), view,
                        Button("panelAbandonNetworkButton", "UIChannelScreenSectionNetwork.ButtonAbandonarNetwork"),
                        Button("YourNetWorkButton", "UIChannelScreenSectionNetwork.FillPanel:false"))
                    .With("boxNetworkPrefab", O("boxNetwork", "UIBoxNetwork", Button("buttonJoin", "UIBoxNetwork.OnJoinButton")))
                    .With("boxMemberPrefab", Button("boxMember", "UIBoxMember.ButtonVerPerfil", "UIBoxMember")).With("network_icons", Sprites("network", 1)));
        }

        /// <summary>The commissions screen (the board's menu): the events and commissions tabs (a box each per pending story,
        /// cloned from baseEncargoBox), the selected one's panel (its CanvasGroup dims it), take (OnOk), assign (AssignStory), close.</summary>
        static Obj CommissionsScreen() => Screen("UIEncargos", "UIEncargos",
            Button("leftButtonTab", "UIEncargos.LBClick"), Button("rightButtonTab", "UIEncargos.RBClick"),
            O("eventosPanel", O("eventosParentAnchor")), O("encargosPanel", O("encargosParentAnchor")),
            O("baseEncargoBox", "UIEncargosBox", O("mainButton", "UnityEngine.UI.Button")),
            O("gameObject", "UnityEngine.CanvasGroup", O("infoContent", Text("title"), Text("description"),   // RightInfoPanel
                Text("durationTime"), O("rewardExperiencePanel", Text("rewardExperienceText")),
                O("rewardMoneyPanel", Text("rewardMoneyText")))),
            Button("buttonOk", "UIEncargos.OnOk"), Button("buttonAssign", "UIEncargos.AssignStory"), Button("buttonClose", "UIEncargos.OnButtonClose"));

        /// <summary>UIController.assignEncargo: a button per collaborator (choosing one assigns the commission) and close.</summary>
        public static Obj AssignEncargoPopup() => Inactive(O("assignEncargo", "UIAssignEncargo", Button("buttonClose", "UIAssignEncargo.OnCloseButton"))
            .With("collaboratorButtons", Many(3, i => O("collaborator" + i, "UIAssignEncargoCollaboratorButton",
                Button("button", "UIAssignEncargoCollaboratorButton.OnSelectButton")))));

        /// <summary>The commissions board at its own spot on the right wall, behind the bookshelf: its menu opens the commissions
        /// screen; a paper shows for each pending commission, and an alert for a new one.</summary>
        static Obj WhiteBoard() => At(Box(O("WhiteBoard", "TWhiteBoard", "OutlineObject", O("papersParent", O("paper0"), O("paper1"), O("paper2"))),
            0.2f, 1.5f, 1.2f), 3.7f, 0f, 2.6f).With("player", null);
    }
}
