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
    }
}
