/*
 * Stages a presentation event for one game, console or phone chosen through the static ids. cSetup
 * builds two display copies of the item, spawns the presenter at trSpeech and a random set of
 * seated extras, plus the company NPC when one is given. Update then seats player[0] and, on each
 * countdown expiry, reactivates one inactive friend into the first free seat. When none is left it
 * schedules BeginShow nine seconds later, which starts the presenter's speech, voice and one of
 * three popup sequences, each ending by awaiting cEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DAO;
using UnityEngine;
using UnityEngine.AI;

public class Actes : PlaceEvent
{
    /// <summary>
    /// These three static selectors are read by cSetup; -1 means unset, and when several are set
    /// the game id wins over the console id, which wins over the tech id.
    /// </summary>
    public static int indexGameToPresentInGames = -1;

    public static int consoleToPresent = -1;

    public static int idTechToPresent = -1;

    public Transform trItem;

    public Transform trItemDos;

    public Transform trItemDosGame;

    public Transform trEntrance;

    public Transform[] trActesExtras;

    public List<Transform> trSeats;

    public GameObject[] lights;

    public Transform trSpeech;

    /// <summary>
    /// Countdown in engine delta time before the next character is seated; -1 during setup, 0.0012
    /// after each seating and 5000 once the show is scheduled.
    /// </summary>
    private float lastPlayerInTime;

    /// <summary>
    /// One flag per entry of trSeats at the same index, built in cSetup and set by GoToEmptySeat.
    /// </summary>
    private List<bool> sitPosOccupied;

    /// <summary>
    /// False until the first Update after the game has loaded, which seats player[0] and starts the
    /// countdown.
    /// </summary>
    private bool initPostLoad;

    /// <summary>
    /// The presenter, taken as the last friend right after its spawn; BeginShow and every sequence
    /// read it.
    /// </summary>
    private PlayerStateManager fmPresentador;

    private Gaming_game gameToPresent;

    private Gaming_platform platformToPresent;

    private Technology_item techToPresent;

    /// <summary>
    /// Phone flags set from techToPresent.Model_level 1, 2 and 3; they pick the phone orientation,
    /// are checked by BeginShow before the console sequence and select the mobile popup key suffix.
    /// </summary>
    private bool isBlackberry;

    private bool isGalaxy;

    private bool isIphone;

    /// <summary>
    /// Stops coroutines started on this component, such as cSetup and the presentation sequences.
    /// </summary>
    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    public override IEnumerator cSetup()
    {
        yield return StartCoroutine(base.cSetup());
        // The HUD is hidden and engine time is paused while the event is staged.
        UIController.instance.uiGame.EnableHUD(false);
        initPostLoad = false;
        Game.instance.GetEngine().isTimePaused = true;
        lastPlayerInTime = -1f;
        sitPosOccupied = new List<bool>();
        for (int i = 0; i < trSeats.Count; i++)
        {
            sitPosOccupied.Add(false);
        }

        // Two copies of the item are placed, one at trItem and one at trItemDos.
        GameObject goPresentation = null;
        GameObject goPresentationDos = null;

        trItemDosGame.gameObject.SetActive(value: false);
        if (indexGameToPresentInGames != -1)
        {
            goPresentation = Game.instance.itemsAssigner.GetCopyOfGame(indexGameToPresentInGames);
            if ((bool)goPresentation)
            {
                goPresentation.transform.localScale = Vector3.one * 0.2f;
            }

            goPresentationDos = Game.instance.itemsAssigner.GetCopyOfGame(indexGameToPresentInGames);
            if ((bool)goPresentationDos)
            {
                goPresentationDos.transform.localScale = Vector3.one * 0.2f;
            }

            gameToPresent = GamingGameLibraryDAO.GetGameForID(indexGameToPresentInGames);
            // For games the second copy goes to trItemDosGame instead: the original trItemDos
            // anchor is hidden and the field is repointed, so all later code uses the game anchor.
            trItemDos.gameObject.SetActive(value: false);
            trItemDos = trItemDosGame;
            trItemDosGame.gameObject.SetActive(value: true);
        }
        else if (consoleToPresent != -1)
        {
            goPresentation = Engine.Get().objectsLoader.CreateConsole((GamingPlatformDAO.GamingPlatform)consoleToPresent);
            if ((bool)goPresentation)
            {
	            // The second copy is a clone of the first, scaled to 0.5 while the first keeps the
	            // scale it was created with.
	            goPresentationDos =
		            UnityEngine.Object.Instantiate(goPresentation, Vector3.zero, Quaternion.identity);
                if ((bool)goPresentationDos)
                {
                    goPresentationDos.transform.localScale = Vector3.one * 0.5f;
                }
            }

            platformToPresent = GamingPlatformDAO.GetPlatformById(consoleToPresent);
        }
        else if (idTechToPresent != -1)
        {
            techToPresent = TechnologyDAO.GetTechById(idTechToPresent);
            goPresentation = Engine.Get().objectsLoader.CreateTech(0, techToPresent);
            if ((bool)goPresentation)
            {
	            // Same cloning for tech items, but the clone is scaled to 1.
	            goPresentationDos =
		            UnityEngine.Object.Instantiate(goPresentation, Vector3.zero, Quaternion.identity);
                if ((bool)goPresentationDos) goPresentationDos.transform.localScale = Vector3.one * 1f;
            }

            isBlackberry = techToPresent.Model_level == 1L;
            isIphone = techToPresent.Model_level == 2L;
            isGalaxy = techToPresent.Model_level == 3L;
        }

        // Each copy takes its anchor's world pose; a missing trItemDos disables the second copy
        // instead.
        if ((bool)goPresentation)
        {
            if (trItem != null)
            {
                goPresentation.transform.position = trItem.position;
                goPresentation.transform.rotation = trItem.rotation;
            }

            if ((bool)goPresentationDos)
            {
                if (trItemDos != null)
                {
                    goPresentationDos.transform.position = trItemDos.position;
                    goPresentationDos.transform.rotation = trItemDos.rotation;
                }
                else
                {
                    goPresentationDos.SetActive(value: false);
                }
            }

            if (indexGameToPresentInGames != -1)
            {
                // Game copies get an extra rotation on top of the anchor rotation, applied before
                // parenting.
                goPresentation.transform.localRotation *= Quaternion.Euler(270f, 90f, 0f);
                goPresentationDos.transform.localRotation *= Quaternion.Euler(270f, 90f, 0f);
            }

            if (trItem != null)
            {
                // SetParent keeps the world pose by default, so the copies stay where they were
                // placed and then follow their anchors.
                goPresentation.transform.SetParent(trItem);
            }

            if ((bool)goPresentationDos)
            {
                if (trItemDos != null)
                {
                    goPresentationDos.transform.SetParent(trItemDos);
                }
                else
                {
                    goPresentationDos.SetActive(value: false);
                }
            }
        }

        // Phones get a fixed local rotation, which is relative to the anchor because it is applied
        // after parenting.
        if (isBlackberry || isIphone || isGalaxy)
        {
            if ((bool)goPresentation)
            {
                goPresentation.transform.localEulerAngles = new Vector3(90f, 180f, 180f);
            }

            if ((bool)goPresentationDos)
            {
                goPresentationDos.transform.localEulerAngles = new Vector3(90f, 180f, 180f);
            }
        }

        // Falls back to the parameterless GetRandomYoutuber when the counted pick returns null.
        Youtuber youtuber = GetRandomYoutuber(ref currentnumProfessionals, ref currentnumNoProfessionals,
	        totalProfessionals, totalNoProfessionals);
        if (youtuber == null)
        {
            youtuber = GetRandomYoutuber();
        }
        yield return StartCoroutine(Game.instance.SpawnPlayer(youtuber, typeof(AI_Dummy),
	        dresscode, dresscode_color));
        // SpawnPlayer is awaited and the newest friends entry is read as the spawned character;
        // the same pattern follows for each extra and the company NPC.
        fmPresentador = Game.instance.friends[Game.instance.friends.Count - 1];
        // Warp teleports the agent to trSpeech without pathfinding; the rotation is copied
        // separately.
        fmPresentador.chrMoveto.GetAgent().obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        fmPresentador.chrMoveto.GetAgent().Warp(trSpeech.position);
        fmPresentador.transform.rotation = trSpeech.rotation;
        // Int Random.Range excludes the maximum: with 9 extra spots numSpots is 3 to 8, and since
        // the loop starts at 1 it spawns at most numSpots minus 1 extras, for example 4 when
        // numSpots is 5.
        int numSpots = UnityEngine.Random.Range(trActesExtras.Length / 3, trActesExtras.Length);
        List<Transform> usableSpots = new List<Transform>(trActesExtras);
        for (int i = 1; i < numSpots; i++)
        {
	        if (i >= trActesExtras.Length)
	        {
		        continue;
	        }

	        youtuber = GetRandomYoutuber(ref currentnumProfessionals, ref currentnumNoProfessionals, totalProfessionals,
		        totalNoProfessionals);
	        if (youtuber == null)
	        {
		        // A null pick skips the slot without spawning, so fewer extras may appear.
		        continue;
	        }

	        yield return StartCoroutine(Game.instance.SpawnPlayer(youtuber, typeof(AI_Dummy),
		        dresscode, dresscode_color));

	        PlayerStateManager thisFriend = Game.instance.friends[Game.instance.friends.Count - 1];
	        thisFriend.chrMoveto.GetAgent().obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;

	        int rndSpot = UnityEngine.Random.Range(0, usableSpots.Count);
	        // The spot is snapped to the NavMesh within 0.1 units over all areas; if no point is
	        // found the extra stays where it spawned but still takes the spot's rotation.
	        if (NavMesh.SamplePosition(usableSpots[rndSpot].position, out var hit, 0.1f, -1))
	        {
		        thisFriend.chrMoveto.GetAgent().Warp(hit.position);
	        }

	        thisFriend.transform.rotation = usableSpots[rndSpot].rotation;

	        // Extras go straight into the sitting state: the order targets the spot's
	        // TActionObject, the sit-idle clip plays at once and any pending butaca_in trigger is
	        // cleared.
	        OrderQueue newOrder = new OrderQueue(EOrderActions.OA_None, thisFriend,
		        usableSpots[rndSpot].GetComponent<TActionObject>());
	        newOrder.wantedState = EPlayerStates.PS_Butaca;
	        thisFriend.currentOrderQueue = newOrder;
	        thisFriend.currentAction = EPlayerActions.PA_Butaca;
	        thisFriend.AnimatorPlay("butaca.anim_butaca_sit_idle");
	        thisFriend.AnimatorResetTrigger("butaca_in");
	        // Removing the used spot keeps two extras from sharing one.
	        usableSpots.RemoveAt(rndSpot);
        }
        // The company NPC is placed the same way on one of the remaining spots.
        if (companyNPC != null)
        {
	        Debug.Log("INSTANCIAMOS COMPANY NPC EN PRESENTACION");
	        yield return StartCoroutine(Game.instance.SpawnPlayer(companyNPC, typeof(AI_Dummy),
		        dresscode, dresscode_color));

	        PlayerStateManager thisFriend = Game.instance.friends[Game.instance.friends.Count - 1];
	        thisFriend.chrMoveto.GetAgent().obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;

	        int rndSpot = UnityEngine.Random.Range(0, usableSpots.Count);
	        if (NavMesh.SamplePosition(usableSpots[rndSpot].position, out var hit, 0.1f, -1))
	        {
		        thisFriend.chrMoveto.GetAgent().Warp(hit.position);
	        }

	        thisFriend.transform.rotation = usableSpots[rndSpot].rotation;

	        OrderQueue newOrder = new OrderQueue(EOrderActions.OA_None, thisFriend,
		        usableSpots[rndSpot].GetComponent<TActionObject>());
	        newOrder.wantedState = EPlayerStates.PS_Butaca;
	        thisFriend.currentOrderQueue = newOrder;
	        thisFriend.currentAction = EPlayerActions.PA_Butaca;
	        thisFriend.AnimatorPlay("butaca.anim_butaca_sit_idle");
	        thisFriend.AnimatorResetTrigger("butaca_in");
        }
        yield break;
    }

    public override void Update()
    {
        base.Update();
        // Nothing runs until the game reports loaded and not loading.
        if (Game.instance == null || Game.instance.loading || !Game.instance.loaded)
        {
            return;
        }

        if (!initPostLoad)
        {
            // First loaded frame: player[0] takes the first free seat.
            lastPlayerInTime = 0.0012f;
            initPostLoad = true;
            GoToEmptySeat(Game.instance.player[0]);
        }
        else if (lastPlayerInTime <= 0f)
        {
            // Each expiry reactivates one friend whose GameObject is inactive and seats it; with
            // 0.0012 left and a delta of 0.016 the countdown reaches -0.0148, so the next friend
            // is seated on the following Update.
            PlayerStateManager playerStateManager = Game.instance.friends.Find((PlayerStateManager f) => !f.gameObject.activeSelf);
            if (playerStateManager == null)
            {
                // With no inactive friend left the show is scheduled once; 5000 keeps this branch
                // from firing again for that long.
                lastPlayerInTime = 5000f;
                Invoke("BeginShow", 9f);
            }
            else
            {
                playerStateManager.gameObject.SetActive(value: true);
                lastPlayerInTime = 0.0012f;
                GoToEmptySeat(playerStateManager);
            }
        }
        else
        {
            lastPlayerInTime -= Game.instance.GetEngine().delta_time;
        }
    }

    private void BeginShow()
    {
        Game.instance.GetEngine().youtuber.JumpState(YoutuberController.YoutuberAction.EventParty);


        OrderQueue order = new OrderQueue(EOrderActions.OA_None, fmPresentador, trSpeech.GetComponent<TActionObject>());
        order.wantedState = EPlayerStates.PS_Speech;
        fmPresentador.currentOrderQueue = order;
        fmPresentador.currentAction = EPlayerActions.PA_Speech;
        Debug.Log("presentador");
        // Sex 0 selects the presenter_chico voice and any other value presenter_chica; each
        // sequence stops the same sound before ending.
        if (fmPresentador.youtuber.data.Sex == 0L)
        {
            GetComponent<PlayerSoundManager>().playSound("presentador_chico");
        }
        else
        {
            GetComponent<PlayerSoundManager>().playSound("presentador_chica");
        }
        
        // The sequence is chosen in an order of its own: console unless a phone flag is set, then
        // game when its data loaded, then tech.
        if (consoleToPresent != -1 && !isBlackberry && !isIphone && !isGalaxy)
        {
            StartCoroutine(cStartSequenceConsole());
        }
        else if (indexGameToPresentInGames != -1 && gameToPresent != null)
        {
            StartCoroutine(cStartSequenceGame());
        }
        else if (techToPresent != null)
        {
            StartCoroutine(cStartSequenceMobile());
        }
        
    }

    private void GoToEmptySeat(PlayerStateManager m)
    {
        // Takes the lowest-index free seat; when every seat is occupied nothing happens and the
        // character keeps its current order.
        int seatIndex = sitPosOccupied.FindIndex((bool b) => !b);
        if (seatIndex != -1)
        {
            Debug.Log("Going to index " + seatIndex);
            sitPosOccupied[seatIndex] = true;
            OrderQueue order = new OrderQueue(EOrderActions.OA_None, m, trSeats[seatIndex].GetComponent<TActionObject>());

            order.wantedState = EPlayerStates.PS_Butaca;
            m.currentOrderQueue = order;
            m.currentAction = EPlayerActions.PA_Butaca;
        }
    }

    private IEnumerator cStartSequenceMobile()
    { 
	    // Popups follow each other three seconds apart through cWaitForSeconds; the last one shows
	    // the current engine day as the date and the tech price without rounding.
	    UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_atention"),
		    LocaleManager.getLiteral("_present_mobile_0",
			    "name_console", TechnologyDAO.GetItemName(techToPresent)), fmPresentador.youtuber, null, 0f, false);
	    yield return StartCoroutine(cWaitForSeconds(3f));
	    UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_atention"),
		    LocaleManager.getLiteral("_present_mobile_1",
			    "name_console", TechnologyDAO.GetItemName(techToPresent)), fmPresentador.youtuber, null, 0f, false);
	    yield return StartCoroutine(cWaitForSeconds(3f));
	    // extra stays empty when no phone flag is set.
	    string extra = string.Empty;
	    if (isBlackberry) extra = "blackberry";
	    else if (isIphone) extra = "iphone";
	    else if (isGalaxy) extra = "galaxy";
	    UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_atention"),
		    LocaleManager.getLiteral("_present_mobile_2_"+extra), fmPresentador.youtuber, null, 0f, false);
	    yield return StartCoroutine(cWaitForSeconds(3f));
	    UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_atention"),
		    LocaleManager.getLiteral("_present_mobile_3",
		"day", LocaleManager.formatDate(Engine.Get().current_day, "default"),
		"price", LocaleManager.formatMoney(techToPresent.Price, 0)), fmPresentador.youtuber, null, 0f, false);
	    yield return StartCoroutine(cWaitForSeconds(3f));
	    // Applause starts, the presenter voice stops, and after two more seconds cEnd is awaited.
	    SoundManager.playSound("applause");
        if (fmPresentador.youtuber.data.Sex == 0L)
        {
            GetComponent<PlayerSoundManager>().stopSound("presentador_chico");
        }
        else
        {
            GetComponent<PlayerSoundManager>().stopSound("presentador_chica");
        }

        yield return StartCoroutine(cWaitForSeconds(2f));
        yield return StartCoroutine(cEnd());
    }

    private IEnumerator cStartSequenceConsole()
    {
	    UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_atention"),
		    LocaleManager.getLiteral("_present_console_0", "name_console",
			    GamingGameLibraryDAO.getConsoleFullName(
				    GamingPlatformDAO.GetConsoleEnumName(consoleToPresent))), fmPresentador.youtuber, null, 0f, false);
        // Without platform data only the opening popup is shown before the applause.
        if (platformToPresent != null)
        {
            yield return StartCoroutine(cWaitForSeconds(4f));
            string pattern;
            // Traction bands are up to 33 low, up to 66 medium and higher high; for example 50
            // gives _present_console_1_med.
            if (platformToPresent.Traction <= 33f)
            {
                pattern = "_present_console_1_low";
            }
            else if (platformToPresent.Traction <= 66f)
            {
                pattern = "_present_console_1_med";
            }
            else
            {
                pattern = "_present_console_1_high";
            }

            UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_atention"),
	            LocaleManager.getLiteral(pattern, "name_console",
		            GamingGameLibraryDAO.getConsoleFullName(
			            GamingPlatformDAO.GetConsoleEnumName(consoleToPresent))), fmPresentador.youtuber, null, 0f, false);
            yield return StartCoroutine(cWaitForSeconds(3f));
            // The launch date and the price rounded to a whole number fill the last popup.
            UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_atention"),
	            LocaleManager.getLiteral("_present_console_2", "day",
		            LocaleManager.formatDate(platformToPresent.Launch_date, "default"), "price",
		            LocaleManager.formatMoney(Mathf.RoundToInt(platformToPresent.Price), 0)), fmPresentador.youtuber, null, 0f, false);
        }

        yield return StartCoroutine(cWaitForSeconds(3f));

        SoundManager.playSound("applause");

        if (fmPresentador.youtuber.data.Sex == 0L)
        {
            GetComponent<PlayerSoundManager>().stopSound("presentador_chico");
        }
        else
        {
            GetComponent<PlayerSoundManager>().stopSound("presentador_chica");
        }

        yield return StartCoroutine(cWaitForSeconds(3f));
        yield return StartCoroutine(cEnd());
    }

    private IEnumerator cStartSequenceGame()
    {
	    UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_atention"),
		    LocaleManager.getLiteral("_present_game_0",
		    "name_game", gameToPresent.Name), fmPresentador.youtuber, null, 0f, false);
	    yield return StartCoroutine(cWaitForSeconds(3f));
	    UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_atention"),
		    LocaleManager.getLiteral("_present_game_1", "platform_name",
			    GamingGameLibraryDAO.getConsoleFullName(
				    GamingPlatformDAO.GetConsoleEnumName(gameToPresent.Id_platform)), "genere_name",
			    GamingGameLibraryDAO.getGenreName((GamingGameLibraryDAO.GamingGameGenre)(int)gameToPresent.Id_genre)), fmPresentador.youtuber, null, 0f, false);
        yield return StartCoroutine(cWaitForSeconds(3f));
        // A rating up to 3 gives _valoration_0, up to 7 _valoration_1 and higher _valoration_2; a
        // rating of 5 yields _valoration_1.
        string valoration = ((gameToPresent.Rating <= 3) ? "_valoration_0" : ((gameToPresent.Rating <= 7) ? "_valoration_1" : "_valoration_2"));
        UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_atention"),
	        LocaleManager.getLiteral("_present_game_2", 
		        "valoration", LocaleManager.getLiteral(valoration)), fmPresentador.youtuber, null, 0f, false);
        yield return StartCoroutine(cWaitForSeconds(3f));
        // Launch date and rounded price, as in the console sequence.
        UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_atention"),
	        LocaleManager.getLiteral("_present_game_3",
			"day", LocaleManager.formatDate(gameToPresent.Launch_date, "default"), "price",
			LocaleManager.formatMoney(Mathf.RoundToInt(gameToPresent.Price), 0)), fmPresentador.youtuber, null, 0f, false);
        yield return StartCoroutine(cWaitForSeconds(3f));
        SoundManager.playSound("applause");
        if (fmPresentador.youtuber.data.Sex == 0L)
        {
            GetComponent<PlayerSoundManager>().stopSound("presentador_chico");
        }
        else
        {
            GetComponent<PlayerSoundManager>().stopSound("presentador_chica");
        }

        yield return StartCoroutine(cWaitForSeconds(3f));
        yield return StartCoroutine(cEnd());
    }
}
