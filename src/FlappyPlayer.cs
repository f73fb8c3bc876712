/*
 * Controls the flapping bird. The body stays kinematic until StartGame hands it to physics, and
 * Space adds an upward force. The x position is held fixed, the sprite tilts with vertical speed,
 * and any collision ends the current mini game.
 */
using UnityEngine;

public class FlappyPlayer : MonoBehaviour {

	Rigidbody2D rigid;

	public float JumpForce = 100;
	Transform myTransform;

	public Vector3 startPosition;
	Vector3 posAux;

	// Use this for initialization
	void Start () {
		rigid = GetComponent<Rigidbody2D> ();
		myTransform = transform;
		startPosition = myTransform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Space)) 
		{
			AddForceUp ();
		}
	}

	void FixedUpdate () {
		// Keeps the bird at its starting x; posAux.z is never assigned, so z becomes 0.
		if (myTransform.localPosition.x != startPosition.x) {
			posAux.x = startPosition.x;
			posAux.y = myTransform.localPosition.y;
			myTransform.localPosition = posAux;
		}

		float velclamp = Mathf.Clamp (rigid.velocity.y, -3, 3);
		// Vertical speed clamped to ±3 maps linearly to ±45 degrees: 1.5 gives 22.5, and -5 gives
		// -45.
		float angle = (velclamp /3)*45;

		myTransform.rotation = Quaternion.Euler (0, 0, angle);
	}

	public void StartGame()
	{
		rigid.isKinematic = false;
	}

	public void EndGame()
	{
		rigid.isKinematic = true;
	}

	public void AddForceUp () {
		rigid.AddForce (Vector3.up * JumpForce);
	}

	void OnCollisionEnter2D(Collision2D coll) {
		UIVideoMiniGame.GetActualGame ().EndGame ();
	}
}
