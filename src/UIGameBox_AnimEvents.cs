/*
 * Animation event receivers that disable a game box when its exit animation ends.
 */
using UnityEngine;
using DAO;

public class BoxActionAnimEvents : MonoBehaviour
{
	public void EventOutEnd(){
		GetComponentInParent<UIGameBoxAction>().Disable();
	}

}

public class BoxVideoAnimEvents : MonoBehaviour{
    public UIGameBoxVideo box;

    public void OnAnimationOutEnded ()
    {
        box.Disable();
    }

}
