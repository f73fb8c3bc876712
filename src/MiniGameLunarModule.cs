/*
 * Player's ship. Input events set the up, left and right flags. FixedUpdate applies gravity and,
 * while the game's fuel lasts, thrust and side force, then clamps velocity. Each thrust step
 * drains fuel on MiniGameLunar and adds points. Update only drives the flame effects and the
 * propulsion sound. Touching anything that is not a landing pad reports a crash, because the pads
 * judge their own contacts. Success and Disable make the body kinematic at round end, and
 * StartGame respawns it.
 */
using UnityEngine;

public class MiniGameLunarModule : MonoBehaviour {
	public Rigidbody2D rigid;
	/// <summary>
	/// Applied manually as gravity times mass, so it works as an acceleration whatever the body's
	/// mass.
	/// </summary>
	public Vector3 gravity = new Vector3 (0, -2, 0);
	public float JumpForce;
	public float sideForce;
	/// <summary>
	/// Offsets from startingPos that bound the random spawn x.
	/// </summary>
	public float xMaxSpawn=1f;
	public float xMinSpawn;
	public float limitVelocityY=10f;
	public float limitVelocityX=5f;
	public ParticleSystem[] fxFlames;
	public GameObject goFXExplosion;
	Vector2 startingPos;
	public float fuelConsumption=2f;
	/// <summary>
	/// Velocity at the start of each FixedUpdate, before this step's forces. The pads read it to
	/// judge landing speed.
	/// </summary>
	Vector2 lastVelocity;
	bool up;

	public bool Up
	{
		get {
			return up;
		} set{
			up=value;
		}
	}


	bool right;
	public bool Right
	{
		get {
			return right;
		} set{
			right=value;
		}
	}


	bool left;
	public bool Left
	{
		get {
			return left;
		} set{
			left=value;
		}
	}



	/// <summary>
	/// Set by Stop while paused, so the first unpaused FixedUpdate restores the saved velocity.
	/// </summary>
	bool stoped;
	bool fxison;
	public PlayerSoundManager sound;

	void OnEnable(){
		InputEventManager.OnNavigateMinigame += OnNavigate;
		InputEventManager.OnPressMinigame += OnAction;
		InputEventManager.OnReleaseMinigame += OnActionUp;
		goFXExplosion.SetActive (false);
		// Every handler in the scene gets a reference to this module.
		MinigameLunarHandler[] handlers = FindObjectsOfType<MinigameLunarHandler> ();
		foreach (MinigameLunarHandler h in handlers) {
			if (h == null) {
				Debug.Log ("minigameLunarHandler null in " + name);
				continue;
			}	
			h.SetMinigameLunarModule (this);
		}
		if (UIController.instance.uiGame.userInfo != null) {
			UIController.instance.uiGame.userInfo.gameObject.SetActive (false);
		} else{
			Debug.LogError ("UIController.instance.uiGame.userInfo NULL");
		}
	}

	void OnDisable(){
		InputEventManager.OnNavigateMinigame -= OnNavigate;
		InputEventManager.OnPressMinigame -= OnAction;
		InputEventManager.OnReleaseMinigame -= OnActionUp;
		if (UIController.instance.uiGame.userInfo != null) {
			UIController.instance.uiGame.userInfo.gameObject.SetActive (true);
		}
	}
	void OnNavigate(float _up,float _down, float _left, float _right){
		if (GamepadGUIController.instance.IsPanelActive (gameObject)) {
			this.left = _left > 0;
			this.right = _right > 0;
		} else {
			this.left = _left > 0;
			this.right = _right > 0;
		}

	}

	void OnAction(){
		up = true;
	}

	void OnActionUp(){
		up = false;
	}

	// Use this for initialization
	void Start () {
		// Captured once; every respawn in StartGame is placed relative to it.
		startingPos=(Vector2)transform.localPosition;
		Debug.Log ("startingPos " + startingPos.ToString ());
		goFXExplosion.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		if (Game.instance != null && Game.instance.GetEngine() != null) {
			if (Game.instance.GetEngine().game_paused || Game.instance.GetEngine().isTimePaused) {
				return;
			}
		}
		// The fxison flag makes sounds and particles start and stop only on transitions, not every
		// frame.
		if (up && !rigid.isKinematic && MiniGameController.currentMiniGame.HasStarted() && (MiniGameController.currentMiniGame as MiniGameLunar).fuel>0) {
			if (!fxison) {
				sound.playSound ("propulsion");
				fxFlames [0].Play ();
				fxFlames [1].Play ();
			}
			fxison = true;

		} else {
			if (fxison) {
				sound.stopSound ("propulsion");
				fxFlames [0].Stop (false);
				fxFlames [1].Stop (false);
			}
			fxison = false;
		}
	}


