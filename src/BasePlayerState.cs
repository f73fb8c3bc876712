/*
 * Base class for player states owned by a PlayerStateManager. The manager calls OnEnterState,
 * OnUpdate and OnExitState, and the base versions of OnEnterState and OnUpdate save the current
 * yaw that RotateUpdate later uses to estimate turning speed. The helper checks read layer 0 of
 * the root animator to see whether the player is idle, not in a transition and, optionally, facing
 * a target.
 */
using UnityEngine;

public class BasePlayerState 
{
    public PlayerStateManager			manager;
    /// <summary>
    /// Yaw in degrees saved on entering the state and at each base OnUpdate. If an override skips
    /// the base call, this value keeps its last saved yaw.
    /// </summary>
    private float						lastRotationY;
    protected Transform transform { get { return manager.transform; } }
	public BasePlayerState(PlayerStateManager _manager)
	{
		manager = _manager; // Get the manager for our stuff
	}
	
	public virtual void OnUpdate()
	{
        lastRotationY = manager.transform.eulerAngles.y;
	}
	
	public virtual void OnEnterState()
	{
        lastRotationY = manager.transform.eulerAngles.y;
		// The initialization for this state
	}
	
	public virtual void OnExitState()
	{
		// The cleanup for the state
	}

    /// <summary>
    /// Needs a layer 0 state tagged "idle" that is not transitioning. With a target, the player
    /// must also face it to within about 18 degrees (dot &gt;= 0.95, cos 18° ≈ 0.951), unless the
    /// state is tagged "butaca_idle". Zeroing dir.y keeps a height difference from lowering the
    /// dot.
    /// </summary>
    public bool ReadyToStartAnimation(PlayerStateManager targetPlayer = null)
    {
        AnimatorStateInfo info = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
        bool front = true;
        if (targetPlayer!=null && !info.IsTag("butaca_idle"))
        {
            Vector3 dir = targetPlayer.transform.position - manager.transform.position;
            dir.y = 0;
            float dot = Vector3.Dot(manager.transform.forward, dir.normalized);

            front = dot >= 0.95f;
        }
        return info.IsTag("idle") && !manager.root_animator_player.IsInTransition(0) && front;

    }

    public bool ReadyToStartDuo()
    {
        if(manager == null || manager.root_animator_player == null)
        {
            return false;
        }
        AnimatorStateInfo info = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
        bool front = true;
        return info.IsTag("idle") && !manager.root_animator_player.IsInTransition(0) && front && manager.currentStateEnum.ToString().Contains("Duo");

    }

    /// <summary>
    /// Call once per frame until it returns true. Each call lerps a fraction of 10×deltaTime toward
    /// the target and snaps once |dot| &gt; 0.99. Until then it eases "velx" toward the yaw rate;
    /// for example, 2 degrees of yaw since the last update at deltaTime 0.02 gives 100 degrees per
    /// second.
    /// </summary>
    public bool RotateUpdate(Quaternion wantedRotation)
    {
        manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, wantedRotation, Time.deltaTime * 10.0f);

        float dot = Mathf.Abs(Quaternion.Dot(Quaternion.LookRotation(manager.transform.forward), wantedRotation));
        if (dot > 0.99f)
        {
            manager.transform.rotation = wantedRotation;
            return true;
        }


        float rotVel = 0.0f;
        if (Time.deltaTime != 0.0f)
        {
            rotVel = (manager.transform.eulerAngles.y - lastRotationY) / Time.deltaTime;
        }
        manager.root_animator_player.SetFloat("velx", Mathf.Lerp(manager.root_animator_player.GetFloat("velx"), rotVel, Time.deltaTime * 6.0f));
        
        return false;
    }

    /// <summary>
    /// Clears the action and sends the manager to idle. If the object has an AI_Base, it also sets
    /// forceMove on it.
    /// </summary>
    protected void ForceEndState(PlayerStateManager pManager)
    {
        pManager.currentAction = EPlayerActions.PA_None;
        pManager.ChangeState(EPlayerStates.PS_Idle);
        AI_Base npc = pManager.GetComponent<AI_Base>();
        if(npc!=null)
        {
            npc.forceMove = true;
        }
    }
}
