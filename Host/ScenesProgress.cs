// The progress part of the table: the missions screen, talents, the card album and a new card, the
// profile, and the arcade machine with its minigames.
using System.Linq;

namespace Host
{
    public static partial class Scenes
    {
        static partial void AddProgress()
        {
            // A mission's banner waits for the character's celebration (UISpawner: the "targetdone" trigger leads to the state it
            // waits for), which then returns to idle.
            CharacterStates += ";anim_stand_target_done<targetdone;anim_stand_target_done=>idle";
            Prefabs["New_GUI/UIMissions/UIMissions"] = MissionsScreen();
            Prefabs["New_GUI/UIProfile/UITalents"] = TalentsScreen();
            Prefabs["New_GUI/UIProfile/UIMyInfo"] = ProfileScreen();
            Prefabs["New_GUI/UIProfile/UIAlbum"] = AlbumScreen();
            Prefabs["New_GUI/UIProfile/UINewCard"] = NewCardScreen();

            // The arcade machine at its own spot, facing the room's right (the player plays in front of it, clear of the camera's view of
            // it), the minigames' holder (its container and camera, away from the room), the pad the player holds
            // (ObjectsLoaderConsoles.CreateConsole; a fair's player plays with it too, PlayerPlayConventionState) and the two arcade games.
            HouseObjects.Add(At(Box(O("Arcade", "TRecreativa", "OutlineObject", At(O("trStart"), 0f, 0f, -0.8f)), 0.8f, 1.6f, 0.6f), -1.6f, 0f, -1.4f, 0f, -90f)
                .With("player", null));
            HouseObjects.Add(At(O("MiniGameController", "MiniGameController(camerasUsed=@minigameCamera)", O("container"),
                O("minigameCamera", "UnityEngine.Camera")), 0f, -50f, 0f).With("Arrow", null));
            Prefabs["Gaming/GamingPlatforms/" + GamingPlatformDAO.GamingPlatform.ConsoleB3G5] = O("ConsoleB3G5", "ConsolePlay(mando=@mando)", O("mando"));
            Prefabs["New_GUI/UIMiniGame/MiniGameSpaceInvaders"] = SpaceInvaders();
            Prefabs["New_GUI/UIMiniGame/MiniGameLunar"] = Lunar();
        }

        /// <summary>
        /// The missions screen (UIMissions): the current and completed tabs (their buttons switch tabs), each list's parent (a box a
        /// mission, objective, story or network, cloned from the box prefab; a click selects it), the selected one's details
        /// (name, texts, progress, collaborator, rewards) and close.
        /// </summary>
        static Obj MissionsScreen() => Screen("UIMissions", "UIMissions(animScreenTabs=@)", "UnityEngine.Animator",
                Button("currentMissionButton", "UIMissions.LBClick"), Button("completedMissionButton", "UIMissions.RBClick"),
                O("currentParent"), O("completedGo", O("completedParent")), O("completedEmptyGo"),
                Text("missionNameText"), Img("missionImage"), Text("missionDescriptionText"),
                O("middleGo", Text("misssionObjectiveText"), O("missionProgressSlider", "UnityEngine.UI.Slider"), Text("missionProgressText")),
                O("missionCollabGo", O("missionCollabEmptyGo"), O("missionCollabFilledGo", Text("missionCollabNameText"), Img("missionCollabImage"), Text("missionChance"))),
                O("rewardGo", O("rewardXpGo", Text("rewardXpText")), O("rewardMoneyGo", Text("rewardMoneyText"))),
                Inactive(Text("addRemoveCollaboratorLegend")), Button("buttonClose", "UIMissions.OnButtonClose"))
            .With("missionBox", O("missionBox", "UIMissionsBox(thisButton=@)", "UnityEngine.UI.Image", "UnityEngine.UI.Button",
                Img("missionImage"), Text("missionText"), O("collabEmptyGo"), O("collabFilledGo"), O("selectedGo"), Img("collabImage")));

