// The cooking channel's part of the table: its room (the utensils' anchors, the recipe shelf, the cooking seat), the
// utensil kits and basic ingredients that ObjectsLoaderCocina loads, the cooking screens, and the restaurant scenes.
using System.Linq;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The kitchen's spots on the room's floor (x, z), one per utensil family (ObjectsLoaderCocina places an owned
        /// utensil's kit on the anchor named after its family): the chef desk and most others along the back wall (the desk to the left of
        /// the room's middle, which the player stands in), the pan and oven by the right wall.</summary>
        static readonly (UtensilioDAO.UtensilioFamilyType family, float x, float z)[] KitchenSpots =
        {
            (UtensilioDAO.UtensilioFamilyType.ChefDesk, -1.3f, 3f),
            (UtensilioDAO.UtensilioFamilyType.CookingPot, -3.3f, 3.3f), (UtensilioDAO.UtensilioFamilyType.Microwave, -2.7f, 3.3f),
            (UtensilioDAO.UtensilioFamilyType.Bowl, 0.1f, 3.3f), (UtensilioDAO.UtensilioFamilyType.Knife, 0.7f, 3.3f),
            (UtensilioDAO.UtensilioFamilyType.Molecular, 1.3f, 3.3f), (UtensilioDAO.UtensilioFamilyType.Mixer, 1.9f, 3.3f),
            (UtensilioDAO.UtensilioFamilyType.Grill, 2.5f, 3.3f), (UtensilioDAO.UtensilioFamilyType.Fryer, 3.1f, 3.3f),
            (UtensilioDAO.UtensilioFamilyType.Pan, 3.3f, 2.4f), (UtensilioDAO.UtensilioFamilyType.Oven, 3.3f, 1.8f),
        };

        /// <summary>
        /// What the cooking room holds (ObjectsLoaderChannel loads COOKING_SET_HOUSE&lt;n&gt; under its cocina anchor, ChannelRoom): the
        /// utensils' anchors (one per family, found by name), the hidden pool of ingredients, the player's cooking seat (its positions
        /// and cameras) and the collaborators' seats, the shared recording camera; the recipe shelf's boxes (GameShelfCocina gives
        /// them the owned recipes' covers) and the recipe bookcase TReceiptShelf at its own spot.
        /// </summary>
        static Obj[] CookingRoom() => new[]
        {
            O("utilsParent", KitchenSpots.Select(s => (object)At(O(s.family.ToString()), s.x, 0f, s.z)).ToArray()),
            Inactive(O("utils_hiden_Parent")),
            At(O("startActionObject", "ObjectsLoaderCocina_StartAction", At(O("positionActive"), 0f, 0f, -0.8f), At(O("positionPasive"), 0.8f, 0f, -0.8f),
                O("baseCameraPosition"), O("microwaveCameraPosition"), O("ovenCameraPosition"), O("grillCameraPosition")).With("isBeingUsed", null), -1.3f, 0f, 3f),
            O("collaboratorActionsParent", At(O("collaboratorSeat0", "ObjectsLoaderCocina_CollaboratorAction").With("isBeingUsed", null), -2.1f, 0f, 2.2f),
                At(O("collaboratorSeat1", "ObjectsLoaderCocina_CollaboratorAction").With("isBeingUsed", null), -0.5f, 0f, 2.2f)),
            O("cameraPlace", "UnityEngine.Camera"), Webcam("webCameraPlace"),
            O("boxesShelfParent", Many(4, i => O("recipeBox" + i, "UnityEngine.MeshRenderer"))),
            // The recipe bookcase by the front wall, facing the room (the tutorial's camera looks at it from the back of the room).
            At(Box(O("ReceiptShelf", "TReceiptShelf", "OutlineObject", At(O("trStart"), 0f, 0f, -1f)), 1.5f, 2f, 0.5f), -1.5f, 0f, -3.3f, 0f, 180f).With("player", null),
        };

        /// <summary>A utensil's kit (Cocina/Cocina_kitsUtils/kitUtils_&lt;Utensilio&gt;): its TGenericUtensilio (TChefDesk for the chef
        /// desks) with a collider, and where the cook stands to use it.</summary>
        static Obj UtensilKit(UtensilioDAO.Utensilio u)
        {
            bool desk = u.ToString().StartsWith("ChefDesk");
            return Box(O("kitUtils_" + u, (desk ? "TChefDesk" : "TGenericUtensilio") + "(utensilio=" + u + ")", "OutlineObject",
                At(O("trStart"), 0f, 0f, -0.8f)), desk ? 1.5f : 0.5f, 1f, desk ? 0.8f : 0.5f).With("player", null);
        }

        /// <summary>A pantry slot (UIStoreOfFoodItem, cloned HouseData.slotsDespensa times): its button, the ingredient it holds (the
        /// dragged item: its drag handler and canvas group) and the texts and images it fills. In the recipe creator a click on the
        /// slot puts its ingredient in the first free recipe slot; the slot itself refuses drops (tengoItemPermanente).</summary>
        static Obj FoodSlot(string name, bool inCreator) => O(name, "UnityEngine.UI.Image",
            inCreator ? "UnityEngine.UI.Button(onClick=UIStoreOfFoodItem.OnButtonClick)" : "UnityEngine.UI.Button",
            "UIStoreOfFoodItem(itemButton=@, ingredientItem=@ingredientItem" + (inCreator ? ", draghandler=@ingredientItem)" : ")"),
            inCreator ? "UISlotEndDragHandlerCrearReceta(tengoItemPermanente=true)" : "UISlotEndDragHandlerDespensa",
            O("ingredientItem", "UnityEngine.UI.Image", "UnityEngine.CanvasGroup", "UnityEngine.Canvas", inCreator ? "UIDragHandlerCrearReceta" : "UIDragHandlerDespensa"),
            Img("ingredientImage"), Text("nameText"), Img("QualityImage"), Text("QuantityText"), O("selectedObject"))
            .With("draghandler", null).With("itemActual", null).With("animDelete", null).With("weightImages", Many(3, i => Img("weight" + i)));

        /// <summary>The pantry (TChefDesk's "_company_type_Ingredientes"): the owned ingredients in their slots.</summary>
        static Obj PantryScreen() => Screen("UIDespensa", "UIDespensa(ingredientItem=@slotTemplate)",
            Inactive(FoodSlot("slotTemplate", false)), O("ingredientSetParent"),
            Button("buttonClose", "UIDespensa.onClickClose"), Button("buttonShop", "UIDespensa.onClickGoToShop"));

        /// <summary>The recipe book (TReceiptShelf's "cook_open_cookbook"): one item per recipe the player created, a cuisine filter.</summary>
        static Obj RecipeBookScreen() => Screen("UIRecetario", "UIRecetario(recetaItem=@itemTemplate)",
            Inactive(O("itemTemplate", "UIRecetarioItem", Img("categoriaImage"), Img("categoriaIcon"), Img("recetaImage"),
                Text("recetaNameText"))
                .With("recetaRate", Many(5, i => Img("star" + i))).With("ingredientActive", Many(4, i => O("ingredient" + i)))
                .With("ingredientQuality", Many(4, i => Img("quality" + i))).With("ingredientIcon", Many(4, i => Img("icon" + i)))),
            O("recetaSelectedSetParent"), Text("sinRecetasText"), Text("NecesarioCurso"), Text("filterText"),
            Button("buttonClose", "UIRecetario.onClickClose"), Button("buttonLeft", "UIRecetario.LBClick"), Button("buttonRight", "UIRecetario.RBClick"));

        /// <summary>A cuisine of the recipe creator: its toggle picks the cuisine (CocinaLibraryDAO.Gastronomia id), locked without its course.</summary>
        static Obj Cuisine(string field, CocinaLibraryDAO.Gastronomia g) => O(field, "GastronomiaItem(toggle=@toggle)",
            O("toggle", "UnityEngine.UI.Image", "UnityEngine.UI.Toggle(onValueChanged=UICrearReceta.GastronomiaSelection:" + (int)g + ")", Text("label")), O("lockedGO"));

        /// <summary>
        /// The recipe creator (TReceiptShelf's "cook_create_recipe_title"), three steps: the cuisine's toggles; the pantry's slots and
        /// the four recipe slots (UISelectedIngredientItem, cloned; a click on a pantry slot fills the first free one, a click on a
        /// recipe slot empties it) with the lines between them, "next"; the result (rating, ingredients) with the name field and save.
        /// </summary>
        static Obj RecipeCreatorScreen() => Screen("UICrearReceta",
            "UICrearReceta(gastronomyToggles=*, ingredientItem=@ingredientBox/slotTemplate, ingredientSelectedBox=@ingredientBox/selectedTemplate)",
            O("gastronomyBox", Cuisine("carnivorosBox", CocinaLibraryDAO.Gastronomia.Carnivoros), Cuisine("veggiesBox", CocinaLibraryDAO.Gastronomia.Veggies),
                Cuisine("pastaBox", CocinaLibraryDAO.Gastronomia.Pastalovers), Cuisine("cupcakesBox", CocinaLibraryDAO.Gastronomia.PasionCupcake),
                Cuisine("healthBox", CocinaLibraryDAO.Gastronomia.Healthies), Cuisine("creativosBox", CocinaLibraryDAO.Gastronomia.Creativos)),
            Inactive(O("ingredientBox",
                Inactive(FoodSlot("slotTemplate", true)), O("ingredientSetParent"), Img("gastronomyColorImage"), Img("gastronomyIconimage"),
                Inactive(Button("selectedTemplate", "UISelectedIngredientItem.OnButtonClick", "UISlotEndDragHandlerCrearReceta",
                    "UISelectedIngredientItem", Img("ingredientImage"), Img("slotBlock"), Img("qualityImage"), Text("nameText"),
                    O("weightBox")).With("itemActual", null).With("weightImages", Many(3, i => Img("weight" + i)))),
                O("ingredientSelectedSetParent"),
                Button("buttonNext", "UICrearReceta.ResultStep"), Button("buttonReset", "UICrearReceta.ResetIngredientsStep"))),
            Inactive(O("resultadoBox", O("nameInputField", "UnityEngine.UI.Image", "UnityEngine.UI.InputField(onValueChanged=UICrearReceta.CheckSaveButton)"),
                O("PADBox"), Img("recetaImage"), Img("gastronomyImage"), Img("gastronomyIcon"), Text("gastronomyText"),
                Button("discardRecetaButton", "UICrearReceta.onClickClose"), Button("saveRecetaButton", "UICrearReceta.RecetaSave"),
                Button("buttonRandomName", "UICrearReceta.ButtonNewRandomName"))),
            Button("buttonClose", "UICrearReceta.onClickClose"))
            // The arrays the code indexes (weights, the lines between the recipe slots, the result's stars and ingredients).
            .With("pesos", Many(7, i => Img("peso" + i))).With("lineas", Many(8, i => Img("linea" + i)))
            .With("rateReceta", Many(5, i => O("star" + i, "UnityEngine.UI.Image", "UnityEngine.Animator")))
            .With("resultadoRecetaIngredientes", Many(4, i => O("ingredient" + i))).With("resultadoRecetaIngredientesNames", Many(4, i => Text("ingredientName" + i)))
            .With("resultadoRecetaIngredientesIcons", Many(4, i => Img("ingredientIcon" + i)))
            .With("resultadoRecetaIngredientesCalidad", Many(4, i => Img("ingredientQuality" + i)))
            .With("iconosGastronomias", Sprites("gastronomia", 6));

        /// <summary>A recipe's card (UICollectionCookingInfo): cover, cuisine, name, stars, trend, ingredients; "create" opens the video options.</summary>
        static Obj RecipeCard(string name) => O(name, "UICollectionCookingInfo", Img("imagenReceta"), Img("gastronomia"),
                Img("gastronomiaFondo"), Text("nombre"), Text("trendValue"),
                Button("botonCrear", "UICollectionCookingInfo.OnOK"), Button("sellButton", "UICollectionCookingInfo.OpenSellMenu"))
            .With("stars", Many(5, i => Img("star" + i))).With("trend", Many(3, i => O("trend" + i)))
            .With("ingredientesGO", Many(4, i => O("ingredient" + i))).With("ingredientesIcons", Many(4, i => Img("ingredientIcon" + i)))
            .With("ingredientesRarities", Many(4, i => Img("ingredientRarity" + i)));

        /// <summary>One of the video options' utensil choices (preparation or cooking): its button opens the box that shows a card
        /// (UIBoxUtensilioSelect) per owned utensil of that use; a click on a card picks it.</summary>
        static Obj[] UtensilChoice(string kind, string Kind) => new[]
        {
            O("Anim" + Kind + "Boxx", "UnityEngine.Animator"), Button(kind + "But", "UICollectionCookingOptions.Open" + Kind + "Box"),
            Img("imageChosen" + Kind), Text("textChosen" + Kind), Text("numVideosOfSelected" + Kind), Text("title" + Kind),
            O("inactive" + Kind + "Select"), O("active" + Kind + "Select"), O(kind + "RandomGO"), Inactive(O(kind + "Box")),
        };

        static Obj[] UtensilCards(string kind) => Many(4, i => Inactive(O(kind + "Item" + i, "UnityEngine.UI.Image",
            "UnityEngine.UI.Button(onClick=UIBoxUtensilioSelect.onClickUtensilio)", "UIBoxUtensilioSelect", O("selected"), Img("icon"),
            Text("numText"), Text("utensilioText"), Img("disabled"), O("textRandomObj"))));

        /// <summary>
        /// The recipe collection (TReceiptShelf's "create_video_cocina", through the player's collection order): the owned recipes'
        /// cards, five a tab; a card's "create" opens the video options (UICollectionCookingOptions): the video type (six, by
        /// talent), a preparation and a cooking utensil, then "create" starts the cooking video.
        /// </summary>
        static Obj RecipeCollectionScreen()
        {
            var options = O("optionsPanel", "UICollectionCookingOptions", RecipeCard("info"),
                    Button("botonCrear", "UICollectionCookingOptions.ButtonSelectReceta"),
                    O("AnimVideoTypeBoxx", "UnityEngine.Animator"), Button("videotypeBut", "UICollectionCookingOptions.OpenBox"),
                    Inactive(O("videoBox")),
                    Img("imageChosen"), Text("textChosen"), O("inactiveSelect"), O("activeSelect"), Text("numVideosOfSelected"))
                .With("boxes", Many(6, i => Button("videoType" + i, "UICollectionCookingOptions.SelectVideoType:" + i)))
                .With("preparacionItems", UtensilCards("preparacion")).With("coccionItems", UtensilCards("coccion"))
                .With("numberVideos", Many(6, i => Text("numberVideos" + i))).With("lockets", Many(6, i => Img("locket" + i)))
                .With("selecteds", Many(6, i => O("selected" + i))).With("veryGoods", Many(6, i => O("veryGood" + i))).With("goods", Many(6, i => O("good" + i)))
                .With("bads", Many(6, i => O("bad" + i))).With("imageTypes", Many(6, i => Img("imageType" + i))).With("textTypes", Many(6, i => Text("textType" + i)))
                .With("preparacionAdecuations", Many(5, i => Img("preparacionAdecuation" + i)))
                .With("coccionAdecuations", Many(5, i => Img("coccionAdecuation" + i)));
            options.Children.AddRange(UtensilChoice("preparacion", "Preparacion"));
            options.Children.AddRange(UtensilChoice("coccion", "Coccion"));
            var screen = Screen("UICookingCollection", "UICookingCollection(recetaBox=@recetaBox, tab=@tab)", Inactive(RecipeCard("recetaBox")),
                O("scrollParent"), O("loadingBox"), O("contentBox"), O("libraryPanel"), Inactive(options), O("tabs"), Inactive(O("tab", O("highlight"))),
                Button("buttonClose", "UICookingCollection.OnButtonClose"));
            return screen;
        }

        /// <summary>A dish slot of the restaurant challenge (UIDesafioCocinaColab): the dish, the collaborator who cooks it (a card per
        /// collaborator, cloned from its template; a click picks one), buttons to open, close and empty the list.</summary>
        static Obj ChallengeCookSlot(int i) => O("colabBox" + i, "UIDesafioCocinaColab(colabName=@contentGO/colabName, colabIcon=@contentGO/colabIcon, " +
                "colabBoxTemplate=@CollabListGO/colabBoxTemplate, collabListParent=@CollabListGO/collabListParent)",
            O("contentGO", Img("platoIcon"), Text("platoName"), Text("colabName"), Img("colabIcon"),
                Button("buttonOpenList", "UIDesafioCocinaColab.onOpenSelectColab"), Button("buttonDelete", "UIDesafioCocinaColab.onDeleteColab")),
            O("emptyGO"),
            Inactive(O("CollabListGO", O("collabListParent"), Button("buttonCloseList", "UIDesafioCocinaColab.onCloseSelectColab"),
                Inactive(Button("colabBoxTemplate", "UIColabBox.onSelectColab", "UIColabBox(colabName=@colabName, colabIcon=@colabIcon)",
                    Img("colabIcon"), Text("colabName"), Text("colabLevel"), Text("skillName"), Img("skillIcon"),
                    Text("skillLevel"), O("skillBar", "UnityEngine.UI.Slider"), O("selectedGO"))))));

        /// <summary>
        /// The restaurant challenge (TDoor's "cook_minigame_create_restaurant"), two steps: the restaurant (three, with RB/LB), up to
        /// three dishes of the day (a slot's button opens the box of the twelve dishes, UIDesafioCocina.Platos), the date (a dropdown of
        /// days; the day's topic follows), the water (its box's toggle) and recording; then the collaborator of each dish, and "create"
        /// books the event.
        /// </summary>
        static Obj ChallengeScreen() => Screen("UIDesafioCocina", "UIDesafioCocina(colabBoxes=*)",
            O("boxStep1",
                Many(3, r => Button("restaurant" + r, "UIDesafioCocina.onRestaurantSelected:" + r)).Concat(new[]
                {
                    O("dateDropdown", "UnityEngine.UI.Image", "UnityEngine.UI.Dropdown(onValueChanged=UIDesafioCocina.onDateChanged)", Text("captionText"),
                        Inactive(O("template", "UnityEngine.RectTransform", O("item", "UnityEngine.UI.Toggle", Text("label"))))),
                    Text("topicText"), Img("topicIcon"), Text("patienceText"), Img("patienceIcon"),
                    Text("difficultyResultText"), Text("recDesafioText"), O("recHover"), O("recDesafioToggle", "UnityEngine.UI.Image", "UnityEngine.UI.Toggle"),
                    Text("titleRestaurant"), Text("playersRestaurant"), Text("comensalesRestaurant"), Text("priceRestaurant"),
                    Img("ImageRestaurant"), Button("AguaButtonSelect", "UIDesafioCocina.onOpenWaterBox"), Img("aguaIconSelected"),
                    Text("aguaTextSelected"), O("AnimAguaBox", "UnityEngine.Animator",
                        O("aguaToggle", "UnityEngine.UI.Image", "UnityEngine.UI.Toggle(onValueChanged=UIDesafioCocina.onWaterSelected:@)"),
                        Button("buttonClose", "UIDesafioCocina.onCloseWater")),
                    O("aguaUnselected"), O("aguaActive"),
                    Button("buttonLeft", "UIDesafioCocina.LBClick"), Button("buttonRight", "UIDesafioCocina.RBClick"),
                    Button("nextButton", "UIDesafioCocina.onClickNextStep"),
                }).Cast<object>().ToArray()),
            Inactive(O("boxStep2", ChallengeCookSlot(0), ChallengeCookSlot(1), ChallengeCookSlot(2),
                Button("createButton", "UIDesafioCocina.onClickCreateDesafio"), Button("buttonBack", "UIDesafioCocina.onClickBack"))),
            Button("buttonClose", "UIDesafioCocina.ButtonClose"))
            // The dish slots (their button opens the slot's box of dishes) and the boxes of twelve dishes (a click picks one, its close hides it).
            .With("platosButtonSelect", Many(3, i => Button("platoSlot" + i, "UIDesafioCocina.onOpenBoxPlato:" + i)))
            .With("BoxesPlatos", Many(3, i => Inactive(O("boxPlatos" + i, Many(12, d => Button("plato" + d, "UIDesafioCocina.onPlatoSelected:" + d))
                .Append(Button("buttonClose", "UIDesafioCocina.onClosePlatoBox")).Cast<object>().ToArray()))))
            .With("platosBlockImage", Many(3, i => Img("platoBlock" + i))).With("platosUnselected", Many(3, i => O("platoUnselected" + i)))
            .With("platosActive", Many(3, i => O("platoActive" + i))).With("BoxesPlatosIconSelected", Many(3, i => Img("platoIcon" + i)))
            .With("BoxesPlatosNameSelected", Many(3, i => Text("platoName" + i)))
            .With("Box1platosSelects", Many(12, i => O("box1Selected" + i))).With("Box2platosSelects", Many(12, i => O("box2Selected" + i)))
            .With("Box3platosSelects", Many(12, i => O("box3Selected" + i))).With("AguaImageSelects", Many(2, i => Img("aguaSelected" + i)))
            .With("difficultyStars", Many(3, i => O("difficultyStar" + i)))
            .With("platosSprites", Sprites("plato", 12)).With("ImageRestaurantSprite", Sprites("restaurant", 3)).With("AguaSprites", Sprites("agua", 2));

        /// <summary>A kitchen station's view (a Cocina/Views prefab, or a prefab DesafioCocina holds): the InteractableView a tap on its
        /// collider reaches, its outline, the anchor of its UI and the UI view cloned over it (none for the dishes and the bin).</summary>
        static Obj StationView(string name, string view, Obj ui, params object[] parts) =>
            Box(O(name, new object[] { view, "OutlineObject", O("m_UIAnchor") }.Concat(parts).ToArray()), 0.5f, 0.5f, 0.5f)
                .With("m_UIViewPrefab", ui).With("player", null);

        static Obj ProgressUI(string name, string view) => O(name, "UnityEngine.RectTransform", view, Img("m_progressBar"), Img("m_statusIcon"));

        /// <summary>A cooking station's model (Cocina/3DModels/Tools/&lt;model&gt;): its animator, sounds, working effects and burnt food.</summary>
        static Obj ToolModel(string model) => O(model, "UnityEngine.Animator", "PlayerSoundManager", AudioSourcePrefab(), O("FX_Util"), O("Food_overcooked"));

        /// <summary>A diner's view (DesafioCocina.m_clientViewPrefab): walks on its agent, shows its order (UIClientView) over a bar anchor, and
        /// reacts to what it is served (its character's animator: idle, walk, then the reaction the "React" value picks).</summary>
        static Obj ClientViewPrefab() => StationView("ClientView", "ClientView(m_animatorController=Idle_Normal<Idle_Normal;Walk<Walk;Idle_Angry<Idle_Angry;React Happy<React=0;React Angry<React=1)",
                O("UIClientView", "UnityEngine.RectTransform", "UIClientView", Img("m_patience"), Img("m_backGround"),
                    O("toppingBox", Img("m_toppings")), O("mainBox", Img("m_main")), Img("m_cooked"), Img("m_tool"))
                    .With("m_backgrounds", Sprites("clientBackground", 4)),
                "UnityEngine.AI.NavMeshAgent", "PlayerSoundManager", AudioSourcePrefab())
            .With("bubble", null).With("m_animator", null)
            .With("center", new UnityEngine.Vector3(0f, 0.9f, 0f)).With("size", new UnityEngine.Vector3(0.6f, 1.8f, 0.6f));   // the diner's body

        /// <summary>
        /// The restaurant (CocinaMinigame, _01, _02: the three restaurants): the persistent interface root (with the props pool) and what Game finds
        /// (spawn, cameras), the kitchen DesafioCocina runs: the stations' spawn points (mains, cooking tools, toppings, drink,
        /// bin), the bar's waiting spots, where diners come in and leave, the floor, the collaborators' places, the hand-held food that
        /// follows the cursor, and the minigame's HUD (clock, points, combo, the rival's, the diners' order anchors, the tutorial).
        /// </summary>
        static Obj[] Restaurant() => GameScene(new[]
        {
            At(O("PlayerSpawn", "PlayerSpawn(isMainPlayer=true)"), 0f, 0f, 0.2f),
            PortraitRenderer(),
            O("GenerateYoutubers", "GenerateYoutubers"),
            O("CameraControllers", "CameraControllers", Tagged(At(O("mainCamera", "UnityEngine.Camera"), 0f, 6f, -6f, 45f), "MainCamera")).With("ActiveCamera", null).With("PreviousCamera", null),
            At(Box(O("Floor", "TFloor"), 12f, 0.1f, 10f), 0f, -0.1f, 0f),
            O("DesafioCocina", "DesafioCocina(NachHackPlusSDePaciencia=3)", "PlayerSoundManager", AudioSourcePrefab(),
                    Inactive(O("m_camerasAnimated", "UnityEngine.Animator")), O("m_feedbackText", "UnityEngine.Animator"),
                    O("m_handsController", "HandsController", O("m_mainSprite", "UnityEngine.SpriteRenderer"), O("m_cam", "UnityEngine.Camera")),
                    At(O("m_clientSpawnPoint"), -5f, 0f, -3f), At(O("m_clientUnSpawnPoint"), 5f, 0f, -3f),
                    At(O("m_drinkSpawnPoint"), 2.2f, 0f, 1f), At(O("m_trashSpawnPoint"), 3f, 0f, 1f), O("m_endGameCameraPosition"),
                    At(O("m_rivalSpawnPoint"), 4f, 0f, 2f))
                .With("m_waitingSpots", Many(4, i => At(O("waitingSpot" + i), -1.5f + i, 0f, -1.5f)))
                .With("m_mainDishesSpawnPoints", Many(3, i => At(O("mainSpawn" + i), -2.5f + 0.7f * i, 0f, 1f)))
                .With("m_cookingToolsSpawnPoints", Many(3, i => At(O("toolSpawn" + i), 0f + 0.7f * i, 0f, 1f)))
                .With("m_toppigsSpawnPoints", Many(6, i => At(O("toppingSpawn" + i), -2.5f + 0.7f * i, 0f, 2.2f)))
                .With("m_colAnchors", Many(3, i => At(O("colAnchor" + i), -1f + i, 0f, 0.2f)))
                .With("m_clientViewPrefab", ClientViewPrefab())
                .With("m_cookingToolViewPrefab", StationView("CookingToolView", "CookingToolView", ProgressUI("UICookingToolView", "UICookingToolView"),
                    "HighlightingSystem.Highlighter")),
            O("MiniGameUI", "UnityEngine.RectTransform", "UnityEngine.Canvas", "UIMiniGameController", O("root"),
                    Inactive(O("m_canvas", "UnityEngine.RectTransform", "UnityEngine.Canvas", Text("m_time"), Text("m_points"), Text("m_combo"),
                        O("rivalPanel", Text("m_rivalPoints"), Text("m_Rivalcombo")), Img("m_playerPicture"), Img("m_enemyPicture"))),
                    O("m_animatorForScreen", "UnityEngine.Animator"), Inactive(O("m_tutorialCanvas")))
                .With("m_clientsUIAnchors", Many(4, i => O("clientAnchor" + i, "UnityEngine.RectTransform"))),
        });

        /// <summary>The restaurant's result (DesafioCocina opens it at game over): score, share, combo, mark, the rival's score, earnings;
        /// "ready" goes home.</summary>
        static Obj ChallengeResultScreen() => Screen("UIDesafioCocinaResult", "UIDesafioCocinaResult", Text("titleText"), Text("scoreText"),
            Text("percentText"), Text("comboText"), Text("markText"), O("rivalBox", Text("rivalScoreText")),
            Text("moneyText"), Text("subscribersText"), Button("buttonReady", "UIDesafioCocinaResult.ButtonClose"));

        static partial void AddCooking()
        {
            ChannelRoom("Cocina/Cocina_setsRooms/COOKING_SET_HOUSE", "ObjectsLoaderCocina", "GameShelfCocina", CookingRoom());
            foreach (UtensilioDAO.Utensilio u in System.Enum.GetValues(typeof(UtensilioDAO.Utensilio)))
                Prefabs["Cocina/Cocina_kitsUtils/kitUtils_" + u] = UtensilKit(u);
            // The basic ingredient the cook holds (Cocina/Cocina_basicIngredients/<family>).
            foreach (IngredienteDAO.IngredientFamily f in System.Enum.GetValues(typeof(IngredienteDAO.IngredientFamily)))
                Prefabs["Cocina/Cocina_basicIngredients/" + f] = O(f.ToString(), "TGenericIngrediente(ingredientFamily=" + f + ")");
            Prefabs["New_GUI/Cocina/CookingDespensa/UIDespensa"] = PantryScreen();
            Prefabs["New_GUI/Cocina/CookingRecetario/UIRecetario"] = RecipeBookScreen();
            Prefabs["New_GUI/Cocina/CookingCrearReceta/UICrearReceta"] = RecipeCreatorScreen();
            Prefabs["New_GUI/Cocina/CookingLibrary/UICookingCollection"] = RecipeCollectionScreen();
            Prefabs["New_GUI/Cocina/CookingDesafioCocina/UIDesafioCocina"] = ChallengeScreen();
            Prefabs["New_GUI/Cocina/CookingDesafioCocina/UIDesafioCocinaResult"] = ChallengeResultScreen();
            // The restaurant's stations and diners (GameConfig, ClientView).
            Prefabs["Cocina/Views/MainDishView"] = StationView("MainDishView", "MainDishView", null);
            Prefabs["Cocina/Views/ToppingView"] = StationView("ToppingView", "ToppingView", ProgressUI("UIToppingView", "UIToppingView"));
            Prefabs["Cocina/Views/DrinkView"] = StationView("DrinkView", "DrinkView", ProgressUI("UIDrinkView", "UIDrinkView"));
            Prefabs["Cocina/Views/TrashView"] = StationView("TrashView", "TrashView", null);
            foreach (string model in new[] { "grill", "fryer", "cookingpot" }) Prefabs["Cocina/3DModels/Tools/" + model] = ToolModel(model);
            Prefabs["Cocina/3DModels/Tools/water"] = O("water", "UnityEngine.Animator", O("FX_Util"));
            // A diner's look (ClientView builds it from the character, keeping its looks and animator): a tap on the diner is its
            // view's, so its bones take none.
            Obj diner = Player();
            diner.Children.First(c => c.Name == "uiBubble").Name = "bubble base";
            foreach (Obj bone in diner.Children.First(c => c.Name == "root_smr").Children.First(c => c.Name == "root").Children)
                bone.Components.RemoveAll(c => c.EndsWith("Collider"));
            Prefabs["Charater Hierarchy/Player_final"] = diner;
            foreach (string scene in new[] { "CocinaMinigame", "CocinaMinigame_01", "CocinaMinigame_02" }) Table[scene] = Restaurant();
        }
    }
}
