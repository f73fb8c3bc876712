/*
 * Shows an exam result. The mark picks a localized mark label and one of four colour bands, then
 * the popup opens, and one second later ShowMark opens the envelope. A pass (mark 5 or more) is
 * reported to the narrative at once. It also checks the exam objective when the envelope opens, or
 * in Out if closing cancels that pending call.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGenericPopupMarkExam : UIGenericPopup
{
    public Text labelMarktext;
    public Text labelMarkNum;
    public Animator animatorEnvelope;

    public Color32 failColor;
    public Color32 okColor;
    public Color32 goodColor;
    public Color32 excellentColor;




    int mark;

    public void Show(UIGenericPopup.Data _data)
    {

        mark = _data.mark;
        labelMarkNum.text = LocaleManager.getLiteral("nota_examen_" + mark.ToString());
        // Bands: 0-4 fail, 5-6 ok, 7-8 good, anything above 8 excellent; a mark of 6 gets okColor.
        if (mark <= 4)
        {
            labelMarktext.text = LocaleManager.getLiteral("_mark_fail");
            labelMarktext.color = failColor;
            labelMarkNum.color = failColor;
        }
        else if (mark <= 6)
        {
            labelMarktext.text = LocaleManager.getLiteral("_mark_ok");
            labelMarktext.color = okColor;
            labelMarkNum.color = okColor;
        }
        else if (mark <= 8)
        {
            labelMarktext.text = LocaleManager.getLiteral("_mark_good");
            labelMarktext.color = goodColor;
            labelMarkNum.color = goodColor;
        }
        else
        {
            labelMarktext.text = LocaleManager.getLiteral("_mark_excellent");
            labelMarktext.color = excellentColor;
            labelMarkNum.color = excellentColor;
        }

        In(null, _data.callbackResult);
        Invoke("ShowMark", 1f);

        Engine.Get().narrativa.OnExamDoneEvent(((mark >= 5)), mark);
    }

    public override void In(delegate_InFinished callback = null, delegate_Result _callbackResult = null)
    {
        base.In();
        animatorEnvelope.Play("idle");
        InputEventManager.OnOK += ButtonClose;
    }
    public override void Out(delegate_OutFinished callback = null)
    {
        SoundManager.playSound("people_popup_exit");

        // Closing before the envelope opens cancels ShowMark, so a passing mark's objective is
        // checked here instead.
        if (IsInvoking("ShowMark") && mark >= 5)
            Game.instance.GetEngine().lifeObjectives.CheckObjective("obj_examen");
        CancelInvoke();
        InputEventManager.OnOK -= ButtonClose;
        base.Out();
		gameObject.SetActive (false);
    }
    public void ButtonClose()
    {
        // Ignored while the gamepad GUI controller reports being in this popup's item, or while a
        // tutorial is active.
        if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(gameObject))
            return;


        if (Engine.Get().tutorial.istutorialActive)
        {
            return;
        }


        Out();
    }
    void ShowMark()
    {
        animatorEnvelope.Play("Open");
        if (mark >= 5)
        {
            Game.instance.GetEngine().lifeObjectives.CheckObjective("obj_examen");
        }
    }
}
