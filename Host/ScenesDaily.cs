// The daily part of the table: the door, bed, fridge, closet and bookshelf in the houses, the
// decoration anchors, and the screens of daily life: the monitor's shop with its tabs, food, closet, courses, the exam
// preview and course result, work, the time-wait screen and the PC's info.
using System.Linq;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>A shop's item box (UIGenericShopItemBox): its texts, five quality stars and its purchase button.</summary>
        static Obj ShopItemBox(string name) => Inactive(O(name, "UnityEngine.UI.Image", "UIGenericShopItemBox",
            Img("imageItem"), Text("title"), Text("textPrice"), Img("imageBackground"), Text("renderPoints"), Text("ownedNumber"),
            Button("button", "UIGenericShopItemBox.ButtonPressed", "UIGenericShopItemBoxButton",
                Text("textButton")))
            .With("starsQuality", Many(5, i => Img("star" + i))));

        /// <summary>A shop tab (New_GUI/UIShop/Tiendas/...): its loading mark, legend, filter tabs (each a button calling its
        /// handler, beside its focus mark, under its own holder; the filters' status turns the chosen one off), its item box
        /// template and the content the boxes go into.</summary>
        static Obj ShopTab(string name, string type, string[] tabHandlers, params object[] parts)
        {
            string Paths(string leaf) => string.Join("|", tabHandlers.Select((h, i) => "@tabs/tab" + i + "/" + leaf));
            Obj tabs = O("tabs", tabHandlers.Select((h, i) => (object)O("tab" + i, O("button", "UnityEngine.UI.Image",
                "UnityEngine.UI.Button(onClick=" + h + ", onClick=UIFiltersShopStatus.SectionActive:" + i + ")"), Img("focus"))).ToArray());
            if (tabHandlers.Length > 0) tabs.Components.Add("UIFiltersShopStatus(buttonsGo=*)");
            return O(name, new object[] { tabHandlers.Length == 0 ? type : type + "(tabs=" + Paths("button") + ", focusImages=" + Paths("focus") + ")",
                O("loading"), Text("actionButtonText"), tabs }.Concat(parts).ToArray());
        }

        /// <summary>The shop's store icons, one per UIWebShopScreen.StoreType (Games..Utensilios), each under its own holder
        /// (hidden when the channel has no such store) beside its blocker (shown while progress locks it).</summary>
        static readonly string[] Stores = Enumerable.Range(0, 11).Select(i => ((UIWebShopScreen.StoreType)i).ToString()).ToArray();

        static Obj MonitorShop()
        {
            Obj icons = O("stores", Stores.Select((s, i) => (object)O(s,
                Button("icon", "UIWebShopScreen.ShowShop:" + i), Inactive(Img("blocker")))).ToArray());
            return Screen("UIMonitorShop", "UIWebShopScreen(shopIconsActive=" + string.Join("|", Stores.Select(s => "@uiMain/stores/" + s + "/icon"))
                    + ", shopIconsBlocker=" + string.Join("|", Stores.Select(s => "@uiMain/stores/" + s + "/blocker")) + ")",
                O("uiMain", icons), Inactive(O("uiPanelTextResults", Text("textResults"), Inactive(Img("imageResults")))),
                O("searchBar", "UnityEngine.UI.InputField(onEndEdit=UIWebShopScreen.SearchBarEndEdit)"), Text("actionButtonUIMainText"),
                Button("buttonHome", "UIWebShopScreen.OnButtonHome"), Button("buttonBack", "UIWebShopScreen.OnButtonBack"),
                Button("buttonForward", "UIWebShopScreen.OnButtonForward"), Button("buttonClose", "UIWebShopScreen.OnButtonClose"));
        }

        static void ShopTabs()
        {
            const string Tiendas = "New_GUI/UIShop/Tiendas/";
            Prefabs[Tiendas + "UIIdea"] = ShopTab("UIIdea", "UIIdeaShop", new string[0], ShopItemBox("originalItemBox"), O("trIdeaContent"),
                O("ideaConsole", "UnityEngine.UI.Dropdown"), O("animCarritoText", "UnityEngine.Animator"));
            Prefabs[Tiendas + "UINewejj"] = ShopTab("UINewejj", "UINewejjShop", new string[0], ShopItemBox("originalItemBox"), O("trNewejjContent"),
                O("newejjConsole", "UnityEngine.UI.Dropdown"), O("animCarritoText", "UnityEngine.Animator"), O("chromaFilter"));
            Prefabs[Tiendas + "UISuperFood"] = ShopTab("UISuperFood", "UISuperfoodShop", new string[0], ShopItemBox("originalItemBox"), O("trSuperfoodContent"),
                O("animCarritoText", "UnityEngine.Animator"));
            Prefabs[Tiendas + "UITobby"] = ShopTab("UITobby", "UITobbyShop",
                Enumerable.Range(0, 6).Select(i => "UITobbyShop.SetFilter:" + i).ToArray(), ShopItemBox("originalItemBox"), O("trTobbyContent"),
                O("tobbyConsole", "UnityEngine.UI.Dropdown"));
            // The other channels' stores: games (a box per game, its digital edition's buy button), consoles and tablets,
            // instruments, ingredients and cooking utensils, each filter tab calling its handler.
            Prefabs[Tiendas + "UIAmazon"] = ShopTab("UIAmazon", "UIAmazingOnShop", new[] { "UIAmazingOnShop.SelectGamesSortNone",
                    "UIAmazingOnShop.SelectGamesSortVentas", "UIAmazingOnShop.SelectGamesSortEstrellas", "UIAmazingOnShop.SelectGamesSortDate" },
                Text("filterButtonText"), O("trAmazingOnContent"), O("goGames"), Button("btnGames", "UIAmazingOnShop.SelectGamesSortNone"),
                O("amazingOnConsole", "UnityEngine.UI.Dropdown(onValueChanged=UIAmazingOnShop.OnDropdownConsoleChanged)", Text("captionText")),
                Inactive(O("originalGameItemBox", "UIGameItemBox", Img("imageItem"), Text("title"), Img("imagePlatform"), Img("mercadoLow"),
                    Img("mercadoMid"), Img("mercadoHigh"), O("stars", Many(5, i => Img("star" + i)).Cast<object>().ToArray()), Img("category"),
                    Text("textLaunchDate"), O("button", "UnityEngine.UI.Button"),
                    O("boxDigital", "UIGameEditionBox", Text("titlePrice"), Text("textPrice"), Img("imageBackground"), Text("textButton"),
                        Button("button", "UIGameEditionBox.OnButtonClicked", "UIGenericShopItemBoxButton"), O("ownedItemGo")))
                    .With("myTransform", null)));
            Prefabs[Tiendas + "UIRadiofy"] = RadiofyTab();
            Prefabs[Tiendas + "UIAllConsoles"] = ShopTab("UIAllConsoles", "UIAllConsoles", new[] { "UIAllConsoles.OnConsoleFilter", "UIAllConsoles.OnPortableFilter" },
                ShopItemBox("originalConsoleItemBox"), O("trConsolesContent"));
            Prefabs[Tiendas + "UIAllInstruments"] = ShopTab("UIAllInstruments", "UIAllInstruments",
                Enumerable.Range(0, System.Enum.GetValues(typeof(InstrumentDAO.InstrumentFamilyType)).Length).Select(i => "UIAllInstruments.OnFilter:" + i).ToArray(),
                ShopItemBox("originalConsoleItemBox"), O("trConsolesContent"));
            Prefabs[Tiendas + "Cocina/UIMarketChef"] = ShopTab("UIMarketChef", "UIMarketChef",
                new[] { -1, 0, 1, 2, 3 }.Select(i => "UIMarketChef.OnFilter:" + i).ToArray(), O("trMarketContent"),
                Inactive(O("originalMarketItemBox", "UIMarketChefItemBox", Img("imageItem"), Text("title"), Text("textPrice"), Img("imageBackground"),
                    Button("button", "UIMarketChefItemBox.ButtonPressed", Text("textButton")),
                    Text("stockText"), Img("qualityImage")).With("weightImages", Many(4, i => Img("weight" + i)))));
            Prefabs[Tiendas + "Cocina/UICookingGadgets"] = ShopTab("UICookingGadgets", "UICookingGadgets",
                new[] { -1, 0, 1, 2 }.Select(i => "UICookingGadgets.OnFilter:" + i).ToArray(), O("trConsolesContent"),
                Inactive(O("originalGadgetItemBox", "UICookingGadgetBox(skillsGO=@skill0|@skill1|@skill2, skillsImages=@skill0/image|@skill1/image|@skill2/image, "
                        + "skillsBonus=@skill0/bonus|@skill1/bonus|@skill2/bonus)", Img("imageItem"), Text("title"), Text("textPrice"), Img("imageBackground"),
                    Img("useImage"), Button("button", "UICookingGadgetBox.ButtonPressed", "UIGenericShopItemBoxButton", Text("textButton")),
                    O("ownedGo"), O("skill0", Img("image"), Text("bonus")), O("skill1", Img("image"), Text("bonus")), O("skill2", Img("image"), Text("bonus")))));
        }

        /// <summary>The songs store (music channel): four radio slots (an empty one subscribes, a full one plays, opens or
        /// unsubscribes), the list of radios to subscribe to, a radio's info with its songs, the song viewer and the licence panel.</summary>
        static Obj RadiofyTab()
        {
            Obj Row(string name, string type, params object[] parts) => Inactive(O(name, new object[] { type }.Concat(parts).ToArray()));
            Obj Stars(string name, int n) => O(name, Many(n, i => Img("star" + i)).Cast<object>().ToArray());
            Obj Genre(string name) => O(name, "UnityEngine.UI.Image", "UnityEngine.CanvasGroup", Text("text"));
            Obj radioSlot = O("uiRadioPrefab", "UIRadioPrefab",   // a prefab of its own: the slots are its copies, shown as they are
                O("emptySlot", Text("emptyText"), Button("backgroundEmpty", "UIRadioPrefab.onClickEmptyRadio", "UIRadioPrefabButton").With("uiRadiofyShop", null)),
                O("fullSlot", Text("radioTitle"), Img("playingHover"), Img("currentlyPlaying"), Img("radioMusicImage"),
                    Button("playRadioButton", "UIRadioPrefab.onClickPlay"), Button("unsubscribeRadioButton", "UIRadioPrefab.onClickUnsubscribe"),
                    Button("fullButton", "UIRadioPrefab.onClickOpenRadio", "UIRadioPrefabButton").With("uiRadiofyShop", null)));
            return ShopTab("UIRadiofy", "UIRadiofyShop", new string[0], O("radioGrid"),
                O("uiSubscribe", "UIRadioSubscribeList", Inactive(O("radioWindow", O("radioListContent"), Button("buttonExit", "UIRadioSubscribeList.onClickExit"))),
                    Row("radioPrefab", "UIRadioSubscribeHolder(starImages=" + Each("stars/star", 5) + ", genresGO=@genre0|@genre1|@genre2, genresTexts=@genre0/text|@genre1/text|@genre2/text)",
                        Text("textName"), Img("caratula"), Img("bgImage"), Stars("stars", 5), Genre("genre0"), Genre("genre1"), Genre("genre2"),
                        Button("subscribeButtonGO", "UIRadioSubscribeHolder.onClickSubscribeRadio"))),
                O("radioInfo", "UIRadioInfo(starImages=" + Each("stars/star", 5) + ", genres=@genre0|@genre1|@genre2, genresText=@genre0/text|@genre1/text|@genre2/text)",
                    Inactive(O("radioInfoWindow", O("songListContent"), Button("buttonExit", "UIRadioInfo.onClickExit"))),
                    Img("radioCaratula"), Text("radioName"), Text("radioNameTitle"), Text("radioDescription"), Text("respawnSongDaysText"), Text("maxSongsText"),
                    O("textRandomObj"), Button("unfollowButton", "UIRadioInfo.onClickUnfollow", Text("unfollowButtonText")), Stars("stars", 5),
                    Genre("genre0"), Genre("genre1"), Genre("genre2"),
                    Row("songElementPrefab", "UISongListHolder(stars=" + Each("stars/star", 5) + ")", Img("caratula"), Text("songName"), Text("songRecord"),
                        Text("songGenre"), Img("trendingImage"), Text("price"), Img("imageBackground"), O("playImage"), Inactive(O("ownedGo")), Stars("stars", 5),
                        Button("addButton", "UISongListHolder.onClickAddButton", "UISongListHolderButton", Text("addButtonText"))).With("imageButton", null)
                        .With("trendingSprites", Sprites("trending", 3))),
                O("viewer", "UIViewerShop(stars=" + Each("viewerHolder/stars/star", 5) + ")", O("viewerHolder", Text("songText"), Img("songCaratula"), Img("trendingImage"),
                        Text("songGenre"), Text("songPrice"), O("slider", "UnityEngine.UI.Slider"), Stars("stars", 5),
                        Button("buttonPlay", "UIViewerShop.onClickPlayPause"), Button("buttonNext", "UIViewerShop.onClickNextSong"),
                        Button("buttonPrevious", "UIViewerShop.onClickPreviousSong"), Button("buttonAdd", "UIViewerShop.onClickAddToCart")))
                    .With("trendingSprites", Sprites("trending", 3)),
                Inactive(O("licencePanel", Img("licencePanelIcon"), Text("licenceName"), Text("licenceViews"), Button("licencePanelButton", "UIRadiofyShop.onClickUpgradeLicense",
                    Text("licencePanelButtonText")), Button("buttonClose", "UIRadiofyShop.onClickCloseLicensePanel"))),
                Img("licenceIcon"), Text("licenceDescription"), Button("upgradeLicenseButton", "UIRadiofyShop.onClickShowUpgradeLicencePanel", Text("upgradeLicenseButtonText")),
                O("animCarritoText", "UnityEngine.Animator")).With("uiRadioPrefab", radioSlot);
        }

        /// <summary>Work: one box per daily job (UIWork.workboxPrefab, its image one of the jobs' pictures), the accept button queues the job.</summary>
        static Obj WorkScreen() => Screen("UIWork", "UIWork", O("workContainer"), O("GotoText"),
            Inactive(O("workboxPrefab", "UIWorkBox", Text("nombre"), Text("reward"), Text("time"), Text("energy"), Img("img"),
                Button("buttonAccept", "UIWorkBox.ButtonAcceptJob")).With("works", Sprites("work", 23))),
            Button("buttonClose", "UIWork.ButtonClose"));

        /// <summary>The time-wait screen shown while the player is out (job, exam): its animator and its sound.</summary>
        static Obj TimeScreen() => Screen("UITime", "UnityEngine.Animator", "UITime",
            SoundPlayer("sound"));

        /// <summary>The fridge's screen: a box per food (its eat button), the store button and close.</summary>
        static Obj FoodScreen() => Screen("UIFood", "UIFoodScreen",
            O("trContent"), Button("shopButton", "UIFoodScreen.OnButtonStore"), Button("buttonClose", "UIFoodScreen.OnButtonClose"),
            Inactive(O("origianlBoxItem", "UIFreezerItemBox", Img("itemImg"), Text("title"), Text("num"),
                Button("btn", "UIFreezerItemBox.OnEatButton"),
                O("hungryGo", Bar("currentHungrySlider"), Bar("addHungrySlider")), Text("hungryValue"),
                O("energyGo", Bar("currentEnergySlider"), Bar("addEnergySlider")), Text("energyValue"))));

        /// <summary>A bar of a need, 0 to 100 as the code sets it.</summary>
        static Obj Bar(string name) => O(name, "UnityEngine.UI.Slider").With("m_Max", 100f);

        /// <summary>The closet: a section button per piece type (hat .. piercing), the owned pieces' boxes (a click wears the piece), the
        /// dress code and colour totals (four each), their bars, and accept, close and the store.</summary>
        static Obj ClosetScreen()
        {
            string[] bars = { "WhiteBar", "BlackBar", "GreenBar", "RedBar", "FormalBar", "InformalBar", "DisfrazBar", "SportBar" };
            string[] lists = { "dresscodeTotals", "dresscolorTotals", "dresscodeSums", "dresscolorSums" };
            Obj o = Screen("UICloset", "UIClosetScreen(" + string.Join(", ", lists.Select(l => l + "=" + Each(l + "/" + l, 4))) + ")",
                O("scrollParent", "UnityEngine.UI.ScrollRect", O("trContent")), Text("sectionTitle"),
                Button("shopButton", "UIClosetScreen.OnButtonStore"), Button("buttonStore", "UIClosetScreen.OnButtonStore"),
                Button("buttonAccept", "UIClosetScreen.OnButtonAccept"), Button("buttonClose", "UIClosetScreen.OnButtonClose"),
                Inactive(Button("buttonParty", "UIClosetScreen.OnButtonAccept")), Inactive(Button("buttonCancelParty", "UIClosetScreen.OnButtonCancelParty")),
                O("shophint"), O("eventhint"),
                Inactive(O("prefabEditorBoxItem", "UICCEditorBox", "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=UICCEditorBox.OnButtonClicked)",
                    "UnityEngine.Animator", Img("image"), Inactive(O("selected"))).With("button", null)));
            foreach (string list in lists) o.Children.Add(O(list, Many(4, i => Text(list + i)).Cast<object>().ToArray()));
            o.With("sectionsButtonsSelected", Many(7, i => Button("section" + i, "UIClosetScreen.OnButtonSectionClicked:" + i)));
            foreach (string bar in bars) o.With(bar, Many(3, i => Img(bar + i)));
            return o;
        }

        /// <summary>Courses: a box per course the youtuber may take (its start button starts it), and close.</summary>
        static Obj CoursesScreen() => Screen("UICourse", "UICorusesScreen", O("trContent"), Button("buttonClose", "UICorusesScreen.OnButtonClose"),
            Inactive(O("origianlBoxItem", "UICourseItem", Img("imageIcon"), Text("labelTitle"), Text("labelDuration"), Text("labelPrice"),
                Button("buttonStartCourse", "UICourseItem.ButtonClick"), Text("buttonLabel"), Text("labelStars"))
                .With("imageAttributes", Many(3, i => Img("attribute" + i))).With("iconFrameImage", Many(3, i => Img("frame" + i)))
                .With("labelAttributes", Many(3, i => Text("attributeValue" + i))).With("BgAttributes", Many(3, i => Img("attributeBg" + i)))
                .With("stars", Many(3, i => O("star" + i)))
                .With("colorAttributes", new UnityEngine.Color32[5]).With("colorAttributesFrame", new UnityEngine.Color32[5])))
            .With("spriteAttributes", Sprites("attribute", 5));

        /// <summary>The next exam's preview (the bookshelf's _info_examen_title): the expected mark and the study this week and month.</summary>
        static Obj ExamPreviewScreen() => Screen("UIInfoExamen", "UIGenericPopupExam", O("slider", "UnityEngine.UI.Slider"),
            Text("labelWeek"), Text("labelMonth"), Button("buttonClose", "UIGenericPopupExam.OnButtonClose"));

        /// <summary>A finished course: the skills before and after (their texts, bars and animators), the course's stars and icon.</summary>
        static Obj CourseResultScreen()
        {
            Obj o = Screen("UIResultadoCurso", "UICourseResult", Text("titulo"), Img("imageIcon"), Text("labelStars"),
                Button("goButton", "UICourseResult.OnButtonClose"), Button("buttonClose", "UICourseResult.OnButtonClose"));
            foreach (string skill in new[] { "guion", "interpretacion", "edicionVideo", "sonido", "postpo" })
                o.Children.Add(O(skill + "Skill", Text(skill), O(skill + "Animator", "UnityEngine.Animator"), Img(skill + "Bar1"), Img(skill + "Bar2")));
            return o.With("stars", Many(3, i => O("star" + i))).With("spriteCourseIcons", Sprites("course", 9));
        }

        /// <summary>The PC's info (its menu's _info): the case's title, rendering and speed, its health bar, a row per other part that a
        /// PC group holds (each TechonolgyItem.TYPE but the case: its rendering, title, image and a quality star per Model_level that
        /// Technology_item.csv holds), and upgrade (the technology shop) and repair.</summary>
        static Obj InfoPcScreen()
        {
            var items = new DAO.Technology_items();
            items.GetAll();
            int stars = items.Max(t => t.Model_level) + 1;
            return Screen("UIInfoPc", "UIInfoPC", Text("mainTitle"), Text("mainRendering"), Img("mainImg"), Text("pcspeed"),
                O("damage", "UICustomBar", Img("imgGreen"), Img("imgBlue"), Text("label")),
                Button("shopButton", "UIInfoPC.onButtonUpgrade"),
                Button("repairButton", "UIInfoPC.OnButtonRepair", Text("repairText")),
                Button("buttonClose", "UIInfoPC.OnButtonClose"))
                .With("itemsData", Many(System.Enum.GetValues(typeof(TechonolgyItem.TYPE)).Length - 1, i => O("part" + i, Text("rendering"), Text("title"), Img("img"))
                    .With("starsQuality", Many(stars, s => Img("star" + s)))));
        }

        /// <summary>The spot (dx, dz) away from an object where the player uses it, facing it.</summary>
        static Obj UseSpot(float dx, float dz) => At(O("trStart"), dx, 0f, dz, 0f, UnityEngine.Mathf.Atan2(-dx, -dz) * UnityEngine.Mathf.Rad2Deg);

        /// <summary>The house objects of daily life, each at its own spot (in the camera's view, none hiding another from it): the
        /// front door on the left wall (the player leaves to trEndPosition, outside, and comes back from trStartOuter to trStart, facing
        /// the room), the fridge and the closet in front of it, the bed and the bookshelf on the right, the events panel high on the
        /// back wall, and the decoration anchors (one per Decoration_item prefab: a bought decoration is placed there).</summary>
        static void DailyHouseObjects()
        {
            HouseObjects.Add(Furniture("FrontDoor", "TDoor", -3.6f, 0f, 0.3f, 2f, 1f, At(O("trStart"), 1f, 0f, 0f, 0f, 90f),
                At(O("trEndPosition"), -0.6f, 0f, 0f), At(O("trStartOuter"), -1.6f, 0f, 0f)));
            HouseObjects.Add(Furniture("Fridge", "TFreezer", -3.5f, -1f, 0.6f, 1.8f, 0.6f, UseSpot(1f, 0f)));
            HouseObjects.Add(Furniture("Closet", "TClothCloset", -3.5f, -2.3f, 0.6f, 2f, 0.8f, UseSpot(1f, 0f)));
            HouseObjects.Add(Furniture("Bed", "TBed", 3f, -1.8f, 1.2f, 0.6f, 2f, UseSpot(-1f, 0f)));
            HouseObjects.Add(Furniture("Bookshelf", "TShelvesBooks", 3.5f, 0.5f, 0.5f, 2f, 1.5f, UseSpot(-1f, 0f), O("book", O("pages"))));
            HouseObjects.Add(Furniture("EventsPanel", "TChangeDecoration", -0.4f, 3.7f, 1.4f, 1.6f, 0.2f, UseSpot(0f, -1f)).With("m_LocalPosition", new UnityEngine.Vector3(-0.4f, 0.7f, 3.7f)));
            HouseObjects.Add(O("DecorationAnchors", "ObjectsLoaderContainer", At(O("plant"), 0.9f, 0f, 3.3f)));
            // A second PC station (group 1), empty until a basic PC is bought for it: from the third house on, its ghost (the
            // PC_PARTS/GHOST prefab, a TBasicPCBuyer) stands on its ghost anchor, and buying places the basic parts on its anchors.
            HouseObjects.Add(At(Box(O("PC2", "ObjectsLoaderComputer(group=1, ghostAnchor=@ghost)", "TComputer(platform=PC, group=1, canBreak=true)", "OutlineObject",
                At(O("trStart"), 0f, 0f, -1f), O("ghost")), 1f, 1f, 1f), 1.4f, 0f, -0.4f).With("player", null));   // its own ghost anchor, not the first PC's
            Prefabs["PC_PARTS/GHOST"] = O("GHOST", O("ghost", "TBasicPCBuyer", "UnityEngine.BoxCollider").With("center", new UnityEngine.Vector3(0f, 0.5f, 0f)));
            // The decoration itself (ObjectsLoader loads DecoRoom<house + 1>/<prefab>), the TDecoration of its Decoration_item id.
            Prefabs["DecoRoom1/plant"] = O("plant", "TDecoration(type=1)");
        }

        static partial void AddDaily()
        {
            DailyHouseObjects();
            // The character's states on these chains: freezer_in leads to eating at the fridge, freezer_out back to idle (sitting at
            // the PC, where the shop opens, is the video part's). The technician who repairs the PC is a visitor (ScenesEvents.cs).
            CharacterStates += ";anim_nevera_eat_idle<freezer_in;idle<freezer_out";
            Prefabs["New_GUI/UICloset/UICloset"] = ClosetScreen();
            Prefabs["New_GUI/UICourse/UICourse"] = CoursesScreen();
            Prefabs["New_GUI/UIInfoExamen/UIInfoExamen"] = ExamPreviewScreen();
            Prefabs["New_GUI/UIResultadoVideo/UIResultadoCurso"] = CourseResultScreen();
            Prefabs["New_GUI/UIInfoPc/UIInfoPc"] = InfoPcScreen();
            Prefabs["New_GUI/UIShop/UIMonitorShop"] = MonitorShop();
            ShopTabs();
            Prefabs["New_GUI/UIWork/UIWork"] = WorkScreen();
            Prefabs["New_GUI/UITime/UITime"] = TimeScreen();
            Prefabs["New_GUI/UIFood/UIFood"] = FoodScreen();
        }
    }
}
