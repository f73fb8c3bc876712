// The progress part of the table (issue 14, jobs 34-39): the missions screen, talents, the card album and a new card, the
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
            Controllers["Animator/Bip Controller"] += ";anim_stand_target_done<targetdone;anim_stand_target_done=>idle";
            Prefabs["New_GUI/UIMissions/UIMissions"] = MissionsScreen();
            Prefabs["New_GUI/UIProfile/UITalents"] = TalentsScreen();
            Prefabs["New_GUI/UIProfile/UIMyInfo"] = ProfileScreen();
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

        /// <summary>A talent's box (UITalent: its click ranks the talent up) for the talent of that id: its states, rank and texts.</summary>
        static Obj TalentBox(TalentTree.TalentType talent) => O(talent.ToString(), "UITalent(talentID=" + (int)talent + ")", "UnityEngine.UI.Image", "UnityEngine.UI.Button",
            Img("talentImage"), O("boxActive"), O("boxEnabled"), O("boxDisabled"), O("boxTextDescription"), Text("rankText"), Text("textRequisito"),
            Text("textTitleHover"), Text("textRankHover"), O("descriptions", Text("descriptionRank1"), Text("descriptionRank2")))
            .With("talentImage2", null).With("textTitleHover2", null).With("active1", null).With("active2", null);

        /// <summary>A tree of talents (UITalentTree): the talent points left, a box a talent, the rank-up hint.</summary>
        static Obj TalentTreeOf(string name, params TalentTree.TalentType[] talents) => Inactive(O(name,
            new object[] { "UITalentTree(talentBoxes=*)", Text("talentPoints"), O("padboxActivesAction") }.Concat(talents.Select(TalentBox)).ToArray()));

        /// <summary>
        /// The talents screen (UITalents): the channel's title, the active and passive trees of each channel (the screen shows the
        /// player's channel's), the two tabs and close. Gaming: the review videos (active) and the shops' discount (passive); Music:
        /// original songs; Cocina: recipe videos.
        /// </summary>
        static Obj TalentsScreen() => Screen("UITalents", "UITalents(ButtonsTabs=@tabs/activesButton|@tabs/pasivesButton)",
            Text("titleTalentsChannel"),
            O("tabs", Button("activesButton", "UITalents.ToActives"), Button("pasivesButton", "UITalents.ToPasives")),
            TalentTreeOf("activesGaming", TalentTree.TalentType.Review), TalentTreeOf("pasivesGaming", TalentTree.TalentType.OffPrice),
            TalentTreeOf("activesMusica", TalentTree.TalentType.OriginalSong), TalentTreeOf("pasivesMusica"),
            TalentTreeOf("activesCocina", TalentTree.TalentType.Receta), TalentTreeOf("pasivesCocina"),
            O("padboxActives"), O("padboxPasives"), Button("buttonClose", "UITalents.OnButtonClose"));

        /// <summary>
        /// The level-up popup (UIController.popLevelup): the level, its eight reward rows (UILevelUpItem: icon, shop badge, texts, the
        /// count in its box), the icons by reward type and the shops' badges, and close.
        /// </summary>
        static Obj LevelupPopup() => Inactive(O("popLevelup", "UIGenericPopupLevelup(animator=@, list=" + string.Join("|", Enumerable.Range(0, 8).Select(i => "@content/item" + i)) + ")", "UnityEngine.Animator",
                O("content", Many(8, i => O("item" + i, "UILevelUpItem", Img("image"), Img("imageTienda"), Text("textup"), O("num", Text("textNum")), Text("textExtra")))
                    .Cast<object>().ToArray()),
                Text("level"), Button("buttonClose", "UIGenericPopupLevelup.ButtonClose"))
            .With("listSprites", Sprites("levelupIcon", (int)UIGenericPopup.Data.DataLevelUpItem.IconTypes.None).ToList())
            .With("spriteTiendas", Sprites("shopBadge", 9)));

        /// <summary>A skill bar (UICustomBar): its fill, its amount shown, and the three utensils that train it (cooking).</summary>
        static Obj SkillBar(string name) => O(name, "UICustomBar", Img("imgBlue"), Img("imgGreen"), Img("imgDanger"), Text("label"))
            .With("skillAffect", Many(3, i => Img("affect" + i))).With("skillAffectIcon", Many(3, i => Img("affectIcon" + i)));

        /// <summary>"@path/name0|@path/name1|..." (n objects below, an array field's value).</summary>
        static string ProgressPaths(string path, string name, int n) => string.Join("|", Enumerable.Range(0, n).Select(i => "@" + path + name + i));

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
            return O(name, "UIMyInfoScreenSpecific(skills=" + ProgressPaths(Box, "skill", 8) + ", skillAmount=" + ProgressPaths(Box, "skillAmount", 8)
                    + ", skillIcons=" + ProgressPaths(Box, "skillIcon", 8) + ", skillName=" + ProgressPaths(Box, "skillName", 8)
                    + ", hoversText=" + ProgressPaths(Box, "hover", 8) + ")",
                Inactive(box), Inactive(O("boxDestacado", Img("imageDestacado"), Text("textDestacado"))));
        }

        /// <summary>
        /// The profile (UIMyInfoScreen, the Stats screen): its two tabs (the profile; the channel's own skills), the team list (a row a
        /// member, cloned from its template; a click shows that member), the relation with the one shown (not the player), the
        /// personality, the channel, the five skills, the month's income (the player) or the contract (another), the inventory (the
        /// PC's and the house's info) and close.
        /// </summary>
        static Obj ProfileScreen() => Screen("UIMyInfo", "UIMyInfoScreen(tabs=@tabs/tabProfile|@tabs/tabChannel, animPanelTabs=@, skills=" + ProgressPaths("boxProfile/skills/", "skill", 5) + ")", "UnityEngine.Animator",
                O("tabs", Button("tabProfile", "UIMyInfoScreen.SelectScreen:0"), Button("tabChannel", "UIMyInfoScreen.SelectScreen:1")),
                O("topMenu", O("menuMyTeam", "UIMyInfoMenuYoutuber", O("trContent"),
                    Inactive(O("originalItem", "UIMyInfoMenuYoutuberItem", "UnityEngine.UI.Image", "UnityEngine.UI.Button", Img("imageAvatar"), Text("labelName"),
                        Text("labelLevel"), O("selectedBoxGo"), Img("imageChannelIcon"))))),
                O("relationInfo", "UIMyInfoRelation", Text("labelRelationType"), Img("imageBarRelation"), Text("imageBarLabel"))
                    .With("imgsFriendStatus", Many(8, i => Inactive(O("status" + i)))),
                O("boxProfile",
                    O("personality", Img("personalidadIcon"), Text("personalidadName"), Text("personalidadHover")),
                    O("channel", Text("tChannelName"), Text("tChannelDescription"), Img("channelImage")),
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
    }
}
