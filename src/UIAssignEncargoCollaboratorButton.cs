/*
 * Fills one collaborator slot in the assignment pop-up and forwards a press on it to the parent.
 * Init either shows an empty slot or shows the collaborator's name and photo. It disables the
 * button while the collaborator is busy with a video or is angry.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAssignEncargoCollaboratorButton : MonoBehaviour
{
    public Button button;
    public Image avatar;
    public Text nameText;
    public GameObject filledAvatar;
    public GameObject emptyAvatar;

    public GameObject workingBox;

    YoutuberController youtuber = null;
    UIAssignEncargo parent;

    public void Init(YoutuberController _youtuber, UIAssignEncargo _parent)
    {
        youtuber = _youtuber;
        parent = _parent;

        if (youtuber != null)
        {
            emptyAvatar.SetActive(false);
            filledAvatar.SetActive(true);

            VideoMaker video = Engine.Get().GetCurrentWorkingVideo(youtuber.GetID());
            PlayerStateManager player = Game.instance.GetPlayerFromId(youtuber.GetID(), false);
            // Busy means a video the collaborator is working on, in the house, that is not set to
            // publish as soon as possible and whose status forbids starting a new video. A pending
            // video for the same collaborator locks the slot too.
            bool busy = video != null && Loader.IsInHouse() && video.data.Publish_asap == 0 && !VideoMaker.CanCreateNewVideo(video.status);
            bool pendingVideoCreation = Loader.IsInHouse() && video != null && video.data.Id_youtuber == youtuber.GetID() && video.status == VideoMaker.EState.Pending && video.data.Publish_asap == 0;
            if (!busy && !pendingVideoCreation && player.currentAction != EPlayerActions.PA_StandAngry)
            {
                button.interactable = true;
                workingBox.SetActive(false);
            }
            else
            {
                button.interactable = false;
                workingBox.SetActive(true);
            }
            // Avatar
            Game.instance.youtubeGen.GetPhoto(youtuber, (photo, data) =>
            {
                if (avatar != null) avatar.sprite = photo;
            }, null);

            nameText.text = youtuber.name;
        }
        else
        {
            emptyAvatar.SetActive(true);
            filledAvatar.SetActive(false);
        }

        gameObject.SetActive(true);
    }

    public bool IsActive()
    {
        return youtuber != null;
    }

    /// <summary>
    /// Empty slots do nothing. Otherwise the press writes the id into the parent and starts the
    /// assignment at once.
    /// </summary>
    public void OnSelectButton()
    {
        if (youtuber != null)
        {
            // callback cuando se pinche en cada boton
            parent.colaboratorSelectedId = youtuber.GetID();
            parent.Assign();
        }
    }
}
