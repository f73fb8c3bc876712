/*
 * Destroys every object whose collider enters this trigger, whatever its tag.
 */
using UnityEngine;

public class MiniGameInvadersWalls : MonoBehaviour
{

	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        Destroy(other.gameObject);
    }
}
