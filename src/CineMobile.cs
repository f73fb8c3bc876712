/*
 * Runs a cinema event. cSetup switches to the lights-on ambient, spawns the party friends hidden
 * at the door entrance, and spawns 10 to 15 extras who are already seated. It then starts
 * cCheckBegin, which polls until the main player sits, walks each friend to a seat near the
 * player's and calls BeginShow to dim the lights and start the music. availableSeats is the shared
 * pool of unassigned seats, and cSetup, cCheckBegin and GoToEmptySeat each remove seats from it as
 * they hand them out. cEnd restores the lights-on list, stops this object's coroutines and then
 * runs the base cleanup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.AI;

public class CineMobile : PlaceEvent
{

	public AmbientCinema cinemaLightsOn;
	public AmbientCinema cinemaLightsOff;

	float lastPlayerInTime;


	/// <summary>
	/// Party friends spawned in cSetup; they stay inactive until GoToEmptySeat activates each one.
	/// </summary>
	List<PlayerStateManager> realFriends;
    List<TObject> availableSeats;
    /// <summary>
    /// Copy of every seat that stays whole while availableSeats shrinks, so colliders can later be
    /// switched on all seats.
    /// </summary>
    List<TObject> allSeats;
    /// <summary>
    /// Controllers built for the party friends, in currentFriendsParty order; index 0 speaks the
    /// opening popup when there is a party.
    /// </summary>
    YoutuberController[] youtuberFriends;




	public override IEnumerator cEnd()
    {
        RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Trilight;
        RenderSettings.ambientLight = cinemaLightsOn.colorAmbient;
        RenderSettings.ambientIntensity = cinemaLightsOn.ambientIntensity;
        // SetActive flips each listed object rather than setting a fixed state, so this second
        // pass over the list cSetup also flipped returns each object to its state before setup.
        for (int i = 0; i < cinemaLightsOn.objectsList.Count; i++)
        {
            if (cinemaLightsOn.objectsList[i])
            {
                cinemaLightsOn.objectsList[i].SetActive(!cinemaLightsOn.objectsList[i].activeSelf);
            }
        }
        // Stops cCheckBegin along with any other coroutine on this object, so a show that has not
        // begun cannot start after the event ends.
        StopAllCoroutines();
        SoundManager.setCurrentMusic(string.Empty);
        Game.instance.GetEngine().youtuber.setAction(YoutuberController.YoutuberAction.Idle);
        yield return new WaitForSeconds(2.0f);
        Debug.Log("Go Back");
        
        yield return null;
        yield return StartCoroutine(base.cEnd());
        yield break;
    }


    public override IEnumerator cSetup()
    {
        yield return StartCoroutine(base.cSetup());
		Debug.Log("Setting up cine");
        RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Trilight;
        RenderSettings.ambientLight = cinemaLightsOn.colorAmbient;
        RenderSettings.ambientIntensity = cinemaLightsOn.ambientIntensity;
        for (int i = 0; i < cinemaLightsOn.objectsList.Count; i++)
        {
            if (cinemaLightsOn.objectsList[i])
            {
                cinemaLightsOn.objectsList[i].SetActive(!cinemaLightsOn.objectsList[i].activeSelf);
            }
        }
        Game.instance.isParty = false;
        Game.instance.isPartyOutside = false;
        // visitedSeats must exist before GoToEmptySeat clears it and GetAvailableAdjacentSeat
        // searches with it.
        visitedSeats = new List<TMovieSeat>();

        // Every seat starts out available; the list is typed TObject, hence the as TMovieSeat
        // casts later.
        availableSeats = Game.instance.tObjects.FindAll(o => o is TMovieSeat);
        // A separate copy, so removals from availableSeats leave allSeats holding every seat.
        allSeats = new List<TObject>(availableSeats.ToArray());
        realFriends = new List<PlayerStateManager>();

        // The array is allocated only when a party exists; the loop below repeats the null check,
        // so a missing party skips it.
        if (Game.instance.GetEngine().youtuber.currentFriendsParty != null)
            youtuberFriends = new YoutuberController[Game.instance.GetEngine().youtuber.currentFriendsParty.Length];
        
        for (int i = 0; Game.instance.GetEngine().youtuber.currentFriendsParty != null && i < Game.instance.GetEngine().youtuber.currentFriendsParty.Length; i++)
        {
            DAO.Youtuber yInfo = YoutuberDAO.GetYoutuber(Game.instance.GetEngine().youtuber.currentFriendsParty[i].Youtuber);
            YoutuberController yc = new YoutuberController();
            yc.Init(yInfo);
            youtuberFriends[i] = yc;
            yield return StartCoroutine(Game.instance.SpawnPlayer(yInfo, typeof(AI_Dummy), dresscode, dresscode_color, null));
            // After SpawnPlayer finishes, the newly spawned character is taken as the last entry
            // of Game.instance.friends.
            PlayerStateManager thisFriend = Game.instance.friends [Game.instance.friends.Count - 1];
			foreach (OutlineObject o in thisFriend.outlines) {
				o.GrabPlayerRenderers ();
			}
            thisFriend.SetColliders(false);
            people.Add(yInfo);
            realFriends.Add(thisFriend);

            // With avoidance off, the friend is parked at the door entrance until GoToEmptySeat
            // reactivates it and gives it a seat.
            thisFriend.chrMoveto.GetAgent().obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
            thisFriend.chrMoveto.GetAgent().Warp(Game.instance.actionPositions.trDoorEntrance.position);


            yield return null;
            // Deactivated one frame after the warp; the friend stays hidden until cCheckBegin sees
            // the player seated.
            thisFriend.gameObject.SetActive(false);
        }

		// Unity's integer Range excludes the maximum, so 10 to 15 extras are attempted.
		int num_extras = UnityEngine.Random.Range (10, 16);
		for (int i = 0; i < num_extras; i++) {
			// First seat not in use; when none is left, spawning stops early.
			TMovieSeat chosenSeat = availableSeats.Find (s => !s.isBeingUsed) as TMovieSeat;
			if (chosenSeat == null) {
				break;
			}
			// A null youtuber skips this attempt without taking a seat, so fewer than num_extras
			// may appear.
			DAO.Youtuber yInfo = GetRandomYoutuber (ref currentnumProfessionals, ref currentnumNoProfessionals, totalProfessionals, totalNoProfessionals);
			if (yInfo == null) {
				continue;
			}
			yield return StartCoroutine (Game.instance.SpawnPlayer (yInfo, typeof(AI_Dummy), dresscode, dresscode_color, null));
			PlayerStateManager thisFriend = Game.instance.friends [Game.instance.friends.Count - 1];
			foreach (OutlineObject o in thisFriend.outlines) {
				o.GrabPlayerRenderers ();
			}
			people.Add (yInfo);

			yield return null;

			thisFriend.SetColliders (false);
			NavMeshHit hit;
			// The seat's start point is snapped to the NavMesh within 0.1 units; if no point lies
			// that close, the warp is skipped and the extra stays where it spawned.
			if (NavMesh.SamplePosition (chosenSeat.trStart.position, out hit, .1f, NavMesh.AllAreas)) {
				thisFriend.chrMoveto.GetAgent ().Warp (hit.position);
			}

			// The extra gets an order on this seat, the seated state and the sit-idle clip from
			// its start, so it appears already sitting instead of walking in.
			OrderQueue newOrder = new OrderQueue (EOrderActions.OA_None, thisFriend, chosenSeat);
			newOrder.wantedState = EPlayerStates.PS_Butaca;
			thisFriend.currentOrderQueue = newOrder;
			thisFriend.currentAction = EPlayerActions.PA_Butaca;
			thisFriend.AnimatorPlay ("butaca.anim_butaca_sit_idle", 0, 0f);
			thisFriend.AnimatorResetTrigger ("butaca_in");

			// associatedPlayer lets cCheckBegin find who sits beside the main player and turn
			// their colliders back on.
			chosenSeat.associatedPlayer = thisFriend;
			availableSeats.Remove (chosenSeat);
		}

        
        yield return null;

        // Seats in use or already handed out lose their colliders, leaving colliders only on seats
        // still free.
        foreach (TMovieSeat s in allSeats)
        {
            if (s.isBeingUsed || !availableSeats.Contains(s))
                s.gameObject.GetComponent<Collider>().enabled = false;
        }

		StartCoroutine (cCheckBegin ());

		// Invoke finds the method by its name string, so renaming PopupupDelayed silently drops
		// the popup.
		Invoke ("PopupupDelayed", 2f);
    }

	void PopupupDelayed(){
		string a, b;
		// The head count picks the comment tier: more than 20 is high, 10 to 20 medium, under 10
		// low; for example, 12 people selects the _med keys.
		if (people.Count > 20) {
			a = "_cine_comment_start_people_high";
			b = "_cine_comment_self_people_high";
		} else if (people.Count >= 10) {
			a = "_cine_comment_start_people_med";
			b = "_cine_comment_self_people_med";
		} else {
			a = "_cine_comment_start_people_low";
			b = "_cine_comment_self_people_low";
		}
		// With a party, the first friend speaks the start line naming the main player; otherwise
		// the player speaks the self line. youtuberFriends[0] exists because the array was sized
		// from this same party array.
		if (Game.instance.GetEngine ().youtuber.currentFriendsParty != null && Game.instance.GetEngine ().youtuber.currentFriendsParty.Length > 0) {

			UIController.instance.ShowGenericPopupHomoYoutuber (LocaleManager.getLiteral ("_cine_comment_title"), LocaleManager.getLiteral (a, "name", Game.instance.player [0].youtuber.name), youtuberFriends [0], null, 0, false);

		} else {
			UIController.instance.ShowGenericPopupHomoYoutuber (LocaleManager.getLiteral ("_cine_comment_title"), LocaleManager.getLiteral (b), Game.instance.player [0].youtuber, null, 0, false);
		}
	}

	/// <summary>
	/// Set the first time the main player reaches PA_Butaca, so all seat colliders are disabled
	/// only once.
	/// </summary>
	bool once;
	IEnumerator cCheckBegin(){
		while (
			(Game.instance == null || Game.instance.loading || Game.instance.player == null || Game.instance.player[0] == null)) {
			yield return null;
		}

		while (true) {
			if (!once && Game.instance.player [0].currentAction == EPlayerActions.PA_Butaca) {
				for (int i = 0; i < allSeats.Count; i++) {
					allSeats [i].gameObject.GetComponent<Collider> ().enabled = false;
				}
				once = true;
			}

			// The player's seat comes from its current order; a null order or a target that is not
			// a seat keeps polling the next frame.
			OrderQueue order = Game.instance.player [0].currentOrderQueue;
			TMovieSeat chosenSeat = order == null ? null : order.targetObject as TMovieSeat;
			if (Game.instance.player [0].currentStateEnum == EPlayerStates.PS_Butaca && chosenSeat != null) {
				// The player's own seat leaves the pool before friends are placed, because
				// GetAvailableAdjacentSeat starts from this seat and would otherwise return it.
				availableSeats.Remove (chosenSeat);

				// Friends are sent 1.5 seconds apart, each taking the nearest seat still free
				// after the previous one.
				for (int i = 0; i < realFriends.Count; i++) {
					GoToEmptySeat (realFriends [i]);
					yield return new WaitForSeconds(1.5f);
				}

				if (realFriends != null && realFriends.Count > 0) {
					// Find returns null once every friend sent to a seat has reached PS_Butaca (a
					// friend with no seat, or refused one, has no PA_Butaca); until then this checks
					// again every second.
					while (realFriends.Find (f => f.currentStateEnum != EPlayerStates.PS_Butaca && f.currentAction == EPlayerActions.PA_Butaca)) {
						yield return new WaitForSeconds (1);	
					}
				} else {
					yield return new WaitForSeconds (2);
				}


				// Every character in Game.instance.friends, extras included, loses its colliders;
				// then only those on seats adjacent to the player's get them back and have their
				// outline renderers regrabbed.
				for (int i = 0; Game.instance.friends != null && i < Game.instance.friends.Count; i++) {
					Game.instance.friends [i].SetColliders (false);
				}
				for (int i = 0; chosenSeat != null && chosenSeat.adjacentSeats != null && i < chosenSeat.adjacentSeats.Count; i++) {
					if (chosenSeat.adjacentSeats [i].associatedPlayer != null) {
						chosenSeat.adjacentSeats [i].associatedPlayer.SetColliders (true);
						foreach (OutlineObject o in chosenSeat.adjacentSeats [i].associatedPlayer.outlines) {
							o.GrabPlayerRenderers ();
						}
					}
				}
				// playerAlone is set when the adjacency search found no seat for some friend. A
				// head count of 30 or more picks the full line, 10 to 29 the medium line and fewer
				// the empty line.
				if (playerAlone != null) {
					string str;
					if (people.Count >= 30) {
						str = "_cine_alone_full";

					} else if (people.Count >= 10) {
						str = "_cine_alone_med";
					} else {
						str = "_cine_alone_empty";
					}
					UIController.instance.ShowGenericPopupHomoYoutuber (LocaleManager.getLiteral ("_cine_alone_title"), LocaleManager.getLiteral (str), playerAlone.youtuber, null, 0, false);
				}
				// BeginShow runs once, after seating ends, and yield break ends the polling loop.
				BeginShow ();
				yield break;
			} else {
				yield return null;
			}
		}

	}

    public override void Update()
    {
        base.Update();
    }

    void BeginShow()
    {
        // The lights-off ambient replaces the lights-on one, each object in the off list is
        // flipped, the youtuber jumps to the party state and the cinema track plays.
        Game.instance.isPartyOutside = true;

        UIController.instance.uiGame.uiTopEvents.CheckHasToShow();

        RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Trilight;
        RenderSettings.ambientLight = cinemaLightsOff.colorAmbient;
        RenderSettings.ambientIntensity = cinemaLightsOff.ambientIntensity;
        for (int i = 0; i < cinemaLightsOff.objectsList.Count; i++)
        {
            if (cinemaLightsOff.objectsList[i])
            {
                cinemaLightsOff.objectsList[i].SetActive(!cinemaLightsOff.objectsList[i].activeSelf);
            }
        }
        Game.instance.GetEngine().youtuber.JumpState(YoutuberController.YoutuberAction.EventParty);
        SoundManager.setCurrentMusic("cinema");
    }

    List<TMovieSeat> visitedSeats;
    /// <summary>
    /// Depth-first search through seat adjacency that returns the seat itself if free, then a free
    /// direct neighbour, then the first result of recursing into each neighbour in list order.
    /// visitedSeats ends cycles. Example: seat A's neighbours B and C are taken and C neighbours
    /// free D; recursion into B finds nothing new, and recursion into C returns D.
    /// </summary>
    TMovieSeat GetAvailableAdjacentSeat(TMovieSeat startingSeat)
    {
        if (visitedSeats.Contains(startingSeat))
        {
            return null;
        }
        visitedSeats.Add(startingSeat);
        if (!startingSeat.isBeingUsed && availableSeats.Contains(startingSeat))
        {
            return startingSeat;
        }
        // A direct neighbour is returned only if not in use and still in availableSeats, so a
        // neighbour already given to someone else is skipped.
        for (int i = 0; i < startingSeat.adjacentSeats.Count; i++)
        {
            if (!startingSeat.adjacentSeats[i].isBeingUsed && availableSeats.Contains(startingSeat.adjacentSeats[i]))
            {
                return startingSeat.adjacentSeats[i];
            }
        }
        for (int i = 0; i < startingSeat.adjacentSeats.Count; i++)
        {
            TMovieSeat test = GetAvailableAdjacentSeat(startingSeat.adjacentSeats[i]);
            if (test != null)
            {
                return test;
            }
        }
        return null;
    }

	PlayerStateManager playerAlone;
    /// <summary>
    /// Reactivates the hidden friend and searches outward from the main player's seat. If nothing
    /// nearby is found, it takes any free seat and records this friend in playerAlone.
    /// </summary>
    void GoToEmptySeat(PlayerStateManager m)
    {
        m.gameObject.SetActive(true);
        // Each search starts with an empty visited set; otherwise seats checked for an earlier
        // friend would be skipped.
        visitedSeats.Clear();
        TMovieSeat chosenSeat = this.GetAvailableAdjacentSeat(Game.instance.player[0].currentOrderQueue.targetObject as TMovieSeat);
        Debug.Log(chosenSeat);
        if (chosenSeat == null)
        {
            chosenSeat = availableSeats.Find(s => !s.isBeingUsed) as TMovieSeat;
			playerAlone = m;
        }

        if (chosenSeat != null)
        {
            OrderQueue newOrder = new OrderQueue(EOrderActions.OA_None, m, chosenSeat);
            newOrder.wantedState = EPlayerStates.PS_Butaca;
            m.currentOrderQueue = newOrder;
            m.currentAction = EPlayerActions.PA_Butaca;
            // The seat leaves the pool at once, so the next friend's search cannot pick it.
            availableSeats.Remove(chosenSeat);
            chosenSeat.associatedPlayer = m;
        }
    }
}
