/*
 * Fills a convention-style event place with characters inside the cSetup coroutine, one group of
 * spawn points after another. After the base setup it may spawn a professional VIP who outranks
 * the player, along with a guard whose entry requirement is rolled at random. It then fills the
 * store stalls with sellers tied to one non-mobile retro platform, followed by players, idlers,
 * the company NPC, invited friends, and active and passive interviewers. Each spawn is awaited
 * before the next, and the newest entry of Game.instance.friends is read as the character just
 * spawned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Presentacio : PlaceEvent
{
	public Transform[] positionsIdle;
	public Transform[] friendPositions;
	public Transform[] positionsPlay;
	public Transform[] positionsInterviewer;
	public Transform[] positionsInterviewePassive;
	public PlayerSpawn[] positionsStores;
	public Transform positionPro;
	public PlayerStateManager segurata;
	public Material matConsoleLogo;

	public DAO.Gaming_platforms allRetros;

	DAO.Gaming_platform platformChosen;
	
	[HideInInspector]
	public GameObject goConsoleToSell;
	
	public override IEnumerator cSetup()
	{
		// Totals the five Transform arrays only; the stalls in positionsStores are not included.
		numPositions = positionsIdle.Length + friendPositions.Length + positionsPlay.Length + positionsInterviewePassive.Length + positionsInterviewer.Length;
		yield return StartCoroutine(base.cSetup());
		Game.instance.isParty = false;
		Game.instance.isPartyOutside = true;


		// Stays null unless the guard's objective needs a console; it later decides which retro
		// the stalls sell.
		platformChosen = null;
		allRetros = GamingPlatformDAO.GetAllRetros();
		allRetros.RemoveAll(r => r.Is_mobile == 1);


		List<DAO.Youtuber> peopleBetterThanMe = new List<DAO.Youtuber>();
		// VIP candidates are other professional youtubers whose Main_exp is strictly above the
		// first player's current main experience.
		peopleBetterThanMe.AddRange(YoutuberDAO.GetOtherYoutubers().FindAll(y => y.Is_professional == 1 &&y.Main_exp > Game.instance.player[0].youtuber.GetCurrentMainExp()));

		if (peopleBetterThanMe.Count > 0 && positionPro!=null)
		{
			DAO.Youtuber friend = peopleBetterThanMe[Random.Range(0, peopleBetterThanMe.Count)];
			yield return StartCoroutine(Game.instance.SpawnPlayer(friend,typeof(AI_ProYoutuber),this.dresscode,this.dresscode_color));
			PlayerStateManager thisFriend = Game.instance.friends[Game.instance.friends.Count - 1];
			thisFriend.isVIP = true;
			people.Add(friend);

			if (segurata != null)
			{
				segurata.Initialize(segurata.youtuberID);
				Game.instance.friends.Add(segurata);
				segurata.GetComponent<AI_Segurata>().myVIP = thisFriend;
				// Random.Range with int bounds excludes the upper bound, so the objective is enum
				// value 0, 1 or 2.
				AI_Segurata.ObjectiveType obj = (AI_Segurata.ObjectiveType)Random.Range(0, 3);
				segurata.GetComponent<AI_Segurata>().objective = obj;
				if(obj== AI_Segurata.ObjectiveType.NumFollowers)
				{
					int rank = YoutuberDAO.GetRanking(friend);
					// Better-ranked VIPs demand more followers: rank 3 gives 100000, rank 8 gives
					// 50000 and rank 20 gives 10000.
					if (rank <= 5)
						segurata.GetComponent<AI_Segurata>().valueObjective = 100000;
					else if (rank <= 10)
						segurata.GetComponent<AI_Segurata>().valueObjective = 50000;
					else
						segurata.GetComponent<AI_Segurata>().valueObjective = 10000;
				}
				else if(obj == AI_Segurata.ObjectiveType.HaveConsole || obj==AI_Segurata.ObjectiveType.HaveGamesForConsole)
				{
					// The platform id doubles as the objective value, and this same platform is
					// then sold at every stall.
					platformChosen = allRetros[Random.Range(0, allRetros.Count)];
					segurata.GetComponent<AI_Segurata>().valueObjective =(int)platformChosen.Id;
				}
			}
			// Warp moves the NavMesh agent straight to the spot instead of pathing there.
			thisFriend.chrMoveto.GetAgent().Warp(positionPro.position);
			thisFriend.transform.rotation = positionPro.rotation;
		}

		DAO.Gaming_platform retroSelected;
		if (platformChosen == null)
			retroSelected = allRetros[Random.Range(0, allRetros.Count)];
		else
			retroSelected = platformChosen;
		// Stall sellers are placed at PlayerSpawn points by SpawnOtherYoutuber rather than warped
		// after spawning. A null youtuber leaves that stall empty.
		for (int i = 0; i < positionsStores.Length; i++)
		{
			DAO.Youtuber friend = this.GetRandomYoutuber(ref currentnumProfessionals,ref currentnumNoProfessionals,this.totalProfessionals,this.totalNoProfessionals);			

			if (friend == null)
				continue;
			yield return StartCoroutine(Game.instance.SpawnOtherYoutuber(friend, positionsStores[i],this.dresscode,this.dresscode_color));
			PlayerStateManager thisFriend = Game.instance.friends[Game.instance.friends.Count - 1];


			if (allRetros.Count > 0 && retroSelected != null)
			{
				
				// sellType codes are 3 for consoles and games, 1 for consoles only and 2 for games
				// only. A stall selling neither keeps whatever value the spawn gave it.
				if (positionsStores[i].sellsConsole && positionsStores[i].sellsGames)
				{
					thisFriend.sellType = 3;
				}
				else
				if (positionsStores[i].sellsConsole)
				{
					thisFriend.sellType = 1;
				}
				else
				if (positionsStores[i].sellsGames)
				{
					thisFriend.sellType = 2;
				}
				thisFriend.questNumber = 99999;
				thisFriend.consoleForSell = retroSelected;

				// matConsoleLogo is a single material, so every stall sets it to the same logo.
				this.matConsoleLogo.mainTexture = GamingPlatformDAO.GetConsoleLogo(retroSelected.Id).texture;
				// The platform id is cast straight to the GamingPlatform enum, so the two
				// numberings must match.
				GamingPlatformDAO.GamingPlatform consoleType = (GamingPlatformDAO.GamingPlatform)((int)retroSelected.Id);
				GameObject goConsole = Engine.Get().objectsLoader.CreateConsole(consoleType);


				// This record is built only to look up where the console model is placed.
				DAO.Gaming_platforms_owned platform = new DAO.Gaming_platforms_owned();
				platform.Id_platform = retroSelected.Id;
				platform.Active = 0;

				if (goConsole != null)
				{
					Transform consoleDest = Engine.Get().objectsLoader.GetConsoleDestiny(platform);
					// When no destination is found, the console keeps its spawn transform but is
					// still stripped below.
					if (consoleDest != null)
					{
						goConsole.transform.SetParent(consoleDest);
						goConsole.transform.localPosition = Vector3.zero;
						goConsole.transform.localScale = Vector3.one;
						goConsole.transform.localRotation = Quaternion.identity;
					}
					
						Component[] comp = goConsole.GetComponents<Component>();
						foreach (Component thiscomp in comp)
						{
							if ((bool)thiscomp)
							{

								// Every component except MeshFilter, MeshRenderer and Transform is
								// destroyed, leaving a display model with no scripts or colliders.
								if (thiscomp.GetType().ToString() != "UnityEngine.MeshFilter" && thiscomp.GetType().ToString() != "UnityEngine.MeshRenderer" && thiscomp.GetType().ToString() != "UnityEngine.Transform")
								{
									DestroyImmediate(thiscomp, true);
								}
							}
						}
					
					// Overwritten for each stall, so it ends up holding the console from the last
					// stall that created one.
					goConsoleToSell = goConsole;
				}

				
			}
			else
			{
				thisFriend.sellsStuff = false;
			}

			people.Add(friend);
		}



		// Characters at play spots get a queue whose wanted state is PS_PlayConvention; null
		// entries are skipped.
		for (int i = 0; i < positionsPlay.Length; i++)
		{
			if (positionsPlay[i] != null)
			{
				DAO.Youtuber friend = this.GetRandomYoutuber(ref currentnumProfessionals, ref currentnumNoProfessionals, this.totalProfessionals, this.totalNoProfessionals);

				if (friend == null)
					continue;
				yield return StartCoroutine(Game.instance.SpawnPlayer(friend, typeof(AI_Dummy),this.dresscode,this.dresscode_color));
				PlayerStateManager thisFriend = Game.instance.friends[Game.instance.friends.Count - 1];
				thisFriend.currentOrderQueue = new OrderQueue(EOrderActions.OA_None, thisFriend);
				thisFriend.currentOrderQueue.wantedState = EPlayerStates.PS_PlayConvention;
				thisFriend.currentAction = EPlayerActions.PA_PlayConvention;
				people.Add(friend);
				thisFriend.chrMoveto.GetAgent().Warp(positionsPlay[i].position);
				thisFriend.transform.rotation = positionsPlay[i].rotation;
			}
		}




		// Starts at 1 because positionsIdle[0] is kept for the company NPC below.
		for (int i = 1; i < positionsIdle.Length; i++)
		{
			if(positionsIdle[i] != null)
			{
				DAO.Youtuber friend = this.GetRandomYoutuber(ref currentnumProfessionals, ref currentnumNoProfessionals, this.totalProfessionals, this.totalNoProfessionals);

				if (friend == null)
					continue;
				yield return StartCoroutine(Game.instance.SpawnPlayer(friend, typeof(AI_Dummy),this.dresscode,this.dresscode_color));
				PlayerStateManager thisFriend = Game.instance.friends[Game.instance.friends.Count - 1];
				people.Add(friend);
				thisFriend.chrMoveto.GetAgent().Warp(positionsIdle[i].position);
				thisFriend.transform.rotation = positionsIdle[i].rotation;
			}
			else
			{
				Debug.Log("Transform Item List positionsIdle not referenced ->Ipad, mobile version?");
			}
			


		}
		
		if (companyNPC != null)
		{
			Debug.Log("INSTANCIAMOS NPC COMPANY  EN PRESENTACIO(feria) = " + companyNPC.Name);



			yield return StartCoroutine(Game.instance.SpawnPlayer(companyNPC, typeof(AI_Dummy),this.dresscode,this.dresscode_color));
			PlayerStateManager thisFriend = Game.instance.friends[Game.instance.friends.Count - 1];
			// Uses idle slot 0, which the idle loop leaves free. The NPC is not added to people.
			thisFriend.chrMoveto.GetAgent().Warp(positionsIdle[0].position);
			thisFriend.transform.rotation = positionsIdle[0].rotation;
		}
		
		
			
		int currentFriend = 0;
		// Invited friends fill friendPositions in order, and once the list is used up or absent
		// the remaining spots get random youtubers. For example, 2 invites and 4 spots give 2
		// invited characters and 2 random ones.
		DAO.Friend_data[] friendInv = Game.instance.GetEngine().youtuber.currentFriendsParty;
		for (int i = 0; i < friendPositions.Length; i++)
		{
			if (friendPositions[i] != null)
			{
				DAO.Youtuber friend;
				

				if (friendInv == null || friendInv.Length == 0 || currentFriend>=friendInv.Length)
				{
					friend = this.GetRandomYoutuber(ref currentnumProfessionals, ref currentnumNoProfessionals, this.totalProfessionals, this.totalNoProfessionals);
				}
				else
				{
					friend = YoutuberDAO.GetYoutuber((int)friendInv[currentFriend].Youtuber);
					currentFriend++;
				}
				if (friend == null)
					continue;
				yield return StartCoroutine(Game.instance.SpawnPlayer(friend, typeof(AI_Dummy),this.dresscode,this.dresscode_color));
				PlayerStateManager thisFriend = Game.instance.friends[Game.instance.friends.Count - 1];

				people.Add(friend);
				thisFriend.chrMoveto.GetAgent().Warp(friendPositions[i].position);
				thisFriend.transform.rotation = friendPositions[i].rotation;
			}
		}




		for (int i = 0; i < positionsInterviewer.Length; i++)
		{
			if (positionsInterviewer[i] != null)
			{
				DAO.Youtuber friend = this.GetRandomYoutuber(ref currentnumProfessionals, ref currentnumNoProfessionals, this.totalProfessionals, this.totalNoProfessionals);
			
			
				if (friend == null)
					continue;
				yield return StartCoroutine(Game.instance.SpawnPlayer(friend, typeof(AI_Dummy),this.dresscode,this.dresscode_color));
				PlayerStateManager thisFriend = Game.instance.friends[Game.instance.friends.Count - 1];

				thisFriend.GiveMicro();
				// The true flag here, against false for passive interviewers, together with
				// playerIsActive, is what separates the two interviewer groups.
				thisFriend.currentOrderQueue = new OrderQueue(EOrderActions.OA_None, thisFriend, null, true, PlayerTalkState.ETalkSubject.None);
				thisFriend.currentOrderQueue.wantedState = EPlayerStates.PS_InterviewConvention;
				thisFriend.currentAction = EPlayerActions.PA_InterviewConvention;
				thisFriend.playerIsActive = true;
				people.Add(friend);
				// The mover is disabled, so the transform is set directly instead of warping the
				// agent.
				thisFriend.chrMoveto.Disable();
				thisFriend.transform.position = positionsInterviewer[i].position;
				thisFriend.transform.rotation = positionsInterviewer[i].rotation;
			}
		}


		for (int i = 0; i < positionsInterviewePassive.Length; i++)
		{
			if (positionsInterviewePassive[i] != null)
			{
				DAO.Youtuber friend = this.GetRandomYoutuber(ref currentnumProfessionals, ref currentnumNoProfessionals,this.totalProfessionals,this.totalNoProfessionals);
				if (friend == null)
					continue;
				yield return StartCoroutine(Game.instance.SpawnPlayer(friend, typeof(AI_Dummy),this.dresscode,this.dresscode_color));
				PlayerStateManager thisFriend = Game.instance.friends[Game.instance.friends.Count - 1];

				thisFriend.GiveMicro();
				thisFriend.currentOrderQueue = new OrderQueue(EOrderActions.OA_None, thisFriend, null, false, PlayerTalkState.ETalkSubject.None);
				thisFriend.currentOrderQueue.wantedState = EPlayerStates.PS_InterviewConvention;
				thisFriend.currentAction = EPlayerActions.PA_InterviewConvention;
				thisFriend.playerIsActive = false;

				people.Add(friend);
				thisFriend.chrMoveto.Disable();
				thisFriend.transform.position = positionsInterviewePassive[i].position;
				thisFriend.transform.rotation = positionsInterviewePassive[i].rotation;
			}
		}

		// The crowd sound starts only after every group has spawned.
		GetComponent<PlayerSoundManager>().playSound("crowd");
	}
}
