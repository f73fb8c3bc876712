/*
 * Exam-result screen that reads the next exam's mark and study counts on opening and shows them.
 * When there is no next exam, it closes at once. The optional callbacks of In and Out run after
 * the base screen has opened or closed.
 */
using UnityEngine;
using UnityEngine.UI;
using DAO;

public class UIGenericPopupExam : UIGenericScreen
{
    private float valuemin;
    private float valuemax;

    private float actualvalue;

    public Slider slider;

    public Text labelWeek;
    public Text labelMonth;


    protected override void FillData()
    {
        if (ExamDAO.GetNext() == null)
        {
            OnButtonClose();
            return;
        }
        int mark = (int)ExamDAO.GetMark(ExamDAO.GetNext(), true);

        // Example: a mark of 7 gives slider value 0.7 with a band of 0.6 to 0.8. A mark of 10
        // gives an upper bound of 1.1, which is clamped to 1.
        float normalizedMark = mark / 10f;

        valuemin = normalizedMark - 0.1f;
        valuemax = normalizedMark + 0.1f;
        actualvalue = normalizedMark + 0;

        valuemax = Mathf.Clamp(valuemax, 0, 1);
        valuemin = Mathf.Clamp(valuemin, 0, 1);

        slider.value = actualvalue;
                
        int week = (int)ExamDAO.GetNext().Times_study_week;
        int month = (int)ExamDAO.GetNext().Times_study_month;

        labelWeek.text = week.ToString();
        labelMonth.text = month.ToString();
    }

    public override void In(delegate_InFinished callback = null)
    {
        base.In(null);
        
        // Runs after base.In. With no next exam, FillData closes the screen again before the
        // callback fires.
        FillData();

        if (callback != null)
            callback();
    }

    public override void Out( delegate_OutFinished callback = null)
    {
        base.Out();
        if (callback != null)
            callback();
    }

    public void OnButtonClose()
    {
        Out();
    }
}
