using UnityEngine;

/// <summary>
/// Empty component; it does nothing while attached.
/// </summary>
public class TestGameEngine : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
