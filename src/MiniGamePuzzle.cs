/*
 * A colour-path puzzle minigame. Init shows a tap prompt and prepares the board, and the first
 * press starts a puzzle sized by level. Each completed board adds score and loads another after
 * two seconds, until timeLeft runs out. Update reads the mouse directly: pressing a starting cell
 * picks its colour and clears that colour's old path. Dragging then extends the path through
 * AdvanceCell, and landing on a cell held by another colour makes CheckNearestGoodCell detour
 * through a neighbour. These steps share currentPointerCell, currentColorPainting,
 * clickedStartingPoint and lastNearestCell, and releasing the button resets the drag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MiniGamePuzzle : MiniGameAbstract {

	public bool isTest;
	public MiniGamePuzzleBoard board;
	public int timeAdd=3;
	[Header("UI References")]
	public Text labelTimeLeft;
	public Text labelScore;
	public Text labelTimeAdd;
	public GameObject goPressToStart;
	public GameObject goLevelComplete;
	public Color colorBGWaiting;
	public Color colorBGInGame;
	public Transform trBGBlack;
	public SpriteRenderer rendererBG;
	public List<Color> colors;
	/// <summary>
	/// Head of the path being drawn; null when no drag is in progress.
	/// </summary>
	private MiniGamePuzzleCell currentPointerCell;
	[HideInInspector]
	public Camera cam;
	private bool clickedStartingPoint;
	private bool waitingForUp;
	private int score;
	/// <summary>
	/// Seconds spent on the current board; the score divides by it.
	/// </summary>
	private float timeOfRound;
	private int currenSize;
	private int currentNumColors;
	private int level;
	/// <summary>
	/// Blocked cell most recently rerouted from, so holding the pointer on it does not trigger a
	/// reroute again.
	/// </summary>
	private MiniGamePuzzleCell lastNearestCell;
	public GameObject goInstructions;
	public int powerup_every_round=4;
	public int levelTest=3;
	[HideInInspector]
	public int currentColorPainting=-1;

	// Use this for initialization
	void Start () {
		if (!isTest) {
			// Test mode instead uses Camera.main, assigned in Update.
			cam = GameObject.Find ("CameraMiniGames").GetComponent<Camera> ();
		}
	}

	void OnEnable(){
		if (isTest) {
			Init (levelTest, null);
		}
		InputEventManager.OnAnyButton += OnStartMiniGame;
	}

	void OnDisable(){
		CancelInvoke();
		InputEventManager.OnAnyButton -= OnStartMiniGame;
	}

	void OnStartMiniGame(){
		// The prompt being active means the game has not begun yet.
		if (goPressToStart.activeSelf) {
			InputEventManager.OnAnyButton -= OnStartMiniGame;
			StartMiniGame (level);
		}
	}
	public override void Init(int _level,GameEndedDelegate OnGameEnded){
		base.Init (_level,OnGameEnded);
		if (MiniGameController.currentMiniGame == null) {
			MiniGameController.currentMiniGame = this;
		}
		goLevelComplete.SetActive (false);

		goPressToStart.SetActive (true);
		goPressToStart.GetComponent<Text> ().text = "'TAP' to start";

		goInstructions.SetActive(true);
		lastNearestCell = null;
		score=0;
		rendererBG.color=colorBGWaiting;
		board.PreInit ();
		level=_level;

	}

	/// <summary>
	/// The integer Random.Range excludes its maximum. Level 1 gives a 5x5 board with 4–5 colours,
	/// level 2 gives 6x6 with 5–6, and level 3 gives 7x7 with 6–7. Any other level builds no puzzle
	/// but still starts play.
	/// </summary>
	void StartMiniGame(int level){
		if (level == 1) {
			NewPuzzle (5, Random.Range (4, 6));
		} else if (level == 2) {
			NewPuzzle (6, Random.Range (5, 7));
		} else if (level == 3) {
			NewPuzzle (7, Random.Range (6, 8));
		}
		gameStarted=true;
		labelTimeAdd.text="+"+timeAdd;
		labelTimeAdd.gameObject.SetActive (false);
		goPressToStart.SetActive(false);
		goInstructions.SetActive (false);
		timeOfRound=0f;
		rendererBG.color=colorBGInGame;
	}

	void EndMiniGame(){
		EndGame ();
	}

	void NewPuzzle(int size,int numColors){
		currentNumColors = numColors;
		currenSize = size;
	
		// The six size and colour pairs below are exactly those the level ranges can produce.
		colors.Shuffle ();
		string data = string.Empty;
		if(size==5 && numColors==4){
			data=MiniGamePuzzleData.data5x5_4[Random.Range(0,MiniGamePuzzleData.data5x5_4.Length)];
		}else if(size==5 && numColors==5){
			data=MiniGamePuzzleData.data5x5_5[Random.Range(0,MiniGamePuzzleData.data5x5_5.Length)];
		}else if(size==6 && numColors==5){
			data=MiniGamePuzzleData.data6x6_5[Random.Range(0,MiniGamePuzzleData.data6x6_5.Length)];
		}else if(size==6 && numColors==6){
			data=MiniGamePuzzleData.data6x6_6[Random.Range(0,MiniGamePuzzleData.data6x6_6.Length)];
		}else if(size==7 && numColors==6){
			data=MiniGamePuzzleData.data7x7_6[Random.Range(0,MiniGamePuzzleData.data7x7_6.Length)];
		}else if(size==7 && numColors==7){
			data=MiniGamePuzzleData.data7x7_7[Random.Range(0,MiniGamePuzzleData.data7x7_7.Length)];
		}
		lastNearestCell = null;
		board.InitBoard (size, numColors,data);
		// With powerup_every_round at 4, boards where actualRound is 3, 7, 11 and so on get a time
		// cell.
		if(actualRound>0 && (actualRound+1)%powerup_every_round==0){
			board.SetTimeOneCellRandom();
		}
		// A size of 7 scales the background to 0.9, and a size of 5 to about 0.61.
		float bgSize = (size) / 7f - 0.1f;
		trBGBlack.localScale = new Vector3 (bgSize, bgSize, 1);
		goLevelComplete.SetActive (false);
	}

	void CompletedLevel(){
		gameStarted = false;
		goLevelComplete.SetActive (true);
		actualRound++;
		// Guards the division below against zero.
		if (timeOfRound < 0.0001f) {
			timeOfRound = 1f;
		}
		float scoreFactor=50f;
		float scoreFactorColors=20f;
		float scoreFactorSize = 30f;
		// Example: 10 s, 5 colours and size 6 give 50/10 + 100 + 180 = 285.
		int currentScore=Mathf.FloorToInt (scoreFactor / timeOfRound + currentNumColors*scoreFactorColors+currenSize*scoreFactorSize);
		score+=currentScore;
		totalPoints = score;
		// Play stays paused for two seconds while the completion banner shows.
		Invoke ("OnCompleteLevelDoNext",2);
	}

	void OnCompleteLevelDoNext(){
		// Picks the next board size from Level, the same way StartMiniGame does.
		if (Level == 1) {
			NewPuzzle (5, Random.Range (4, 6));
		} else if (Level == 2) {
			NewPuzzle (6, Random.Range (5, 7));
		} else if (Level == 3) {
			NewPuzzle (7, Random.Range (6, 8));
		}
		gameStarted=true;
		timeOfRound=0f;


	}

	// Update is called once per frame
	public override void Update () {
		if (Game.instance != null && Game.instance.GetEngine() != null) {
			if (Game.instance.GetEngine().game_paused) {
				return;
			}
		}
		labelScore.text = score.ToString ("0000");
		labelTimeLeft.text = timeLeft.ToString ("00.0");
		if (gameStarted) {
			timeLeft -= Time.deltaTime;
			if (timeLeft <= 0) {
				EndMiniGame ();

			}
		} else {

			// A mouse click also starts the game, besides the any-button event.
			if (goPressToStart.activeSelf && Input.GetMouseButtonDown (0)) {
				StartMiniGame (level);
			}
			return;
		}
		timeOfRound += Time.deltaTime;
		// Checked before input, so a finished board takes no further drag that frame.
		bool complete=board.CheckComplete();
		if (complete) {
			CompletedLevel ();
			return;
		}
		if (!Input.GetMouseButton (0)) {
			waitingForUp = false;
		}
		if (Input.GetMouseButton (0) && !waitingForUp) {
			if (isTest) {
				cam = Camera.main;
			}
			// A zero direction makes the raycast a point query at the pointer's world position.
			RaycastHit2D hitInfo = Physics2D.Raycast ((Vector2)cam.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
			if (hitInfo.collider != null) {		
				
				MiniGamePuzzleCell cell = hitInfo.collider.gameObject.GetComponent<MiniGamePuzzleCell> ();
				if (cell != null) {
					// A drag starts only on a starting cell, and only when no path head is held.
					if (!clickedStartingPoint && cell.startingValue!=0 && currentPointerCell==null) {
						clickedStartingPoint = true;
						lastNearestCell = null;
                        currentColorPainting=cell.startingValue;
						board.ClearCellsWithColor (cell.startingValue);
						currentPointerCell = cell;
						return;
					} 

					// The pointer is on a cell filled by another colour that is neither the head
					// nor the last rerouted cell, so it tries to route around it.
					if (clickedStartingPoint && currentColorPainting!=cell.value) {
						if(cell.value>0 && cell!=currentPointerCell && cell!=lastNearestCell){
							CheckNearestGoodCell (cell);
							return;
						}
					}

					if(clickedStartingPoint && currentPointerCell!=cell && currentPointerCell!=null){
						AdvanceCell (cell);
					}

				}
			} else {
				// When no collider is hit during a drag, the board maps the pointer to a cell.
				if (clickedStartingPoint) {
					MiniGamePuzzleCell cell = board.GetCellForMouse ();
					if (cell == null) {
						return;
					}

					if (currentColorPainting!=cell.value) {
						if(cell.value>0 && cell!=currentPointerCell && cell!=lastNearestCell){
							CheckNearestGoodCell (cell);
							return;
						}
					}

					if(currentPointerCell!=cell && currentPointerCell!=null){
						AdvanceCell (cell);
					}
				}
			}
		} else {
			// Releasing the button ends the drag and drops the path head.
			currentPointerCell = null;
			clickedStartingPoint = false;
		}
	}

	/// <summary>
	/// Scans the blocked cell's neighbours and skips null cells, the head, and filled non-endpoint
	/// cells of the blocked colour. Because &amp;&amp; binds tighter than ||, a neighbour qualifies
	/// if it is an unfilled endpoint of the drawn colour or an empty cell. It moves to the
	/// qualifying neighbour with the shortest A* path from the head.
	/// </summary>
	void CheckNearestGoodCell(MiniGamePuzzleCell cell){
		MiniGamePuzzleCell nearestCell = null;
		// Only a path of fewer than three entries can be chosen.
		int nearestDistance=3;
		for (int i = 0; i < cell.adjacentCells.Count; i++) {
			if (cell.adjacentCells [i] == null || cell.adjacentCells[i]==currentPointerCell) {
				continue;
			}
			if (cell.adjacentCells [i].value == cell.value && cell.adjacentCells[i].startingValue==0 && cell.adjacentCells [i].filled) {
				continue;
			}
			if (cell.adjacentCells [i].startingValue>0 && cell.adjacentCells [i].startingValue == currentColorPainting && !cell.filled) {
				Debug.Log ("asda");
			}

			if (cell.adjacentCells [i].startingValue>0 && cell.adjacentCells [i].startingValue == currentColorPainting && !cell.adjacentCells [i].filled || cell.adjacentCells [i].value == 0) {
				List<MiniGamePuzzleCell> path = MiniGamePuzzleAStar.FindPath (currentPointerCell,cell.adjacentCells [i], board.cells);
				int pathCont=path.Count;
				if (pathCont > 0) {
					if (pathCont < nearestDistance) {
						nearestDistance = pathCont;
						nearestCell = cell.adjacentCells [i];

					}
				}
			}
		}
		// Recorded even when no neighbour qualified, so the same cell is not retried every frame.
		lastNearestCell = cell;
		if (nearestCell != null) {
			AdvanceCell (nearestCell);
		}
	}
	void AdvanceCell(MiniGamePuzzleCell cell){
		// The cell decides whether the path may enter it, and the head moves only on success.
		bool canPass = cell.OnPointerEnter (currentPointerCell,currentColorPainting);
		if (canPass) {
			currentPointerCell = cell;
		}
	}


	public void AddTimeClock(){
		labelTimeAdd.gameObject.SetActive (true);
		// Adds timeAdd seconds and shows the bonus label.
		timeLeft += timeAdd;
	}

	/// <summary>
	/// Empty override; Update does all of this game's per-frame work.
	/// </summary>
	public override void GameUpdate(){
		
	}


}
