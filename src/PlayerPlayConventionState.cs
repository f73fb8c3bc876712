/*
 * Puts the player into the convention play animation and hands them a hidden console.
 */
using UnityEngine;


public class PlayerPlayConventionState : BasePlayerState
{
	public PlayerPlayConventionState(PlayerStateManager m) : base(m)
	{
	}

	public override void OnEnterState()
	{
		manager.AnimatorSetTrigger("toPlayConvention");

		//Cargar la consola
		GameObject go = Engine.Get().objectsLoader.CreateConsole(GamingPlatformDAO.GamingPlatform.ConsoleB3G5);
		go.SetActive(false);
		// The loaded console is cloned ten units below the origin and kept inactive; its
		// ConsolePlay component then grabs it for this player.
		go = GameObject.Instantiate(go, Vector3.zero - Vector3.up * 10, Quaternion.identity) as GameObject;
		go.SetActive(false);
		ConsolePlay consolePlay = go.GetComponent<ConsolePlay>();
		consolePlay.Grab(manager);
	}

	public override void OnExitState()
	{
		if(manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsName("anim_convention_play_idle"))
	 		manager.AnimatorSetTrigger("exitSubstate");
	}

	public override void OnUpdate()
	{
		if(manager.currentAction != EPlayerActions.PA_PlayConvention)
		{
			manager.ChangeState(EPlayerStates.PS_Idle);
		}
	}

}
