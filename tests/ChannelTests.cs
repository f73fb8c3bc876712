// The channel screen shows the channel's stats and the ranking, takes a new name and shows a
// company's profile and gift; a network is joined from the business screen, a commission of the network is taken from the
// board, and the network is left.
using DAO;
using Host;
using Xunit;

namespace Tests
{
    [Collection("engine")]
    public class ChannelTests
    {
        const string ChannelScreen = "Common/UIController/screenscontainer/UIChannel(Clone)/";
        const string NetworksScreen = "Common/UIController/screenscontainer/UINetworks(Clone)/";
        const string Commissions = "Common/UIController/screenscontainer/UIEncargos(Clone)/";

        static void NoException(string log) =>
            Assert.DoesNotContain(log.Split('\n'), line => line.StartsWith("Exception"));

        [Fact]
        public void TheChannelScreenShowsStatsAndRankingAndTakesANewName()
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("UPLAY", out _, "NORVELIANS");
            p.Do("click DebugInfoManager/debugButton");
            p.Do("gui SUBS+");
            p.Do("click DebugInfoManager/debugButton");
            p.Do("click Common/UIController/canvasHUD/UIGame/buttonChannel");
            string info = p.Do("wait 1") + p.Do("show");
            Assert.Contains(ChannelScreen + "info/subs [Text] \"25\"", info);
            Assert.Contains(ChannelScreen + "channelName [InputField] \"NORVELIANS\"", info);

            // The ranking is shown once filled (it was hidden after its filling); a rename refills the visible tab.
            p.Do("click " + ChannelScreen + "buttonTab3");
            string ranking = p.Do("wait 1") + p.Do("show");
            Assert.Contains("ranking/rankingContainer/boxRanking(Clone)/nombreCanal [Text] \"NORVELIANS\"", ranking);
            p.Do("type " + ChannelScreen + "channelName Canal Nuevo");
            string renamed = p.Do("wait 1") + p.Do("show");
            Assert.Contains("ranking/rankingContainer/boxRanking(Clone)/nombreCanal [Text] \"Canal Nuevo\"", renamed);
            Assert.DoesNotContain("NORVELIANS", renamed);
            Assert.Equal("Canal Nuevo", DAOExcel.Channel.getByid(ChannelDAO.getChannel().Id).Name);
            NoException(info + ranking + renamed);
            p.Quit();
        }