	void FixedUpdate(){
			
		if (Game.instance != null && Game.instance.GetEngine() != null) {
			if (Game.instance.GetEngine().game_paused || Game.instance.GetEngine().isTimePaused) {
				// While paused, motion is frozen and no gravity or thrust is applied.
				Stop ();
				return;
			}
		}
		if (stoped) {
			rigid.velocity = lastVelocity;
		}
		stoped = false;
		// Recorded before forces are added, so it reflects the motion leading into any collision.
		lastVelocity = rigid.velocity;
		rigid.AddForce (gravity * rigid.mass);

		MiniGameLunar gameInstance=(MiniGameController.currentMiniGame as MiniGameLunar);
		if(gameInstance==null){
			return;
		}
		// Fuel is checked only before thrusting, so the last step can take it below zero. Left
		// wins when both directions are held.
		if (gameInstance.fuel > 0) {
			if (up) {
				AddForceUp ();
			}
			if (left) {
				AddForceLeft ();
			} else if (right) {
				AddForceRight ();
			}
		}

		// With the default limits, a velocity of (7,-12) becomes (5,-10).
		rigid.velocity=new Vector2(Mathf.Clamp(rigid.velocity.x,-limitVelocityX,limitVelocityX),Mathf.Clamp(rigid.velocity.y,-limitVelocityY,limitVelocityY));
	}


	public void Stop(){
		if (!stoped) {
			lastVelocity = rigid.velocity;
			rigid.velocity = Vector2.zero;
			stoped = true;
		}
	}

	/// <summary>
	/// A good landing freezes the ship and keeps it visible. Disable, used for crashes, hides it
	/// instead.
	/// </summary>
	public void Success(){
		rigid.isKinematic = true;
		GetComponent<Renderer>().enabled=true;
		fxFlames[0].Clear();
		fxFlames[1].Clear();
		sound.stopSound ("propulsion");
		if (fxFlames [0].isPlaying)
			fxFlames [0].Stop ();
		if (fxFlames [1].isPlaying)
			fxFlames [1].Stop (false);

	}

	public void Disable(){
		rigid.isKinematic=true;
		GetComponent<Renderer>().enabled=false;
		sound.stopSound ("propulsion");
		fxFlames[0].Clear();
		fxFlames[1].Clear();
		fxFlames [0].Stop (false);
		fxFlames [1].Stop (false);
	}

	public void StartGame(){
		rigid.position=new Vector3(Random.Range(startingPos.x+xMinSpawn,startingPos.x+xMaxSpawn),startingPos.y,0);
		transform.localPosition=new Vector3(rigid.position.x,rigid.position.y,0);
		// The flags are cleared so input still held from the previous round does not carry over.
		rigid.isKinematic = false;
		GetComponent<Renderer>().enabled=true;
		fxison = false;
		goFXExplosion.SetActive (false);
		gameObject.SetActive (true);
		left = false;
		right = false;
		up = false;
	}

	/// <summary>
	/// Runs once per physics step while up is held. With the default consumption of 2, full fuel
	/// lasts 50 steps of thrust, or 100 steps of side force alone.
	/// </summary>
	public void AddForceUp(){
		if (rigid.isKinematic || !MiniGameController.currentMiniGame.HasStarted ()) {
			return;
		}
		rigid.AddForce(Vector3.up * JumpForce);
		  (MiniGameController.currentMiniGame as MiniGameLunar).fuel -= fuelConsumption; 
		// Each thrust step scores a tenth of the force applied.
		MiniGameController.currentMiniGame.AddPoints (JumpForce * 0.1f);
	}

	public void AddForceLeft(){
		if (rigid.isKinematic || !MiniGameController.currentMiniGame.HasStarted ()) {
			return;
		}
		rigid.AddForce( -Vector3.right * sideForce);
        (MiniGameController.currentMiniGame as MiniGameLunar).fuel -= fuelConsumption * 0.5f;
		MiniGameController.currentMiniGame.AddPoints (sideForce * 0.1f);
	}

	public void AddForceRight(){
		if (rigid.isKinematic || !MiniGameController.currentMiniGame.HasStarted ()) {
			return;
		}
		rigid.AddForce( Vector3.right * sideForce);
        (MiniGameController.currentMiniGame as MiniGameLunar).fuel -= fuelConsumption * 0.5f;
		MiniGameController.currentMiniGame.AddPoints (sideForce * 0.1f);
	}

	public Vector2 GetLastVelocity(){
		return lastVelocity;
	}

	/// <summary>
	/// Any collider without a pad component counts as a crash. The 0 multiplier is ignored on that
	/// path.
	/// </summary>
	void OnCollisionEnter2D (Collision2D coll) {
		MiniGameLunarBase lunarBase = coll.gameObject.GetComponent<MiniGameLunarBase> ();
		if (lunarBase==null && MiniGameController.currentMiniGame!=null) {
			(MiniGameController.currentMiniGame as MiniGameLunar).LunarLanded (false, 0f);
			MiniGameController.currentMiniGame.EndRound ();
			goFXExplosion.SetActive (true);
		}
	}
}
