/*
 * Runs a cinema event as a PlaceEvent. Setup spawns the youtuber's party friends hidden at the
 * entrance door, seats 10 to 34 random extras and an optional company NPC, then starts cCheckBegin
 * and schedules a delayed popup. cCheckBegin polls every frame until player 0 sits in a
 * TMovieSeat. It then sends each hidden friend to the nearest free seat, found by a recursive
 * search over adjacent seats, waits for them to sit, and calls BeginShow to darken the room and
 * light the screen. availableSeats, allSeats and visitedSeats are shared by these steps, and cEnd
 * undoes the lighting before the base end runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.AI;

public class Cine : PlaceEvent
{
    /// <summary>
    /// Switched off by BeginShow and back on by cEnd; null entries are skipped in both.
    /// </summary>
    public GameObject[] lights;
    /// <summary>
    /// Its Animator gets the "lit" trigger when the show begins.
    /// </summary>
    public Renderer rendererScreen;
    public Renderer rendererScreen2;

    float lastPlayerInTime;

    /// <summary>
    /// Party friends spawned in cSetup and kept inactive until GoToEmptySeat activates them one at
    /// a time.
    /// </summary>
    List<PlayerStateManager> realFriends;
    /// <summary>
    /// Seats not yet handed out. Entries are removed as extras, the NPC, the player and each friend
    /// take them, so membership here means the seat is still free.
    /// </summary>
    List<TObject> availableSeats;
    /// <summary>
    /// A copy of every movie seat, taken before any removal, so colliders can later be switched on
    /// every seat.
    /// </summary>
    List<TObject> allSeats;
    /// <summary>
    /// Parallel to currentFriendsParty; entry 0 speaks the start popup.
    /// </summary>
    YoutuberController[] youtuberFriends;

    public float maxI = 20;
    public float minI = 10;

    /// <summary>
    /// Makes the collider shutdown in cCheckBegin happen a single time.
    /// </summary>
    bool once;

    /// <summary>
    /// Cycle guard for the recursive seat search; cleared before each search.
    /// </summary>
    List<TMovieSeat> visitedSeats;

    /// <summary>
    /// The last friend for whom no seat connected to the player's was found; when set, the alone
    /// popup is shown.
    /// </summary>
    PlayerStateManager playerAlone;

    /// <summary>
    /// Stops coroutines started on this component, including cCheckBegin if it is still polling. It
    /// then clears the music, returns the youtuber to Idle, and after two seconds and one frame
    /// runs the base end.
    /// </summary>
    public override IEnumerator cEnd()
    {
        Debug.Log("FINISH CINE");

        foreach (GameObject l in lights)
        {
            if (l != null)
                l.SetActive(true);
        }

        StopAllCoroutines();
        SoundManager.setCurrentMusic(string.Empty);

        Game.instance.GetEngine().youtuber.setAction(YoutuberController.YoutuberAction.Idle);

        yield return new WaitForSeconds(2);

        Debug.Log("Go Back");

        yield return null;

        yield return StartCoroutine(BaseEnd());

    }

    public override IEnumerator cSetup()
    {
        // The base setup runs to completion before anything here.
        yield return StartCoroutine(BaseSetup());
        UIController.instance.uiGame.EnableHUD(true);

        Debug.Log("Setting up cine");
        // Both flags are cleared; BeginShow sets isPartyOutside again once the film starts.
        Game.instance.isParty = false;
        Game.instance.isPartyOutside = false;

        visitedSeats = new List<TMovieSeat>();

        availableSeats = Game.instance.tObjects.FindAll(o => o is TMovieSeat);
        // Copied so later removals from availableSeats leave the full list intact.
        allSeats = new List<TObject>(availableSeats.ToArray());

        realFriends = new List<PlayerStateManager>();

        if (Game.instance.GetEngine().youtuber.currentFriendsParty != null)
        {
            // Stays null with no party; the loop condition below checks for null too.
            youtuberFriends = new YoutuberController[Game.instance.GetEngine().youtuber.currentFriendsParty.Length];
        }

        // The main guys
        for (int n = 0; Game.instance.GetEngine().youtuber.currentFriendsParty != null && n < Game.instance.GetEngine().youtuber.currentFriendsParty.Length; n++)
        {
            // Each party member spawns as an AI_Dummy, and the last entry of Game.instance.friends
            // is taken as the new character.
            DAO.Youtuber f = YoutuberDAO.GetYoutuber((int)Game.instance.GetEngine().youtuber.currentFriendsParty[n].Youtuber);

            YoutuberController yc = new YoutuberController();
            yc.Init(f);

            youtuberFriends[n] = yc;

            yield return StartCoroutine(Game.instance.SpawnPlayer(f, typeof(AI_Dummy), dresscode, dresscode_color));

            PlayerStateManager thisFriend = Game.instance.friends[Game.instance.friends.Count - 1];

            foreach (OutlineObject o in thisFriend.outlines)
                o.GrabPlayerRenderers();

            thisFriend.SetColliders(false);

            people.Add(f);
            realFriends.Add(thisFriend);

            // Avoidance is dropped and the agent warped to the entrance door, where the friend
            // waits inactive until GoToEmptySeat turns it on.
            thisFriend.chrMoveto.GetAgent().obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
            thisFriend.chrMoveto.GetAgent().Warp(Game.instance.actionPositions.trDoorEntrance.position);
            yield return null;

            thisFriend.gameObject.SetActive(false);
        }

        // The integer overload excludes the maximum, so between 10 and 34 extras are attempted.
        int num_extras = UnityEngine.Random.Range(10, 35);
        for (int k = 0; k < num_extras; k++)
        {
            // The first unused seat still free; once none is left, the extras loop stops early.
            TMovieSeat chosenSeat = availableSeats.Find(s => !s.isBeingUsed) as TMovieSeat;
            if (chosenSeat == null)
                break;

            // A null youtuber skips the turn without taking a seat, so fewer than num_extras
            // extras may appear.
            DAO.Youtuber f = GetRandomYoutuber(ref currentnumProfessionals, ref currentnumNoProfessionals, totalProfessionals, totalNoProfessionals);
            if (f == null) continue;
            yield return StartCoroutine(Game.instance.SpawnPlayer(f, typeof(AI_Dummy), dresscode, dresscode_color));

            PlayerStateManager thisFriend = Game.instance.friends[Game.instance.friends.Count - 1];

            foreach (OutlineObject o in thisFriend.outlines)
                o.GrabPlayerRenderers();

            people.Add(f);
            yield return null;

            thisFriend.SetColliders(false);
            NavMeshHit hit;

            // The warp happens only if the NavMesh has a point within 0.1 units of the seat start;
            // otherwise the extra stays where it spawned.
            if (NavMesh.SamplePosition(chosenSeat.trStart.position, out hit, 0.1f, NavMesh.AllAreas))
            {
                thisFriend.chrMoveto.GetAgent().Warp(hit.position);
            }

            // The seat order, the PS_Butaca wanted state and the sit-idle animation played
            // directly put the extra straight into the seated pose.
            thisFriend.currentOrderQueue = new OrderQueue(EOrderActions.OA_None, thisFriend, chosenSeat);
            thisFriend.currentOrderQueue.wantedState = EPlayerStates.PS_Butaca;
            thisFriend.currentAction = EPlayerActions.PA_Butaca;

            thisFriend.AnimatorPlay("butaca.anim_butaca_sit_idle", 0, 0);
            thisFriend.AnimatorResetTrigger("butaca_in");

            // Linking the character to the seat lets cCheckBegin find it through the player's
            // adjacent seats.
            chosenSeat.associatedPlayer = thisFriend;

            availableSeats.Remove(chosenSeat);
        }
        yield return null;

        // Seated the same way as an extra, but spawned with AI_Talk.
        if (companyNPC != null)
        {
            TMovieSeat chosenSeat = availableSeats.Find(s => !s.isBeingUsed) as TMovieSeat;

            Debug.Log("COMPANY NPC = " + companyNPC.Name);
            yield return StartCoroutine(Game.instance.SpawnPlayer(companyNPC, typeof(AI_Talk), dresscode, dresscode_color));

            PlayerStateManager thisFriend = Game.instance.friends[Game.instance.friends.Count - 1];

            foreach (OutlineObject o in thisFriend.outlines)
                o.GrabPlayerRenderers();

            people.Add(companyNPC);
            yield return null;

            thisFriend.SetColliders(false);
            NavMeshHit hit;

            if (NavMesh.SamplePosition(chosenSeat.trStart.position, out hit, 0.1f, NavMesh.AllAreas))
            {
                thisFriend.chrMoveto.GetAgent().Warp(hit.position);
            }

            thisFriend.currentOrderQueue = new OrderQueue(EOrderActions.OA_None, thisFriend, chosenSeat);
            thisFriend.currentOrderQueue.wantedState = EPlayerStates.PS_Butaca;
            thisFriend.currentAction = EPlayerActions.PA_Butaca;

            thisFriend.AnimatorPlay("butaca.anim_butaca_sit_idle", 0, 0);
            thisFriend.AnimatorResetTrigger("butaca_in");

            chosenSeat.associatedPlayer = thisFriend;

            availableSeats.Remove(chosenSeat);
        }

        // Only seats still free keep their colliders.
        foreach (TMovieSeat s in allSeats)
        {
            if (s.isBeingUsed || !availableSeats.Contains(s))
            {
                s.gameObject.GetComponent<Collider>().enabled = false;
            }
        }

        // cCheckBegin polls alongside the popup, which Invoke calls by method name two seconds
        // later.
        StartCoroutine(cCheckBegin());

        // Time with popup message to show
        Invoke("PopupupDelayed", 2);

        Logros.Unlock(Logros.LogroID.ACH_CINE);

        yield break;
    }

    /// <summary>
    /// Picks localization keys by head count. More than 20 gives high, 10 to 20 medium, and fewer
    /// low, so 15 people picks the _med keys. With a party, the first friend speaks the start line
    /// naming player 0; otherwise player 0 speaks the self line.
    /// </summary>
    private void PopupupDelayed()
    {
        string text_start;
        string desc_start;

        if (people.Count > 20)
        {
            text_start = "_cine_comment_start_people_high";
            desc_start = "_cine_comment_self_people_high";
        } else if (people.Count >= 10)
        {
            text_start = "_cine_comment_start_people_med";
            desc_start = "_cine_comment_self_people_med";
        } else
        {
            text_start = "_cine_comment_start_people_low";
            desc_start = "_cine_comment_self_people_low";
        }

        if (Game.instance.GetEngine().youtuber.currentFriendsParty != null && Game.instance.GetEngine().youtuber.currentFriendsParty.Length > 0)
            UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_cine_comment_title"), LocaleManager.getLiteral(text_start, "name", Game.instance.player[0].youtuber.name), youtuberFriends[0]);
        else
            UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_cine_comment_title"), LocaleManager.getLiteral(desc_start), Game.instance.player[0].youtuber);
    }

    /// <summary>
    /// Waits until loading ends and player 0 exists, then checks once per frame until the show
    /// begins.
    /// </summary>
    IEnumerator cCheckBegin()
    {
        while (Game.instance == null || Game.instance.loading || Game.instance.player == null || Game.instance.player[0] == null)
            yield return null;

        while (true)
        {
            // On the first frame the player's action is PA_Butaca, every seat collider goes off so
            // no other seat can be picked.
            if (!once)
            {
                if (Game.instance.player[0].currentAction == EPlayerActions.PA_Butaca)
                {
                    for (int i = 0; i < allSeats.Count; i++)
                    {
                        allSeats[i].gameObject.GetComponent<Collider>().enabled = false;
                    }
                    once = true;
                }
            }

            // The seat comes from the player's order target; a null queue or a target that is not
            // a seat keeps the loop waiting.
            OrderQueue or = Game.instance.player[0].currentOrderQueue;
            TMovieSeat seat = or == null ? null : or.targetObject as TMovieSeat;

            if (Game.instance.player[0].currentStateEnum == EPlayerStates.PS_Butaca && seat != null)
            {
                availableSeats.Remove(seat);

                // Friends are sent 1.5 seconds apart, and each search starts from the player's
                // seat.
                for (int i = 0; i < realFriends.Count; i++)
                {
                    GoToEmptySeat(realFriends[i]);
                    yield return new WaitForSeconds(1.5f);
                }

                if (realFriends != null && realFriends.Count > 0)
                {
                    // List.Find returns null when every friend sent to a seat is seated (a friend
                    // with no seat, or refused one, has no PA_Butaca); a non-null result keeps the
                    // loop waiting.
                    do
                        yield return null;
                    while (realFriends != null && realFriends.Find(f => f.currentStateEnum != EPlayerStates.PS_Butaca && f.currentAction == EPlayerActions.PA_Butaca));

                    // Wait for all of them to finish their start orders
                    yield return new WaitForSeconds(1);
                }
                else
                {
                    // With no friends, a fixed pause replaces the wait for them to sit.
                    yield return new WaitForSeconds(2);
                }

                // Every friend's colliders go off, including the extras spawned into the same
                // list.
                for (int n = 0; Game.instance.friends != null && n < Game.instance.friends.Count; n++)
                {
                    Game.instance.friends[n].SetColliders(false);
                }

                // Only the characters in seats next to the player get their colliders back, and
                // their outline renderers are grabbed again.
                for (int n = 0; seat != null && seat.adjacentSeats != null && n < seat.adjacentSeats.Count; n++)
                {
                    if (seat.adjacentSeats[n].associatedPlayer != null)
                    {
                        seat.adjacentSeats[n].associatedPlayer.SetColliders(true);

                        foreach (OutlineObject o in seat.adjacentSeats[n].associatedPlayer.outlines)
                            o.GrabPlayerRenderers();
                    }
                }

                // 30 or more people gives full, 10 to 29 medium, and fewer empty; the friend left
                // without a connected seat speaks the line.
                if (playerAlone != null)
                {
                    string text_alone;
                    if (people.Count >= 30)
                    {
                        text_alone = "_cine_alone_full";
                    }
                    else if (people.Count >= 10)
                    {
                        text_alone = "_cine_alone_med";
                    }
                    else
                    {
                        text_alone = "_cine_alone_empty";
                    }


                    UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_cine_alone_title"), LocaleManager.getLiteral(text_alone), playerAlone.youtuber);
                }

                BeginShow();

                yield break;
            }

            yield return null;
        }
    }


    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Turns off the lights and marks the event as outside so the top-events UI rechecks. It then
    /// moves the youtuber to EventParty, plays cinema music and lights the screen.
    /// </summary>
    private void BeginShow()
    {
        foreach (GameObject l in lights)
        {
            if (l != null)
                l.SetActive(false);
        }

        Game.instance.isPartyOutside = true;
        UIController.instance.uiGame.uiTopEvents.CheckHasToShow();
        Game.instance.GetEngine().youtuber.JumpState(YoutuberController.YoutuberAction.EventParty);

        SoundManager.setCurrentMusic("cinema");

        rendererScreen.GetComponent<Animator>().SetTrigger("lit");
    }

    /// <summary>
    /// Depth-first search: it returns the start if it is free, else the first free direct
    /// neighbour, else recurses into each neighbour in order. For example, with player seat A next
    /// to taken B and C, and B next to free D: A and its neighbours fail, and recursing into B
    /// returns D. A seat already in visitedSeats returns null, which ends cycles.
    /// </summary>
    TMovieSeat GetAvailableAdjacentSeat(TMovieSeat startingSeat)
    {
        if (visitedSeats.Contains(startingSeat))
            return null;
        else
            visitedSeats.Add(startingSeat);

        if (!startingSeat.isBeingUsed && availableSeats.Contains(startingSeat))
            return startingSeat;

        for (int i = 0; i < startingSeat.adjacentSeats.Count; i++)
        {
            // A direct neighbour is returned when isBeingUsed is false and it has not already
            // been handed out through availableSeats.
            if (!startingSeat.adjacentSeats[i].isBeingUsed && availableSeats.Contains(startingSeat.adjacentSeats[i]))
            {
                return startingSeat.adjacentSeats[i];
            }
        }

        for (int i = 0; i < startingSeat.adjacentSeats.Count; i++)
        {
            TMovieSeat s = GetAvailableAdjacentSeat(startingSeat.adjacentSeats[i]);
            if (s != null)
            {
                return s;
            }
        }

        return null;
    }

    void GoToEmptySeat(PlayerStateManager m)
    {
        // The friend has been inactive at the door since cSetup and only becomes visible here.
        m.gameObject.SetActive(true);

        visitedSeats.Clear();

        TMovieSeat emptySeat = GetAvailableAdjacentSeat(Game.instance.player[0].currentOrderQueue.targetObject as TMovieSeat);

        Debug.Log(emptySeat);

        // With no connected free seat, the friend takes the first free seat anywhere and is
        // recorded as playerAlone.
        if (emptySeat == null)
        {
            emptySeat = availableSeats.Find(s => !s.isBeingUsed) as TMovieSeat;
            playerAlone = m;
        }

        if (emptySeat != null)
        {
            // PA_Butaca with a non-seated state is what keeps the wait loop in cCheckBegin
            // running. A friend left with no seat gets no order and is ignored by that loop.
            m.currentOrderQueue = new OrderQueue(EOrderActions.OA_None, m, emptySeat);
            m.currentOrderQueue.wantedState = EPlayerStates.PS_Butaca;
            m.currentAction = EPlayerActions.PA_Butaca;

            availableSeats.Remove(emptySeat);
            emptySeat.associatedPlayer = m;
        }
    }

    /// <summary>
    /// Wraps base.cEnd so the override can pass it to StartCoroutine.
    /// </summary>
    IEnumerator BaseEnd()
    {
        return base.cEnd();
    }

    /// <summary>
    /// Wraps base.cSetup so the override can pass it to StartCoroutine.
    /// </summary>
    IEnumerator BaseSetup()
    {
        return base.cSetup();
    }
}
