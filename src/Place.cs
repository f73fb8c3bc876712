using System.Collections;
using UnityEngine;

/// <summary>
/// Base of every venue; cEnd waits for interview or vlog recordings to finish before leaving the
/// scene.
/// </summary>
public class Place : MonoBehaviour
{
    protected bool _hasended = false;

    public bool HasEnded
    {
        get
        {
            return _hasended;
        }
    }

    public virtual IEnumerator cSetup()
    {
        _hasended = false;

        yield break;
    }

    public virtual IEnumerator cEnd()
    {
        MiniGameController.CloseCurrentMinigame();

        _hasended = true;

        UIController.instance.uiGame.uiTopEvents.CheckHasToShow();

        bool can_end = true;
        // Polls once a second. can_end is reset on each pass, so the loop waits only while a
        // recording still blocks.
        do
        {
            can_end = true;
            if (Engine.Get() != null && Engine.Get().youtuber != null)
            {
                VideoMaker vm = Engine.Get().GetCurrentWorkingVideo(Engine.Get().youtuber.GetID());
                if (vm != null && vm.status == VideoMaker.EState.Recording)
                {
                    if (vm.videoType == VideoMaker.VideoType.Interview || vm.videoType == VideoMaker.VideoType.Vlog)
                        can_end = false;
                }
            }

            if (!can_end)
                yield return new WaitForSeconds(1f);
        }
        while (!can_end);

        // The completion screen (the event, the comments, the new friends) shows before the player leaves; loading the next
        // scene hides it.
        UIController.instance.ShowScreen(UIController.EPopup.EventComplete);
        yield return new WaitForSeconds(5f);

        if (Game.instanceLight != null)
        {
            Game.instance.loading = true;
            Game.currentEngine = Game.instance.GetEngine();
        }

        Game.instance.sQuickDissmiss();

        // Actes venues go on to the photocall scene; every other venue clears the pending party
        // and returns to the room.
        if (this is Actes)
        {
            Loader.LoadScene("Photocall Eventos");
        }
        else
        {
            Engine.Get().youtuber.SetFutureParty(null);
            Loader.LoadRoom();
        }

        yield break;
    }
}
