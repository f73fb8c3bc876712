// The cooking channel, which the test buys (FakeStore.MarkBought, set back after each test):
// the tutorial's recipe step creates a recipe at the recipe bookcase, the pantry, book and collection show it and the
// desk's shops sell pasta and a pan; a restaurant challenge booked at the door is played in the kitchen by taps and its result
// brings the player home. Game statics that survive EngineRuntime.Reset are set back by TestGame.ToMainMenu.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Host;
using Xunit;

namespace Tests
{
    [Collection("engine")]
    public class CookingTests : IDisposable
    {
        const string Shelf = "ObjectsLoaderChannel/cocinaChannelAnchor/COOKING_SET_HOUSE0(Clone)/ReceiptShelf";
        const string Desk = "ObjectsLoaderChannel/cocinaChannelAnchor/COOKING_SET_HOUSE0(Clone)/utilsParent/ChefDesk/kitUtils_ChefDesk1(Clone)";
        const string Menu = "Common/UISpawner/originalCircularPanel/";
        const string Screens = "Common/UIController/screenscontainer/";

        public CookingTests() { UnityEngine.Purchasing.FakeStore.MarkBought(Purchaser.kProductIDNonConsumableCooking); }

        public void Dispose()
        {
            var bought = (Dictionary<string, string>)typeof(UnityEngine.Purchasing.FakeStore)
                .GetField("bought", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            bought.Remove(Purchaser.kProductIDNonConsumableCooking);   // unpaid again for the other tests
        }

        /// <summary>A new cooking youtuber (the channel bought) in house 0, the tutorial's first popup accepted; the youtuber and
        /// channel that open Game's debug panel, and a player who has finished the tutorial once (so it may be skipped).</summary>
        static GamePlayer NewCook()
        {
            GamePlayer p = TestGame.NewYoutuberInHouse0("Cocina", "UPLAY", out _, "NORVELIANS", "call PlayerPrefsCustom.SetInt yut-li-has-done-tutorial 1");
            Assert.Equal(ChannelDAO.ChannelType.Cocina, Engine.GetChannelType());
            return p;
        }

        static string Do(GamePlayer p, params string[] lines) => string.Concat(lines.Select(p.Do));

        [Fact]
        public void TheTutorialsRecipeIsCreatedAtTheBookcaseAndTheKitchenShowsIt()
        {
            GamePlayer p = NewCook();
            string shown = Do(p, "tap 1200 300", "wait 1", "drag 400 300 300 0", "twist 45", "pinch 1.5", "wait 3", "show");
            Assert.Contains("/popupText [Text] \"tutorial_introduction_creation_recipe_cocina\"", shown);
            shown = Do(p, "click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept", "wait 2", "tap " + Shelf, "show");
            Assert.Contains(Menu + "27/title [Text] \"cook_create_recipe_title\"", shown);

            // A cuisine, two of the pantry's ingredients (the first two slots), the result, its name, save.
            string creator = Screens + "UICrearReceta(Clone)/";
            shown = Do(p, "click " + Menu + "27", "wait 1", "click " + creator + "gastronomyBox/carnivorosBox/toggle",
                "click " + creator + "ingredientBox/ingredientSetParent/slotTemplate(Clone)[0]",
                "click " + creator + "ingredientBox/ingredientSetParent/slotTemplate(Clone)[1]", "click " + creator + "ingredientBox/buttonNext", "wait 3", "show");
            Assert.Contains(creator + "ingredientName0 [Text] \"ing/tomato\"", shown);
            Assert.Contains(creator + "ingredientName1 [Text] \"ing/rice\"", shown);
            shown = Do(p, "type " + creator + "resultadoBox/nameInputField Tomato Rice", "click " + creator + "resultadoBox/saveRecetaButton", "wait 2", "show");
            DAO.Cocina_receta recipe = Assert.Single(CocinaLibraryDAO.GetUserRecetas());
            Assert.Equal(("Tomato Rice", (long)CocinaLibraryDAO.Gastronomia.Carnivoros, 1L, 13L, 3f),
                (recipe.Name, recipe.Id_gastronomia, recipe.Id_ingrediente1, recipe.Id_ingrediente2, (float)recipe.Valoracion));
            Assert.IsType<TutorialStateVideo>(Engine.Get().tutorial.actualTutorial);   // the recipe step is done
            Assert.Contains("/popupText [Text] \"tutorial_introduction_creation_cocina\"", shown);

            // Out of the tutorial: the recipe book lists it and the collection shows it (the bookcase's items); turned to the back wall,
            // the pantry (the chef desk's) keeps the ingredient not used.
            Do(p, "click Common/UIController/canvasTutorial/UITutorial/boxSkiptutorial/buttonSkip", "click Common/UIController/canvasPopups/globalAlertPopup/alertAccept", "wait 1");
            shown = Do(p, "tap " + Shelf, "click " + Menu + "3", "wait 1", "show");
            Assert.Contains(Screens + "UIRecetario(Clone)/recetaSelectedSetParent/itemTemplate(Clone)/recetaNameText [Text] \"Tomato Rice\"", shown);
            shown = Do(p, "click " + Screens + "UIRecetario(Clone)/buttonClose", "tap " + Shelf, "click " + Menu + "0", "wait 6", "show");
            Assert.Contains(Screens + "UICookingCollection(Clone)/scrollParent/recetaBox(Clone)/nombre [Text] \"Tomato Rice\"", shown);
            shown = Do(p, "click " + Screens + "UICookingCollection(Clone)/buttonClose", "wait 1", "twist 180", "tap " + Desk, "click " + Menu + "1", "wait 1", "show");
            Assert.Contains(Screens + "UIDespensa(Clone)/ingredientSetParent/slotTemplate(Clone)/nameText [Text] \"ing/onion\"", shown);
            Assert.DoesNotContain("\"ing/tomato\"", shown);

            // The desk's shops (on the PC's monitor): the ingredients' sells pasta, the utensils' ("update_pc") the pan the kitchen lacks.
            string shop = "PC/monitorAnchor/MONITOR_0(Clone)/uiScaler/UIMonitorShop(Clone)/";
            float money = Engine.Get().Money;
            Do(p, "click " + Screens + "UIDespensa(Clone)/buttonClose", "wait 1", "tap " + Desk, "click " + Menu + "2", "wait 8",
                "click " + shop + "UIMarketChef(Clone)/trMarketContent/originalMarketItemBox(Clone)[1]/button", "wait 1");
            Assert.Equal(1L, IngredienteDAO.getOwnedById(2).Cantidad);   // the pasta
            Do(p, "click " + shop + "buttonClose", "wait 1", "tap " + Desk, "click " + Menu + "3", "wait 8",
                "click " + shop + "UICookingGadgets(Clone)/trConsolesContent/originalGadgetItemBox(Clone)[2]/button", "wait 1");
            Assert.Equal(money - 1f - 20f, Engine.Get().Money);
            Assert.Equal(new long[] { 23, 1, 12, 17 }, UtensilioDAO.GetOwnedIds());   // the first three, and the pan
            p.Quit();
        }

        [Fact]
        public void ARecipeNeedsTwoIngredientsAndARecipeSlotGivesItsIngredientBack()
        {
            GamePlayer p = NewCook();
            string creator = Screens + "UICrearReceta(Clone)/ingredientBox/";
            Do(p, "click Common/UIController/canvasTutorial/UITutorial/boxSkiptutorial/buttonSkip", "click Common/UIController/canvasPopups/globalAlertPopup/alertAccept", "wait 1", "tap " + Shelf, "click " + Menu + "27", "wait 1",
                "click " + Screens + "UICrearReceta(Clone)/gastronomyBox/carnivorosBox/toggle", "click " + creator + "ingredientSetParent/slotTemplate(Clone)[0]");
            string shown = Do(p, "click " + creator + "buttonNext", "wait 1", "show");
            Assert.Contains("canvasPopups/globalAlertPopup", shown);   // "cook_create_recipe_ingredient_minimum_text"
            Assert.Contains(creator + "buttonNext [Button]", shown);   // still choosing ingredients
            Assert.Contains("slotTemplate(Clone)/QuantityText [Text] \"0/5\"", shown);
            shown = Do(p, "click " + creator + "ingredientSelectedSetParent/Box_0", "show");
            Assert.DoesNotContain("\"0/5\"", shown);   // the tomato is back in the pantry's slot
            Assert.Empty(CocinaLibraryDAO.GetUserRecetas());
            p.Quit();
        }

        [Fact]
        public void TheRestaurantBookedAtTheDoorIsPlayedAndItsResultBringsThePlayerHome()
        {
            GamePlayer p = NewCook();
            Do(p, "click Common/UIController/canvasTutorial/UITutorial/boxSkiptutorial/buttonSkip", "click Common/UIController/canvasPopups/globalAlertPopup/alertAccept", "wait 1");
            Assert.DoesNotContain("cook_minigame_create_restaurant", Do(p, "tap FrontDoor", "show"));

            // The story step that opens the restaurant (the game's own calls): it starts the restaurant's tutorial.
            Engine.Get().narrativa.CompletarPaso((int)NarrativaCocina.EPaso.Casa2_CrearRestaurante);
            Engine.Get().narrativa.StartPostTutorial(TutorialManager.PostTutorial.CrearRestaurante);
            string shown = Do(p, "wait 3", "tap FrontDoor", "show");
            Assert.Contains(Menu + "7/title [Text] \"cook_minigame_create_restaurant\"", shown);

            // The first restaurant, a dish (the burger), water, the first date, its cook (the player, offered first), book it.
            string challenge = Screens + "UIDesafioCocina(Clone)/";
            Do(p, "click " + Menu + "7", "wait 2", "click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept", "click " + challenge + "platoSlot0", "click " + challenge + "boxPlatos0/plato0",
                "click " + challenge + "boxStep1/AguaButtonSelect", "click " + challenge + "boxStep1/AnimAguaBox/aguaToggle", "click " + challenge + "boxStep1/AnimAguaBox/buttonClose",
                "click " + challenge + "boxStep1/dateDropdown", "click " + challenge + "boxStep1/dateDropdown/Dropdown List/Item 1: cook_minigame_date_days",
                "click " + challenge + "boxStep1/nextButton", "click " + challenge + "boxStep2/createButton", "wait 2", "click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            Assert.Null(Engine.Get().tutorial.actualTutorial);   // the restaurant's tutorial is done
            DAO.Event booked = EventDAO.GetNext();
            Assert.Equal(29L, booked.Id_event);
            Assert.Equal("0_x_x", DesafioDAO.GetDesafioData(booked).Platos);
            Assert.Equal(1, DesafioDAO.GetDesafioData(booked).Refresco);   // with water

            // Days pass (the debug panel's speed); on the day the player dresses at the closet and leaves by the door.
            Do(p, "click DebugInfoManager/debugButton", "gui x100", "wait 60");
            Assert.Contains("loadOperation finished Descarga: CocinaMinigame", Do(p, "click " + Screens + "UICloset(Clone)/buttonParty", "wait 15"));
            Assert.Equal(Loader.Escenario.Restaurante1, Loader.ActualScene);

            // Any key starts the countdown; a burger grilled and served to the first diner scores and starts a combo.
            Do(p, "key Space", "wait 12", "tap DesafioCocina/mainSpawn0/MainDishView(Clone)", "tap DesafioCocina/toolSpawn0/CookingToolView(Clone)",
                "wait 6", "tap DesafioCocina/toolSpawn0/CookingToolView(Clone)", "tap DesafioCocina/m_clientSpawnPoint/ClientView(Clone)[0]", "wait 3");
            shown = p.Do("show");
            Assert.Contains("MiniGameUI/m_canvas/m_combo [Text] \"1\"", shown);   // a good dish (its diner's first or second mood)
            Assert.DoesNotContain("m_points [Text] \"0\"", shown);

            shown = Do(p, "wait 260", "show");
            string result = Screens + "UIDesafioCocinaResult(Clone)/";
            Assert.Contains(result + "scoreText", shown);
            Assert.True(DesafioDAO.GetDesafioData(booked).Puntuacion > 0);
            Assert.Contains(result + "markText [Text] \"" + DesafioDAO.calculateDesafioMark((int)DesafioDAO.GetDesafioData(booked).Puntuacion) + "\"", shown);
            Assert.Contains("loadOperation finished Descarga: habitacio_marc_house0", Do(p, "click " + result + "buttonReady", "wait 8"));
            Assert.True(Loader.IsInHouse());
            p.Quit();
        }
    }
}
