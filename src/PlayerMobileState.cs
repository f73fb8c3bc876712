/*
 * Phone state for the character. On entry from idle, walk, selfie or tweet, it looks for a TMobile
 * that no other player is using and whose group and platform are among the purchased platforms,
 * and makes it the queue target. Once the no-arm idle animation settles, it does one of three
 * things: attaches a selfie photo to a new message, switches the first player to the selfie state,
 * or shows the mobile screen. Leaving the Mobile action hides the screen.
 */
using System;
using UnityEngine;

public class PlayerMobileState : BasePlayerState
{
	public PlayerMobileState(PlayerStateManager m) : base(m) 
	{
	}

	public override void OnEnterState()
	{
		manager.AnimatorResetTrigger("mobile_out");

		if (manager.previousStateEnum == EPlayerStates.PS_Idle || manager.previousStateEnum == EPlayerStates.PS_Walk || manager.previousStateEnum == EPlayerStates.PS_Selfie || manager.previousStateEnum == EPlayerStates.PS_Tweet) 
		{
			_once = false;

			// Each owned-platform row is matched by group and platform; mobile stays null when no
			// TMobile matches.
			DAO.Gaming_platforms_owneds gpo = GamingPlatformDAO.GetPlatformsOwned(StoreDAO.PuchaseState.Purchased);

			TGenericConsole mobile = null;
			mobile = Game.instance.tObjects.Find(obj =>
				obj is TMobile
				&& !Game.instance.CheckIfAnyPlayerIsWillBeUsing(obj, manager)
				&& (gpo.Find(p =>
				p.Id_group == obj.GetGroup() && p.Id_platform == (int)(obj as TMobile).platform) != null
				)
			) as TGenericConsole;

			if(this.manager.currentOrderQueue != null)
			{
				this.manager.currentOrderQueue.targetObject = mobile;
				this.manager.AnimatorSetBool("play_mobile", false);
			}

			// Coming from a selfie skips the mobile_in trigger.
			if(manager.previousStateEnum != EPlayerStates.PS_Selfie)
				manager.AnimatorSetTrigger ("mobile_in");

			Game.instance.cameras.SetMainCamera (false);
		}
	}

	public override void OnExitState()
	{
		// screen goes back to Wall on exit, so the next entry shows the mobile screen unless
		// screen is set again.
		this.screen = UIMobileDevice.ScreenType.Wall;
	}

	public override void OnUpdate()
	{
		AnimatorStateInfo info = manager.root_animator_player.GetCurrentAnimatorStateInfo (0);

		if (manager.currentAction == EPlayerActions.PA_Mobile) 
		{
			if (info.IsName("anim_mobil_idle_noArm") && !_once && !manager.root_animator_player.IsInTransition(0))
			{
				_once = true;

				if (manager.previousStateEnum == EPlayerStates.PS_Selfie && UIController.instance.selfieCamera.photo != null)
				{
					UIMobileDevice phone = (UIMobileDevice)UIController.instance.GetScreen (UIController.EPopup.Mobile);
					// Random.Range with int arguments excludes the upper bound, so the literal
					// suffix is 1 to 5.
					phone.PrepareNewMessage (LocaleManager.getLiteral ("_social_selfie_random_message_" + UnityEngine.Random.Range (1, 6)), UIController.instance.selfieCamera.photo, false);
				}
				else if (screen == UIMobileDevice.ScreenType.Selfie)
				{
					// This switches player[0], which may not be this manager.
					Game.instance.player [0].ChangeState (EPlayerStates.PS_Selfie);
				}
				else
				{
					UIController.instance.ShowScreen(UIController.EPopup.Mobile);
				}
			}
		}
		else
		{
			UIController.instance.HideScreen(UIController.EPopup.Mobile);
		}
	}
	
	private bool _once;
	public UIMobileDevice.ScreenType screen;
}
