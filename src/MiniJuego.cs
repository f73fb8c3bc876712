/*
 * Runs a rhythm minigame played during a concert. It loads a song and its note chart through the
 * audio core, creates one note object per chart entry under a spawner that slides in step with the
 * playback clock, and grades each input by how far the front note is from the hit marker.
 * InicializarDatosDelConcierto loads the song, parses the notes and shows the tutorial.
 * FinTutorial, then InicializarIn, wait for a button press and an optional score popup before
 * triggering the countdown. Inicializar calls Iniciar, which spawns the notes and starts Updated.
 * Updated runs until the notes or the music run out, then GameOver saves the score. Input handlers
 * and Updated share the bolas queue, the hold state (esBolaPulsada, objTemporal) and the streak
 * counters that feed scoring.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using DAO;

public class MiniJuego : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so it points to whichever component of this type woke most recently.
	/// </summary>
	public static MiniJuego instance;
	/// <summary>
	/// Refreshed every frame by Updated from Time.timeScale.
	/// </summary>
	float _currentTimeScale = 1f;
	public float CurrentTimeScale
	{
		get { return _currentTimeScale; } 
	}

	void Awake()
	{
		instance = this;
	}


	[HideInInspector]
	public List<bola> bolas = new List<bola>();

	public enum Estados {
		normal,
		combo
	}

	public Estados estadoActual;

	public Animator animaIntroController;

	/// <summary>
	/// An analog axis must exceed this value before it counts as a pressed direction in OnNavigate.
	/// </summary>
	public float dead = 0.3f;
	/// <summary>
	/// Minimum seconds between two accepted directional inputs.
	/// </summary>
	public float controllerReleaseTime = 0.1f;

	public GameObject bola;
	public GameObject spawner;
	public GameObject pulsador;
	public GameObject linea;

	[HideInInspector]
	public bool
		juegoIniciado;

	public Text
		puntosTxt,
		aciertosSeguidosTxt,
		contadorAtras;
	public Slider barraDeTiempo;

	/// <summary>
	/// Hit streak; each hit adds multiplicadorPorCombo (1 normally, 2 in combo), and a miss or bad
	/// resets it to 0.
	/// </summary>
	int aciertosSeguidos;
	/// <summary>
	/// Signed run counter for crowd reactions: positive counts consecutive hits, negative counts
	/// consecutive misses or bads.
	/// </summary>
	int contadorAciertosFallos;

	[HideInInspector]
	public int
		puntosTotales;
	public int maxAciertosSeguidos;
	[HideInInspector]
	public bool esBolaPulsada;

	public Animator 
		feedbackTextAnim,
		feedbackCircleAnim;

	public GameObject estadoNormal;
	public GameObject[] estadoCombo;

	/// <summary>
	/// Combo level: 1 in normal state, then 2, 3 and 4 as combos chain; it drives how many
	/// estadoCombo indicators are lit.
	/// </summary>
	int estadoDelCombo = 1;
	int contadorEnCombo;

	/// <summary>
	/// Overwritten by CrearNotas with the number of chart entries read.
	/// </summary>
	public int cantidadDeBolasMaximas = 120;

	/// <summary>
	/// Start note of a held pair, pinned at the marker while the hold lasts.
	/// </summary>
	GameObject objTemporal;

	/// <summary>
	/// World units the spawner moves per second of song; CrearNotas recalculates it from the chart.
	/// </summary>
	public float distancePerSec = 100;

	float posInicialBarraDeTiempo;

	public float duracionJuegoEnSegundos = 60;

	/// <summary>
	/// Seconds before a hit note is deactivated, so its feedback stays visible briefly.
	/// </summary>
	float tiempoEnDestruirItem = 0.10f;

	/// <summary>
	/// Number of continuous (hold-end) entries in the parsed chart; when zero, CrearCombos skips
	/// pairing.
	/// </summary>
	int sostenidosNum = 0;

	public int
		miss,
		bad,
		regular,
		good,
		perfect;

	public PlayerSoundManager soundConcert;
	public Concierto concertDats = null;

	WaitForSeconds gameOverTime = new WaitForSeconds(1);
	private PlayerStateManager stateManager;
	private RandomVideoCreator randomVideoCreator;
	private VideoMakerMusic videoMaker;

	public ClipMaker clipMaker;

	string cancionNarrativa = "blues_1";

	/// <summary>
	/// Parsed chart entries, filled by CrearNotas and turned into note objects by Iniciar.
	/// </summary>
	List<BolaData> triggersList = new List<BolaData>();

	public Vector3 spawnInitPosition;

	/// <summary>
	/// Running score, kept between 0 and maxScore by CheckPuntuacion.
	/// </summary>
	long cResult = 0;

	/// <summary>
	/// Set once the score-to-beat popup is closed, or at once when there is none; InicializarIn
	/// waits on it.
	/// </summary>
	bool iniciarPopUp = false;

	/// <summary>
	/// Best run seen so far; chainMax below is the current run of non-miss results shown in the UI.
	/// </summary>
	public int chain;
	public int chainMax;

	/// <summary>
	/// These three values are stored in estadoDelCombo and matched again in ComboAnimation.
	/// </summary>
	int multiplicadorComboX2 = 2;
	int multiplicadorComboX3 = 3;
	int multiplicadorComboX4 = 4;

	/// <summary>
	/// Upper bound for the score; it also normalises the score to 0..1 for recorded concerts.
	/// </summary>
	public int maxScore = 9999999;

	// Puntuacion maxima por la totalidad de l cadena
	int puntuacionMaxNotas = 6750000;
	// Puntuacion maxima por el chain
	int puntuacionMaxChain = 3249999;

	// Nos indica cuantas veces se multiplica los aciertos del chain
	int multiplicadorPorCombo = 1;

	// indica la dificultad del juego
	int dificultad = 0;

	/// <summary>
	/// After CrearNotas, the two closest notes are placed this many units apart.
	/// </summary>
	public float musicBaseSpeed = 10;

	public GameObject canvasTutorial;
	public Camera cam;

	/// <summary>
	/// Time of the last accepted directional input, used to space inputs by controllerReleaseTime.
	/// </summary>
	float last_time = 0;
	public GameObject uiTopObject;
	public GameObject uiCenterObject;
	public GameObject uiBottomObject;

	bool anyButtonDown = false;
	int totalCadena;
	/// <summary>
	/// Base points per note and maximum chain bonus per note, both set by initScore.
	/// </summary>
	int scoreBase;
	int scorePlus;

	private AudioCore2 _audioCore;
	/// <summary>
	/// Lazily resolved: reuses the Engine's audio core when an Engine exists, otherwise creates a
	/// standalone object with its own AudioCore2, so the minigame can also run without the Engine.
	/// </summary>
	public AudioCore2 audioCore{
		get {

			if (_audioCore == null) {
				if( Engine.Get() != null ){
					_audioCore = Engine.Get().audioCore;
				}else{
					GameObject core = new GameObject ("AudioCore2");
					_audioCore = core.AddComponent<AudioCore2> ();
				}
			}

			return _audioCore;
		}
	}

	/// <summary>
	/// Hides the game UI, combo indicators and clip maker until Iniciar turns them on, and removes
	/// every Rigidbody component that FindObjectsOfType returns for the scene.
	/// </summary>
	void Start () {

		uiTopObject.SetActive (false);
		uiCenterObject.SetActive (false);
		uiBottomObject.SetActive (false);

		for(int i = 0; i < estadoCombo.Length; i++){
			if (estadoCombo [i] == null)
				continue;
			
			estadoCombo [i].SetActive (false);
		}

		clipMaker.gameObject.SetActive (false);

		Rigidbody[] rbs = FindObjectsOfType<Rigidbody>();

		for (int i = 0; i < rbs.Length; i++){
			Destroy (rbs[i]);
		}


	}

	Vector3 moveAux = Vector3.zero;
	/// <summary>
	/// SkipTutorial unsubscribes itself after the first accepted press; OnDisable removes it again
	/// in case it is still attached.
	/// </summary>
	void OnEnable(){
		InputEventManager.OnAnyButton += SkipTutorial;
	}
	void OnDisable(){
		InputEventManager.OnAnyButton -= SkipTutorial;
	}


	/// <summary>
	/// Maps analog directions to lanes: left is 2, right is 1, up is 3 and down is 4, checked in
	/// that order. Input is ignored while the gamepad GUI controller is active, before the game
	/// starts or while a note is held.
	/// </summary>
	void OnNavigate(float _up, float _down, float _left, float _right){

		if (GamepadGUIController.instance == null || GamepadGUIController.instance.isActiveAndEnabled == false) {			
			if (bolas.Count > 0 && juegoIniciado) {
				bool up = _up > dead;
				bool down = _down > dead;
				bool left = _left > dead;
				bool right = _right > dead;

				if (up || down || left || right) {

					// Only accepted inputs update last_time. With 0.1 s, a press at 5.00 counts,
					// one at 5.05 is dropped, and one at 5.11 counts.
					if (Time.time - last_time < controllerReleaseTime) {
						return;
					}
					last_time = Time.time;
					if (!esBolaPulsada) {
						if (left) {
							CheckPrecision (2, false);
						} else if (right) {
							CheckPrecision (1, false);
						}
						else if (up) {
							CheckPrecision (3, false);
						}
						else if (down) {
							CheckPrecision (4, false);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Lane 5 is the action button; when the front note starts a hold, this press begins holding
	/// it.
	/// </summary>
	void OnActionDown(){
		if (GamepadGUIController.instance == null || GamepadGUIController.instance.isActiveAndEnabled == false) {
			if (bolas.Count > 0 && juegoIniciado && !esBolaPulsada) {
				CheckPrecision (5, false);
			}
		}
	}
	/// <summary>
	/// Releasing the action button ends a hold, which CheckPrecision grades using the end note's
	/// distance.
	/// </summary>
	void OnActionUp(){
		if (GamepadGUIController.instance == null || GamepadGUIController.instance.isActiveAndEnabled == false) {

			if (bolas.Count > 0 && juegoIniciado) {
				if (esBolaPulsada) {
					CheckPrecision (5, true);
				}
			}
		}
	}

	/// <summary>
	/// Ignored while the Options popup is open. It unsubscribes itself so that only one press ends
	/// the tutorial, and the flag is read by FinTutorial.
	/// </summary>
	void SkipTutorial()
	{
		if( UIController.instance == null || UIController.instance.IsScreenLoadedAndActive( UIController.EPopup.Options ) == false ) {			
			InputEventManager.OnAnyButton -= SkipTutorial;
			anyButtonDown = true;
		}
	}

	/// <summary>
	/// Integer division. With 100 notes, scoreBase is 6750000/100 = 67500 and scorePlus is
	/// 3249999/92 = 35326. The chain divisor is totalCadena minus 8, so it stays positive only with
	/// more than 8 notes.
	/// </summary>
	void initScore() {
		scoreBase = puntuacionMaxNotas / totalCadena;
		scorePlus = puntuacionMaxChain / (totalCadena - 8) ;//8 es el numero de notas antes de que se sume chain
	}

	float musicCountTime = 0;

	/// <summary>
	/// Uses the band's song, difficulty and instruments when an Engine exists, story step 8 is
	/// complete and the band has a song. Otherwise it uses the fixed narrative song on difficulty
	/// 0. Either way it then parses the chart, shows the tutorial, hands itself to every
	/// MinigameConciertoHandler and starts FinTutorial.
	/// </summary>
	public void InicializarDatosDelConcierto(){

		if (Engine.Get () != null && Engine.Get().narrativa.IsPasoCompleted(8) && Concierto.musicBand.song != null) {
			dificultad = (int)Concierto.musicBand.data.Difficulty;
			audioCore.CargarCancion( Concierto.musicBand.song );

			int instrumentsIndex = 0;
			foreach (DAO.Instrument_data instrument in Concierto.musicBand.instruments) {
				if (instrument == null)
					continue;

				if (string.IsNullOrEmpty (instrument.Name))
					continue;

				// Family 3 instruments load with index -1 and use no slot; the others take
				// consecutive slots, for example 0, 1 and 2.
				if (instrument.Instrument_family == 3) {
					audioCore.CargarIntrumento(((InstrumentDAO.Instrument)instrument.Id).ToString(), -1);
				} else {
					audioCore.CargarIntrumento(((InstrumentDAO.Instrument)instrument.Id).ToString(), instrumentsIndex);
					instrumentsIndex++;
				}
			}
		}else{
			
			// Este musicSOng atoica es el bueno

			DAO.Music_song song = new Music_song ();
			// Only Core_data is set; it names the song the audio core loads.
			song.Core_data = cancionNarrativa;

			audioCore.CargarCancion( song );

			dificultad = 0;//Dificultad 0, fácil
		}

		CalcularDificultad( dificultad );
		CrearNotas();

		CamFov();

		anyButtonDown = false;

		canvasTutorial.SetActive(true);

		MinigameConciertoHandler[] minigameEventHandlers = FindObjectsOfType<MinigameConciertoHandler>();
		foreach( MinigameConciertoHandler hook in minigameEventHandlers )
		{
			if (hook)
			{
				hook.SetMiniJuegoConcierto(this);
			}
		}

		StartCoroutine( FinTutorial() );
	}

	void CamFov(){
		if (Screen.height == 0)
			return;

		cam.fieldOfView = 90;
	}

	/// <summary>
	/// Waits for the loading screen, then one second, then freezes scaled time until a button is
	/// pressed. The WaitForSeconds must come before the freeze because it counts scaled time and
	/// would never finish at timeScale 0, while the yield-null loop keeps running.
	/// </summary>
	IEnumerator FinTutorial() {

		while (UILoading.instance.IsShowing ()) {
			yield return null;
		}

		yield return new WaitForSeconds(1f);
		Time.timeScale = 0;

		while(!anyButtonDown) {
			yield return null;
		}

		canvasTutorial.SetActive (false);
		Time.timeScale = 1;

		// Mostramos el puntaje que tenemos que superar
		if ( (Concierto.musicBand != null) && (Concierto.musicBand.data != null) && ( Concierto.musicBand.data.Score_to_beat > 0 ) )
		{

			// The popup text names the youtuber at ranking 2 and the band's score to beat.
			YoutuberController youtuber = YoutuberDAO.GetYoutuberAtRanking( 2 );

			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("puntos_concierto", Concierto.musicBand.data.Score_to_beat.ToString());
			parameters.Add("name_youtuber_2", youtuber.name);
			string text = LocaleManager.getLiteral("narrativa_superar_puntuacion_festival",parameters);

			// The intro animator is paused while the popup is open and resumed in its callback.
			animaIntroController.speed = 0;
			ShowPopupHomo( string.Empty, text, (bool ok) => {
				iniciarPopUp = true;
				animaIntroController.speed = 1;
				UIController.instance.resetEnMinijuego();
			});
		}
		else
		{
			iniciarPopUp = true;
		}

		// Started on both paths; the coroutine itself waits for iniciarPopUp.
		StartCoroutine(InicializarIn());
	}

	/// <summary>
	/// Takes the player's state manager, builds and starts the notes through Iniciar, and starts
	/// concert animations. For recorded concerts it creates a concert video from the band's first
	/// instrument, registers it as the pending video and wraps it in the RandomVideoCreator that
	/// CheckPuntuacion feeds.
	/// </summary>
	public void Inicializar(){

		if (Game.instanceLight != null) {
			stateManager = Game.instance.GetPlayerFromId(Engine.Get().youtuberSelected, true);
		}

		Iniciar ();

		// Inicializamos
		if (concertDats != null) {


			concertDats.initConcertAnimations ();
		}



		if (Concierto.musicBand != null
			&& Concierto.musicBand.data != null
			&& Concierto.musicBand.data.Recorded == 1)
		{
			videoMaker = new VideoMakerMusic(VideoMaker.VideoType.Concert, (int)ChannelDAO.getChannel().Id,
				Engine.Get().youtuber.GetID(), Concierto.musicBand.song, Concierto.musicBand.instruments[0],
				(MusicLibraryDAO.MusicSongGenre)Concierto.musicBand.song.Id_genre);

			videoMaker.CreateVideo(1f, 1, -1, -1, -1, -1);

			Engine.Get().pendingWorkingVideoMaker = videoMaker;
			videoMaker.NextStep();

			randomVideoCreator = new RandomVideoCreator(videoMaker);
		}
	}

	/// <summary>
	/// Plays entrance applause matched to the event type. Without an event it uses difficulty plus
	/// one, so difficulty 1 plays aplauso_entrada_nivel2. It then triggers the countdown animation.
	/// </summary>
	IEnumerator InicializarIn() {

		while (!iniciarPopUp) {
			yield return null;
		}

		// aplausos 
		if (Concierto.musicBand != null && Concierto.musicBand.evento != null) {
			DAO.Event_data eventData = EventDAO.GetEventData ((int)Concierto.musicBand.evento.Id_event);
			EventDAO.EType eType = (EventDAO.EType)eventData.Type;

			if (eType == EventDAO.EType.Concierto1) {
				soundConcert.playSound ("aplauso_entrada_nivel1");
			} else if (eType == EventDAO.EType.Concierto2) {
				soundConcert.playSound ("aplauso_entrada_nivel2");
			} else if (eType == EventDAO.EType.Concierto3) {
				soundConcert.playSound ("aplauso_entrada_nivel3");
			}
		} else {
			soundConcert.playSound ("aplauso_entrada_nivel" + (dificultad + 1));
		}

		animaIntroController.SetTrigger ("CuentaAtras");
	}

	public void ShowPopupHomo(string title, string text, UIGenericPopup.delegate_Result callback)
	{
		UIController.instance.ShowGenericPopupHomoYoutuber (title, text, Narrativa.GetYoutuberController (), callback);
	}

	/// <summary>
	/// The friend's face sprite arrives through a callback, so the popup opens only after it is
	/// fetched.
	/// </summary>
	public void ShowPopupBi(string title, string text, UIGenericPopup.delegate_Result callback)
	{
		UIController.instance.GetFriendFace( (Sprite sprite, UnityEngine.Object data ) => {
			UIController.instance.ShowGenericPopupBi(title, text, sprite, callback);
		});
	}

	/// <summary>
	/// The chart is a string of entries separated by '|', each "time#flag", where flag "1" marks a
	/// continuous note. The last piece after the final separator is never read. Entries at 2 s or
	/// earlier are dropped. Example: "1.5#0|3.0#0|3.5#1|5.0#0|" keeps 3.0, 3.5 and 5.0. The gaps
	/// are 0.5 and 1.5, so tempoMinimo is 0.5 and distancePerSec is 10/0.5 = 20.
	/// </summary>
	void CrearNotas(){

		int id = 0;

		string notes = audioCore.GetCurrentSongData (dificultad);

		if (notes == null) {
		}

		Debug.Log ("Dificultad de la cancion " + notes);

		triggersList.Clear ();

		string[] bolasRaw = notes.Split ("|".ToCharArray ());

		cantidadDeBolasMaximas = bolasRaw.Length - 1;

		float tempoGlobal = 0;
		float tempoMinimo = -1;
		float tempoLast = -1;

		sostenidosNum = 0;

		for (int i = 0; i < cantidadDeBolasMaximas; i++) {

			string[] s_bolaTime = bolasRaw [i].Split ("#".ToCharArray ());

			// Invariant culture makes '.' the decimal separator whatever the device locale is.
			float time = float.Parse (s_bolaTime [0], System.Globalization.CultureInfo.InvariantCulture);

			// Es muy rapido poner una nota cuando estmas AQUI
			if (time <= 2) {
				continue;
			}

			BolaData bola = new BolaData ();
			bola.continous = s_bolaTime [1] == "1";
			bola.time = time;

			// Calculamod el tempo
			if (tempoLast > 0) {
				float tempo = time - tempoLast;
				tempoGlobal += (time - tempoLast);
				if (tempoMinimo < 0 || tempo < tempoMinimo) {
					tempoMinimo = tempo;
				}
			}
			tempoLast = time;
				
			triggersList.Add (bola);
			if (bola.continous)
				sostenidosNum++;

		}

		// If fewer than two entries survive, tempoMinimo stays -1 and distancePerSec keeps its
		// previous value.
		if (cantidadDeBolasMaximas > 1) {
			float mediaTempo = tempoGlobal / (cantidadDeBolasMaximas - 1);

			if (tempoMinimo > 0) {
				float beatCount = 1f;
				distancePerSec = ((musicBaseSpeed * beatCount) / tempoMinimo);
			}

		}


	}

	/// <summary>
	/// Turns triggersList into note objects under the spawner, pairs holds, starts the slider and
	/// music, and begins Updated. It needs at least one parsed note, because bolas[0] is read
	/// afterwards.
	/// </summary>
	public void Iniciar () {

		uiTopObject.SetActive (true);
		uiCenterObject.SetActive (true);
		uiBottomObject.SetActive (true);

		cResult = 0;

		SoundManager.stopMusic();

		//El audio core ahora se encarga de manejar la cancion
		int b_adelantada = 0;

		// Este es el offset de debe de perder la nota para salir RELAJADF
		Vector3 out_of_cam = new Vector3(-0.1f, 0, 0);

		foreach(BolaData bola in triggersList) {

			if (bola == null)
				continue;

			GameObject bolaGO = (GameObject)Instantiate (this.bola, spawner.transform);
			// Local x is -distancePerSec*time + 0.1. With speed 20 and time 3, x is -59.9; the
			// spawner advances 20 units per second, so the note reaches the spawner's origin when
			// the song is about 3 s in.
			bolaGO.transform.localPosition = Vector3.left * distancePerSec *bola.time - out_of_cam;

			int direction = UnityEngine.Random.Range (1, 6);
			int rnd = UnityEngine.Random.Range (0, 100);

			// Lane odds: difficulty 0 gives lane 5 for 71 of 100 rolls and lane 2 for the rest.
			// Difficulty 1 gives 1 (19%), 2 (20%) or 5 (61%). Higher difficulties give 1 or 2
			// (24%), 3 or 4 (25%) or 5 (51%).
			if (dificultad == 0) {
				if (rnd > 70) {
					direction = 2;
				}else if(rnd <= 70){
					direction = 5;
				}
			} else if (dificultad == 1) {
				if (rnd > 80) {
					direction = 1;
				}else if (rnd > 60 && rnd <= 80) {
					direction = 2;
				}else if(rnd <= 60){
					direction = 5;
				}
			} else if( dificultad >= 2){
				if (rnd > 75) {
					direction = UnityEngine.Random.Range (1, 3);
				}else if (rnd > 50 && rnd <= 75) {
					direction = UnityEngine.Random.Range (3, 5);
				}else if(rnd <= 50){
					direction = 5;
				}
			}

			bola script = bolaGO.GetComponent<bola> ();
			script.Init (direction);
			script.data = bola;
			

			bolas.Add (script);

			b_adelantada++;

			bolaGO.name = "bola_musica_" + b_adelantada;

			// Only the first ten notes start active; RemoveBolas activates later ones as the queue
			// advances.
			if (b_adelantada > 10) {
				bolaGO.SetActive(false);
			}


		}

		CrearCombos ();

		IniciarSlider ();

		bolas [0].soyPrimeraBola = true;

		InitTracker();

		//El audio core ahora se encarga de manejar la cancion
		audioCore.PlayMusic();
		
		juegoIniciado = true;

		spawnInitPosition = spawner.transform.position;

		StartCoroutine (Updated ());
	}

	void InitTracker() {
	}



	/// <summary>
	/// Returns every remaining note to its plain tap look and own lane, then reapplies hold pairing
	/// without recomputing the score base.
	/// </summary>
	void ReinitCombos(){		
		foreach( bola b in bolas){
			
			b.sostenido = 0;
			b.iniciarPulsada = false;

			b.notaEstadoNormal.SetActive(true);
			b.notaPequeEstadoNormal.SetActive(false);
			b.barraEstadoNormal.gameObject.SetActive (false);
			b.Direccion (b.direccion);
		}

		CrearCombos (true);
	}

	/// <summary>
	/// Each continuous note turns the note before it into a hold start (lane 5, iniciarPulsada) and
	/// itself into a hold end with a bar. totalCadena and initScore are set only on the first call,
	/// not on re-pairing.
	/// </summary>
	void CrearCombos(bool tengoQueCalcularCadena = false){

		if (sostenidosNum == 0) {

			// TotalCadena es necesario para calcular los puntos
			// Si se reinician los combos no hay que volver a calcularlo
			if( tengoQueCalcularCadena == false ){
				totalCadena = bolas.Count;
				initScore ();
			}

			return;
		}

		if (tengoQueCalcularCadena == false) {
			totalCadena = bolas.Count;
			initScore ();
		}

		for (int i = 1; i < bolas.Count; i++) {

			if (bolas [i].data.continous) {

				bolas [i - 1].sostenido = 1;
				bolas [i - 1].iniciarPulsada = true;
				bolas [i - 1].Direccion (5);
				bolas [i].sostenido = 2;
				bolas [i].ApagarDirecciones ();
				bolas [i].direccion = 5;
				bolas [i].notaEstadoNormal.SetActive (false);
				bolas [i].notaPequeEstadoNormal.SetActive (true);
				bolas [i].barraEstadoNormal.gameObject.SetActive (true);

				Vector3 aux = bolas [i].barraEstadoNormal.transform.localScale;
				// The bar is scaled to half the world distance between the start and end notes.
				aux.x = Vector3.Distance (bolas [i - 1].transform.position, bolas [i].transform.position) / 2f;
				bolas [i].barraEstadoNormal.transform.localScale = aux;
				bolas [i].barraEstadoCombo.transform.localScale = aux;
			}
		}
	}

	/// <summary>
	/// Removes every other note, wrapping to the start, until no more than cantidadDeBolasMaximas
	/// remain; it returns at once when notasTotales does not exceed that limit.
	/// </summary>
	void EliminarBolas(int notasTotales){

		int sobrantes = notasTotales - cantidadDeBolasMaximas;
		if (sobrantes < 1)
			return;
		bool eliminar = false;
		int indice = 0;

		while (bolas.Count > cantidadDeBolasMaximas) {			
			
			if (eliminar) {
				
				Eliminar (bolas [indice].gameObject);
				bolas.RemoveAt (indice);
			}
			eliminar = !eliminar;
			indice++;
			if (indice >= bolas.Count) {
				indice = 0;
			}
		}
	}

	/// <summary>
	/// The slider runs from 0 to the clip length in seconds and is updated with song time.
	/// </summary>
	void IniciarSlider(){
		barraDeTiempo.maxValue = audioCore.audioSource.clip.length;

		barraDeTiempo.value = 0;
		posInicialBarraDeTiempo = spawner.transform.position.x;
	}

	void CalcularDificultad( int dificultad )
	{
		// The game lasts as long as the loaded clip.
		duracionJuegoEnSegundos = audioCore.audioSource.clip.length;
	}

	/// <summary>
	/// Entering normal resets every note, the combo level to 1 and the multiplier to 1. Entering
	/// combo sets the multiplier to 2 and steps the level 1→2→3→4, staying at 4. It is called after
	/// every well-graded hold release, even when already in combo, so consecutive good holds climb
	/// levels.
	/// </summary>
	void CambiarEstado(Estados nuevoEstado)
	{
		estadoActual = nuevoEstado;
		contadorEnCombo = 0;

		if (estadoActual == Estados.normal) {			

			foreach (bola x in bolas) {
				x.estadoNormal ();
			}
			ReinitCombos ();
			estadoDelCombo = 1;
			multiplicadorPorCombo = 1;
		} else if (estadoActual == Estados.combo) {

			multiplicadorPorCombo = 2;

			foreach (bola x in bolas) {
				x.estadoCombo();
			}
			switch (estadoDelCombo) {
			case 1:
				estadoDelCombo = multiplicadorComboX2;
				break;
			case 2:
				estadoDelCombo = multiplicadorComboX3;
				break;
			case 3:
				estadoDelCombo = multiplicadorComboX4;
				break;
			}
		}
		ComboAnimation (estadoDelCombo);
	}

	void ComboAnimation(int numeroDeCombo){
		
		if (numeroDeCombo == 1) {
			EstadoCombo (1);

		} else if (numeroDeCombo == multiplicadorComboX2) {
			EstadoCombo (2);

		} else if (numeroDeCombo == multiplicadorComboX3) {
			EstadoCombo (3);

		} else if (numeroDeCombo == multiplicadorComboX4) {
			EstadoCombo (4);

		}
	}

	/// <summary>
	/// Lights the first e indicators, so e = 2 turns on indices 0 and 1. Only level 4 turns on the
	/// concert boost; every other level turns it off.
	/// </summary>
	void EstadoCombo(int e){

		if( e == 4 ) {

			if (concertDats != null) {
				concertDats.ActivarBoost ();
			}

		}else{
			if (concertDats != null) {
				concertDats.DesActivarBoost ();
			}
		}

		for(int i = 0; i < estadoCombo.Length; i++){
			
			if (estadoCombo [i] == null)
				continue;
			
			if (i < e)
				estadoCombo [i].SetActive (true);
			else
				estadoCombo [i].SetActive (false);
		}

	}

	float actualMovement = 0;

	/// <summary>
	/// Moves the spawner to distancePerSec times song time each frame, which scrolls the notes
	/// toward the marker. It reports a miss once the front note passes the marker by more than 0.5
	/// and stretches the bar of a held note. It ends when notes or music run out, then starts
	/// GameOver.
	/// </summary>
	IEnumerator Updated() {

		moveAux = spawner.transform.localPosition;
		moveAux.x = distancePerSec * GetSongTime ();
		spawner.transform.localPosition = moveAux;
		barraDeTiempo.value = GetSongTime ();

		yield return new WaitForEndOfFrame ();

		while (bolas.Count > 0 && audioCore.audioSource.isPlaying) {

			yield return null;

			_currentTimeScale = Time.timeScale;

			if (juegoIniciado && bolas.Count > 0) {

				float posBola = bolas [0].transform.position.x;
				float posPulsador = pulsador.transform.position.x;

				if (posBola > posPulsador + 0.5f) {
					BolaPerdida ();
				}

				if (esBolaPulsada && objTemporal != null) {
					Vector3 aux;
					if (estadoActual == Estados.combo) {
						aux = bolas [0].barraEstadoCombo.transform.localScale;
					} else {
						aux = bolas [0].barraEstadoNormal.transform.localScale;
					}
					// The bar covers half the gap from the next note to the marker and never goes
					// below zero.
					aux.x = (pulsador.transform.position.x - bolas [0].transform.position.x) / 2f;
					if (aux.x < 0) {
						aux.x = 0;
					}
					if (estadoActual == Estados.combo) {
						bolas [0].barraEstadoCombo.transform.localScale = aux;
					} else {
						bolas [0].barraEstadoNormal.transform.localScale = aux;
					}
				}

				//Musica y movimiento de la ondita
				moveAux = spawner.transform.localPosition;
				moveAux.x = distancePerSec * GetSongTime ();
				spawner.transform.localPosition = moveAux;
				barraDeTiempo.value = GetSongTime ();
			}
		}
		StartCoroutine (GameOver ());
	}

	/// <summary>
	/// Gets the current song time in seconds.
	/// </summary>
	/// <returns>The song time in seconds.</returns>
	float GetSongTime(){
		// Derived from the audio sample position, so note movement follows the audio clock; 88200
		// samples at 44100 Hz gives 2.0 s.
		return audioCore.audioSource.timeSamples * (1.0f / (float)audioCore.audioSource.clip.frequency);
	}

	public void cuentaAtrasStarted(){
		SoundManager.playSound ("drumsticks", 0);
	}

	/// <summary>
	/// Stops the music and concert, then writes and saves the score to the band data. For recorded
	/// concerts it drops the pending video when no clips were made, or sets interest to 100 times
	/// the normalised score (about 50 for half of maxScore). It shows the results screen after one
	/// second.
	/// </summary>
	IEnumerator GameOver() {

		juegoIniciado = false;

		audioCore.StopMusic ();

		if (concertDats != null) {
			concertDats.EndConcert ();
		}

		if (Concierto.musicBand != null && Concierto.musicBand.data != null) {

			Concierto.musicBand.data.Score = puntosTotales;
			Concierto.musicBand.data.Save();

			if (Concierto.musicBand.data.Recorded == 1)
			{
				Debug.Log("EL CONCIERTO ES GRABADO");
				if (videoMaker.clips.Count == 0)
				{
					Engine.Get().pendingWorkingVideoMaker = null;
				}
				else
				{
					videoMaker.LiveConcertInterest = 100 * Mathf.Clamp( (float)puntosTotales / maxScore , 0, 1);
				}
			}
		} else {
			Debug.LogError( "hemos perdido la entrada y no podemos guardar la puntuacion." );
		}

		yield return gameOverTime;
		if (UIController.instance != null) {
			UIController.instance.ShowScreen (UIController.EPopup.ConcertResult);
		}
	}

	/// <summary>
	/// Grades input on the front note. Lanes 1 to 5 come from the handlers, and isMouseUp marks a
	/// button release.
	/// </summary>
	public void CheckPrecision(int dirSeleccionada , bool isMouseUp = false){

		// Saved before any change so AddAciertos can tell how much the streak grew on this input.
		aciertosAnterior = aciertosSeguidos;

		float distancia = Mathf.Abs(bolas[0].transform.position.x - pulsador.transform.position.x);

		// An input more than one unit from the note only shows Bad feedback and counts as nothing
		// else.
		if( !esBolaPulsada && distancia > 1f ) {
			if (feedbackCircleAnim != null) {
				feedbackCircleAnim.SetTrigger("Bad");
			}
			return;
		}

		int dir = bolas [0].direccion;

		int resultado = 0;//0 miss	1 bad	2 regular	3 good	4 perfect

		// While a hold is active, any input is graded against the end note's distance, whatever
		// its lane.
		if (dirSeleccionada == dir || esBolaPulsada) {

			if (!esBolaPulsada && bolas [0].iniciarPulsada)
				esBolaPulsada = true;
			
			// Grades by distance: at least 1 is miss, at least 0.7 bad, at least 0.5 regular, at
			// least 0.3 good, and anything closer perfect; 0.4, for example, grades good.
			if (distancia >= 1f ) {

				if (feedbackTextAnim != null) {
					feedbackTextAnim.SetTrigger ("Bad");
				}

				if (feedbackCircleAnim != null) {
					feedbackCircleAnim.SetTrigger("Bad");
				}

				if (estadoActual != Estados.normal)
					CambiarEstado (Estados.normal);

				aciertosSeguidos = 0;
				resultado = 0;
			

				miss++;

			} else if (distancia >= 0.7f) {

				if (feedbackTextAnim != null) {
					feedbackTextAnim.SetTrigger ("Bad");
				}

				if (feedbackCircleAnim != null) {
					feedbackCircleAnim.SetTrigger("Bad");
				}

				if (estadoActual != Estados.normal)
					CambiarEstado (Estados.normal);

				aciertosSeguidos = 0;
				resultado = 1;

				bad++;

			} else if (distancia >= 0.5f) {

				if (feedbackTextAnim != null) {
					feedbackTextAnim.SetTrigger("Regular");
				}

				if (feedbackCircleAnim != null) {
					feedbackCircleAnim.SetTrigger("Regular");
				}

				aciertosSeguidos += multiplicadorPorCombo;
				resultado = 2;

				regular++;

			} else if (distancia >= 0.3f) {
				if (feedbackTextAnim != null) {
					feedbackTextAnim.SetTrigger("Good");
				}
				
				if (feedbackCircleAnim != null) {
					feedbackCircleAnim.SetTrigger("Good");
				}

				aciertosSeguidos += multiplicadorPorCombo;
				resultado = 3;

				good++;

			} else {

				if (feedbackTextAnim != null) {
					feedbackTextAnim.SetTrigger("Perfect");
				}
				
				if (feedbackCircleAnim != null) {
					feedbackCircleAnim.SetTrigger("Perfect");
				}

				aciertosSeguidos += multiplicadorPorCombo;
				resultado = 4;

				perfect++;
			}

			// Hold starts already set esBolaPulsada above, so only plain taps reach this branch
			// and are removed.
			if (!esBolaPulsada && distancia < 1f) {
				GameObject a = bolas [0].gameObject;
				bolas [0].transform.SetParent (null);
				RemoveBolas ();
				if (bolas.Count > 0) {
					bolas [0].soyPrimeraBola = true;
				}
				Eliminar (a, tiempoEnDestruirItem);

			} else if (esBolaPulsada && distancia < 1f && !isMouseUp) {
				if (objTemporal != null) {
					Destroy (objTemporal);
				}

				objTemporal = bolas [0].gameObject;
				bolas [0].transform.position = pulsador.transform.position;
				bolas [0].transform.SetParent (null);
				RemoveBolas ();
				if (bolas.Count > 0) {
					bolas [0].soyPrimeraBola = true;

					if (estadoActual == Estados.combo) {
						bolas [0].ActivarBarraComboYellow ();
					} else {
						bolas [0].ActivarBarraComboBlue ();
					}

				}
			}

			//si la bola es pulsada y suelto => eliminar ambas y pasar a sig. fase
			if (isMouseUp && esBolaPulsada) {
				// Release finishes the hold: both notes are removed, and a regular or better grade
				// enters or advances combo.
				GameObject a = bolas [0].gameObject;
				bolas [0].transform.SetParent (null);
				RemoveBolas ();
				if (bolas.Count > 0) {
					bolas [0].soyPrimeraBola = true;
				}
				Eliminar (a, tiempoEnDestruirItem);

				Eliminar (objTemporal, tiempoEnDestruirItem);

				if (resultado > 1) {
					CambiarEstado (Estados.combo);
				}
				esBolaPulsada = false;
			}
		} else {
			//Error por pulsacion erronea	
			aciertosSeguidos = 0;
			resultado = 0;
			miss++;

			// Breaking a hold disables both notes and parents them back to the spawner, so they
			// scroll past as dead notes.
			if (esBolaPulsada && objTemporal != null) {
				
				GameObject a = bolas [0].gameObject;

				bolas [0].enabled = false;
				objTemporal.GetComponent<bola> ().enabled = false; 

				a.transform.SetParent (spawner.transform);
				objTemporal.transform.SetParent (spawner.transform);

				esBolaPulsada = false;
			} else {

				int numerito = 1;
				// A wrong lane on an unheld hold start discards both the start and its end note.
				if (!esBolaPulsada && bolas [0].iniciarPulsada) {
					numerito = 2;
				}

				for (int i = 0; i < numerito; i++) {

					GameObject a = bolas [0].gameObject;
					bolas [0].transform.SetParent (null);
					RemoveBolas ();
					if (bolas.Count > 0) {
						bolas [0].soyPrimeraBola = true;
					}

					Eliminar (a, tiempoEnDestruirItem);
				}

				esBolaPulsada = false;
			}

			if (estadoActual != Estados.normal)
				CambiarEstado (Estados.normal);
		}
		// Counts graded inputs made in combo; CambiarEstado resets it.
		if (estadoActual == Estados.combo) {
			contadorEnCombo++;
		}

		if (resultado == 0 || resultado == 1) {
			SoundManager.playSound ("carta_ko", 0);
		}

		CheckPuntuacion (resultado);
	}

	void ChangePlayerAnimationStateToBoost(bool estado) {

		if (estado) {
			if (stateManager != null) {
				stateManager.AnimatorSetTrigger( "boost" );
			}
		}
		else {
			if ( stateManager != null)
			{
				stateManager.AnimatorResetTrigger("boost");
			}
		}
	}

	/// <summary>
	/// Streak value captured at the start of CheckPrecision.
	/// </summary>
	int aciertosAnterior;

	/// <summary>
	/// Points for the latest note: perfect earns the full scoreBase, good 60%, regular 20%, and bad
	/// or miss 0. The chain bonus is scorePlus*(seguidos-1)*5/100, capped at scorePlus. Each loop
	/// pass computes the same value. Example: base 67500, plus 35326, streak 4, good gives 40500 +
	/// 5298 = 45798. If the streak did not grow, the result is 0.
	/// </summary>
	long AddAciertos(int seguidos, int grado){
		
		long res = 0;

		int nuevosAciertos = seguidos - aciertosAnterior;
		int i = aciertosAnterior;

		//Si el nuevoAcierto es mayor o igual a 1
		if (nuevosAciertos > 0) {

			for (int j = 0; j < nuevosAciertos; j++) {

				i++;

				// Calculamos la base de puntos que se lleva por la nota 
				long aux = scoreBase;

				if (grado == 0) {
					aux = 0;
				} else if (grado == 1) {
					aux = 0;
				} else if (grado == 2) {
					aux = (aux * 20) / 100;
				} else if (grado == 3) {
					aux = (aux * 60) / 100;
				}
				//Sumamos el plus de chain
				long chain = (scorePlus * ((seguidos - 1) * 5)) / 100;

				// El chain maximo es el scorePlus
				if (chain > scorePlus) {
					chain = scorePlus;
				}

				// Calculamos los puntos totales de esa nota
				res = aux + chain;

			}
		}

		return res;
	}

	/// <summary>
	/// A result of the opposite kind restarts the run counter at 1 or -1. Applause plays at 4, 8
	/// and 12 consecutive hits, then on every fourth hit beyond 12; boos mirror this for misses.
	/// </summary>
	void CheckPuntuacion(int grado){

		if (grado == 0 || grado == 1) {
			if (contadorAciertosFallos > 0) {
				contadorAciertosFallos = -1;
			} else {
				contadorAciertosFallos--;
			}

		} else {
			if (contadorAciertosFallos < 0) {
				contadorAciertosFallos = 1;
			} else {
				contadorAciertosFallos++;
			}
		}

		if (contadorAciertosFallos == 4) {
			soundConcert.playSound ("aplauso_midsong_nivel1");
		} else if (contadorAciertosFallos == 8) {
			soundConcert.playSound ("aplauso_midsong_nivel2");
		} else if (contadorAciertosFallos == 12) {
			soundConcert.playSound ("aplauso_midsong_nivel3");
		} else if (contadorAciertosFallos == -4) {
			soundConcert.playSound ("boo_midsong_nivel1");
		} else if (contadorAciertosFallos == -8) {
			soundConcert.playSound ("boo_midsong_nivel2");
		} else if (contadorAciertosFallos == -12) {
			soundConcert.playSound ("boo_midsong_nivel3");
		} else if (contadorAciertosFallos > 12) {
			if (contadorAciertosFallos % 4 == 0) {
				soundConcert.playSound ("aplauso_midsong_nivel3");
			}
		} else if (contadorAciertosFallos < -12) {
			if (-contadorAciertosFallos % 4 == 0) {
				soundConcert.playSound ("boo_midsong_nivel3");
			}
		}

		cResult += AddAciertos(aciertosSeguidos, grado);

		if (cResult < 0) {
			cResult = 0;
		}


		if (grado == 0) {
			chainMax = 0;
		}else{
			chainMax += 1;
		}

		// chain holds the longest run reached.
		if (chainMax > chain) {
			chain = chainMax;
		}

		aciertosSeguidosTxt.text = (chainMax).ToString();

		if (cResult > maxScore) {
			cResult = maxScore;
		}

		// Fits in an int because cResult was capped at maxScore just above.
		puntosTotales = (int)cResult;

		puntosTxt.text = LocaleManager.formatNumber( cResult.ToString () );

		if (aciertosSeguidos > 10) {

			ChangePlayerAnimationStateToBoost (true);
		} else {

			ChangePlayerAnimationStateToBoost (false);
		}

		// Streaks above 5 or at most 1 advance the quality counter, and streaks at most 1 also
		// lower quality (not below 0). Every fourth counted input raises quality by one, up to 3.
		if (aciertosSeguidos > 5) {

			contadorCalidadConcierto++;

		} else if(aciertosSeguidos <= 1) {

			contadorCalidadConcierto++;
			calidadDelConcierto--;

			if (calidadDelConcierto < 0) {
				calidadDelConcierto = 0;
			}
		}

		if (contadorCalidadConcierto > 3) {

			calidadDelConcierto++;

			if (calidadDelConcierto > 3) {
				calidadDelConcierto = 3;
			}

			if (concertDats != null) {
				concertDats.ChangeConcertQuality( (Concierto.EConcertQuality)calidadDelConcierto);
			}

			contadorCalidadConcierto = 0;
		}

		if (Concierto.musicBand != null
			&& Concierto.musicBand.data != null
			&& Concierto.musicBand.data.Recorded == 1)
		{
			float score = Mathf.Clamp ((float)puntosTotales / maxScore, 0, 1);
			// For recorded concerts, each graded input offers the normalised score to the random
			// clip creator.
			randomVideoCreator.addNewRandomClip(score);
		}
	}

	void HideClipMaker(){
		clipMaker.gameObject.SetActive (false);
	}

	int contadorCalidadConcierto;
	int calidadDelConcierto = 2;//0-> Fatal, 1-> Normalillo, 2-> GOOD, 3 -> PERFECT

	bola auxbolaMis;

	/// <summary>
	/// Handles a note that passed the marker. It does nothing when the front note's component is
	/// disabled. An active hold is broken as in a wrong press. It then records a miss, scores it,
	/// and removes one note, or two when an unheld hold start is missed.
	/// </summary>
	public void BolaPerdida(){

		int numerito = 1;

		auxbolaMis = bolas [0];

		if (!auxbolaMis.enabled)
			return;
		
		if (!esBolaPulsada && auxbolaMis.iniciarPulsada) {
			numerito = 2;
		}

		if (esBolaPulsada) {
			
			if (objTemporal == null)
				return;
			
			GameObject a = auxbolaMis.gameObject;

			auxbolaMis.enabled = false;
			objTemporal.GetComponent<bola> ().enabled = false;

		
			a.transform.SetParent (spawner.transform);

			objTemporal.transform.SetParent (spawner.transform);

			esBolaPulsada = false;
		}

		if (estadoActual != Estados.normal)
			CambiarEstado (Estados.normal);		

		if (feedbackTextAnim != null) {
			feedbackTextAnim.SetTrigger ("Miss");
		}
		
		aciertosSeguidos = 0;

		miss++;

		CheckPuntuacion (0);

		SoundManager.playSound ("carta_ko", 0);

		for(int i = 0; i < numerito; i++){

			Eliminar (bolas [0].gameObject);

			RemoveBolas ();
			if (bolas.Count < 1)
				return;
			bolas [0].soyPrimeraBola = true;
		}
	}

	/// <summary>
	/// Pops the front note and keeps about ten notes visible by activating the new tenth entry. If
	/// that entry starts a hold, the eleventh (its end) is activated too.
	/// </summary>
	void RemoveBolas(){

		bolas.RemoveAt (0);

		if (bolas.Count >= 10) {
			bolas [9].gameObject.SetActive (true);
			if (bolas [9].iniciarPulsada && bolas.Count > 10) {
				bolas [10].gameObject.SetActive (true);
			}
		}
	}


	/// <summary>
	/// Starts the coroutine only while this object is active, because Unity cannot start coroutines
	/// on an inactive object.
	/// </summary>
	void Eliminar(GameObject objToDestroy, float delay = 0)
	{
		if (this.gameObject && this.gameObject.activeSelf)
		{
			StartCoroutine (cEliminar (objToDestroy, delay));
		}
	}

	/// <summary>
	/// Deactivates the note after the delay rather than destroying it.
	/// </summary>
	IEnumerator cEliminar(GameObject objToDestroy, float delay)
	{
		yield return new WaitForSeconds(delay);
		if (objToDestroy != null)
		{
			objToDestroy.SetActive (false);
		}
	}

	/// <summary>
	/// One parsed chart entry: its song time in seconds, and whether it ends a hold.
	/// </summary>
	public class BolaData {
		public bool continous;
		public float time;
	}
}
