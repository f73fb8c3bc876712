/*
 * Plays the attached ParticleSystem each time the object is enabled, stops it after `seconds` of
 * unpaused play time, and deactivates the object 2 seconds later, so it can be reused by enabling
 * it again.
 */
using UnityEngine;

public class ParticleDisableAfterSeconds : MonoBehaviour {

    private float current;
    private ParticleSystem ps;
    public float seconds = 2.0f;

    // Use this for initialization
    void Start () {
        

    }

    void OnEnable()
    {
        current = 0.0f;
        if(ps == null)
        ps = gameObject.GetComponent<ParticleSystem>();
        ps.Play();
    }

    void Update () {
		if (ps.isPlaying) {

			if (Engine.Get ().game_paused)
				return;
			current += Time.deltaTime;
			if (current >= seconds) {
				ps.Stop (false);
				Invoke ("disable", 2f);
			}
		
		}
       

	}

    private void disable()
    {
        gameObject.SetActive(false);
    }
}
