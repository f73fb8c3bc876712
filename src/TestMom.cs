/*
 * Checks each frame until Game.instance is loaded and not loading, then spawns the
 * Player_final_mom prefab once at the door entrance. The new character becomes a friend with
 * youtuberID 201 a frame after instantiation, and its nav agent and uiBubble are enabled after
 * Initialize. The engine's unexpectedIntruders state is set to this id. The character is then
 * given a dance order, and _once with yield break ends the coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestMom : MonoBehaviour {

  bool _once;

	// Use this for initialization

	void Start ()
  {
		StartCoroutine (cStart ());
	}

  IEnumerator cStart ()
  {

    while(true)
    {

      if(!Game.instance.loading && Game.instance.loaded && !_once)
      {      

        GameObject prefab = Resources.Load<GameObject>("Prefabs/Player_final_mom");
        GameObject go = Instantiate (prefab, Game.instance.actionPositions.trDoorEntrance.position, Game.instance.actionPositions.trDoorEntrance.rotation);
        PlayerStateManager psmFriend = go.GetComponent<PlayerStateManager>();
        psmFriend.uiBubble.enabled = false;
        UnityEngine.AI.NavMeshAgent navagent = go.GetComponent<UnityEngine.AI.NavMeshAgent>();


        // Initialize and activation wait one frame after Instantiate.
        yield return null;

        psmFriend.youtuberID = 201;
        psmFriend.Initialize (-1);
        psmFriend.isFriend = true;

        go.SetActive (true);
        Debug.Log ("Activating GameObject Mom");
        navagent.enabled = true;
        psmFriend.uiBubble.enabled = true;

        Game.instance.GetEngine ().unexpectedIntruders.isThereIntruder = true;
        Game.instance.GetEngine ().unexpectedIntruders.willShow = true;
        Game.instance.GetEngine ().unexpectedIntruders.isGeneratingIntruder = false;
        Game.instance.GetEngine ().unexpectedIntruders.currentIntruder = psmFriend.youtuberID;
        _once = true;
          
        // The order targets the first TFloor in Game.instance.tObjects, and the matching wanted
        // state and current action are set directly on the player.
        OrderQueue newOrder = new OrderQueue(EOrderActions.OA_None, psmFriend, Game.instance.tObjects.Find( o => o is TFloor));
        newOrder.wantedState = EPlayerStates.PS_Dance;
        psmFriend.currentOrderQueue = newOrder;
        psmFriend.currentAction = EPlayerActions.PA_DanceFloor;

        yield break;
      }

      yield return null;
    }

  }


  // Update is called once per frame
  void Update ()
  {
	}
  
}
