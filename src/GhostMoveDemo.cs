/*
 * Loops a ghost along randomly chosen iTween paths. newpath hides the ghost, stops its sound and
 * schedules startmove after a random wait. startmove shows the ghost at the path's first node and
 * moves it, and iTween calls newpath when the path ends. Update flickers the light while the ghost
 * is visible.
 */
using UnityEngine;

public class GhostMoveDemo : MonoBehaviour {
	public iTweenPath[] paths;
	public GameObject ghost;
	public PlayerSoundManager sound;
	public float speed;
	public Light ghost_light;

	// Use this for initialization
	void Start () {
		newpath ();
	}

	public void startmove()
	{
		// Integer Random.Range excludes its upper bound, so r is always a valid path index.
		int r=Random.Range(0,paths.Length);
		ghost.SetActive (true);
		ghost.transform.position = (paths[r].nodes[0]);
		sound.playSound ("fantasma");
		iTween.MoveTo(ghost,iTween.Hash("path",paths[r].nodes.ToArray(),"easetype",iTween.EaseType.linear,"speed",speed,"orienttopath",true,"oncompletetarget",this.gameObject,"oncomplete","newpath"));
	
	}

	private float last_time_change;
	public float min_time_disapear=5f, max_time_disapear=15f;
	public float min_light_intensity=1.4f, max_light_intensity=2.2f, interval_light_change_intensity=0.2f;
	// Update is called once per frame
	void Update () {

		if (ghost.activeSelf && Time.time -last_time_change > interval_light_change_intensity) {

			ghost_light.intensity = Random.Range (min_light_intensity, max_light_intensity);
			last_time_change=Time.time;
		} 
	}
	void newpath()
	{
		sound.stopSound ("fantasma");
		ghost.SetActive (false);
		Invoke ("startmove", Random.Range(min_time_disapear, max_time_disapear));
	}
}