        /// <summary>A talent's box (UITalent: its click ranks the talent up) for the talent of that id: its states, rank and texts, and
        /// its info button (which shows them again).</summary>
        static Obj TalentBox(TalentTree.TalentType talent) => O(talent.ToString(), "UITalent(talentID=" + (int)talent + ")", "UnityEngine.UI.Image", "UnityEngine.UI.Button",
            Img("talentImage"), O("boxActive"), O("boxEnabled"), O("boxDisabled"), O("boxTextDescription"), Text("rankText"), Text("textRequisito"),
            Text("textTitleHover"), Text("textRankHover"), O("descriptions", Text("descriptionRank1"), Text("descriptionRank2")),
            Button("buttonOpenInfo", "UITalent.OnButtonOpenInfo"))
            .With("talentImage2", null).With("textTitleHover2", null).With("active1", null).With("active2", null);

        /// <summary>A tree of talents (UITalentTree): the talent points left, a box a talent, the rank-up hint.</summary>
        static Obj TalentTreeOf(string name, params TalentTree.TalentType[] talents) => Inactive(O(name,
            new object[] { "UITalentTree(talentBoxes=*)", Text("talentPoints"), O("padboxActivesAction") }.Concat(talents.Select(TalentBox)).ToArray()));

        /// <summary>
        /// The talents screen (UITalents): the channel's title, the active and passive trees of each channel (the screen shows the
        /// player's channel's), the two tabs and close. The active talents open video types; the passive ones the shops' discount,
        /// the orders or invitations: Gaming's chapters (the outside videos), Music's opening act, Cocina's guest chef, and Gaming's
        /// automatic recording start (Lazy: the setup's own `buttonAuto`; its row, like the tree's, loads for the Gaming channel only).
        /// </summary>
        static Obj TalentsScreen() => Screen("UITalents", "UITalents(ButtonsTabs=@tabs/activesButton|@tabs/pasivesButton)",
            Text("titleTalentsChannel"),
            O("tabs", Button("activesButton", "UITalents.ToActives"), Button("pasivesButton", "UITalents.ToPasives")),
            TalentTreeOf("activesGaming", TalentTree.TalentType.PrimerasImpresiones, TalentTree.TalentType.Review, TalentTree.TalentType.Unboxing,
                TalentTree.TalentType.LiveGamingFriend, TalentTree.TalentType.Tutorial, TalentTree.TalentType.SpeedRun),
            TalentTreeOf("pasivesGaming", TalentTree.TalentType.OffPrice, TalentTree.TalentType.Capitulos, TalentTree.TalentType.Lazy),
            TalentTreeOf("activesMusica", TalentTree.TalentType.OriginalSong, TalentTree.TalentType.MusicLesson, TalentTree.TalentType.VideoClip,
                TalentTree.TalentType.Dueto, TalentTree.TalentType.ConcertLive),
            TalentTreeOf("pasivesMusica", TalentTree.TalentType.Telonero),
            TalentTreeOf("activesCocina", TalentTree.TalentType.Receta, TalentTree.TalentType.Menu, TalentTree.TalentType.RepasandoTecnicas,
                TalentTree.TalentType.Kyaraben, TalentTree.TalentType.CocinandoCon, TalentTree.TalentType.SpeedCook),
            TalentTreeOf("pasivesCocina", TalentTree.TalentType.ChefInvitado),
            O("padboxActives"), O("padboxPasives"), Button("buttonClose", "UITalents.OnButtonClose"));

        /// <summary>
        /// The level-up popup (UIController.popLevelup): the level, its eight reward rows (UILevelUpItem: icon, shop badge, texts, the
        /// count in its box), the icons by reward type and the shops' badges, and close.
        /// </summary>
        static Obj LevelupPopup() => Inactive(O("popLevelup", "UIGenericPopupLevelup(animator=@, list=" + Each("content/item", 8) + ")", "UnityEngine.Animator",
                O("content", Many(8, i => O("item" + i, "UILevelUpItem", Img("image"), Img("imageTienda"), Text("textup"), O("num", Text("textNum")), Text("textExtra")))
                    .Cast<object>().ToArray()),
                Text("level"), Button("buttonClose", "UIGenericPopupLevelup.ButtonClose"))
            .With("listSprites", Sprites("levelupIcon", (int)UIGenericPopup.Data.DataLevelUpItem.IconTypes.None).ToList())
            .With("spriteTiendas", Sprites("shopBadge", 9)));

        /// <summary>A skill bar (UICustomBar): its fill, its amount shown, and the three utensils that train it (cooking).</summary>
        static Obj SkillBar(string name) => O(name, "UICustomBar", Img("imgBlue"), Img("imgGreen"), Img("imgDanger"), Text("label"))
            .With("skillAffect", Many(3, i => Img("affect" + i))).With("skillAffectIcon", Many(3, i => Img("affectIcon" + i)));

