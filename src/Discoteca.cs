/*
 * Builds a nightclub event in cSetup after the base setup. Party friends spawn with drinks and
 * dancing AI near the main player's spawn, random youtubers fill the other spawns, and a coin flip
 * decides whether a shop opens. The shop offers decoration and cloth items not yet owned; a seller
 * spawn gets one of them as its reward, while seller spawns with no shop or nothing to sell are
 * hidden. Index 0 of the non-main spawns is reserved for companyNPC, and the achievement unlock
 * comes last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.AI;

public class Discoteca : PlaceEvent
{
	public GameObject goStore;

	public override IEnumerator cSetup ()
	{
		yield return StartCoroutine (base.cSetup ());

		Debug.Log ("Setting up Disco");
		Game.instance.isParty = false;
		Game.instance.isPartyOutside = true;
		
		// When there is a party, a main-player spawn must exist, since its position is read below.
		PlayerSpawn mainPlayerSpawn = Game.instance.spawns.Find (s => s.isMainPlayer);
			for (int i = 0; Game.instance.GetEngine().youtuber.currentFriendsParty != null && i < Game.instance.GetEngine().youtuber.currentFriendsParty.Length; i++) {
				DAO.Youtuber yInfo = YoutuberDAO.GetYoutuber (Game.instance.GetEngine().youtuber.currentFriendsParty [i].Youtuber);
				YoutuberController yc = new YoutuberController ();
				yc.Init (yInfo);
				// After spawning, the last entry of Game.instance.friends is taken as this friend.
				yield return StartCoroutine (Game.instance.SpawnPlayer (yInfo, typeof(AI_Party), dresscode, dresscode_color, null));
				PlayerStateManager thisFriend = Game.instance.friends [Game.instance.friends.Count - 1];
			foreach (OutlineObject o in thisFriend.outlines) {
				o.GrabPlayerRenderers ();
			}
				thisFriend.GiveDrink ();
				AI_Party ai = thisFriend.gameObject.GetComponent<AI_Party> ();
				if (ai != null) {
					ai.onlyDance = true;
				}
				people.Add (yInfo);

				NavMeshHit hit;
				// Friend i is placed one unit along world -z and i units along +x from the main
				// spawn, snapped to the NavMesh within 3 units; for i = 2 the target is spawn +
				// (2, 0, -1). If sampling fails, the friend keeps its spawn position.
				if (NavMesh.SamplePosition (mainPlayerSpawn.transform.position - Vector3.forward + Vector3.right * i, out hit, 3f, NavMesh.AllAreas)) {
					thisFriend.chrMoveto.GetAgent ().Warp (hit.position);
				}

				yield return null;
			}
		
		// Integer Range excludes 2, so the shop opens half the time.
		bool hasShop = UnityEngine.Random.Range (0, 2) == 0;
        
        DAO.Decoration_items decoItems = DecorationDAO.GetAllWithLocation(1, Game.instance.num_house);
        
        
        List<DAO.Cloth_item> clothItems = ClothDAO.GetAllWithLocation(1, (int)Game.instance.GetEngine().youtuber.avatar.sex);

        
        DAO.Decoration_owneds decoOwned = DecorationDAO.GetOwnedPurchased();

        DAO.Cloth_owneds clothOwned = ClothDAO.GetOwned();
        
        List<DAO.Decoration_item> decoFinal = new List<DAO.Decoration_item>();
        List<DAO.Cloth_item> clothFinal = new List<DAO.Cloth_item>();

		// Only items with no owned record of the same Id stay on offer; the cloth list below is
		// filtered the same way.
		for (int i = 0; i < decoItems.Count; i++) {
			if (decoOwned.Find (o => o.Id_decoration == decoItems [i].Id) == null) {
				decoFinal.Add (decoItems [i]);
			}
		}

		for (int i = 0; i < clothItems.Count; i++) {
			if (clothOwned.Find (o => o.Id_cloth == clothItems [i].Id) == null) {
				clothFinal.Add (clothItems [i]);
			}
		}

		bool isThereSomethingInBlackMarketToBuy = clothFinal.Count > 0 || decoFinal.Count > 0;
        

		List<PlayerSpawn> spawnsAvailable = new List<PlayerSpawn>(Game.instance.spawns.FindAll(s => !s.isMainPlayer));
		// Starts at index 1 because index 0 of the same filtered list goes to companyNPC below,
		// and stays empty without one.
		for (int i = 1; i < spawnsAvailable.Count; i++) {
			PlayerSpawn chosenSpawn = spawnsAvailable [i];
			DAO.Youtuber yInfo = GetRandomYoutuber (ref currentnumProfessionals, ref currentnumNoProfessionals, totalProfessionals, totalNoProfessionals);
			if (yInfo == null) {
				continue;
			}
			yield return StartCoroutine (Game.instance.SpawnOtherYoutuber (yInfo, chosenSpawn, dresscode, dresscode_color, null));
			people.Add (yInfo);

			if (chosenSpawn.sellsStuff) {
				// A seller slot with no shop or stock is still spawned and counted in people, then
				// hidden.
				if (!hasShop || !isThereSomethingInBlackMarketToBuy) {
					PlayerStateManager friend = Game.instance.friends [Game.instance.friends.Count - 1];
					friend.gameObject.SetActive (false);
					continue;
				}
			}

            
			if (hasShop && chosenSpawn.sellsStuff) {
				if (clothFinal.Count > 0 || decoFinal.Count > 0) {
					PlayerStateManager friend = Game.instance.friends [Game.instance.friends.Count - 1];
					friend.rewardDeco = null;
					friend.rewardCloth = null;

					friend.sellType = 0;
					friend.questNumber = 1;
					// When both lists have stock, a coin flip picks decoration or cloth, then a
					// random item; Range(0, Count) always gives a valid index.
					if (clothFinal.Count > 0 && decoFinal.Count > 0) {
						if (UnityEngine.Random.Range (0, 2) == 0) {
							friend.rewardDeco = decoFinal [UnityEngine.Random.Range (0, decoFinal.Count)];						
						} else {
							friend.rewardCloth = clothFinal [UnityEngine.Random.Range (0, clothFinal.Count)];	
						}
					} else if (clothFinal.Count > 0) {
						friend.rewardCloth = clothFinal [UnityEngine.Random.Range (0, clothFinal.Count)];
					} else {
						friend.rewardDeco = decoFinal [UnityEngine.Random.Range (0, decoFinal.Count)];
					}
				}
			}
            

            yield return null;
		}

		if (companyNPC != null) {
			List<PlayerSpawn> spawn = 
			new List<PlayerSpawn> (Game.instance.spawns.FindAll (s => !s.isMainPlayer));
			// FindAll keeps list order, so this is the index-0 spawn the loop above skipped.
			PlayerSpawn chosenSpawn = spawn [0];
			Debug.Log ("DISCOTECA COMPANY NPC = " + companyNPC.Name);
			yield return StartCoroutine (Game.instance.SpawnOtherYoutuber (companyNPC, chosenSpawn, dresscode, dresscode_color, null));
		}


		if (hasShop && isThereSomethingInBlackMarketToBuy) {
			goStore.SetActive (true);
		} else {
			goStore.SetActive (false);
		}

		Logros.Unlock (Logros.LogroID.ACH_DISCO);

	}

	
}
