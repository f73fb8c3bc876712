/*
 * Sets up a photocall scene after the shared event setup. It shows the HUD, spawns the player's
 * party friends next to the main player spawn, fills the other spawns with random NPCs and can
 * place a company NPC who carries a game presentation. Each spawned NPC is added to people, so
 * GetRandomYoutuber never picks the same one twice. Setup ends by pausing game time.
 * OnPlayerExitPhotocall later reads the same future party to decide whether the cinema or the
 * outside world loads next.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

public class Photocall : PlaceEvent
{
    public override System.Collections.IEnumerator cSetup()
    {
        // The base setup must run first. It builds people, the professional and non-professional
        // pools, totalOpenPositions, the quotas and companyNPC, and everything below uses them.
        yield return StartCoroutine(base.cSetup());

        UIController.instance.uiGame.EnableHUD(true);
        PlayerSpawn mainPlayerSpawn = Game.instance.spawns.Find((s) => { return s.isMainPlayer; });

        // The null check is repeated on every pass. When there is no party, no friends are
        // spawned.
        for (int i = 0; Game.instance.GetEngine().youtuber.currentFriendsParty != null && i < Game.instance.GetEngine().youtuber.currentFriendsParty.Length; i++)
        {
            DAO.Youtuber npc = YoutuberDAO.GetYoutuber((int)Game.instance.GetEngine().youtuber.currentFriendsParty[i].Youtuber);
            YoutuberController npc_controller = new YoutuberController();
            npc_controller.Init(npc);
            yield return StartCoroutine(Game.instance.SpawnPlayer(npc,typeof(AI_FollowPlayer),dresscode,dresscode_color));
            
            // The last entry of friends is taken as the friend that was just spawned.
            PlayerStateManager npc_state = Game.instance.friends[Game.instance.friends.Count - 1];
            foreach (OutlineObject o in npc_state.outlines)
                o.GrabPlayerRenderers();

            // Recording the friend in people keeps GetRandomYoutuber from choosing it again as an
            // extra.
            people.Add(npc);

            NavMeshHit hit;
            // Friend i is placed one unit back and i units right of the main spawn; for i = 2 that
            // is spawn - forward + 2*right. The nav mesh is searched within 3 units of that point.
            // If no point is found, the agent stays where it spawned.
            if (NavMesh.SamplePosition(mainPlayerSpawn.transform.position - Vector3.forward + Vector3.right * i, out hit, 3, NavMesh.AllAreas))
                npc_state.chrMoveto.GetAgent().Warp(hit.position);

            yield return null;
        }
        

        // This is a copy of the non-main spawns. Each used spawn is removed from it, so no two
        // NPCs share a spawn.
        List<PlayerSpawn> spawnsAvailable = new List<PlayerSpawn>(Game.instance.spawns.FindAll((s) => { return s.isMainPlayer == false; }));

        // ******************************** ACTES **************************
        int randomGameToGive = -1;
        // When a non-mobile console is to be presented, a random game is generated for it, leaving
        // out genre id 13. The game is kept for the company NPC below.
        if (Actes.consoleToPresent != -1)
        {
            DAO.Gaming_platform console = GamingPlatformDAO.GetPlatformById(Actes.consoleToPresent);
            if (console != null && console.Is_mobile == 0)
            {

                List<DAO.Gaming_genre> filteredGenres = GamingGameLibraryDAO.Generes.FindAll(g => g.Id != 13);

                DAO.Gaming_game randomGame = GamingGameLibraryDAO.GenerateNewRandomgame(console, Game.instance.GetEngine().current_day, filteredGenres, Engine.GetSavegame(), false);
                randomGameToGive = (int)randomGame.Id;
                Debug.Log("Game presentation to give if is console = " + randomGame.Name);


            }
        }


        int num_extras = totalOpenPositions;
        // Runs totalOpenPositions - 1 times; for example, 6 positions give 5 extras. It stops
        // early when spawns run out. A null NPC means the pool is used up: the spawn is still
        // consumed but nobody is placed on it.
        for (int i = 0; i < num_extras-1; i++)
        {
            if (spawnsAvailable.Count == 0)
                break;

            PlayerSpawn chosenSpawn = spawnsAvailable[Random.Range(0, spawnsAvailable.Count)];
            spawnsAvailable.Remove(chosenSpawn);

            // The counters are passed by ref, so each pick moves the class's professional and
            // non-professional counts forward.
            DAO.Youtuber npc = GetRandomYoutuber(ref currentnumProfessionals, ref currentnumNoProfessionals, totalProfessionals, totalNoProfessionals);
            if(npc == null)
            {
                continue;
            }
            yield return StartCoroutine(Game.instance.SpawnOtherYoutuber(npc, chosenSpawn, dresscode, dresscode_color));
            people.Add(npc);

            yield return null;
        }


        // companyNPC is chosen by the base setup and takes one of the remaining spawns.
        if (companyNPC != null)
        {
            PlayerSpawn chosenSpawn = spawnsAvailable[Random.Range(0, spawnsAvailable.Count)];
            spawnsAvailable.Remove(chosenSpawn);

            yield return StartCoroutine(Game.instance.SpawnOtherYoutuber(companyNPC, chosenSpawn, dresscode, dresscode_color));
            PlayerStateManager npc_state = Game.instance.friends[Game.instance.friends.Count - 1];
            // A specific game index takes precedence over the random console game generated above.
            if (Actes.indexGameToPresentInGames != -1)
            {
                DAO.Gaming_game game = GamingGameLibraryDAO.GetGameForID(Actes.indexGameToPresentInGames);
                npc_state.hasGamePresentation = true;
                npc_state.gamePresentationID = (int)game.Id;
            }
            else if (Actes.consoleToPresent != -1 && randomGameToGive != -1)
            {
                npc_state.hasGamePresentation = true;
                npc_state.gamePresentationID = randomGameToGive;
            }
        }

        Game.instance.GetEngine().isTimePaused = true;

    }

    /// <summary>
    /// Chooses the next scene from the type of the future party's event: the cinema scene for Cine,
    /// otherwise the room. Both paths set currentEngine and the loading flag before loading.
    /// </summary>
    public void OnPlayerExitPhotocall()
    {
        DAO.Event input_event = Game.instance.GetEngine().youtuber.GetFutureParty();
        DAO.Event_data event_data = EventDAO.GetEventData((int)input_event.Id_event);
        EventDAO.EType type = (EventDAO.EType)event_data.Type;

        if (type == EventDAO.EType.Cine)
        {
            // Go to cine
            Game.currentEngine = Game.instance.GetEngine();
            Game.instance.loading = true;
            Loader.LoadScene("cinema");

        }
        else
        {
            // Load the outside world
            Game.currentEngine = Game.instance.GetEngine();
            Game.instance.loading = true;
            Loader.LoadRoom();
        }

    }

}
