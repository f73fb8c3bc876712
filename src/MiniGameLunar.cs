/*
 * Runs a lunar-lander minigame. Init resets the score, fuel and UI, picks a random map and waits
 * for any button, which starts the first round. Unless the engine is paused, each frame Update
 * runs the countdown, then the round timer, and refreshes the score, time, fuel and life displays.
 * A landing or crash reported through LunarLanded banks the round's partial score, and EndRound
 * schedules OnRoundEndDoNext two seconds later, which either ends the game or loads a new map and
 * round. The ship and the bases reach this object through MiniGameController.currentMiniGame, so
 * Init registers it there when that slot is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MiniGameLunar : MiniGameAbstract {

	public bool isTest;
	public MiniGameLunarModule module;
	public int secondsToAddGoodLanding;
	public List<MiniGameLunarMap> maps=new List<MiniGameLunarMap>();
	[HideInInspector]
	public float partialScore;
	[HideInInspector]
	public float fuel;
	[Header("UI References")]
	public Text textFuel;
	public Text textTime;
	public Text textScore;
	public Text textPressSpaceToStart;
	public GameObject[] goLifes;
	public GameObject goFuelIsLow;
	public Text textPlusTime;
	public GameObject textLanding;
	public GameObject textDestruction;
	public Animator animTextLandingOrDestruction;
	public GameObject goInstrucitons;
	/// <summary>
	/// Each crash decrements this, and the game ends only once it drops below zero. From 3, the
	/// fourth crash ends it. The display shows at most three icons.
	/// </summary>
	public int lifes=3;
	public PlayerSoundManager sound;

	private bool waitingforpress;
	private MiniGameLunarMap currentMap;
	/// <summary>
	/// Set when the timer runs out, so the pending OnRoundEndDoNext ends the game instead of
	/// starting another round.
	/// </summary>
	private bool end;
	/// <summary>
	/// Track to restore in OnGameEnd, captured in Init only while a different track is playing.
	/// </summary>
	private string previous_music = string.Empty;


	// Use this for initialization
	void OnEnable(){

		// Test mode starts itself at level 1 with no end callback.
		if(isTest)
			Init(1,null);

		InputEventManager.OnAnyButton += OnStartMiniGame;
	}

	void OnDisable(){
		CancelInvoke();
		if (GamepadGUIController.instance != null) {
			GamepadGUIController.instance.EndPanel (module.gameObject);
		} else {
			Debug.LogError ("GamepadGUIController NULL! en " + module.gameObject.name);
		}
		InputEventManager.OnAnyButton -= OnStartMiniGame;
	}

	void OnStartMiniGame(){
		if (!gameStarted) {
			// Unsubscribes itself, so later presses during play do not restart rounds.
			InputEventManager.OnAnyButton -= OnStartMiniGame;
			waitingforpress = false;
			StartNextRound ();
		}
	}

	/// <summary>
	/// Maps a round's points onto 0–100 along a square-root curve. Example: partialScore 150, good,
	/// mult 2 gives (150+50)*2 = 400, then 0.4, then sqrt ≈ 0.632, which returns 63. A bad landing
	/// with 150 gives 0.15, then ≈ 0.387, which returns 38.
	/// </summary>
	public int getPartialScore(float mult,bool good){
		float score = partialScore;
		if (good) {
			score += 50;
			score *= mult;
		}
		score /= 1000f;
		score = Mathf.Clamp01 (score);
		score = Mathf.Pow (score, 0.5f);
		return (int)(score * 100);
	}

	public override void Init(int level,GameEndedDelegate OnGameEnded){
		base.Init (level,OnGameEnded);
		if (SoundManager.currentMusic != "minigame_space") {
			previous_music = SoundManager.currentMusic;

		}


		if (SoundManager.instance != null) {
			SoundManager.setCurrentMusic ("minigame_space");
		}

		if (MiniGameController.currentMiniGame == null) {
			MiniGameController.currentMiniGame = this;
		
		}

		textPlusTime.gameObject.SetActive (false);
		currentMap = null;
		actualRound = 0;
		totalPoints = 0;
		waitingforpress = true;
		partialScore = 0;
		fuel = 100f;
		goFuelIsLow.SetActive (false);
		end = false;
		textPressSpaceToStart.text = "'TAP' to start";
		goInstrucitons.GetComponent<Text> ().text = LocaleManager.getLiteral ("minigame_lunar_controls_touch_explanation");
		goInstrucitons.GetComponent<Text> ().text.ToUpper ();
		textPressSpaceToStart.gameObject.SetActive (true);
		goInstrucitons.SetActive (true);
		// Hidden until a round begins; the module's StartGame activates it again.
		module.gameObject.SetActive (false);
		for (int i = 0; i < maps.Count; i++) {
			maps [i].gameObject.SetActive (false);
		}
		NewMap ();
		if(GamepadGUIController.instance!=null){
			GamepadGUIController.instance.StartPanel(module.gameObject);
		}else{
			Debug.LogError("GamepadGUIController NULL! en "+module.gameObject.name);
		}

	}

	void NewMap(){
		// The integer Random.Range excludes its maximum, so any map index can be chosen.
		currentMap = maps [Random.Range (0, maps.Count)];
		currentMap.Init ();
	
	}

	// Update is called once per frame
	public override void Update () {
		// A paused engine freezes the timers and also the UI refresh.
		if (Game.instance != null && Game.instance.GetEngine() != null) {
			if (Game.instance.GetEngine().game_paused || Game.instance.GetEngine().isTimePaused) {
				return;
			}
		}
		if(countDownState){
			countdownTimer-=Time.deltaTime;
			CountDownUpdate ();
			if(countdownTimer<=0){
				RealStartRound();
			}
		}else if(gameStarted){
			GameUpdate ();	
			timeLeft-=Time.deltaTime;
			// When time runs out, the ship is frozen via Success and the round is closed. The end
			// flag makes the delayed follow-up finish the game.
			if (gameStarted && timeLeft <= 0) {
				end = true;
				(MiniGameController.currentMiniGame as MiniGameLunar).module.Success ();
				EndRound ();
			}
		}

		// Shows the banked total plus the points still being earned this round.
		textScore.text=(totalPoints+partialScore).ToString("0");
		textTime.text=timeLeft.ToString("00");
		textFuel.text=((int)fuel).ToString("000");

		// Needs at least three entries in goLifes.
		for (int i = 0; i < 3; i++) {
			if (lifes > i) {
				goLifes [i].SetActive (true);
			} else {
				goLifes [i].SetActive (false);
			}
		}


	}

	public override void StartNextRound(){
		textLanding.SetActive (false);
		textDestruction.SetActive (false);
		// Remaining time is saved around the base call and written back, so it carries over from
		// round to round.
		float currentTimeLeft=timeLeft;
		base.StartNextRound ();
		timeLeft = currentTimeLeft;
		partialScore = 0;
		fuel = 100f;
		textPressSpaceToStart.gameObject.SetActive (false);
		goInstrucitons.SetActive (false);
		// When actualRound is 1 the ship is not started here; CountDownEnd starts it after the
		// countdown.
		if (actualRound != 1) {
			module.StartGame ();
		}
	}
	void OnRoundEndDoNext(){
		bool endgame=false;
		if (lifes < 0 || end) {
			EndGame ();
			return;
		}
		// A negative rounds value means no round limit.
		if(rounds>=0 && actualRound>=rounds){
			EndGame();
			endgame=true;
		}
		if(!endgame){
			NewMap();
			StartNextRound();
		}
	}

	public override void EndRound(){
		gameStarted = false;
		(MiniGameController.currentMiniGame as MiniGameLunar).module.rigid.velocity = Vector2.zero;
		OnRoundEnd ();
	}

	public override void OnRoundEnd(){
		// LunarLanded has already added this to totalPoints, so clearing it here loses nothing.
		partialScore = 0;
		Invoke("OnRoundEndDoNext",2f);
	}

	public override void AddPoints(float pts){
		partialScore+=pts;
	}

	/// <summary>
	/// A good landing adds 50, multiplies by the pad value, floors the timer and adds bonus
	/// seconds. Example: 30 points at x3 become 240, and 12.7 s with a 5 s bonus becomes 17. A
	/// crash costs a life, and its unmultiplied points are still banked below.
	/// </summary>
	public void LunarLanded(bool good,float mult){
		if (good) {
			sound.playSound ("landing");
			partialScore += 50;
			partialScore *= mult;
			timeLeft = Mathf.FloorToInt (timeLeft) + secondsToAddGoodLanding;
			textPlusTime.text = "+"+secondsToAddGoodLanding;
			textPlusTime.gameObject.SetActive(true);
			textLanding.SetActive (true);
			textDestruction.SetActive (false);
			animTextLandingOrDestruction.Play ("LandingPerfect");
		} else {
			lifes--;
			sound.playSound ("explosion");
			textDestruction.SetActive (true);
			textLanding.SetActive (false);
			animTextLandingOrDestruction.Play ("TotalDestruction");

		}
		if (good) {
			module.Success ();
		} else {
			module.Disable ();
		}
		totalPoints += partialScore;
	}

	public override void OnGameEnd(){
		if (SoundManager.instance != null) {
			SoundManager.setCurrentMusic (previous_music);

		}
	}
	public override void CountDownUpdate(){
		
	}
	public override void CountDownEnd(){
		module.StartGame ();
	}
	public override void GameUpdate(){
		base.GameUpdate ();
		// The activeSelf checks keep the warning from being toggled again every frame.
		if (fuel < 25f) {
			if (!goFuelIsLow.activeSelf) {
				goFuelIsLow.SetActive (true);
			}
		} else {
			if (goFuelIsLow.activeSelf) {
				goFuelIsLow.SetActive (false);
			}
		}
	}

	public override string GetPoints ()
	{
		return 1 + "";
	}

	public override int GetFails ()
	{
		return 1;
	}

	public override float GetPercentagePoints ()
	{
		return 1f;
	}
}