        /// <summary>The channel's own skills panel of the profile's second tab (UIMyInfoScreenSpecific: the instruments' skills, or the
        /// cooking ones): its box with a bar, amount, icon, name and hovers a skill (eight, one an instrument family), and the favourite
        /// family.</summary>
        static Obj SpecificSkills(string name)
        {
            const string Box = "BoxSkillsGO/";
            Obj box = O("BoxSkillsGO");
            for (int i = 0; i < 8; i++)
                box.Children.AddRange(new[] { SkillBar("skill" + i), Text("skillAmount" + i), Img("skillIcon" + i), Text("skillName" + i),
                    O("hover" + i, "ChangeHovers").With("hovertext", Many(3, j => Text("hoverText" + j))) });
            return O(name, "UIMyInfoScreenSpecific(skills=" + Each(Box + "skill", 8) + ", skillAmount=" + Each(Box + "skillAmount", 8)
                    + ", skillIcons=" + Each(Box + "skillIcon", 8) + ", skillName=" + Each(Box + "skillName", 8)
                    + ", hoversText=" + Each(Box + "hover", 8) + ")",
                Inactive(box), Inactive(O("boxDestacado", Img("imageDestacado"), Text("textDestacado"))));
        }

        /// <summary>
        /// The profile (UIMyInfoScreen, the Stats screen): its two tabs (the profile; the channel's own skills), the team list (a row a
        /// member, cloned from its template; a click shows that member; its button opens and closes the list), the relation with the
        /// one shown (not the player), the personality, the channel (its buttons: the channel screen, and play, whose handler is empty),
        /// the five skills, the month's income (the player) or the contract (another), the inventory (the PC's and the house's info)
        /// and close.
        /// </summary>
        static Obj ProfileScreen() => Screen("UIMyInfo", "UIMyInfoScreen(tabs=@tabs/tabProfile|@tabs/tabChannel, animPanelTabs=@, skills=" + Each("boxProfile/skills/skill", 5) + ")", "UnityEngine.Animator",
                O("tabs", Button("tabProfile", "UIMyInfoScreen.SelectScreen:0"), Button("tabChannel", "UIMyInfoScreen.SelectScreen:1")),
                O("topMenu", O("menuMyTeam", "UIMyInfoMenuYoutuber", O("trContent"), Button("buttonOpenClose", "UIMyInfoMenuYoutuber.ToggleOpenClose"),
                    Inactive(O("originalItem", "UIMyInfoMenuYoutuberItem", "UnityEngine.UI.Image", "UnityEngine.UI.Button", Img("imageAvatar"), Text("labelName"),
                        Text("labelLevel"), O("selectedBoxGo"), Img("imageChannelIcon"))))),
                O("relationInfo", "UIMyInfoRelation", Text("labelRelationType"), Img("imageBarRelation"), Text("imageBarLabel"))
                    .With("imgsFriendStatus", Many(8, i => Inactive(O("status" + i)))),
                O("boxProfile",
                    O("personality", Img("personalidadIcon"), Text("personalidadName"), Text("personalidadHover")),
                    O("channel", Text("tChannelName"), Text("tChannelDescription"), Img("channelImage"),
                        Button("buttonViewChannel", "UIMyInfoScreen.OnButtonViewChannel"), Button("buttonPlay", "UIMyInfoScreen.OnButtonPlay")),
                    O("goBalance", Text("labelBalance"), Img("imagebalance")),
                    O("goContrato", Text("textSalaryContract"), Button("buttonContract", "UIMyInfoScreen.OnButtonContratarDespedir", Text("textButtonContract"))),
                    O("goNoContrato", Text("textContractAlert")),
                    O("inventary", "UIMyInfoInventary", Img("imageMobile"), Img("imagePC"), Img("imageHouse"),
                        Button("buttonPC", "UIMyInfoInventary.ButtonPCClicked"), Button("buttonHouse", "UIMyInfoInventary.ButtonHouseClicked")),
                    O("skills", Many(5, i => SkillBar("skill" + i)).Cast<object>().ToArray())),
                SpecificSkills("screenSpecific"), SpecificSkills("screenSpecificCooking"),
                Inactive(Text("fireLegend")), Button("buttonClose", "UIMyInfoScreen.OnButtonClose"))
            .With("personalidadIcons", Sprites("perk", System.Enum.GetValues(typeof(YoutuberDAO.Perks)).Length))
            .With("channelIcons", Sprites("channel", (int)ChannelDAO.ChannelType.Music + 1)).With("youtuberToHire", null);