        [Fact]
        public void AnUnlockedCompanyShowsItsProfileAndSendsItsGift()
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("Company Tester", out _);
            // A company unlocks with its first order and levels up with the player's deeds (level 3: its monthly gift).
            CompanyDAO.UnlockCompany(1);
            for (int i = 0; i < 20; i++) CompanyDAO.SetCompanyAction(CompanyDAO.CompanyAction.AssistToEvent, 1);
            string log = p.Do("wait 1") + p.Do("click Common/UIController/canvasHUD/UIGame/buttonChannel") + p.Do("wait 1");
            log += p.Do("click " + ChannelScreen + "buttonTab4") + p.Do("wait 1");
            log += p.Do("click " + ChannelScreen + "companies/listContent/company(Clone)/companyButton");
            string profile = p.Do("show");
            Assert.Contains(ChannelScreen + "companies/nextRank [Text] \"60/149\"", profile);   // its rival lines read "no rival" (0)
            Assert.Contains(ChannelScreen + "companies/collectReward [Button]\n", profile);
            log += p.Do("click " + ChannelScreen + "companies/collectReward");
            Assert.Equal(1, CompanyDAO.getUnlockedCompanyById(1).Present_collected);
            Assert.Contains(DeliveryDataDAO.GetAll(), d => d.Type == 2 && d.Delivered == 0);   // a game on its way
            Assert.Contains(ChannelScreen + "companies/collectReward [Button] (not interactable)", p.Do("show"));
            NoException(log);
            p.Quit();
        }

        [Fact]
        public void ANetworkIsJoinedACommissionTakenFromTheBoardAndTheNetworkLeft()
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("UPLAY", out _, "NORVELIANS", "call PlayerPrefsCustom.SetInt yut-li-has-done-tutorial 1");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/boxSkiptutorial/buttonSkip");
            p.Do("click Common/UIController/canvasPopups/globalAlertPopup/alertAccept");
            // Networks open from house 3 on and ask for subscribers: the debug panel's CASA++ and SUBS+ bring them.
            p.Do("click DebugInfoManager/debugButton");
            for (int i = 0; i < 3; i++) { p.Do("gui CASA++"); p.Do("wait 10"); }
            for (int i = 0; i < 8; i++) p.Do("gui SUBS+");
            p.Do("click DebugInfoManager/debugButton");
            Assert.Equal(3, Engine.Get().current_house);
            for (int i = 0; i < 5 && GamePlayer.FindByPath("Common/UIController/canvasPopups/popRival") != null; i++)
                p.Do("click Common/UIController/canvasPopups/popRival/content/buttonClose");

            string log = p.Do("click Common/UIController/canvasHUD/UIGame/buttonBussiness") + p.Do("wait 1");
            log += p.Do("click " + NetworksScreen + "network/panelList/networksContainer/boxNetwork(Clone)/ButtonFalta0");
            Assert.Contains(NetworksScreen + "network/panelNetwork/title [Text] \"Network 1\"", p.Do("show"));
            // Back to the list (the pad's Alt2), and "your network" shows the network again.
            string list = p.Do("key Alt2") + p.Do("show");
            Assert.Contains(NetworksScreen + "network/panelList/networksContainer/boxNetwork(Clone)/ButtonFalta0 [Button]", list);
            Assert.DoesNotContain(NetworksScreen + "network/panelNetwork/title", list);
            p.Do("click " + NetworksScreen + "network/YourNetWorkButton");
            Assert.Contains(NetworksScreen + "network/panelNetwork/title [Text] \"Network 1\"", p.Do("show"));
            Channel channel = ChannelDAO.getChannel();
            Assert.NotNull(NetworkDAO.GetNetworkChannel(channel.Id));
            p.Do("click " + NetworksScreen + "buttonClose");

            // The network's offer, as the day's check makes it once due (within days), waits on the board with its game (saved when made).
            Engine.Get().storyFactory.createStory(StoryDAO.GetStoryData(StoryDAO.EStoryType.MakeVideoGaming));
            log += p.Do("wait 1");
            Assert.Equal(1, Engine.Get().storyFactory.GetPendingNetworkStoriesCount());
            Assert.NotNull(GamePlayer.FindByPath("WhiteBoard/papersParent/paper0"));
            log += p.Do("tap WhiteBoard") + p.Do("click Common/UISpawner/originalCircularPanel/1") + p.Do("wait 1");
            log += p.Do("click " + Commissions + "rightButtonTab") + p.Do("wait 1");
            string box = Commissions + "encargosPanel/encargosParentAnchor/baseEncargoBox(Clone)/";
            Assert.Contains(box + "titleText [Text] \"story_gameplay1_title_network\"", p.Do("show"));
            log += p.Do("click " + box + "mainButton");
            Assert.Contains(Commissions + "gameObject/infoContent/description [Text] \"story_gameplay1_network\"", p.Do("show"));
            Assert.Contains("Accept story!!", p.Do("click " + Commissions + "buttonOk"));
            // Taken, it leaves the board and stays started (saved).
            Story taken = Assert.Single(Engine.Get().storyFactory.activeStories);
            Assert.Equal(1, DAO.Story.getByid(taken.data.Id).Started);
            Assert.Equal(0, Engine.Get().storyFactory.GetPendingNetworkStoriesCount());
            Assert.Null(GamePlayer.FindByPath("WhiteBoard/papersParent/paper0"));

            // The game's delivery is announced (a popup, and the game comes in the post).
            for (int i = 0; i < 3 && GamePlayer.FindByPath("Common/UIController/canvasPopups/popBi") != null; i++)
                log += p.Do("click Common/UIController/canvasPopups/popBi/buttonOk") + p.Do("wait 1");
            Engine.Get().AddMoney(5000f);   // enough for the fee of leaving a network with commissions
            float money = Engine.Get().Money;
            log += p.Do("click Common/UIController/canvasHUD/UIGame/buttonBussiness") + p.Do("wait 1");
            Assert.Contains(NetworksScreen + "network/panelNetwork/membersContainer/boxMember(Clone)/nombre [Text] \"UPLAY\"", p.Do("show"));   // its members at opening
            log += p.Do("click " + NetworksScreen + "network/panelAbandonNetworkButton");
            log += p.Do("click Common/UIController/canvasPopups/globalAlertPopup/alertAccept");   // the confirmation, as for the tutorial's skip
            Assert.Null(NetworkDAO.GetNetworkChannel(channel.Id));
            Assert.Equal(money - 5000f, Engine.Get().Money);
            NoException(log);
            p.Quit();
        }
    }
}
