/*
 * Runs the game's tutorials through two kinds of TutorialState. The start tutorial is a fixed list
 * chosen by channel type and walked by index; that index is saved in the savegame so a restart
 * resumes it. Post tutorials are one-shot states keyed by PostTutorial; finished ones are stored
 * per savegame. Init builds both sets, decides whether to resume and starts the first step.
 * NextStep advances or ends. Update ticks the current state and retries a deferred post tutorial.
 * StartPostTutorial decides whether a post tutorial runs now, waits, or is refused. TutorialButton
 * objects are gathered at scene load and rechecked when tutorials end.
 */
using DAO;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class TutorialManager
{
	/// <summary>
	/// Index into tutorialsStart of the current start state. -1 means none has begun, and NextStep
	/// raises it to 0 for the first state.
	/// </summary>
	public int actualTutorialNum = -1;
	public List<TutorialState> tutorialsStart;
	public Dictionary<PostTutorial, TutorialState> postTutoriales;
	/// <summary>
	/// Built only by LoadPostTutorialesState, which Init calls; SaveEndPostTutorial reads it, so
	/// Init must run before a post tutorial can end.
	/// </summary>
	public Dictionary<PostTutorial,bool> postTutorialesDone;

	/// <summary>
	/// Each member is saved by its numeric value in Post_tutorial_state.Step and read back by cast,
	/// so reordering members changes what stored records mean.
	/// </summary>
	public enum PostTutorial{ None = 0, Dormir, ComerInicio, ComerNevera, Reparar, Decoracion, Social, Motivacion, Trabajar,Cine, House, Casa2Inicio, Muro, Selfie, Fiesta, Dresscolor,ColaboradorVideo,ColaboradorVideoEnd, PantallaCartas, CrearConcierto, CrearRestaurante, Evento }
	public PostTutorial actualPostTutorialKey;
	public TutorialState actualTutorial;
	/// <summary>
	/// True while either a start or a post tutorial runs; the constructor overrides this
	/// initializer to false.
	/// </summary>
	public bool istutorialActive = true;
	public bool isPostTutorial = false;

	private List<TutorialButton> buttonReferences;
	/// <summary>
	/// Countdown of Update calls before the current state's Init runs; InitNextState sets it to 1.
	/// </summary>
	private int nextTicksStartState = 0;

	public int renderTextureId;

	/// <summary>
	/// Raised only when Init leaves a start tutorial running.
	/// </summary>
	public static event Action OnTutorialLoaded;
	public static event Action<TutorialState.EObjective> OnTutorialChange;

	private ChannelDAO.ChannelType channeltype;

	/// <summary>
	/// Init and StartPostTutorial treat false as tutorials switched off.
	/// </summary>
	bool TrollTutorialEnabled = true;

	public TutorialManager()
	{
		tutorialsStart = new List<TutorialState>();
		postTutoriales = new Dictionary<PostTutorial, TutorialState>();
		TrollTutorialEnabled = true;
		istutorialActive = false;
		TrollTutorialEnabled = true;
		istutorialActive = false;
		

		// Each completed load rescans the scene for TutorialButton objects.
		Game.eventLoadingCompleted += OnSceneLoaded;
	}

	public void Init (ChannelDAO.ChannelType _channeltype)
	{
		channeltype = _channeltype;

		//Tutorial start -----------------------------------------------
		tutorialsStart.Clear();

		// Both collections are cleared first because Dictionary.Add throws on a key that is
		// already present, so Init can run again.
		postTutoriales.Clear();

		// Cocina gets five start states; Gaming and Music get four. Any other channel type leaves
		// the list empty, so the first NextStep ends the start tutorial at once.
		if(channeltype == ChannelDAO.ChannelType.Gaming)
		{
			tutorialsStart.Add(new TutorialStateMove());
			tutorialsStart.Add(new TutorialStateVideo());
			tutorialsStart.Add(new TutorialStateEstudiar());
			tutorialsStart.Add(new TutorialStateTienda());
		}
		else if(channeltype == ChannelDAO.ChannelType.Music)
		{
			tutorialsStart.Add(new TutorialStateMove());
			tutorialsStart.Add(new TutorialStateVideo());
			tutorialsStart.Add(new TutorialStateEstudiar());
			tutorialsStart.Add(new TutorialStateTienda());
		}
		else if(channeltype == ChannelDAO.ChannelType.Cocina)
		{
			tutorialsStart.Add(new TutorialStateMove());
			tutorialsStart.Add(new TutorialStateCrearReceta());
			tutorialsStart.Add(new TutorialStateVideo());
			tutorialsStart.Add(new TutorialStateEstudiar());
			tutorialsStart.Add(new TutorialStateTienda());
		}

		//---------------------------------------------------------------

		//Post tutorial start -----------------------------------------------
		postTutoriales.Add(PostTutorial.None, null);
		// Social and Motivacion get no entry, so StartPostTutorial refuses those keys.
		postTutoriales.Add(PostTutorial.Dormir, new TutorialStateDormir());
		postTutoriales.Add(PostTutorial.ComerInicio, new TutorialStateComerInicio());
		postTutoriales.Add(PostTutorial.ComerNevera, new TutorialStateComer());
		postTutoriales.Add(PostTutorial.Reparar, new TutorialStateReparar());
		postTutoriales.Add(PostTutorial.Decoracion, new TutorialStateDecoracion());
		postTutoriales.Add(PostTutorial.Trabajar, new TutorialStateTrabajar());
		postTutoriales.Add(PostTutorial.Cine, new TutorialStateCine());
		postTutoriales.Add(PostTutorial.House, new TutorialStateNewHouse());
		postTutoriales.Add(PostTutorial.Muro, new TutorialStateMuro());
		postTutoriales.Add(PostTutorial.Selfie, new TutorialStateSelfie());
		postTutoriales.Add(PostTutorial.Fiesta, new TutorialStateFiesta());
		postTutoriales.Add(PostTutorial.Dresscolor, new TutorialStateDresscolor());
		postTutoriales.Add(PostTutorial.Casa2Inicio, new TutorialStateCasa2Inicio());
		postTutoriales.Add(PostTutorial.ColaboradorVideo, new TutorialStateColaborador());
		postTutoriales.Add(PostTutorial.ColaboradorVideoEnd, new TutorialStateColaboradorVideoEnd());
		postTutoriales.Add(PostTutorial.PantallaCartas, new TutorialStatePantallaCartas());
		postTutoriales.Add(PostTutorial.CrearConcierto, new TutorialStateCrearConcierto());
		postTutoriales.Add(PostTutorial.CrearRestaurante, new TutorialStateCrearRestaurante());
		postTutoriales.Add(PostTutorial.Evento, new TutorialStateEvento());
		//-----------------------------------------------------------------------

		int tutoPad = PlayerPrefsCustom.GetInt("yut-li-has-done-tutorial", 0);
		// The skip button is offered to a player who has finished a start tutorial before, once
		// NextStep has set this preference, but is back at level 1 or below.
		if(tutoPad == 1 && Engine.Get().youtuber.mainLevel <= 1)
		{
			UIController.instance.tutorial.ShowSkiptutorial();
		}

		// Above level 1 the start tutorial is treated as done.
		if(!TrollTutorialEnabled || Engine.Get().youtuber.mainLevel > 1)
		{
			istutorialActive = false;
		}
		else if(!istutorialActive && Game.instance != null && Game.instance.GetEngine() != null && Game.instance.GetEngine().savegameData != null)
		{
			//El tutorial todavía no está terminado, continuamos con él
			string actualTutorialObj = Game.instance.GetEngine().savegameData.Tutorial;
			// An empty saved value means a fresh start at index -1.
			bool isFirstTutorial = String.IsNullOrEmpty(actualTutorialObj);
			
			if(isFirstTutorial)
			{
				istutorialActive = true;
				actualTutorialNum = -1;
				GamepadGUIController.instance.EndPanel(UIController.instance.uiGame.gameObject);
			}
			else
			{
				try{

					actualTutorialNum = Int32.Parse(actualTutorialObj);
					
					// The saved number is the index of the last finished state. With four states,
					// saved 2 resumes, and NextStep below moves to index 3; saved 3 means all are
					// done.
					if(actualTutorialNum >= tutorialsStart.Count - 1)
					{
						istutorialActive = false;
					}
					else
					{
						istutorialActive = true;
					}
				}
				catch(Exception e)
				{
					// An unreadable saved value restarts the tutorial from the beginning.
					Debug.Log("PARSE TUTORIAL EXCEPTION " + e.Message);
					istutorialActive = true;
					actualTutorialNum = -1;
					GamepadGUIController.instance.EndPanel(UIController.instance.uiGame.gameObject);
				}
			}

		}

		// Loaded even when no start tutorial runs, because later post tutorials read it.
		LoadPostTutorialesState ();
		
		if (!istutorialActive) {
						if (UIController.instance != null && UIController.instance.tutorial != null) {
								UIController.instance.tutorial.gameObject.SetActive (false);
						}
						return;
				}
		
		// Gets the guide portrait, then advances from the restored index to the next state.
		StartMachine();
		NextStep();
		
		if(TutorialManager.OnTutorialLoaded != null)
			TutorialManager.OnTutorialLoaded();

	}
	
	public void OnSceneLoaded ()
	{
		// Every active GameObject adds all of its descendant TutorialButtons, inactive ones
		// included. A button under several active ancestors is therefore listed several times;
		// Checkavailability gives the same result on each call.
		buttonReferences = new List<TutorialButton>();
		GameObject[] gos = (GameObject[]) UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
		foreach (GameObject go in gos) {
			if (go.activeInHierarchy)
				buttonReferences.AddRange(go.transform.GetComponentsInChildren<TutorialButton>(true));
		}

		foreach(TutorialButton tb in buttonReferences)
		{
			if(tb != null)
			{
				tb.Checkavailability();
			}
		}
	}

	public void StartMachine()
	{
		// The callback assigns the render texture to both portrait images and records the id.
		// renderTextureId is valid only after it has run; the end branches of NextStep release it.
		UIController.instance.GetPersonRender(Narrativa.GetOldMeController (), delegate(RenderTexture rt, int id) {
			UIController.instance.tutorial.popupPerson.texture = rt;
			UIController.instance.tutorial.tooltipPerson.texture = rt;

			UIController.instance.tutorial.popupPerson.enabled = true;
			UIController.instance.tutorial.tooltipPerson.enabled = true;
			renderTextureId = id;
		});
	}
	
	public void Update()
	{
		if(istutorialActive && actualTutorial != null)
		{
			actualTutorial.Update();
		}
		// The state's Init runs on the Update after InitNextState, and this Update's
		// actualTutorial.Update call comes first. A new start state therefore gets one Update
		// before its Init.
		if(nextTicksStartState > 0)
		{
			nextTicksStartState--;
			if(nextTicksStartState == 0 && actualTutorial != null)
			{
				actualTutorial.Init();
			}
		}

		// A deferred post tutorial is retried at most once per second of real time.
		// pendingPostTutorial is cleared only when the post tutorial actually starts.
		if (pendingPostTutorial != PostTutorial.None
		    && (timeCount + 1 < Time.realtimeSinceStartup)
		    )
			{
				StartPostTutorial(pendingPostTutorial);
				timeCount = Time.realtimeSinceStartup;
			}
	}

	public void NextStep()
	{
		if(isPostTutorial)
		{
			// A finished post tutorial is stored, then all tutorial state is reset and the buttons
			// are rechecked.
			SaveEndPostTutorial(actualPostTutorialKey);
			
			if(TutorialManager.OnTutorialChange != null)
				TutorialManager.OnTutorialChange(TutorialState.EObjective.None);

			UIController.instance.tutorial.gameObject.SetActive (false);
			actualPostTutorialKey = PostTutorial.None;
			actualTutorial = null;
			istutorialActive = false;
			isPostTutorial = false;
			UIController.instance.ReleasePersonRender (renderTextureId);
			foreach(TutorialButton tb in buttonReferences)
			{
				if(tb != null)
				{
					tb.Checkavailability();
				}
			}

			Debug.Log ("END POST TUTORIAAAAAAAL!");
		}
		else
		{
			// The index saved is that of the state being finished, before the increment. On the
			// very first call (index -1), camera movement and clicking are locked instead.
			if(actualTutorialNum >= 0)
			{
				Game.instance.GetEngine().savegameData.Tutorial = actualTutorialNum.ToString();
				Game.instance.GetEngine().save();
			}
			else
			{
				Game.instance.cameras.mainCamera.GetComponent<CameraMove>().CanMoveAndClick(false);
			}
			
			actualTutorialNum++;
			
			if(TutorialManager.OnTutorialChange != null)
				TutorialManager.OnTutorialChange(TutorialState.EObjective.None);
			
			// Passing the last index ends the start tutorial and sets the preference that Init
			// uses to offer skipping.
			if(actualTutorialNum >= tutorialsStart.Count)
			{
				istutorialActive = false;
				actualTutorial = null;

				RealtimeCharacterGenerator.Instance.Release (renderTextureId);
				PlayerPrefsCustom.SetInt("yut-li-has-done-tutorial" , 1);

				Debug.Log ("END TUTORIAAAAAAAL!");

				if(buttonReferences != null)
				{
					foreach(TutorialButton tb in buttonReferences)
					{
						if(tb != null)
						{
							tb.Checkavailability();
						}
					}
				}

				if(UIController.instance != null && UIController.instance.tutorial != null)
				{
					UIController.instance.tutorial.HideSkiptutorial();
				}
			}
			else
			{
				UIController.instance.tutorial.gameObject.SetActive (true);
				actualTutorial = tutorialsStart [actualTutorialNum];
				// Init of the chosen state is deferred to Update through the countdown.
				InitNextState();
			}
		}

		// CompleteObjective shows this frame on Publicar; every step change hides it again.
		if (UIController.instance.tutorial.marcoVideo != null && UIController.instance.tutorial.marcoVideo.activeSelf) {
						UIController.instance.tutorial.marcoVideo.SetActive (false);
				}
	}

	public void InitNextState()
	{
		nextTicksStartState = 1;
	}

	public void CompleteObjective(TutorialState.EObjective id)
	{
		// Ignored while no tutorial runs, so callers can report objectives at any time.
		if (!istutorialActive)
			return;

		actualTutorial.CompleteObjective (id);
		
		FireOnTutorialChange (id);

		if (id == TutorialState.EObjective.Publicar) {
						UIController.instance.tutorial.marcoVideo.SetActive (true);
				}

		if (id == TutorialState.EObjective.Dormir) {
			UIController.instance.tutorial.marcoStats.SetActive(false);
		} else if (id == TutorialState.EObjective.AbreTienda) {
			UIController.instance.tutorial.marcoTienda.SetActive(false);
		} else if (id == TutorialState.EObjective.AbrirMobil) {
			UIController.instance.tutorial.marcoMobil.SetActive(false);
		} else if (id == TutorialState.EObjective.AbreFiestas) {
			UIController.instance.tutorial.marcoEventos.SetActive(false);
		}
	}

	public bool IsActiveObjective(TutorialState.EObjective obj)
	{
		if(actualTutorial == null)
		{
			return false;
		}

		if(actualTutorial.actualStep == null)
		{
			return false;
		}

		// True only when the current step lists the objective among its miniObjectives.
		return actualTutorial.actualStep.miniObjectives.ContainsKey(obj);
	}

	public bool IsCompleted <T>()
	{
		if(!istutorialActive)
		{
			return true;
		}

		// i becomes the index of the first state of type T, or the list count if none matches.
		// With states Move, Video, Estudiar, Tienda and index 2, IsCompleted for
		// TutorialStateVideo gives 1 < 2, true, and IsCompleted for TutorialStateEstudiar gives 2
		// < 2, false.
		int i = 0;
		
		foreach(TutorialState state in tutorialsStart)
		{
			if(state is T)
			{
				break;
			}
			i++;
		}

		if(i < actualTutorialNum)
		{
			return true;
		}

		return false;
	}

	public bool IsActive <T>()
	{
		if(!istutorialActive)
		{
			return false;
		}

		if (actualTutorial is T)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public void UpdateReferencesState()
	{
		if ( Game.instance.loading || buttonReferences == null )
			return;

		// The coroutine runs on Game.instance, since this class is not a MonoBehaviour.
		Game.instance.StartCoroutine(UpdateReferencesState_Async());
	}

	IEnumerator UpdateReferencesState_Async()
	{
		foreach( TutorialButton tb in buttonReferences )
		{
			if(tb != null)
			{
				tb.Checkavailability();
			}
			// One button is checked per frame, spreading the work over several frames.
			yield return null;
		}
		yield return null;
	}

	public void FireOnTutorialChange(TutorialState.EObjective id)
	{
		if(TutorialManager.OnTutorialChange != null)
			TutorialManager.OnTutorialChange(id);
	}

	private void SaveEndPostTutorial(TutorialManager.PostTutorial key)
	{
		// A record is written only the first time a key ends, so repeated ends add no duplicate
		// rows.
		if(!postTutorialesDone.ContainsKey(key) || !postTutorialesDone[key])
		{

			Post_tutorial_state data = new Post_tutorial_state();
			data.Step = (long)key;
			data.Id_savegame = Engine.GetSavegame();
			data.Save();

			if(postTutorialesDone.ContainsKey(key))
			{
				postTutorialesDone[key] = true;
			}
			else
			{
				postTutorialesDone.Add(key, true);
			}
		}
	}
	
	public void LoadPostTutorialesState()
	{
		postTutorialesDone = new Dictionary<TutorialManager.PostTutorial, bool>();
		
		// Every key starts as not done, so later lookups find each enum value.
		foreach (TutorialManager.PostTutorial val in Enum.GetValues(typeof(TutorialManager.PostTutorial)))
		{
			postTutorialesDone.Add(val, false);
		}
		
		Post_tutorial_states tutoResult = new Post_tutorial_states();
		tutoResult.FillData(delegate( Post_tutorial_state o) {
			return (o.Id_savegame == Engine.GetSavegame());
		});

		// Saved steps outside the enum are still added as done.
		foreach(Post_tutorial_state tsData in tutoResult)
		{
			if(postTutorialesDone.ContainsKey((PostTutorial)tsData.Step))
			{
				postTutorialesDone[(PostTutorial)tsData.Step] = true;
			}
			else
			{
				postTutorialesDone.Add((PostTutorial)tsData.Step, true);
			}
		}
	}
	
	public bool IsPostTutorialfinished(TutorialManager.PostTutorial key)
	{
		bool isfinished = false;
		
		
		if(postTutorialesDone != null)
		{
			if(postTutorialesDone.ContainsKey(key) && postTutorialesDone[key])
			{
				isfinished = true;
			}
			return isfinished;
		}

		return isfinished;
	}

	public bool StartPostTutorial(TutorialManager.PostTutorial key)
	{
		bool willInit = !IsPostTutorialfinished (key);

		// Refused outright, without deferral, while the start tutorial or another post tutorial
		// runs.
		if (istutorialActive || actualTutorial != null)
						willInit = false;

		if(willInit && !TrollTutorialEnabled)
		{
			willInit = false;
		}
		
		if(willInit && !postTutoriales.ContainsKey(key))
		{
			willInit = false;
		}
		
		if(Game.instance.place != null)
			willInit = false;
		
		//Check prioridades
		if(willInit && UIController.instance.activePopup is UITime)
		{
			pendingPostTutorial = key;
			willInit = false;
		}
		
		if(willInit && UIController.instance.IsTherePopupVisible())
		{
			pendingPostTutorial = key;
			willInit = false;
		}
		
		if(willInit && Game.instance.GetEngine().IsManualVideoInProgress())
		{
			pendingPostTutorial = key;
			willInit = false;
		}

		// The House post tutorial outside Casa1 is marked done through CancelPostTutorial, so it
		// never runs later.
		if(willInit && key == PostTutorial.House && Loader.ActualScene != Loader.Escenario.Casa1)
		{
			willInit = false;
			CancelPostTutorial(key);
		}
		
		if(willInit && !Loader.IsInHouse())
		{
			pendingPostTutorial = key;
			willInit = false;
		}
		
		if(willInit && !Engine.Get().narrativa.CanAccessWhenTutorial())
		{
			pendingPostTutorial = key;
			willInit = false;
		}

		if(willInit && Game.instance != null && Game.instance.player != null && Game.instance.player[0] != null && Game.instance.player[0].IsOrderEnqueued(EOrderActions.OA_GoParty))
		{
			pendingPostTutorial = key;
			willInit = false;
		}

		// This check runs only while willInit is still true, so an open options box defers only a
		// post tutorial that no earlier check rejected.
		if(willInit && UIController.instance.uiGame.uiBoxOptions.activeSelf)
		{
			pendingPostTutorial = key;
			willInit = false;
		}
		
		// Only one deferred key is kept: each deferral above replaces the previous one, and a
		// start clears it. Starting closes panels, menus and popups and cancels the player's
		// orders. It then calls the state's Init directly, without the Update countdown.
		if(willInit)
		{
			istutorialActive = willInit;
			isPostTutorial = true;
			actualPostTutorialKey = key;
			
			actualTutorial = postTutoriales[key];

			StartMachine();

			GamepadGUIController.instance.EndPanel(UIController.instance.uiGame.gameObject);
			UISpawner.RemoveMenu(-1);
			UIController.instance.tutorial.HideSkiptutorial();

			// The PantallaCartas post tutorial keeps the current screens visible.
			if(key != PostTutorial.PantallaCartas)
				UIController.instance.HideAllScreens();
			
			UIController.instance.HideAllPopups();

			if(Game.instance != null && Game.instance.player != null && Game.instance.player.Length > 0 && Game.instance.player[0] != null)
				Game.instance.player[0].CancelAllOrders();
			
			if(UIController.instance != null && UIController.instance.tutorial != null)
			{
				UIController.instance.tutorial.gameObject.SetActive (true);
			}
			
			if(Game.instance != null && Game.instance.cameras != null)
			{
				Game.instance.cameras.SetMainCamera();
			}

			actualTutorial.Init();

			pendingPostTutorial = PostTutorial.None;
		}

		return willInit;
	}

	public void CancelPostTutorial(TutorialManager.PostTutorial key)
	{
		// Marks the key done without running it, but only while no tutorial runs.
		if(!istutorialActive)
		{
			SaveEndPostTutorial(key);
		}
	}

	/// <summary>
	/// Key waiting for Update to retry it, and the real time of the last retry.
	/// </summary>
	private PostTutorial pendingPostTutorial = PostTutorial.None;
	private float timeCount = 0f;

	public void SkipTutorial()
	{
		Debug.Log("le hemos dado al skip ultra");
		// A running post tutorial completes its state before NextStep stores it as done.
		if (isPostTutorial)
			postTutoriales[actualPostTutorialKey].OnCompleted();

		Game.instance.cameras.mainCamera.GetComponent<CameraMove>().CanMoveAndClick(true);
		// Setting the index to the list count makes NextStep save it and end the start tutorial.
		// With four states it saves 4, and on the next load Init sees 4 >= 3 and stays inactive.
		actualTutorialNum = tutorialsStart.Count;
		NextStep();
		
		UIController.instance.tutorial.HideAll ();
		
		// Tutorial outlines are turned off on every OutlineObject in the scene.
		OutlineObject[] allObjets = MonoBehaviour.FindObjectsOfType<OutlineObject>();
		for(int i = 0; i < allObjets.Length; i++)
		{
			allObjets[i].DisableTutorialOutline();
		}

	}
}
