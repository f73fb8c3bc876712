/*
 * Handles eating at a fridge. Characters with an AI_Colaborator start a 100-point hunger refill at
 * once. Non-friends other than the first player, and the first player without auto-eat, get the
 * food screen. The first player on auto-eat eats the ordered food or a random owned one through
 * the engine. OnUpdate holds the body at the object's start point and spreads the rewards over
 * TIME_EATING seconds. When both rewards are filled it clears the action and saves; the next frame
 * plays freezer_out and returns to idle.
 */
using UnityEngine;
using DAO;
public class PlayerUseFreezerState : BasePlayerState {
	public float totalHungerReward;
	public float totalEnergyReward;
	public bool is_good = false;
	private float current;
	private float currentEnergy;
	public float hungerPerSecond;
	public float energyPerSecond;
	public bool isEating;
    /// <summary>
    /// Seconds over which StartIncrement spreads both rewards.
    /// </summary>
    const float TIME_EATING = 4.0f;
	TObject tObject;
	public PlayerUseFreezerState(PlayerStateManager m) : base(m) { }
	
	public override void OnEnterState()
	{
        isEating = false;
        tObject = manager.currentOrderQueue.targetObject;
        manager.currentObject = tObject;
        tObject.isBeingUsed = true;
        if (manager.currentOrderQueue.foodToEat != null)
        {
            manager.autoEat = true;
            manager.foodToEat = manager.currentOrderQueue.foodToEat;
        }
        
		manager.AnimatorSetBool("freezerBig",false);
		
		if(manager.isFriend)
		{
			if(manager.GetComponent<AI_Colaborator>()!=null)
			{
				PlayerStateManager manager_objeto = manager;
				(manager_objeto.currentState as PlayerUseFreezerState).totalHungerReward = 100;
				(manager_objeto.currentState as PlayerUseFreezerState).StartIncrement();
				
				manager.AnimatorSetTrigger("freezer_in");
			}
		}
		else 
		{
			if(manager.GetComponent<AI_Colaborator>()!=null)
			{
				PlayerStateManager manager_objeto =  manager;
				(manager_objeto.currentState as PlayerUseFreezerState).totalHungerReward = 100;
				(manager_objeto.currentState as PlayerUseFreezerState).StartIncrement();
				
				manager.AnimatorSetTrigger("freezer_in");
			}
			else if(manager == Game.instance.player[0] && !manager.autoEat || manager != Game.instance.player[0])
			{
				UIController.instance.ShowScreen(UIController.EPopup.Food);
			}
			else
			{
                if (manager.foodToEat == null)
                {
                    Food_datas ownedfoods = FoodDAO.GetOwnedFoods();
                    if (ownedfoods.Count > 0)
                    {
                        // Random.Range with int arguments excludes the upper bound, so the index
                        // stays within the non-empty list.
                        manager.foodToEat = ownedfoods[Random.Range(0, ownedfoods.Count)];
                    }
                }
                if (manager.foodToEat != null)
                {
                    Game.instance.GetEngine().EatFood(manager.foodToEat);
                }
                // With no ordered food and no owned food to pick, the action is cancelled.
                if (manager.foodToEat == null)
                {
                    manager.CancelCurrentAction();
                }
			}
			
		}
		
		manager.chrMoveto.Disable();
		Engine.Get().tutorial.CancelPostTutorial(TutorialManager.PostTutorial.ComerNevera);
	}
	
	public override void OnExitState()
	{
        manager.autoEat = false;
        manager.foodToEat = null;
        tObject.isBeingUsed = false;
        manager.chrMoveto.MakeAgent ();
    }
	
	public override void OnUpdate()
	{
		Vector3 pos = (tObject as TActionObject).trStart.position;
		manager.transform.position = Vector3.Lerp(manager.transform.position, pos, Time.deltaTime * 5f) ;
		
		Quaternion rot = Quaternion.LookRotation((tObject as TActionObject).trStart.forward);
		manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, rot, Time.deltaTime * 20f);
		
		if(manager.currentAction == EPlayerActions.PA_None)
		{
			manager.AnimatorSetTrigger("freezer_out");
			manager.ChangeState(EPlayerStates.PS_Idle);
			return;
		}
		
		if(isEating)
		{
			float total_hunger  = hungerPerSecond * Time.deltaTime;
			current +=total_hunger;
			if(current>totalHungerReward)
			{
				// The last step is trimmed so the total given equals the reward, e.g. with reward
				// 100 and 98 already given, a step of 5 pushes current to 103 and the step becomes
				// 2.
				total_hunger = totalHungerReward-(current-total_hunger);			
			}

            manager.youtuber.Eat(total_hunger);


            float total_energy = energyPerSecond * Time.deltaTime;
			currentEnergy +=total_energy;
			if(currentEnergy>totalEnergyReward)
			{
                total_energy = totalEnergyReward - (currentEnergy - total_energy);				
			}
			manager.youtuber.Sleep (total_energy);

			// Eating stops only when hunger and energy are both done, each either by reaching its
			// reward or by the stat reaching 99.99.
			if(current>=totalHungerReward || manager.youtuber.hunger>=99.99f)
			{
				if(currentEnergy>=totalEnergyReward || manager.youtuber.energy>= 99.99f)
				{
					manager.currentAction = EPlayerActions.PA_None;
					isEating = false;
					Game.instance.GetEngine().save();
				}
			}
		}
	}

	public void StartIncrement()
	{
		// e.g. a hunger reward of 100 over 4 seconds gives 25 per second.
		hungerPerSecond = totalHungerReward/TIME_EATING;
		energyPerSecond = totalEnergyReward/TIME_EATING;
		
		current = 0;
		currentEnergy = 0;
		
		isEating = true;
	}
	
}
