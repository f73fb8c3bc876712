/*
 * Steers a photocall guest from Update. On the first frame it records its position and the first
 * TPoseFor object. After that, a guest holding a drink drinks, and an idle or drinking guest
 * builds up a wait of real seconds until nextTime. It then rolls for an action: walking near the
 * start point, posing when nobody poses, talking to the nearest free friend, or a rare hug. Each
 * Go method resets the wait and draws a new nextTime. A pending PA_Goto blocks all decisions until
 * it ends.
 */
using UnityEngine;
using UnityEngine.AI;

public class AI_Photocall : AI_Base
{

	Vector3 startingPosition;

	public bool startPosing = false;
	bool once = false;

	float timeWait = 0;
	float nextTime;

	TPoseFor obj;

	public override void Init()
	{
		base.Init();
		once = false;

		timeWait = 0;
		// The first decision comes between 1 and 100 real seconds after Init.
		nextTime = Random.Range(1f, 100f);
	}

	private void Update()
	{
		if (Game.instance.loading || Game.instance.GetEngine().game_paused) { return; }

		if (!once)
		{
			startingPosition = manager.transform.position;
			obj = Game.instance.tObjects.Find(o => o is TPoseFor) as TPoseFor;
			once = true;
			
		}
		else
		{
			if(manager.currentAction == EPlayerActions.PA_Goto)
            {
				return;
            }

			// startPosing is a one-shot request. It moves the walking centre to a fixed point,
			// tries a pose if the guest is free, and is then cleared.
			if (startPosing)
			{
				startingPosition = new Vector3(-5.15f, 0, -3f);
				if (manager.currentAction == EPlayerActions.PA_None)
				{
					GoPhoto();
				}
				startPosing = false;
			}
			else
			{
				if (manager.hasDrink && manager.currentAction == EPlayerActions.PA_None && manager.currentStateEnum == EPlayerStates.PS_Idle)
				{	
					OrderQueue queue = new OrderQueue(EOrderActions.OA_None, manager, null);
					queue.wantedState = EPlayerStates.PS_Drink;

					manager.currentOrderQueue = queue;
					manager.currentAction = EPlayerActions.PA_RelaxDrink;
					
					return;
				}
				else if ((manager.currentStateEnum == EPlayerStates.PS_Idle && manager.currentAction == EPlayerActions.PA_None) 
					|| (manager.currentStateEnum == EPlayerStates.PS_Drink && manager.currentAction == EPlayerActions.PA_RelaxDrink))
				{

					// Time.deltaTime counts real seconds here, unlike the engine delta time used
					// by the other visitors.
					timeWait += Time.deltaTime;

					if (timeWait >= nextTime)
					{
						// Walk has 1/2 chance. Pose has 1/6 when nobody is posing. Talk has 1/4
						// otherwise, or 1/6 if a pose was possible. When every roll fails,
						// timeWait stays past nextTime, so the guest rolls again on the next
						// frame.
						if(Random.Range(0,2) == 0)
                        {
							GoWalk();
						}
						else 
						{ 
							if(obj.GetCurrentPosingCount() == 0 && Random.Range(0,3) == 0)
                            {
								GoPhoto();
							}
							else
							{
								if(Random.Range(0,2) == 0)
                                {
									GoTalkToSomeone();
                                }
                                else
                                {
									if(Random.Range(0,4) == 0)
                                    {
										EasterEggsuperKiss();
                                    }
                                }								
							}
						}
					}
				}
				else if (manager.currentStateEnum == EPlayerStates.PS_Pose && manager.currentAction == EPlayerActions.PA_Pose)
				{
					// While posing, the same timer ends the pose by sending the guest for a walk.
					timeWait += Time.deltaTime;
					if (timeWait >= nextTime)
					{
						GoWalk();
					}
				}
			}
		}
		
	}

	/// <summary>
	/// Returns the nearest other friend who is idle or drinking, or null when none qualifies.
	/// </summary>
	PlayerStateManager GetBuddyDoingNothing()
    {
		PlayerStateManager friend = null;
		float distance = 10000000;

		for(int i = 0; i < Game.instance.friends.Count; i++)
        {
			if(Game.instance.friends[i] == manager)
            {
				continue;
            }

			//Obtenemos amigos con los que se puede hablar
			if( Game.instance.friends[i].currentStateEnum == EPlayerStates.PS_Idle || Game.instance.friends[i].currentStateEnum == EPlayerStates.PS_Drink)
            {
				float dist = Vector3.Distance(manager.transform.position, Game.instance.friends[i].transform.position);

				if(dist < distance)
                {
					distance = dist;
					friend = Game.instance.friends[i];
				}
            }

		}

		return friend;
    }

