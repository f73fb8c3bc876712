/*
 * Runs closet mode at the object named by the current order. Entry plays the dressing idle only
 * when coming from idle or walk. It then switches to closetCamera, prepares any MirrorEffect on
 * the object, freezes movement, opens the Closet screen and starts a coroutine that eases the
 * character onto trStart. The state lasts while currentAction is PA_UseCloset. Exit undoes each
 * step: main camera, mirror release, stand idle, agent movement, screen hidden and coroutine
 * stopped.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayerClosetUseState : BasePlayerState
{
	public PlayerClosetUseState(PlayerStateManager m) : base(m)
	{
	}

	public override void OnEnterState()
	{
		this.tObject = this.manager.currentOrderQueue.targetObject;
		if (this.manager.previousStateEnum == EPlayerStates.PS_Idle || this.manager.previousStateEnum == EPlayerStates.PS_Walk)
		{
			this.manager.AnimatorPlay("Base Layer.Cloth.anim_dressing_idle", 0, 0f);
		}
		Game.instance.cameras.SetCamera(Game.instance.cameras.closetCamera);
		this.mirrorEffect = this.tObject.gameObject.GetComponentInChildren<MirrorEffect>();
		// MirrorEffect is optional; a closet without one skips Prepare here and Release on exit.
		if (this.mirrorEffect)
		{
			this.mirrorEffect.Prepare();
		}
		this.manager.chrMoveto.Disable();
		UIController.instance.ShowScreen(UIController.EPopup.Closet, null);
		Debug.Log("entrando en el estado closet");
		// The coroutine runs on UIController.instance and is stored so OnExitState can stop it
		// there. Without that, it would keep moving the character after the state ends.
		this.repositionRoutine = this.reposicionar();
		UIController.instance.StartCoroutine(this.repositionRoutine);
	}

	public override void OnExitState()
	{
		Game.instance.cameras.SetMainCamera();
		if (this.mirrorEffect)
		{
			this.mirrorEffect.Release();
		}
		this.manager.AnimatorPlay("Base Layer.Idle.anim_stand_idle", 0, 0f);
		this.manager.chrMoveto.MakeAgent();
		UIController.instance.HideActiveScreen(true);
		if (this.repositionRoutine != null)
		{
			UIController.instance.StopCoroutine(this.repositionRoutine);
		}
	}

	public override void OnUpdate()
	{
		if (this.manager.currentAction == EPlayerActions.PA_UseCloset)
		{
			return;
		}
		this.manager.ChangeState(EPlayerStates.PS_Idle);
	}

	private IEnumerator reposicionar()
	{
		Vector3 wantedPos = (this.tObject as TActionObject).trStart.position;
		Quaternion wantedRot = Quaternion.LookRotation((this.tObject as TActionObject).trStart.forward);
		// Vector3.Equals compares exactly, so the loop ends only when the lerp lands exactly on
		// wantedPos or when OnExitState stops the coroutine.
		while (!this.manager.transform.position.Equals(wantedPos))
		{
			this.manager.transform.position = Vector3.Lerp(this.manager.transform.position, wantedPos, Time.deltaTime * 10f);
			this.manager.transform.rotation = Quaternion.Lerp(this.manager.transform.rotation, wantedRot, Time.deltaTime * 10f);
			yield return null;
		}
		yield break;
	}

	private TObject tObject;

	private MirrorEffect mirrorEffect;

	private IEnumerator repositionRoutine;
}
