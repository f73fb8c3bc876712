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
    }
}
