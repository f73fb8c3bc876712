// The events part of the scene table: the popups of visitors, mini-stories and the rival (UIController's popBi, popRival,
// popMiniHistorias, placed by ScenesHUD.cs's Popups()), the event screens and the event scenes.
using System.Linq;

namespace Host
{
    public static partial class Scenes
    {
        static partial void AddEvents()
        {
        }

        static Obj Txt(string name) => O(name, "UnityEngine.UI.Text");
        static Obj Btn(string name, string handler, params object[] parts) =>
            O(name, new object[] { "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=" + handler + ")" }.Concat(parts).ToArray());

        /// <summary>The two-button popup (UIGenericPopupBi, shown for HOMO, BI and MARKET popups: a visitor's or friend's
        /// message with its photo): OK and Cancel answer its callback.</summary>
        static Obj PopupBi() => Inactive(O("popBi", "UIGenericPopupBi(labelButtonOk=@buttonOk/labelButtonOk, labelButtonCancel=@buttonCancel/labelButtonCancel)",
            O("image", "UnityEngine.UI.Image"), Txt("textTitle"), Txt("textDes"),
            Btn("buttonOk", "UIGenericPopupBi.OnButtonOk", Txt("labelButtonOk")),
            Btn("buttonCancel", "UIGenericPopupBi.OnButtonCancel", Txt("labelButtonCancel"))));

        /// <summary>The rival's (old me's) popup: a portrait render, the title in its box (hidden when there is no title),
        /// the message and the close button.</summary>
        static Obj PopupRival() => Inactive(O("popRival", "UIGenericPopupRival(textTitle=@content/titleBox/textTitle, textDes=@content/textDes, imagePerson=@content/imagePerson, animator=@)", "UnityEngine.Animator",
            O("content", O("imagePerson", "UnityEngine.UI.RawImage"), O("titleBox", Txt("textTitle")), Txt("textDes"),
                Btn("buttonClose", "UIGenericPopupRival.OnButtonClose"))));

        /// <summary>The mini-story popup: the question panel (title, question, picture, two answers) and the answer panel
        /// (response text, one box per changed value: icon, up/down arrow, change and its name; the exit button). Its animator's
        /// "out" clip ends with OnAnimationOutEnded, which hides it.</summary>
        static Obj PopupMiniHistoria()
        {
            const int boxes = 4;
            return Inactive(O("popMiniHistorias",
                "UIGenericPopupMiniHistoria(popupTitle=@panelQuestion/popupTitle, pregunta=@panelQuestion/pregunta, textOK=@panelQuestion/buttonOK/textOK, " +
                    "textNO=@panelQuestion/buttonNO/textNO, sprite=@panelQuestion/sprite, sprite2=@panelAnswer/sprite2, respuesta=@panelAnswer/respuesta, animator=@)",
                "UnityEngine.Animator(runtimeAnimatorController=in;out>OnAnimationOutEnded)",
                O("panelQuestion", Txt("popupTitle"), Txt("pregunta"), O("sprite", "UnityEngine.UI.Image"),
                    Btn("buttonOK", "UIGenericPopupMiniHistoria.OnButtonOk", Txt("textOK")),
                    Btn("buttonNO", "UIGenericPopupMiniHistoria.OnButtonCancel", Txt("textNO"))),
                Inactive(O("panelAnswer", O("sprite2", "UnityEngine.UI.Image"), Txt("respuesta"),
                    Btn("buttonExit", "UIGenericPopupMiniHistoria.OnButtonExit"))))
                .With("cajas", Many(boxes, i => Inactive(O("caja" + i))))
                .With("iconos", Many(boxes, i => O("icono" + i, "UnityEngine.UI.Image")))
                .With("flechasGood", Many(boxes, i => Inactive(O("flechaGood" + i))))
                .With("flechasBad", Many(boxes, i => Inactive(O("flechaBad" + i))))
                .With("cambios", Many(boxes, i => Txt("cambio" + i)))
                .With("hovers", Many(boxes, i => Txt("hover" + i))));
        }
    }
}
