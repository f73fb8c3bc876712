// Social life: the phone (wall, selfie, friends, agenda, notifications), talking to a character and the
// relations up to the wedding, collaborators. The start tutorial is skipped the way a player who finished it once may.
using System.Linq;
using DAO;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("engine")]
    public class SocialTests
    {
        const string Phone = "Common/UIController/screenscontainer/UIMobile(Clone)";
        const string PhoneWidget = "Common/UIController/canvasHUD/UIGame/uiBoxMobile/content";

        /// <summary>A new gaming game in house 0 with the start tutorial skipped (offered to a player who has finished it once).</summary>
        static GamePlayer InHouse0(string name, string channelName = null)
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0(name, out _, channelName, "call PlayerPrefsCustom.SetInt yut-li-has-done-tutorial 1");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/boxSkiptutorial/buttonSkip");
            p.Do("click Common/UIController/canvasPopups/globalAlertPopup/alertAccept");
            p.Do("wait 2");
            return p;
        }

        /// <summary>A smartphone bought with the game's own purchase call (already at home), as the shop's delivery leaves it.</summary>
        static void BuySmartphone() =>
            TechnologyDAO.AddPurchaseTech(TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Samsung), 0, 30, 100, true);

        static int OwnPosts() => Engine.Get().socialNetworkDAO.GetMessages(YoutubersEnums.Socialmedia_Type.own).Count;

        /// <summary>Answers OK to the people's and the story's popups on screen (and those queued after them).</summary>
        static void AnswerPopups(GamePlayer p)
        {
            for (int i = 0; i < 6; i++)
            {
                if (GamePlayer.FindByPath(PopupOk) != null) p.Do("click " + PopupOk);
                else if (UIController.instance.popRival.isVisible) p.Do("click Common/UIController/canvasPopups/popRival/content/buttonClose");
                else break;
                p.Do("wait 1");
            }
        }
        const string PopupOk = "Common/UIController/canvasPopups/popBi/buttonOk";

        /// <summary>Invites home the phone's first friend of that relation (the list's rows follow the followers' order): the
        /// friend's card, Invite; returns the friend once in the house.</summary>
        static PlayerStateManager InviteFriend(GamePlayer p, FriendData.EFriendRelation relation)
        {
            int row = Engine.Get().socialNetworkDAO.friendList.FindIndex(f => FriendData.GetByYoutuber(f.youtuber.GetID()).Relation == (long)relation);
            p.Do("key M");
            p.Do("wait 1");
            p.Do("click " + Phone + "/friendsButton");
            p.Do("click " + Phone + "/friendsScreen/friendListBox/friendsContainer/UIMobileFriendBox(Clone)[" + row + "]/buttonInfo");
            p.Do("click " + Phone + "/friendsScreen/friendInfoBox/buttonInvite");
            p.Do("wait 5");
            AnswerPopups(p);   // the friend's coming, and their greeting
            Assert.Single(Game.instance.friends);
            return Game.instance.friends[0];
        }

        /// <summary>Taps a character (its body's collider) and returns what the radial menu then shows.</summary>
        static string TapCharacter(GamePlayer p, PlayerStateManager who)
        {
            string shown = "";
            // The player standing in front takes the tap (no menu at home): the camera turns about a point above them, and again.
            for (int i = 0; i < 4 && !shown.Contains("originalCircularPanel/"); i++)
                shown = (i > 0 ? p.Do("twist 360 960 900") : "") + p.Do("tap " + GamePlayer.PathOf(who.GetComponentInChildren<TPlayer>().gameObject)) + p.Do("show");
            return shown;
        }

        [Fact]
        public void AnInvitedFriendIsTappedAndTalkedToAndTheRelationChanges()
        {
            GamePlayer p = InHouse0("Talk Tester");
            PlayerStateManager friend = InviteFriend(p, FriendData.EFriendRelation.Someone);
            Friend_data relation = FriendData.GetByYoutuber(friend.youtuberID);
            float level = relation.Level;
            int affinity = relation.Affinity;

            string menu = TapCharacter(p, friend);
            Assert.Contains("originalCircularPanel/24000/title [Text] \"_talk_about_", menu);
            Assert.Contains("originalCircularPanel/1111/title [Text] \"_ver_perfil\"", menu);
            p.Do("click Common/UISpawner/originalCircularPanel/24000");
            p.Do("wait 1");
            Assert.Equal(EPlayerActions.PA_Talk_Interaction, Game.instance.player[0].currentAction);
            p.Do("wait 4");
            Assert.Equal(EPlayerStates.PS_Idle, Game.instance.player[0].currentStateEnum);
            Assert.NotEqual(level, relation.Level);   // up or down as the subject suits the friend
            Assert.NotEqual(affinity, relation.Affinity);
            p.Quit();
        }

        [Fact]
        public void AnEngagedFriendIsMarriedAtTheWedding()
        {
            GamePlayer p = InHouse0("UPLAY", "NORVELIANS");
            p.Do("click DebugInfoManager/debugButton");
            p.Do("gui ENGAGE.SOMEONE");   // engages youtuber 2 and books the wedding, as the engagement does
            p.Do("click DebugInfoManager/debugButton");
            Friend_data relation = FriendData.GetByYoutuber(2);
            Assert.Equal((long)FriendData.EFriendRelation.Engaged, relation.Relation);
            DAO.Event wedding = DAO.DAOExcel.Event.FillData(e => e.Id_savegame == Engine.GetSavegame() && e.Id_event == 21).Single();
            Assert.Equal(Mathf.Floor(Engine.Get().current_day) + 10, wedding.Day);
            p.Do("key M");
            p.Do("wait 1");
            Assert.Contains("UIMobileAgendaBoxList(Clone)/message [Text] \"event_name_wedding\"", p.Do("click " + Phone + "/agendaButton") + p.Do("show"));
            p.Do("click " + Phone + "/buttonBack");
            p.Do("wait 1");

            // The day comes (the hourly check's call): the player dresses at the closet, leaves by the door, the wedding plays
            // and back home the friend is the player's spouse.
            Engine.Get().events.letsParty(wedding);
            p.Do("wait 5");
            Assert.IsType<UIClosetScreen>(UIController.instance.activePopup);
            Assert.Contains("loadOperation finished Descarga: Cinematica Boda",
                p.Do("click Common/UIController/screenscontainer/UICloset(Clone)/buttonParty") + p.Do("wait 15"));
            Assert.IsType<Wedding>(Game.instance.place);
            string log = "";
            for (int i = 0; i < 12 && !log.Contains("loadOperation finished Descarga: habitacio_marc_house0"); i++) log += p.Do("wait 5");
            Assert.Contains("loadOperation finished Descarga: habitacio_marc_house0", log);
            p.Do("wait 2");
            Assert.Equal((long)FriendData.EFriendRelation.Married, relation.Relation);
            p.Quit();
        }

        [Fact]
        public void AFriendAskedOnADateDatesAndFallsOutButIsNotAskedToMarryInTheFirstHouse()
        {
            GamePlayer p = InHouse0("Date Tester");
            PlayerStateManager friend = InviteFriend(p, FriendData.EFriendRelation.Friend);
            Friend_data relation = FriendData.GetByYoutuber(friend.youtuberID);
            FriendData.IncreaseLevel(relation, FriendData.GetNextLevel(relation));   // a friendship at its full level
            Assert.Contains("originalCircularPanel/4/title [Text] \"OA_AskDate\"", TapCharacter(p, friend));
            p.Do("click Common/UISpawner/originalCircularPanel/4");
            p.Do("wait 4");
            Assert.Equal((long)FriendData.EFriendRelation.More_than_friends, relation.Relation);
            AnswerPopups(p);

            FriendData.IncreaseRelation(relation);   // as a serious relation asked at its full level
            Assert.Equal((long)FriendData.EFriendRelation.Dating, relation.Relation);
            AnswerPopups(p);
            string menu = TapCharacter(p, friend);
            Assert.Contains("originalCircularPanel/18/title [Text] \"OA_Kiss\"", menu);
            Assert.DoesNotContain("originalCircularPanel/8/", menu);   // no engagement in house 0
            p.Do("click Common/UISpawner/originalCircularPanel/10");   // OA_BreakRel
            p.Do("wait 4");
            Assert.Equal((long)FriendData.EFriendRelation.More_than_friends, relation.Relation);
            p.Quit();
        }

        [Fact]
        public void TheNpcsActionsNameActionsAndRelationsTheCodeKnows()
        {
            // NPCController parses a proactive action's name and matches its relation by name; the answers are found by name.
            foreach (DAO.Npc_proactive_actions a in DAO.Npc_proactive_actions.fill())
            {
                Assert.True(System.Enum.TryParse(a.Npc_action, false, out FriendData.EFriendActions _), a.Npc_action);
                Assert.True(System.Enum.TryParse(a.Relation, false, out FriendData.EFriendRelation _), a.Relation);
            }
            foreach (DAO.Npc_response_action a in DAO.Npc_response_action.fill())
                Assert.True(System.Enum.TryParse(a.Name, false, out FriendData.EFriendActions _), a.Name);
        }

        [Fact]
        public void InHouse2TheStorysCandidateIsHiredSelectedAndFired()
        {
            GamePlayer p = InHouse0("UPLAY", "NORVELIANS");
            Assert.Equal(0, Engine.Get().collaborators.Max());   // house 0 seats only the player
            p.Do("click DebugInfoManager/debugButton");
            p.Do("gui CASA++");
            Assert.Contains("loadOperation finished Descarga: habitacio_marc_house1", p.Do("wait 10"));
            p.Do("gui CASA++");
            Assert.Contains("loadOperation finished Descarga: habitacio_marc_house2", p.Do("wait 10"));
            p.Do("click DebugInfoManager/debugButton");
            Assert.Equal(1, Engine.Get().collaborators.Max());

            // The story tells of a collaborator; its candidate, a friend, comes home to talk.
            p.Do("click Common/UIController/canvasPopups/popRival/content/buttonClose");
            p.Do("wait 2");
            p.Do("click Common/UIController/canvasPopups/popRival/content/buttonClose");
            p.Do("wait 6");
            PlayerStateManager candidate = Game.instance.friends.Single();
            Friend_data relation = FriendData.GetByYoutuber(candidate.youtuberID);
            Assert.Equal((long)FriendData.EFriendRelation.Friend, relation.Relation);
            Assert.Contains("originalCircularPanel/111007/title [Text] \"OA_Talk\"", TapCharacter(p, candidate));
            p.Do("click Common/UISpawner/originalCircularPanel/111007");
            p.Do("wait 4");
            AnswerPopups(p);

            // The menu's collaboration item opens their profile at its contract; hiring walks the player to them to ask.
            Assert.Contains("originalCircularPanel/9/title [Text] \"OA_AskCollaboration\"", TapCharacter(p, candidate));
            p.Do("click Common/UISpawner/originalCircularPanel/9");
            p.Do("wait 2");
            p.Do("click Common/UIController/screenscontainer/UIMyInfo(Clone)/boxProfile/goContrato/buttonContract");
            p.Do("wait 5");
            Assert.Equal((long)FriendData.EFriendRelation.Colaborator, relation.Relation);
            Assert.Equal(2, Engine.Get().collaborators.Number());
            Assert.IsType<AI_Colaborator>(candidate.GetComponent<AI_Base>());
            Assert.Equal(TutorialManager.PostTutorial.ColaboradorVideo, Engine.Get().tutorial.actualPostTutorialKey);

            // Switching control: the F2 key and the HUD's buttons.
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            p.Do("key F2");
            Assert.Equal(candidate.youtuberID, Engine.Get().youtuberSelected);
            p.Do("click Common/UIController/canvasHUD/UIGame/userInfo/collaborator0");
            Assert.Equal(Engine.Get().youtuber.GetID(), Engine.Get().youtuberSelected);

            // The collaborator tutorial: its menu offers only the collaborator's selection (the camera was centred on them),
            // which takes both to the games collection; the game chosen there makes the collaborator's video: the recording
            // setup offers only its automatic start, which ends the step. The collaborator records and edits it alone; selected,
            // their result screen publishes it, which ends the tutorial's last step.
            p.Do("drag 1400 300 -300 0");
            string tutorialMenu = TapCharacter(p, candidate);
            Assert.Contains("originalCircularPanel/801/title [Text] \"_select_youtuber_click\"", tutorialMenu);
            Assert.DoesNotContain("originalCircularPanel/803", tutorialMenu);
            p.Do("click Common/UISpawner/originalCircularPanel/801");
            p.Do("wait 6");
            p.Do("click Common/UIController/screenscontainer/UIGameCollection(Clone)/contentBox/scrollParent/videoEntryPrefab(Clone)/botonCrear");
            p.Do("click Common/UIController/screenscontainer/UIGameCollection(Clone)/optionsPanel/botonCrear");
            p.Do("wait 3");
            Assert.NotNull(Engine.Get().GetCurrentWorkingVideo(candidate.youtuberID));
            Assert.True(Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.Creatividad));
            VideoTests.SetUpAndStart(p, next: "buttonAuto");
            p.Do("wait 1");
            Assert.True(Engine.Get().tutorial.IsPostTutorialfinished(TutorialManager.PostTutorial.ColaboradorVideo));
            VideoMaker video = Engine.Get().GetCurrentWorkingVideo(candidate.youtuberID);
            Engine.Get().SetSpeedFactor(100f);
            for (int i = 0; i < 30 && video.status != VideoMaker.EState.Pending; i++) p.Do("wait 1");
            Engine.Get().SetSpeedFactor(1f);
            const string Publish = "Common/UIController/screenscontainer/UIResultadoVideo(Clone)/goButtonPublish";
            for (int i = 0; i < 10 && GamePlayer.FindByPath(Publish) == null; i++) { TestGame.AnswerPopup(p); p.Do("key F2"); p.Do("wait 2"); }   // a popup the days brought first
            p.Do("click " + Publish);
            p.Do("wait 1");
            Assert.Contains(video.status, new[] { VideoMaker.EState.Rendering, VideoMaker.EState.Uploading });
            Assert.Contains("popupText [Text] \"tutorial_colab_contratado_4_gaming\"", p.Do("show"));
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            p.Do("wait 1");
            Assert.True(Engine.Get().tutorial.IsPostTutorialfinished(TutorialManager.PostTutorial.ColaboradorVideoEnd));
            p.Do("click Common/UIController/canvasHUD/UIGame/userInfo/collaborator0");

            // Firing: the menu's item, confirmed in the popup; the collaborator becomes a hater and leaves the team.
            Assert.Contains("originalCircularPanel/803/title [Text] \"_fire_youtuber\"", TapCharacter(p, candidate));
            p.Do("click Common/UISpawner/originalCircularPanel/803");
            p.Do("wait 1");
            Assert.Contains("popBi/textDes [Text] \"_are_you_firing_me\"", p.Do("show"));
            AnswerPopups(p);
            p.Do("wait 4");
            Assert.Equal((long)FriendData.EFriendRelation.Hater, relation.Relation);
            Assert.Equal(1, Engine.Get().collaborators.Number());
            p.Quit();
        }

        [Fact]
        public void ACollaboratorFiredWhileSheDancesLeavesAsAHaterAndTheQueueEmpties()
        {
            GamePlayer p = InHouse0("UPLAY", "NORVELIANS");
            p.Do("click DebugInfoManager/debugButton");
            p.Do("gui CASA++");
            p.Do("wait 10");
            p.Do("gui CASA++");
            p.Do("wait 10");
            p.Do("gui GET.COLLABORATOR");
            p.Do("click DebugInfoManager/debugButton");

            // With nothing else to do, she dances on the dance floor (PS_Dance); she stops dancing for the firing's talk.
            Engine.Get().SetSpeedFactor(25f);
            PlayerStateManager collaborator = null;
            for (int i = 0; i < 120 && collaborator?.currentStateEnum != EPlayerStates.PS_Dance; i++)
            {
                p.Do("wait 1");
                TestGame.AnswerPopup(p);
                collaborator = Game.instance.player.FirstOrDefault(x => x.isCollaborator);
            }
            Engine.Get().SetSpeedFactor(1f);
            Assert.Equal(EPlayerStates.PS_Dance, collaborator.currentStateEnum);
            Assert.Contains("originalCircularPanel/803/title [Text] \"_fire_youtuber\"", TapCharacter(p, collaborator));
            p.Do("click Common/UISpawner/originalCircularPanel/803");
            p.Do("wait 1");
            p.Do("click " + PopupOk);
            p.Do("wait 6");
            Assert.Equal((long)FriendData.EFriendRelation.Hater, FriendData.GetByYoutuber(collaborator.youtuberID).Relation);
            Assert.Equal(EPlayerActions.PA_ExitHouse, collaborator.currentAction);
            Assert.DoesNotContain("boxAction0/actionButton", p.Do("show"));
            p.Quit();
        }

        [Fact]
        public void TheWallAndSelfieTutorialStepsEndWithTheWallOpenedAndASelfieTaken()
        {
            GamePlayer p = InHouse0("Tuto Tester");
            BuySmartphone();
            TutorialManager tutorial = Engine.Get().tutorial;
            Assert.True(tutorial.StartPostTutorial(TutorialManager.PostTutorial.Muro));   // as the story starts it
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            Assert.True(tutorial.IsActiveObjective(TutorialState.EObjective.AbreMuro));
            p.Do("key M");
            p.Do("wait 1");
            p.Do("click " + Phone + "/wallButton");
            p.Do("click " + Phone + "/wallScreen/AllScreen/buttonDestacados");
            Assert.False(tutorial.IsActiveObjective(TutorialState.EObjective.AbreMuro));
            p.Do("click " + Phone + "/buttonBack");
            p.Do("wait 2");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            p.Do("wait 1");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            Assert.True(tutorial.IsPostTutorialfinished(TutorialManager.PostTutorial.Muro));

            Assert.True(tutorial.StartPostTutorial(TutorialManager.PostTutorial.Selfie));
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            p.Do("wait 1");
            p.Do("click " + PhoneWidget + "/buttonSelfie");
            p.Do("wait 2");
            Assert.True(tutorial.IsActiveObjective(TutorialState.EObjective.CierraSelfie));
            p.Do("click Common/UIController/selfieCamera/UISelfie/close");
            p.Do("wait 2");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            p.Do("wait 1");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            Assert.True(tutorial.IsPostTutorialfinished(TutorialManager.PostTutorial.Selfie));
            p.Quit();
        }

        [Fact]
        public void ANewGamesOtherYoutubersAreKnownOnce()
        {
            GamePlayer p = InHouse0("Count Tester");
            var youtubers = FriendData.GetAll().Select(f => f.Youtuber).ToList();
            Assert.Equal(YoutuberDAO.GetOtherYoutubers().Count, youtubers.Count);
            Assert.Equal(youtubers.Count, youtubers.Distinct().Count());
            Assert.Equal(2, FriendData.FindFriends(FriendData.EFriendRelation.Friend).Count);
            p.Quit();
        }

        [Fact]
        public void TheHandMadeYoutubersComeAsGuestsInTheClothesTheirListsName()
        {
            GamePlayer p = InHouse0("Guest Host");
            // The first five others are the hand-made ones; each comes in as an event's guest does (dressed by the game).
            var handMade = YoutuberDAO.GetOtherYoutubers().Take(AvataDataDAO.custom_avatars_pieces.Length).ToList();
            foreach (DAO.Youtuber y in handMade) Game.instance.StartCoroutine(Game.instance.SpawnOtherYoutuber(y, (PlayerSpawn)null));
            Assert.DoesNotContain("Exception", p.TakeOutput() + p.Do("wait 2"));
            for (int i = 0; i < handMade.Count; i++)
            {
                Assert.Equal(AvataDataDAO.custom_avatars_names[i], handMade[i].Name);
                AvatarData worn = Game.instance.friends.Single(f => f.youtuberID == handMade[i].Id).customizer.GetCurrentAvatar();
                Assert.Equal(AvataDataDAO.custom_avatars_pieces[i].Split('#')[1].Split(',').Select(long.Parse).OrderBy(id => id),
                    worn.pieces.Select(piece => piece.Id_cloth).OrderBy(id => id));
            }
            p.Quit();
        }

        [Fact]
        public void ThePhonePostsOnTheWallTakesASelfieAndShowsFriendsTheAgendaAndNotifications()
        {
            GamePlayer p = InHouse0("Phone Tester");
            BuySmartphone();
            p.Do("key M");
            p.Do("wait 1");
            Assert.True(UIController.instance.isMobileActive(), "the M key did not open the phone");

            // A post: the wall's composer publishes the message the player tweets (the phone in hand for a while).
            p.Do("click " + Phone + "/wallButton");
            p.Do("click " + Phone + "/wallScreen/buttonNewPost");
            string composer = p.Do("show");
            Assert.Contains("PublishScreen/publishText [Text] \"publish_1\"", composer);
            p.Do("click " + Phone + "/wallScreen/PublishScreen/PublicshButton");
            p.Do("wait 1");
            Assert.Equal(EPlayerStates.PS_Tweet, Game.instance.player[0].currentStateEnum);
            p.Do("wait 11");
            Assert.Equal(1, OwnPosts());

            // A selfie: the pose, the camera's shutter, then the photo is posted from the phone's new-message box.
            p.Do("key M");
            p.Do("wait 1");
            p.Do("click " + Phone + "/selfieButton");
            p.Do("wait 2");
            Assert.Equal(EPlayerStates.PS_Selfie, Game.instance.player[0].currentStateEnum);
            p.Do("click Common/UIController/selfieCamera/UISelfie/shutter");
            p.Do("wait 1");
            Assert.Contains("wallnewMessageContainer/newWallText [Text] \"_comment_selfie\"", p.Do("show"));
            p.Do("click " + Phone + "/wallnewMessageContainer/sendWall");
            Assert.Equal(2, OwnPosts());
            Assert.Equal(EPlayerStates.PS_Idle, Game.instance.player[0].currentStateEnum);

            // Friends (with a friend's card), the agenda (the first month's exam) and notifications from the HUD's phone.
            p.Do("click " + PhoneWidget + "/buttonFriends");
            p.Do("wait 1");
            Assert.Equal(4, p.Do("show").Split('\n').Count(l => l.Contains("UIMobileFriendBox(Clone)/textName")));   // a new game's friends
            p.Do("click " + Phone + "/friendsScreen/friendListBox/friendsContainer/UIMobileFriendBox(Clone)/buttonInfo");
            Assert.Contains("friendInfoBox/labelRelationType [Text]", p.Do("show"));
            p.Do("click " + Phone + "/agendaButton");
            Assert.Contains("agendaContainer/UIMobileAgendaBoxList(Clone)/message [Text] \"progress_study_month\"", p.Do("show"));
            p.Do("click " + Phone + "/notificationsButton");
            Assert.Contains("notificationsButton [Button] (not interactable)", p.Do("show"));
            p.Quit();
        }

        [Fact]
        public void ASelfieTakenFromTheHudsPhoneIsOfferedToPost()
        {
            GamePlayer p = InHouse0("Hud Selfie Tester");
            BuySmartphone();
            // Saved and continued: the HUD's phone reads the phone owned as the house loads.
            TestGame.ExitAndContinue(p);
            TestGame.AnswerPopup(p);
            p.Do("click " + PhoneWidget + "/buttonSelfie");
            p.Do("wait 2");
            Assert.Equal(EPlayerStates.PS_Selfie, Game.instance.player[0].currentStateEnum);
            p.Do("click Common/UIController/selfieCamera/UISelfie/shutter");
            p.Do("wait 1");
            Assert.False(UIController.instance.selfieCamera.IsActive(), "the selfie camera opened again");
            p.Do("click " + Phone + "/wallnewMessageContainer/sendWall");
            Assert.Equal(1, OwnPosts());
            p.Quit();
        }

        /// <summary>Alone at home, fed and rested, the player's social life falls day by day (and motivation with it) until the
        /// bubble shows the sad face.</summary>
        [Fact]
        public void AloneAtHomeSocialLifeFallsUntilThePlayerLooksSad()
        {
            GamePlayer p = InHouse0("Lonely Tester");
            YoutuberController y = Engine.Get().youtuber;
            UIBubble bubble = Game.instance.player[0].uiBubble;
            Engine.Get().SetSpeedFactor(100f);   // the debug panel's x100
            for (int i = 0; i < 20 && bubble.spriteEmoticono.sprite != bubble.sprites[UIBubble.SPRITE_SAD]; i++)
            {
                y.energy = y.hunger = 100;   // as the debug panel sets them: no other need shows in the bubble
                p.Do("wait 1");
            }
            Engine.Get().SetSpeedFactor(1f);
            Assert.True(y.social_life < 20f, "social life " + y.social_life);
            Assert.True(y.motivation < 100f, "motivation " + y.motivation);
            Assert.Equal(bubble.sprites[UIBubble.SPRITE_SAD], bubble.spriteEmoticono.sprite);
            p.Quit();
        }
    }
}