	private void EasterEggsuperKiss()
	{
		// The timer is reset even when no friend is found, so the next decision waits another 10
		// to 12 seconds.
		timeWait = 0;
		nextTime = Random.Range(10f, 12f);

		PlayerStateManager friend = GetBuddyDoingNothing();

		if (friend != null && manager != null)
		{
			TPlayer target = friend.GetComponentInChildren<TPlayer>();

			// The order is built around the friend's PlayerStateManager, with the friend's child
			// TPlayer as the target. The hug state and action are then set on this guest's
			// manager.
			OrderQueue queue = new OrderQueue(EOrderActions.OA_None, friend, target, true, PlayerTalkState.ETalkSubject.None, 1);
			manager.currentOrderQueue = queue;
			manager.targetPlayer = queue.targetPlayer;
			manager.currentOrderQueue.targetObject = target;
			manager.currentOrderQueue.wantedState = EPlayerStates.PS_Hug;
			manager.currentAction = EPlayerActions.PA_Hug_Interaction;

			manager.playerIsActive = true;
		}
	}

	private void GoTalkToSomeone()
    {
		timeWait = 0;
		// Resets the wait before looking for someone to talk to.
		nextTime = Random.Range(45f, 12f);

		PlayerStateManager friend = GetBuddyDoingNothing();

		if(friend != null && manager != null)
        {
			TPlayer target = friend.GetComponentInChildren<TPlayer>();

			OrderQueue queue = new OrderQueue(EOrderActions.OA_None, friend, target, true, PlayerTalkState.ETalkSubject.None, 1);
			manager.currentOrderQueue = queue;
			manager.talkSubject = queue.talkSubject;
			manager.targetPlayer = queue.targetPlayer;
			manager.currentOrderQueue.targetObject = target;
			manager.currentOrderQueue.wantedState = EPlayerStates.PS_Talk;
			manager.currentAction = EPlayerActions.PA_Talk_Interaction;

			manager.playerIsActive = true;
		}
	}

	private void GoPhoto()
    {
        // If someone is already posing, the guest only postpones its next decision by 10 to 20
        // seconds.
        if (obj.GetCurrentPosingCount() > 0)
        {
	        timeWait = 0;
	        nextTime = Random.Range(10f, 20f);
	        return;
	    }
        
		timeWait = 0;
		// The pose lasts 4 to 10 seconds before the posing branch in Update sends the guest
		// walking.
		nextTime = Random.Range(4f, 10f);


		OrderQueue queue = new OrderQueue(EOrderActions.OA_None, manager, obj);
		manager.currentOrderQueue = queue;
		manager.currentOrderQueue.wantedState = EPlayerStates.PS_Pose;
		manager.currentAction = EPlayerActions.PA_Pose;
	}

	private void GoWalk()
    {
		timeWait = 0;
		nextTime = Random.Range(-5f, 120f);

		// Zeroing y shortens the vector. For example, (0.6, 0.8, 0) scaled by 1.5 gives (0.9, 1.2,
		// 0), which becomes (0.9, 0, 0). The horizontal offset therefore ranges from 0 to 2.
		Vector3 offset = Random.onUnitSphere * Random.Range(1f, 2f);
		offset.y = 0;

		Vector3 randomDirection = startingPosition + offset;
		Debug.DrawRay(randomDirection, Vector3.up, Color.red, 5);

		// The random point is snapped to the NavMesh within 1 unit. If nothing is found, no order
		// is given, but the timer has already been reset.
		if (NavMesh.SamplePosition(randomDirection, out NavMeshHit hit, 1f, NavMesh.AllAreas))
		{
			OrderQueue queue = new OrderQueue(EOrderActions.OA_None, manager, floor, hit.position);
			manager.currentOrderQueue = queue;
			manager.currentOrderQueue.targetPosition = hit.position;
			manager.currentOrderQueue.wantedState = EPlayerStates.PS_Idle;
			manager.didUpdateGoToPosition = true;

			manager.currentAction = EPlayerActions.PA_Goto;
		}
	}
}
