/*
 * Forwards an animation event to UISpawner.MissionCompleteAnimation with no arguments.
 */
using UnityEngine;

public class MissionCompleteUIEventsHandler : MonoBehaviour {

    public void OnEventFinishAnimatiom()
    {
        UISpawner.MissionCompleteAnimation();
    }
}
