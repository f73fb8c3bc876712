// The home part of the table: the parcel that deliveries bring into the houses, the intro played
// after a move, the next-house and expenses screens, and the ending's scene.
namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The parcel (Game.box, DeliverySystem shows it): BoxPresent scales its animator's object to zero while no
        /// delivery is shown, so the box (TBoxGift, its collider, tapped to open it) hides with it; the item opened rises from
        /// trDummy. An unboxing copy (goUnboxing) is none until a video makes one; its outline has no player.</summary>
        static Obj Parcel() => At(O("Parcel", "BoxPresent(animator=@anim_box, mycollider=@anim_box/box, trDummy=@trDummy)",
                O("anim_box", "UnityEngine.Animator", Box(O("box", "TBoxGift", "OutlineObject", At(O("trStart"), 0f, 0f, -1f)), 0.6f, 0.5f, 0.6f).With("player", null)),
                O("trDummy"), Inactive(O("goChasFX")), Inactive(O("fXAppear")), Inactive(O("fxDissapear")), Inactive(O("fxOpenBox")))
            .With("goUnboxing", null), 1.2f, 0f, -1.4f);

        /// <summary>The entrance after a move (Game starts it when UIInfoHouse.changeHouse): its camera, hidden until then, and
        /// the "intro" clip whose end gives the main camera back.</summary>
        static Obj IntroStartHouse() => O("IntroStartHouse", "UnityEngine.Animator(runtimeAnimatorController=intro>OnAnimationEnd)",
            "IntroStartHouseController", Inactive(O("introCamera", "UnityEngine.Camera")));

        /// <summary>The door's "_info_house_title": this house and the next (hidden in the last house), its requirement and the
        /// move button.</summary>
        static Obj InfoHouseScreen() => Screen("UIInfoHouse", "UIInfoHouse",
            O("left_house", Text("titleCasa_izq"), Text("precioAlq_izq"), Text("numColab_izq"), Text("cocina_izq"), Text("estudiar_izq"),
                Text("cursos_izq"), Text("companeros_izq"), Text("velInter_izq"), Img("imageIzq")),
            O("right_house", Text("titleCasa_der"), Text("precioAlq_der"), Text("numColab_der"), Text("numInv_der"), Text("cocina_der"),
                Text("estudiar_der"), Text("cursos_der"), Text("asistenta_der"), Text("companeros_der"), Text("velInter_der"),
                Text("req_text"), Img("imageDer")),
            Button("move_button", "UIInfoHouse.OnMoveButton"), Button("buttonClose", "UIInfoHouse.OnButtonClose"));

        /// <summary>The HUD's money button: this house's rent, and four collaborator slots (a hired one's name, salary and
        /// photo, else the house it unlocks at), the totals.</summary>
        static Obj ExpensesScreen() => Screen("UIInfoGastos", "UIWeeklyExpenses", Text("houseName"), Img("houseImage"),
                Text("housePrice"), Text("salaryTotals"), Text("totalExpenses"), Button("buttonClose", "UIWeeklyExpenses.OnButtonClose"))
            .With("infoColabs", Many(4, i => O("colab" + i, O("unavailablePanel", Text("unlock_text")),
                O("availablePanel", Text("colabsName"), Text("colabsSalary"), Img("colabsImage")))));

        /// <summary>The credits (FinalCinematicController): its camera and canvas with the credits' text; the player skips them
        /// (three times the skip button) back to the house.</summary>
        static Obj[] FinalCinematic() => new[]
        {
            O("FinalCinematic", "FinalCinematicController", O("cam", "UnityEngine.Camera"),
                O("canvas", "UnityEngine.Canvas", Text("localization_credits")),
                SoundPlayer("sound_manager")),
        };

        static partial void AddHome()
        {
            HouseObjects.Add(Parcel());
            HouseObjects.Add(IntroStartHouse());
            Prefabs["New_GUI/UIInfoHouse/UIInfoHouse"] = InfoHouseScreen();
            Prefabs["New_GUI/UIInfoGastos/UIInfoGastos"] = ExpensesScreen();
            Table["Final Cinematic"] = FinalCinematic();
        }
    }
}