        /// <summary>A minigame's 2D piece: a box collider of that size (a trigger, or solid), on a 2D body when it moves.</summary>
        static Obj Piece(Obj o, float x, float y, bool trigger = true, bool body = true)
        {
            if (body) o.Components.Add("UnityEngine.Rigidbody2D");
            o.Components.Add("UnityEngine.BoxCollider2D");
            return o.With("size", new UnityEngine.Vector2(x, y)).With("isTrigger", trigger);
        }

        /// <summary>The minigames' score, time and three lives.</summary>
        static Obj[] MiniGameHud() => new[] { Text("textScore"), Text("textTime"), O("life0"), O("life1"), O("life2") };

        /// <summary>
        /// The space invaders (MiniGameInvaders, 7 units wide): the ship (hidden until the countdown ends; its shots, tagged as the
        /// player's), the enemies of each type (their shots) and the two power-ups (prefabs), the walls that take what leaves the
        /// field, the countdown, score, time, lives and power-up marks.
        /// </summary>
        static Obj SpaceInvaders()
        {
            Obj Shot(string name) => Piece(O(name), 0.1f, 0.3f);
            Obj Enemy(int i) => Piece(O("Enemy" + (i + 1), "MiniGameInvadersEnemy(type=Enemy" + (i + 1) + ")", At(O("srcFire"), 0f, -0.3f, 0f)), 0.5f, 0.4f)
                .With("prefabFire", Shot("enemyShot"));
            Obj Wall(string name, float x, float y, float w, float h) => At(Piece(O(name, "MiniGameInvadersWalls"), w, h, true, false), x, y, 0f);
            Obj o = O("MiniGameSpaceInvaders", "MiniGameInvaders(player=@player, goLifes=@life0|@life1|@life2)",
                Inactive(At(Piece(O("player", "MiniGameInvadersPlayer(srcSimpleFire=@srcSimpleFire, srcDoubleFire=@srcLeft|@srcRight)",
                    At(O("srcSimpleFire"), 0f, 0.3f, 0f), At(O("srcLeft"), -0.2f, 0.3f, 0f), At(O("srcRight"), 0.2f, 0.3f, 0f), SoundPlayer("sound")), 0.6f, 0.4f)
                    .With("prefabFire", Tagged(Shot("playerShot"), "playerFire")), 0f, -3f, 0f)),
                Wall("WallTop", 0f, 5f, 10f, 1f), Wall("WallBottom", 0f, -5f, 10f, 1f), Wall("WallLeft", -4.5f, 0f, 1f, 10f), Wall("WallRight", 4.5f, 0f, 1f, 10f),
                Text("countdown"), Inactive(O("pu1")), Inactive(O("pu2")), SoundPlayer("sound"));
            o.Children.AddRange(MiniGameHud());
            for (int i = 0; i < 4; i++) Prefabs[Invaders + "Enemy" + (i + 1)] = Enemy(i);
            for (int i = 0; i < 2; i++) Prefabs[Invaders + "Powerup" + (i + 1)] = Tagged(Piece(O("Powerup" + (i + 1)), 0.3f, 0.3f), "powerUp");
            return o.With("enemyPrefabs", (System.Func<object>)(() => Enumerable.Range(1, 4).Select(i => Load(Invaders + "Enemy" + i).GetComponent<MiniGameInvadersEnemy>()).ToArray()))
                .With("powerUpPrefabs", (System.Func<object>)(() => Enumerable.Range(1, 2).Select(i => Load(Invaders + "Powerup" + i)).ToArray()));
        }

        /// <summary>Where the invaders' enemies and power-ups are kept (prefabs the game clones), and loading one.</summary>
        const string Invaders = "New_GUI/UIMiniGame/Invaders/";
        static UnityEngine.GameObject Load(string path) => UnityEngine.Resources.Load<UnityEngine.GameObject>(path);

