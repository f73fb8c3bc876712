/*
 * While enabled, maps the OK input to taking a selfie and the cancel input to leaving selfie mode.
 * During a party, taking a photo also records a photo action for the event's friend relations
 * before the camera shoots.
 */
using UnityEngine;


public class UISelfieScreen : UIGenericScreen
{
    /// <summary>
    /// Handlers are added on every enable and removed in OnDisable, so they don't stack.
    /// </summary>
    public void OnEnable()
    {
        InputEventManager.OnOK += OnTakePhoto;
        InputEventManager.OnCancel += OnCancel;
    }
    public override void OnDisable()
    {
        base.OnDisable();

        InputEventManager.OnOK -= OnTakePhoto;
        InputEventManager.OnCancel -= OnCancel;
    }

    public override void In(delegate_InFinished callback = null)
    {
        base.In();

        if (callback != null)
            callback();
    }

    public override void Out(delegate_OutFinished callback = null)
    {
        base.Out();

        if (callback != null)
            callback();
    }

    public void OnCancel()
    {
        UIController.instance.selfieCamera.DeactivateSelfie();
    }

    public void OnTakePhoto()
    {
        // Either party flag counts; the eventController check skips the relation action when there
        // is no event controller.
        if (Game.instance.isPartyOutside || Game.instance.isParty)
        {
            if(Game.instance.GetEngine().eventController != null){
                Game.instance.GetEngine().eventController.AddRelationAction(FriendData.EFriendActions.PostPhoto);
            }
        }

        UIController.instance.selfieCamera.TakePhoto();
        SoundManager.playSound("selfie");
    }


}
