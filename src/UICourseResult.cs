/*
 * Shows the result screen for a finished course: it records one youtuber's five skill values,
 * awards the course skills, and animates each skill's gain on its counter and progress bars. In()
 * calls FillData(), which reads the course state, fills the header (title, stars, level label,
 * icon), awards the skills, completes the course, and then starts StartAnimation().
 * StartAnimation() runs the skills one after another and starts an UpgradeBarAsync coroutine for
 * each skill that rose, then shows the close button. OnButtonClose() sends the completion and
 * reward calls and leaves through Out(), which stops every running coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICourseResult : UIGenericScreen
{
    public GameObject goButton;
    /// <summary>
    /// Indexed 0 to 8 by course family in FillData, so the array needs at least nine sprites.
    /// </summary>
    public Sprite[] spriteCourseIcons;

    [Header("VIDEO TOP")]
    public Text titulo;
    public Image imageIcon;
    /// <summary>
    /// The first Level_stars entries are shown and the rest hidden.
    /// </summary>
    public GameObject[] stars;
    public Text labelStars;

    [Header("SKILS")]
    public Text guion;
    public Text interpretacion;
    public Text edicionVideo;
    public Text sonido;
    public Text postpo;

    public Animator guionAnimator;
    public Animator interpretacionAnimator;
    public Animator edicionVideoAnimator;
    public Animator sonidoAnimator;
    public Animator postpoAnimator;

    public Image guionBar1;
    public Image interpretacionBar1;
    public Image edicionVideoBar1;
    public Image sonidoBar1;
    public Image postpoBar1;

    public Image guionBar2;
    public Image interpretacionBar2;
    public Image edicionVideoBar2;
    public Image sonidoBar2;
    public Image postpoBar2;

    /// <summary>
    /// Used by UpgradeBarAsync as a fill rate in bar units per second, not as a length of time: a
    /// value of 2 fills a whole bar in half a second.
    /// </summary>
    public float effectDuration;
    /// <summary>
    /// Pause after one skill's bar starts before the next skill begins. Bars can therefore overlap
    /// when this is shorter than the fill time.
    /// </summary>
    public float effectPeriod;
    
    private int creatividadValue;
    private int grabacionValue;
    private int edicionValue;
    private int motivacionValue;

    /// <summary>
    /// Gain of each skill from the course, set in FillData as value after award minus value before.
    /// StartAnimation skips any gain of 0.01 or less.
    /// </summary>
    public float guionValue;
    public float interpretacionValue;
    public float edicionVideoValue;
    public float sonidoValue;
    public float postpoValue;

    /// <summary>
    /// Static youtuber id that FillData reads on each opening, so it must be set before In() is
    /// called.
    /// </summary>
    public static int yid;

    private YoutuberController youtuber;

    /// <summary>
    /// Skill values taken before AwardCourseSkills, used both to work out the gains and as the
    /// starting level numbers for the bars.
    /// </summary>
    private float guionNum;
    private float interpretNum;
    private float edicionNum;
    private float sonidoNum;
    private float postpNum;
    private DAO.Course_state courseState;


    protected override void FillData()
    {
        // Skips all setup while the game is loading, and the button stays as it was.
        if (Game.instance.loading) return;
        goButton.SetActive(false);

        youtuber = YoutuberDAO.GetYoutuberController(yid);

        courseState = Engine.Get().courses.GetActualCourseState(youtuber.GetID());

        if (courseState == null) return;

        Courses.CourseType ct = (Courses.CourseType)courseState.Course_type;
        DAO.Course coursevar = Engine.Get().courses.GetCourse(ct);

        if (coursevar == null) return;

        guionNum = youtuber.scripting;
        interpretNum = youtuber.acting;
        edicionNum = youtuber.editing;
        sonidoNum = youtuber.sound;
        postpNum = youtuber.effects;

        guion.text = LocaleManager.formatNumber(youtuber.scripting, 0);
        interpretacion.text = LocaleManager.formatNumber(youtuber.acting, 0);
        edicionVideo.text = LocaleManager.formatNumber(youtuber.editing, 0);
        sonido.text = LocaleManager.formatNumber(youtuber.sound, 0);
        postpo.text = LocaleManager.formatNumber(youtuber.effects, 0);

        // The blue bar shows only the fractional progress inside the current level, e.g. scripting
        // 12.4 gives a fill of 0.4.
        guionBar1.fillAmount = youtuber.scripting - (Mathf.Floor(youtuber.scripting));
        interpretacionBar1.fillAmount = youtuber.acting - (Mathf.Floor(youtuber.acting));
        edicionVideoBar1.fillAmount = youtuber.editing - (Mathf.Floor(youtuber.editing));
        sonidoBar1.fillAmount = youtuber.sound - (Mathf.Floor(youtuber.sound));
        postpoBar1.fillAmount = youtuber.effects - (Mathf.Floor(youtuber.effects));
        int level = 1;

        level = (int)coursevar.Level_stars;

        // A course with zero stars is shown as basic. Any level other than 1 to 3 leaves the label
        // text unchanged.
        if (level == 0) level = 1;

        if (level == 1) labelStars.text = LocaleManager.getLiteral("_course_basic");
        if (level == 2) labelStars.text = LocaleManager.getLiteral("_course_med");
        if (level == 3) labelStars.text = LocaleManager.getLiteral("_course_adv");

        for (int i = 0; i < stars.Length; ++i)
        {
            if (i < level)
                stars[i].SetActive(true);
            else
                stars[i].SetActive(false);
        }

        // Picks the icon by course family. The recipe and the gastronomy families share sprite 8,
        // and a type that fits no branch keeps the previous sprite.
        if (ct == Courses.CourseType.Interpret_adv || ct == Courses.CourseType.Interpret_bas || ct == Courses.CourseType.Interpret_med)
        {
            imageIcon.sprite = spriteCourseIcons[3];
        }
        else if (ct == Courses.CourseType.Mkt_adv || ct == Courses.CourseType.Mkt_bas || ct == Courses.CourseType.Mkt_med)
        {
            imageIcon.sprite = spriteCourseIcons[0];
        }
        else if (ct == Courses.CourseType.NarrationScript_adv || ct == Courses.CourseType.NarrationScript_bas || ct == Courses.CourseType.NarrationScript_med)
        {
            imageIcon.sprite = spriteCourseIcons[5];
        }
        else if (ct == Courses.CourseType.Photografy_adv || ct == Courses.CourseType.Photografy_bas || ct == Courses.CourseType.Photografy_med)
        {
            imageIcon.sprite = spriteCourseIcons[6];
        }
        else if (ct == Courses.CourseType.SoundEdition_adv || ct == Courses.CourseType.SoundEdition_bas || ct == Courses.CourseType.SoundEdition_med)
        {
            imageIcon.sprite = spriteCourseIcons[1];
        }
        else if (ct == Courses.CourseType.TechPc_adv || ct == Courses.CourseType.TechPc_bas || ct == Courses.CourseType.TechPc_med)
        {
            imageIcon.sprite = spriteCourseIcons[4];
        }
        else if (ct == Courses.CourseType.VideoCamera_adv || ct == Courses.CourseType.VideoCamera_bas || ct == Courses.CourseType.VideoCamera_med)
        {
            imageIcon.sprite = spriteCourseIcons[7];
        }
        else if (ct == Courses.CourseType.VideoEdition_adv || ct == Courses.CourseType.VideoEdition_bas || ct == Courses.CourseType.VideoEdition_med)
        {
            imageIcon.sprite = spriteCourseIcons[2];
        }
        else if (ct == Courses.CourseType.CrearReceta_bas || ct == Courses.CourseType.CrearReceta_med || ct == Courses.CourseType.CrearReceta_adv)
        {
            imageIcon.sprite = spriteCourseIcons[8];
        }
        else if (ct == Courses.CourseType.Gastronomia_Pastalovers || ct == Courses.CourseType.Gastronomia_Healthies ||
            ct == Courses.CourseType.Gastronomia_PasionCupcake || ct == Courses.CourseType.Gastronomia_Molecular)
        {
            imageIcon.sprite = spriteCourseIcons[8];
        }

        // Awarding must happen after the "before" values are stored and before the gains below are
        // computed, or every gain would read zero.
        youtuber.AwardCourseSkills(courseState);
        Engine.Get().courses.CompleteCourse((int)courseState.Id_youtuber);

        guionValue = youtuber.scripting - guionNum;
        interpretacionValue = youtuber.acting - interpretNum;
        edicionVideoValue = youtuber.editing - edicionNum;
        sonidoValue = youtuber.sound - sonidoNum;
        postpoValue = youtuber.effects - postpNum;

        // The green bar starts level with the blue one and then grows past it to show the gain.
        guionBar2.fillAmount = guionBar1.fillAmount;
        interpretacionBar2.fillAmount = interpretacionBar1.fillAmount;
        edicionVideoBar2.fillAmount = edicionVideoBar1.fillAmount;
        sonidoBar2.fillAmount = sonidoBar1.fillAmount;
        postpoBar2.fillAmount = postpoBar1.fillAmount;

        titulo.text = Engine.Get().courses.GetLocalizedName(ct);

        StartCoroutine(StartAnimation());

        Logros.Unlock(Logros.LogroID.ACH_CURSO);
    }

    IEnumerator WaitForSecondsOrClick(float secondsToWait)
    {
        // Adds up Time.deltaTime, so the wait follows Time.timeScale. A wait of zero or less ends
        // without yielding a frame.
        float elapsedTime = 0;
        while (true)
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime >= secondsToWait)
                break;
            yield return null;
        }
    }

    public IEnumerator StartAnimation()
    {
        // Each block plays the text animation, waits half a second, and starts that skill's bar
        // coroutine without waiting for it to finish.
        if (guionValue > 0.01f)
        {
            guionAnimator.Play("AnimTextResultados");
            yield return WaitForSecondsOrClick(0.5f);
            StartCoroutine(UpgradeBarAsync(guion, guionNum, guionBar1, guionBar2, guionValue, effectDuration));
            yield return WaitForSecondsOrClick(effectPeriod);
        }

        if (interpretacionValue > 0.01f)
        {
            interpretacionAnimator.Play("AnimTextResultados");
            yield return WaitForSecondsOrClick(0.5f);
            StartCoroutine(UpgradeBarAsync(interpretacion, interpretNum, interpretacionBar1, interpretacionBar2, interpretacionValue, effectDuration));
            yield return WaitForSecondsOrClick(effectPeriod);
        }

        if (edicionVideoValue > 0.01f)
        {
            edicionVideoAnimator.Play("AnimTextResultados");
            yield return WaitForSecondsOrClick(0.5f);
            StartCoroutine(UpgradeBarAsync(edicionVideo, edicionNum, edicionVideoBar1, edicionVideoBar2, edicionVideoValue, effectDuration));
            yield return WaitForSecondsOrClick(effectPeriod); ;
        }

        if (sonidoValue > 0.01f)
        {
            sonidoAnimator.Play("AnimTextResultados");
            yield return WaitForSecondsOrClick(0.5f);
            StartCoroutine(UpgradeBarAsync(sonido, sonidoNum, sonidoBar1, sonidoBar2, sonidoValue, effectDuration));
            yield return WaitForSecondsOrClick(effectPeriod);
        }

        if (postpoValue > 0.01f)
        {
            postpoAnimator.Play("AnimTextResultados");
            yield return WaitForSecondsOrClick(0.5f);
            // There is no period wait after the last skill, so the close button can appear while
            // this bar is still filling.
            StartCoroutine(UpgradeBarAsync(postpo, postpNum, postpoBar1, postpoBar2, postpoValue, effectDuration));
        }

        goButton.SetActive(true);
    }

    public IEnumerator UpgradeNumberAsync(Text container, float start, int end, float spintime)
    {
        // Runs until start reaches end. If end is not above start, it ends at once without
        // changing the text.
        while (end > start)
        {
            start = UpgradeNumber(container, start, end, spintime);
            yield return null;
        }
    }

    public float UpgradeNumber(Text container, float start, int end, float spintime)
    {
        // The step is end/spintime per second, so going from 0 to end takes spintime seconds. For
        // example, end 10 with spintime 2 adds 5 per second, about 0.083 per frame at 60 fps. The
        // result is clamped to end.
        start += (end / spintime) * Time.deltaTime;
        if (start > end)
            start = end;

        container.text = LocaleManager.formatNumber(start, 0);

        return start;
    }

    public IEnumerator UpgradeBarAsync(Text level, float num, Image bar_blue, Image bar_green, float inc, float spintime)
    {
        // The target can go above 1 when the gain crosses a level. For example, fill 0.4 with inc
        // 1.3 gives a target of 1.7 and sets levelUp.
        float wantedAmountGreen = bar_green.fillAmount + inc;

        bool levelUp = wantedAmountGreen >= 1;

        while (true)
        {
            bar_green.fillAmount += Time.deltaTime * spintime;

            // Image.fillAmount is clamped to 0..1, so this stop only works when no level-up is
            // pending. Otherwise the bar sits at 1 until the branch below runs.
            if (bar_green.fillAmount > wantedAmountGreen && !levelUp)
            {
                bar_green.fillAmount = wantedAmountGreen;
                break;
            }

            if (levelUp)
            {
                if (bar_green.fillAmount >= 1)
                {
                    // Adding one and then flooring turns a value such as 12.4 into 13, the new
                    // whole level that gets displayed.
                    num += 1;
                    num = Mathf.Floor(num);
                    level.text = LocaleManager.formatNumber(num, 0);

                    // Level 100 is the cap: the bar stays full and the animation stops, even if
                    // some gain is left over.
                    if (Mathf.FloorToInt(num) >= 100)
                    {
                        bar_green.fillAmount = 1f;
                        break;
                    }
                    else
                    {
                        // Continuing the example, 1.7 becomes 0.7 with no further level-up. Both
                        // bars are reset so the leftover gain refills from empty.
                        wantedAmountGreen--;

                        levelUp = wantedAmountGreen >= 1;

                        bar_blue.fillAmount = 0;
                        bar_green.fillAmount = 0;
                    }
                }
            }

            yield return null;
        }
    }

    public void OnButtonClose()
    {
        // Does nothing until the game has finished loading.
        if (!Game.instance.loaded) return;

        Engine.Get().lifeObjectives.CheckObjective("obj_cursos");
        // Tries a card reward, based on the main youtuber's level, each time the screen is closed.
        CardsDAO.rewardNewCardIfAvailable(Engine.GetSavegame(), Engine.Get().youtuber.mainLevel, 100, "CardCourse");

        if (youtuber != null)
        {
            youtuber.setAction(YoutuberController.YoutuberAction.Idle);
            // Puts the youtuber back to idle and clears the course it had queued.
            youtuber.futureCourse = null;
        }

        if (courseState != null)
            Engine.Get().OnCourseComplete((int)courseState.Id_youtuber);

        // A course taken by another youtuber gets a celebration on that player. The main
        // youtuber's course, or a missing course state, gets the mission-complete popup instead.
        if (courseState != null && courseState.Id_youtuber != Engine.Get().youtuber.GetID())
        {
            UISpawner.ForceCelebrationAnimation(Game.instance.GetPlayerFromId((int)courseState.Id_youtuber, true), "_curso_finalizado_exclam", true, "_mission_completed");
        }
        else
        {
            UISpawner.ShowMissionComplete("_curso_finalizado_exclam", null, true, null, "_mission_completed");
        }

        Out();
    }

    public override void In(delegate_InFinished callback = null)
    {
        // The base class runs without the callback, so the callback fires only after FillData has
        // set up the screen.
        base.In();

        FillData();

        if (callback != null)
            callback();
    }

    public override void Out(delegate_OutFinished callback = null)
    {
        base.Out();
        // Stops the bar and text animations where they are. Skills were already awarded in
        // FillData, so stopping early changes only what is shown.
        StopAllCoroutines();

        if (callback != null)
            callback();
    }
}
