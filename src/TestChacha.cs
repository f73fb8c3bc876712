/*
 * Checks each frame until Game.instance is loaded and not loading, then spawns the
 * Player_final_chacha prefab once at the door entrance. The new character is set up as a friend
 * with youtuberID 200, a frame after instantiation. Its nav agent and uiBubble are enabled only
 * after Initialize has run. The engine's unexpectedIntruders state is then set to this id, and
 * _once with yield break ends the coroutine after a single spawn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestChacha : MonoBehaviour {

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

        GameObject prefab = Resources.Load<GameObject>("Prefabs/Player_final_chacha");
        GameObject go = Instantiate (prefab, Game.instance.actionPositions.trDoorEntrance.position, Game.instance.actionPositions.trDoorEntrance.rotation);
        PlayerStateManager psmFriend = go.GetComponent<PlayerStateManager>();
        psmFriend.uiBubble.enabled = false;
        UnityEngine.AI.NavMeshAgent navagent = go.GetComponent<UnityEngine.AI.NavMeshAgent>();

        yield return null;

        psmFriend.youtuberID = 200;
        psmFriend.Initialize (-1);
        psmFriend.isFriend = true;

        go.SetActive (true);
        Debug.Log ("Activating GameObject Mom");
        Debug.Log ("Setting AI_Mom");
        navagent.enabled = true;
        psmFriend.uiBubble.enabled = true;

        // These four fields mark an intruder as present, to be shown and no longer generating,
        // identified by the spawned youtuberID.
        Game.instance.GetEngine ().unexpectedIntruders.isThereIntruder = true;
        Game.instance.GetEngine ().unexpectedIntruders.willShow = true;
        Game.instance.GetEngine ().unexpectedIntruders.isGeneratingIntruder = false;
        Game.instance.GetEngine ().unexpectedIntruders.currentIntruder = psmFriend.youtuberID;
        _once = true;
          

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
