/*
 * Shows a progress box above the first player found taking a course or composing music. Update
 * scans the players every frame and hides the box while the game is loading or paused. Every half
 * second it decides whether to show or hide the box, and it repositions the box each frame. Show
 * fills the bar from course progress or from the remaining composition time, and it sets the name
 * and icon only when the canvas is first turned on.
 */
using UnityEngine;
using UnityEngine.UI;

using DAO;

public class UIBoxCourseStatus : MonoBehaviour {
    public Image bar;
    public Text nameText;

    public Canvas thisCanvas;

    public Animator animatorArrow;
    public Image courseImage;
    public Text progressText;

    public Sprite createMusicIcon;
    public Color colorMusicIcon;

    //LOGICA
    private float lastPopupChecked; //Tiempo del ultimo check
    PlayerStateManager playerStudying;

    void Start()
    {
        thisCanvas.enabled = false;
    }

    void Update()
    {
        if (Game.instance.loading || Engine.Get().game_paused)
        {
            Hide();
            return;
        }

        if (Engine.Get().youtuber == null)
            return;
        

        playerStudying = null;
        // The first player found doing either activity is tracked; any others are ignored.
        foreach(var pAux in Game.instance.player)
        {
            if (pAux == null || pAux.youtuber == null)
                continue;

            if (pAux.youtuber.action == YoutuberController.YoutuberAction.Coursing)
            {
                playerStudying = pAux;
                break;
            }
            else if (pAux.youtuber.action == YoutuberController.YoutuberAction.CreateMusic)
            {
                playerStudying = pAux;
                break;
            }
        }
        
        // A player on a floor above the active one hides the box immediately, without waiting for
        // the half-second check.
        if (this.thisCanvas.enabled && playerStudying != null && playerStudying.currentFloor > Game.instance.currentActiveFloor && Game.instance.cameras.mainCamera.isActiveAndEnabled)
        {
            Hide();
            return;
        }

        if (Time.time - lastPopupChecked > 0.5f)
        {
            if (playerStudying == null || UIController.instance.IsThereScreenVisible())
            {
                Hide();
            }
            else if (playerStudying != null && playerStudying.currentFloor <= Game.instance.currentActiveFloor && Game.instance.cameras.mainCamera.isActiveAndEnabled)
            {
                // Show also refreshes the bar, so the percentage updates about twice a second
                // while the box moves every frame.
                Show(playerStudying.youtuberID);
            }

            lastPopupChecked = Time.time;
        }

        //Movemos la caja
        if (playerStudying != null)
        {
            // Anchors the box 1.6 units above the character, then shifts it 20 pixels right before
            // converting into the parent rect.
            Vector3 point = Game.instance.cameras.mainCamera.WorldToScreenPoint(playerStudying.GetBipedbones().transform.position + new Vector3(0.0f, 1.6f, 0.0f));
            point.x += 20;
            Vector3 pos;
            RectTransformUtility.ScreenPointToWorldPointInRectangle(transform.parent as RectTransform, new Vector2(point.x, point.y), UISpawner.myCamera, out pos);
            (transform as RectTransform).anchoredPosition3D = transform.parent.InverseTransformPoint(pos);
        }
    }

    void Show(int yid)
    {
        if (playerStudying != null && playerStudying.youtuber.action == YoutuberController.YoutuberAction.Coursing)
        {
            // Progress is a fraction. The int cast truncates, so 0.375 displays as "37%".
            float p = Engine.Get().courses.GetActualProgress(yid);
            bar.fillAmount = p;
            progressText.text = ((int)(p * 100)) + "%";

            // If no course state exists yet, the method returns with the canvas still disabled,
            // and the next check tries again.
            if (!thisCanvas.enabled) // Solo ponemos una vez el nombre del Curso y la imagen
            {
                var state = Engine.Get().courses.GetActualCourseState(yid);
                if (state == null)
                    return;

                var nme = Engine.Get().courses.GetLocalizedName((Courses.CourseType)state.Course_type);

                nameText.text = LocaleManager.Truncate(nme, 22);
                courseImage.sprite = Engine.Get().courses.GetCourseIcon((Courses.CourseType)state.Course_type);
                courseImage.color = Color.white;

                thisCanvas.enabled = true;
                animatorArrow.Play("AvatarSlideArrowUp2", 0, 0);
            }
        }
        else if (playerStudying != null && playerStudying.youtuber.action == YoutuberController.YoutuberAction.CreateMusic)
        {
            float TopTime = playerStudying.youtuber.GetCreateMusicTime();
            // The progress is one minus the remaining time over the total time. A total of zero or
            // less is replaced by 1 to avoid dividing by zero. For example, 15 seconds remaining
            // out of 60 gives 0.75, shown as "75%".
            float p = 1.0f - playerStudying.youtuber.GetCreateCompositionRemainingTime() / (TopTime>0?TopTime:1);
            bar.fillAmount = p;
            progressText.text = ((int)(p * 100)) + "%";

            if (!thisCanvas.enabled) // Solo ponemos una vez el nombre del Curso y la imagen
            {
                var nme = LocaleManager.getLiteral("_progress_box_create_music");

                nameText.text = LocaleManager.Truncate(nme, 22);
                courseImage.sprite = createMusicIcon;
                courseImage.color = colorMusicIcon;

                thisCanvas.enabled = true;
                animatorArrow.Play("AvatarSlideArrowUp2", 0, 0);
            }
        }
    }

    /// <summary>
    /// Acts only while the canvas is shown. Update picks playerStudying again on the next frame.
    /// </summary>
    void Hide()
    {
        if (this.thisCanvas.enabled)
        {
            playerStudying = null;
            this.thisCanvas.enabled = false;
        }
    }
}
