/*
 * Turns pointer presses on on-screen fire, left and right buttons into input flags on a
 * MiniGameInvadersPlayer. The player must be attached through SetMinigameInvadersPlayer before any
 * pointer event arrives; until then each event only logs a warning. Pointer-down sets the flag for
 * this button's type, pointer-up clears it, and a click sets the movement flags again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MinigameSpaceInvadersHandler : MinigameBaseHandler {

	/// <summary>
	/// Stays null until SetMinigameInvadersPlayer is called, and every pointer handler checks it
	/// first.
	/// </summary>
	MiniGameInvadersPlayer miniGameInvadersPlayer = null;

	public MinigameSpaceInvadersHandler()
	{
	}

	public void SetMinigameInvadersPlayer(MiniGameInvadersPlayer invadersPlayer)
	{
		miniGameInvadersPlayer = invadersPlayer;
	}

	//Virtual methods

	public override void OnPointerDown (PointerEventData eventData) {
		base.OnPointerDown(eventData);

		if (miniGameInvadersPlayer != null) {
			if (buttonType == HandlerButtonType.HBT_FIRE)
				miniGameInvadersPlayer.Fire_ = true;
			if (buttonType == HandlerButtonType.HBT_LEFT)
				miniGameInvadersPlayer.Left = true;
			if (buttonType == HandlerButtonType.HBT_RIGHT)
				miniGameInvadersPlayer.Right = true;
		} else {
			Debug.LogWarning("miniGameInvadersPlayer null in " + gameObject.name + "type " + buttonType.ToString());
		}
	}

	public override void OnPointerUp (PointerEventData eventData) {
		base.OnPointerUp(eventData);
		
		if (miniGameInvadersPlayer != null) {
			if (buttonType == HandlerButtonType.HBT_FIRE)
			{
				// Releasing fire clears Fired as well as Fire_, while pressing only ever sets
				// Fire_.
				miniGameInvadersPlayer.Fire_ = false;
				miniGameInvadersPlayer.Fired = false;
			}
			if (buttonType == HandlerButtonType.HBT_LEFT)
				miniGameInvadersPlayer.Left = false;			
			if (buttonType == HandlerButtonType.HBT_RIGHT)
				miniGameInvadersPlayer.Right = false;			
		} else {
			Debug.LogWarning("miniGameInvadersPlayer null in " + gameObject.name + "type " + buttonType.ToString());
		}
	}

	public override void OnPointerClick (PointerEventData eventData) {
		base.OnPointerClick(eventData);

		if (miniGameInvadersPlayer != null) {
			// Unity raises the click after pointer-up on the same object, so a tap ends with Left
			// or Right set back to true; fire is not handled here.
			if (buttonType == HandlerButtonType.HBT_LEFT)
				miniGameInvadersPlayer.Left = true;			
			if (buttonType == HandlerButtonType.HBT_RIGHT)
				miniGameInvadersPlayer.Right = true;			
		} else {
			Debug.LogWarning("miniGameInvadersPlayer null in " + gameObject.name + "type " + buttonType.ToString());
		}
	}
}
