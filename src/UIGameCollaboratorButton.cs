/*
 * Drives one collaborator slot in the in-game roster. Init binds a slot index and a youtuber (or
 * none), loads its avatar through a callback, refreshes the status badges and subscribes to
 * player-change input. Update re-runs UpdateAlerts about once a second after the game has loaded,
 * so the working and video-ended boxes follow the youtuber's current video or course.
 * OnSelectButton runs on a click or on an InputEventManager player change whose id equals the slot
 * index. It selects the youtuber, pans the main camera to its character, and opens a pending video
 * result or course result. UpdateSelectState is called with the id of the selected player to set
 * the highlight and whether the button can be clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameCollaboratorButton : MonoBehaviour
{
    public Button button;

    public Image avatar;
    public Sprite emptyAvatar;

    public GameObject workingbox;
    public GameObject videoEndedbox;

    /// <summary>
    /// Slot position, not a youtuber id: it is compared with the id from OnPlayerChange and passed
    /// to SelectYoutuberAt.
    /// </summary>
    int index = 0;
    YoutuberController youtuber = null;

    public GameObject selectedImage; //this must have a color overlay to say which section is selected

    /// <summary>
    /// Countdown in seconds; starting at 1 means the first periodic refresh comes about a second
    /// after the game has loaded.
    /// </summary>
    private float timeCount = 1.0f;

    public void Init(int _index, YoutuberController _youtuber, UIUserInfo _parent)
    {
        index = _index;
        youtuber = _youtuber;

        if (youtuber != null)
        {
            // The photo is delivered through a callback, so avatar is checked again at that point
            // before the sprite is assigned.
            Game.instance.youtubeGen.GetPhoto(_youtuber, delegate (Sprite photo, UnityEngine.Object data)
            {
                if (avatar != null)
                    avatar.sprite = photo;

            });
        }
        else
        {
            // An empty slot shows the placeholder sprite instead of a photo.
            avatar.sprite = emptyAvatar;
        }

        UpdateAlerts();

        gameObject.SetActive(true);
        // Paired with the removal in OnDisable, so a disabled slot ignores player changes.
        InputEventManager.OnPlayerChange += OnCollabChange;
    }

    public void OnDisable()
    {
        InputEventManager.OnPlayerChange -= OnCollabChange;
    }

    /// <summary>
    /// The incoming id is matched against the slot index, not against the youtuber's id.
    /// </summary>
    void OnCollabChange(int id)
    {
        if (index == id)
        {
            OnSelectButton();
        }
    }

    public void Update()
    {
        if (Game.instance.loaded)
        {
            // The timer only counts down while it is non-negative. Once it drops below zero the
            // alerts refresh and the timer resets to 1 second, so at 60 fps a refresh happens
            // roughly every 60 frames.
            if (timeCount < 0.0f)
            {
                UpdateAlerts();
                timeCount = 1.0f;
            }
            else timeCount -= Time.deltaTime;
        }
    }

    public bool IsActive()
    {
        return youtuber != null;
    }

    public void OnSelectButton()
    {
        if (Game.instance.loading)
            return;

        // Selection is ignored while any screen or popup is open, so a second result screen cannot
        // be stacked on top.
        if (UIController.instance.IsThereScreenVisible() || UIController.instance.IsTherePopupVisible()) return;

        // Acts only when the slot has a youtuber and Loader.IsInHouse() is true.
        if (youtuber != null && Loader.IsInHouse())
        {
            Engine.Get().SelectYoutuberAt(index);

            PlayerStateManager colabPSM = Game.instance.GetPlayerInSceneWithId(youtuber.GetID());
            if (colabPSM != null && Game.instance.cameras.GetActiveCamera() == Game.instance.cameras.mainCamera)
            {
                // The camera's forward vector is flattened onto the horizontal plane and
                // normalized. The new center is half a unit beyond the character in that
                // direction. For example, forward (0,-0.7,0.7) becomes (0,0,1), so the center is
                // the character position plus (0,0,0.5).
                Vector3 cameraDirection = Game.instance.cameras.mainCamera.transform.forward;
                cameraDirection.y = 0;
                Game.instance.cameras.mainCamera.GetComponent<CameraMove>().MoveTowardsNewCenter(colabPSM.transform.position + cameraDirection.normalized * 0.5f, 0.0f, true, -1, 2.0f);

                // Switches the visible floor to the one the character is on.
                Game.instance.SetCurrentFloor(colabPSM.currentFloor);
                if (youtuber != null)
                {
                    VideoMaker workingVideo = Engine.Get().GetCurrentWorkingVideo(youtuber.GetID());
                    if (workingVideo != null)
                    {
                        // A current video takes priority: a course result is considered only when
                        // the youtuber has no working video at all.
                        if (workingVideo.status == VideoMaker.EState.Pending)
                        {
                            Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.SeleccionarColaborador);
                            UIController.instance.ShowVideoResult(workingVideo);
                        }
                    }
                    else if (Engine.Get().courses.GetIsCoursePending(youtuber.GetID()))
                    {
                        UICourseResult.yid = youtuber.GetID();
                        UIController.instance.ShowScreen(UIController.EPopup.CourseResults);
                    }
                }
            }
        }
    }

    public void Select()
    {
        button.interactable = true;
    }

    public void UpdateSelectState(int otherId)
    {
        // IsActive() is the same null check, so an empty slot is never highlighted.
        if (youtuber == null || !IsActive())
        {
            selectedImage.SetActive(false);
            return;
        }

        // Only the slot whose youtuber id matches is highlighted; the button stays clickable
        // either way.
        if (otherId != youtuber.GetID())
        {
            selectedImage.SetActive(false);
            button.interactable = true;
        }
        else
        {
            selectedImage.SetActive(true);
            button.interactable = true;
        }

        // With no player instance for this id, the slot is unhighlighted and made unclickable,
        // overriding the branch above.
        if (Game.instance.GetPlayerFromId(youtuber.GetID()) == null)
        {
            selectedImage.SetActive(false);
            button.interactable = false;
        }
    }

    public void UpdateAlerts()
    {
        if (Game.instance.loaded == false)
            return;

        // The working video decides first: Pending lights videoEndedbox, Recording or Editing
        // lights workingbox. Only when there is no video does the course state apply: Coursing
        // counts as working, and a pending course result lights videoEndedbox.
        bool hasVideoPending = false, isWorking = false;

        if (youtuber != null)
        {
            VideoMaker workingVideo = Engine.Get().GetCurrentWorkingVideo(youtuber.GetID());
            if (workingVideo != null)
            {
                if (workingVideo.status == VideoMaker.EState.Pending)
                {
                    hasVideoPending = true;
                }
                else if (workingVideo.status == VideoMaker.EState.Recording || workingVideo.status == VideoMaker.EState.Editing)
                {
                    isWorking = true;
                }
            }
            else
            {
                if (youtuber.action == YoutuberController.YoutuberAction.Coursing)
                    isWorking = true;
                else if (Engine.Get().courses.GetIsCoursePending(youtuber.GetID()))
                {
                    hasVideoPending = true;
                }
            }
        }

        // SetActive is called only when the state actually changes.
        if (videoEndedbox.activeSelf != hasVideoPending)
            videoEndedbox.SetActive(hasVideoPending);

        if (workingbox.activeSelf != isWorking)
            workingbox.SetActive(isWorking);
    }
}