        /// <summary>
        /// The lander (MiniGameLunar): the module (hidden until a round starts; gravity 2 units/s², one thrust step 2/3 unit/s up, its flames
        /// and explosion), a map with one landing pad (x2) below where the module starts, the start prompt, instructions, fuel, landing
        /// and destruction marks, score, time and lives.
        /// </summary>
        static Obj Lunar()
        {
            Obj o = O("MiniGameLunar", "MiniGameLunar(module=@module, maps=@map0, goLifes=@life0|@life1|@life2, animTextLandingOrDestruction=@landingOrDestruction)",
                Inactive(At(Piece(O("module", "MiniGameLunarModule(fxFlames=@flame0|@flame1)", "UnityEngine.SpriteRenderer",
                    O("flame0", "UnityEngine.ParticleSystem"), O("flame1", "UnityEngine.ParticleSystem"), O("goFXExplosion"), SoundPlayer("sound")), 0.5f, 0.5f, false), 0f, 1f, 0f)
                    .With("gravity", new UnityEngine.Vector3(0f, -2f, 0f)).With("JumpForce", 20f).With("sideForce", 10f).With("xMinSpawn", -1f).With("xMaxSpawn", 1f)),
                Inactive(O("map0", "MiniGameLunarMap(bases=@pad)", At(Piece(O("pad", "MiniGameLunarBase(multiplicator=x2)", Text("referenceText")), 4f, 0.5f, false, false), 0f, -3f, 0f))),
                Text("textFuel"), Text("textPressSpaceToStart"), Text("goInstrucitons"), Inactive(O("goFuelIsLow")), Text("textPlusTime"),
                Inactive(O("textLanding")), Inactive(O("textDestruction")), O("landingOrDestruction", "UnityEngine.Animator"), SoundPlayer("sound"))
                .With("secondsToAddGoodLanding", 5);
            o.Children.AddRange(MiniGameHud());
            return o;
        }

        /// <summary>An action card (UICardBox; a click picks it or, in the album, puts it in or out of the deck): its energy, two skills
        /// (icon, points, coloured background), name, number, level lock, the marks of a new, unavailable or disabled card.</summary>
        static Obj ProgressCard(string name) => O(name, "UICardBox(skillImageColor=@skillColor0|@skillColor1)", "UnityEngine.UI.Image", "UnityEngine.UI.Button",
                "UnityEngine.Animator(runtimeAnimatorController=AddCard;Selected;Idle)",
                Img("marco"), Text("energyPoints"), Img("energy_icon"), Img("skillColor0"), Img("skill"), Text("skillPoints"), Img("skillColor1"), Img("skill2"),
                Text("skill2Points"), Text("desc"), Img("cardIcon"), Text("numCard"), Text("cardLevelReq"), O("copyrightGO"), Inactive(O("isNewImage")),
                Inactive(O("blockerNotAvailable")), Inactive(O("lockImage")), Inactive(O("objDisabled")))
            .With("skillIcons", Sprites("skill", 5)).With("skillColor", Sprites("skillColor", 5)).With("album", null);

        /// <summary>
        /// The card album (UIAlbum): a section box (cloned per card section: its title and deck count, then a copy of the card template
        /// per card of the channel), the deck's size and average energy, the filter with its arrows, and close.
        /// </summary>
        static Obj AlbumScreen() => Screen("UIAlbum", "UIAlbum",
            O("sections", Inactive(O("cardContainer", Text("Title"), O("CartasSeccion", Text("Title"))))), Inactive(ProgressCard("cardReference")),
            Text("cards_count"), Text("bombillas_average"), Text("filtersLabel"),
            Button("buttonLeft", "UIAlbum.LBClick"), Button("buttonRight", "UIAlbum.RBClick"), Button("buttonClose", "UIAlbum.OnButtonClose"))
            .With("refCardBox", null).With("panel_cards", null);

        /// <summary>The new cards' popup (UINewCard): its title and three cards to pick one from, and cancel.</summary>
        static Obj NewCardScreen() => Screen("UINewCard", "UINewCard(cardBoxes=@card0|@card1|@card2)", "UnityEngine.Animator(runtimeAnimatorController=showcard)",
            Text("textTitle"), ProgressCard("card0"), ProgressCard("card1"), ProgressCard("card2"), Button("buttonCancel", "UINewCard.OnButtonCancel"));
    }
}
