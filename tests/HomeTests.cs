// Issue 12, home (jobs 26-28): deliveries, moving house and the ending, expenses and game over.
using DAO;
using Host;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
    [Collection("engine")]
    public class HomeTests
    {
        readonly ITestOutputHelper m_Out;
        public HomeTests(ITestOutputHelper o) { m_Out = o; }

        [Fact]
        public void ABoughtDecorationArrivesAsAParcelThatThePlayerOpens()
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("Dana Parcel", out _, null, "call PlayerPrefsCustom.SetInt yut-li-has-done-tutorial 1");
            string log = p.Do("call UITutorial.SkipTutorial") + p.Do("call UIMenuConfirmation.OnButtonAccept");
            Engine.Get().PurchaseDecoration(DecorationDAO.GetItem(1));
            log += p.Do("wait 200");
            m_Out.WriteLine("showing=" + Engine.Get().deliverySystem.isShowing + " day=" + Engine.Get().current_day);
            log += p.Do("tap Parcel/anim_box/box") + p.Do("show");
            log += p.Do("click Common/UISpawner/originalCircularPanel/0");
            log += p.Do("wait 4") + p.Do("show");
            m_Out.WriteLine(log);
            m_Out.WriteLine("owned=" + DecorationDAO.GetOwnedPurchased().Count + " showing=" + Engine.Get().deliverySystem.isShowing);
            p.Quit();
        }

        [Fact]
        public void TwoUnpaidMonthsEndTheGameAndItsOkLoadsTheLastSave()
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("UPLAY", out _, "NORVELIANS", "call PlayerPrefsCustom.SetInt yut-li-has-done-tutorial 1");
            string log = p.Do("call UITutorial.SkipTutorial") + p.Do("call UIMenuConfirmation.OnButtonAccept");
            log += p.Do("click DebugInfoManager/debugButton") + p.Do("gui CASA++") + p.Do("wait 10");
            m_Out.WriteLine("house=" + Engine.Get().current_house + " scene=" + Loader.ActualScene + " money=" + Engine.Get().Money);
            for (int i = 0; i < 5; i++) { log += p.Do("show") + p.Do("call UIGenericPopupRival.OnButtonClose") + p.Do("wait 1"); }
            log += p.Do("call UIRec.ShowPause") + p.Do("call UIOptionsScreen.OnButtonSave") + p.Do("call UIOptionsScreen.OnButtonContinue");
            Engine.Get().SpendWithoutCheck(Engine.Get().Money);
            log += p.Do("gui x100");
            for (int i = 0; i < 50 && Engine.Get().savegameData.Unpayed < 2; i++) { log += p.Do("wait 20"); m_Out.WriteLine("day=" + Engine.Get().current_day + " unpayed=" + Engine.Get().savegameData.Unpayed + " popup=" + UIController.instance.IsTherePopupVisible() + " paused=" + Engine.Get().game_paused + " " + UIController.instance.popRival.textDes.text); if (UIController.instance.popRival.isVisible && Engine.Get().savegameData.Unpayed == 1) log += p.Do("call UIGenericPopupRival.OnButtonClose"); }
            log += p.Do("wait 3") + p.Do("show");
            log += p.Do("call UIGenericPopupRival.OnButtonClose") + p.Do("wait 10") + p.Do("show");
            m_Out.WriteLine("house=" + Engine.Get().current_house + " scene=" + Loader.ActualScene + " money=" + Engine.Get().Money + " unpayed=" + Engine.Get().savegameData.Unpayed + " day=" + Engine.Get().current_day);
            m_Out.WriteLine(log);
            p.Quit();
        }
    }
}
