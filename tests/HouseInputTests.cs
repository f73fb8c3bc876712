// The house as a place: a tap on the floor walks the player there, a tap on the PC opens its radial menu and
// an item picked there starts its order; the tutorial's first step is done with a tap, a drag, a twist and a pinch.
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("engine")]
    public class HouseInputTests
    {
        /// <summary>Where a tap at that screen point meets the floor (its top at y = 0).</summary>
        static Vector3 FloorPointAt(float x, float y)
        {
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(x, y, 0f));
            new Plane(Vector3.up, Vector3.zero).Raycast(ray, out float enter);
            return ray.GetPoint(enter);
        }

        static float FlatDistance(Vector3 a, Vector3 b) => Vector2.Distance(new Vector2(a.x, a.z), new Vector2(b.x, b.z));

        [Fact]
        public void TapTheFloorWalksAndAnItemOfThePCsMenuStartsItsOrder()
        {
            // The tutorial hides the PC's items; a player who has finished it once is offered its skip (the value its end saves).
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("Tap Tester", out _, null, "call PlayerPrefsCustom.SetInt yut-li-has-done-tutorial 1");
            PlayerStateManager player = Game.instance.player[0];
            Vector3 start = player.transform.position, target = FloorPointAt(1200f, 300f);
            p.Do("wait 1");
            p.Do("tap 1200 300");
            p.Do("wait 0.5");
            Assert.Equal(EPlayerStates.PS_Walk, player.currentStateEnum);
            Assert.Equal(EOrderActions.OA_WalkTo, player.currentOrder);
            p.Do("wait 4");
            Assert.Equal(EPlayerStates.PS_Idle, player.currentStateEnum);
            Assert.True(FlatDistance(start, target) > 1f);
            Assert.True(FlatDistance(player.transform.position, target) < 0.1f, "the player stopped at " + player.transform.position + ", not at " + target);

            p.Do("click Common/UIController/canvasTutorial/UITutorial/boxSkiptutorial/buttonSkip");
            p.Do("click Common/UIController/canvasPopups/globalAlertPopup/alertAccept");
            string menu = p.Do("tap PC") + p.Do("show");
            Assert.Contains("UISpawner/originalCircularPanel/123/title [Text] \"OA_Shop\"", menu);
            Assert.Contains("UISpawner/originalCircularPanel/2/title [Text] \"create_video_gaming\"", menu);
            Assert.Equal(EPlayerStates.PS_Idle, player.currentStateEnum);

            p.Do("click Common/UISpawner/originalCircularPanel/123");
            p.Do("wait 0.5");
            Assert.Equal(EPlayerStates.PS_Walk, player.currentStateEnum);
            Assert.Equal(EOrderActions.OA_Shop, player.currentOrder);
            Assert.DoesNotContain("originalCircularPanel/123", p.Do("show"));
            p.Do("wait 5");
            Assert.Equal(EPlayerStates.PS_ComputerUse, player.currentStateEnum);
            Transform trStart = Object.FindObjectOfType<TComputer>().trStart;
            Assert.True(FlatDistance(player.transform.position, trStart.position) < 0.1f);
            p.Quit();
        }

        [Fact]
        public void TheFirstTutorialStepEndsWithATapADragATwistAndAPinch()
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("Step Tester", out _);
            TutorialManager tutorial = Engine.Get().tutorial;
            Assert.IsType<TutorialStateMove>(tutorial.actualTutorial);
            TutorialStep controls = tutorial.actualTutorial.actualStep;
            bool Done(TutorialState.EObjective o) => controls.miniObjectives[o].completed;

            p.Do("tap 1200 300");
            p.Do("wait 1");
            Assert.True(Done(TutorialState.EObjective.MuevePersonaje));
            Assert.False(Done(TutorialState.EObjective.DesplazaCamara));
            p.Do("drag 400 300 300 0");
            Assert.True(Done(TutorialState.EObjective.DesplazaCamara));
            p.Do("twist 45");
            Assert.True(Done(TutorialState.EObjective.RotaCamara));
            Assert.IsType<TutorialStateMove>(tutorial.actualTutorial);
            p.Do("pinch 1.5");
            Assert.True(Done(TutorialState.EObjective.HazZoom));

            string shown = p.Do("wait 3") + p.Do("show");
            Assert.IsType<TutorialStateVideo>(tutorial.actualTutorial);
            Assert.Contains("/popupText [Text] \"tutorial_introduction_creation_gaming\"", shown);
            Assert.DoesNotContain("Exception", shown);
            p.Quit();
        }
    }
}
