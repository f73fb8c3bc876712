/**
 * @class StairsTrigger
 * @brief This class takes care of interactions between the stairs with the player.        
 */
using UnityEngine;

public class StairsTrigger : MonoBehaviour {

	public bool isUp; //Indicates if it is up or down trigger
	public TStairs stairs; //Reference to the top level stairs played

	//Function launched when other collider exits the collider
	void OnTriggerExit(Collider c) {
		// Only colliders carrying a TPlayer with a target player are passed on; other objects that
		// leave the trigger are ignored.
		TPlayer p = c.gameObject.GetComponent<TPlayer> ();
		if (p != null && p.targetPlayer != null) {
			// Up and down triggers on the same stairs share this script; isUp picks which side is
			// reported.
			if (isUp) {
				stairs.OnPlayerExitedTriggerUp (p.targetPlayer);
			} else {
				stairs.OnPlayerExitedTriggerDown (p.targetPlayer);
			}
		}
	}
} //End of class StairsTrigger
