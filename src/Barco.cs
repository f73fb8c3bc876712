/*
 * Sets up an outdoor party scene after the base setup. It spawns the party friends as dancing
 * guests with drinks and fills the other spawns with top-ranked youtubers. It may turn a seller
 * into a black-market vendor offering one unowned item. Finally it spawns the company NPC and
 * unlocks an achievement.
 */
using System.Collections;
using System.Collections.Generic;

using DAO;

using UnityEngine;
using System.Linq;

public class Barco : PlaceEvent
{
	public GameObject goStore;

	public override IEnumerator cSetup()
	{
		yield return StartCoroutine(base.cSetup());

		Debug.Log("Setting up Barco");
		Game.instance.isParty = true;
		Game.instance.isPartyOutside = true;
        PlayerSpawn mainPlayerSpawn = Game.instance.spawns.Find(s => s.isMainPlayer);

        // The null check sits in the loop condition, so an absent friend list spawns nobody.
        for (int i = 0; Game.instance.GetEngine().youtuber.currentFriendsParty != null && i < Game.instance.GetEngine().youtuber.currentFriendsParty.Length; i++) {
            Youtuber youtuberData = YoutuberDAO.GetYoutuber((int)Game.instance.GetEngine().youtuber.currentFriendsParty[i].Youtuber);

            YoutuberController yc = new YoutuberController();
            yc.Init(youtuberData);

            yield return StartCoroutine(Game.instance.SpawnPlayer(youtuberData, typeof(AI_Party), dresscode, dresscode_color));

            // The newest entry in friends is taken as the character just spawned.
            PlayerStateManager thisFriend = Game.instance.friends[Game.instance.friends.Count - 1];

            foreach (OutlineObject outline in thisFriend.outlines) {
                outline.GrabPlayerRenderers();
            }

            thisFriend.GiveDrink();

            AI_Party ai = thisFriend.gameObject.GetComponent<AI_Party>();
            if (ai != null) {
                ai.onlyDance = true;
            }
            this.people.Add(youtuberData);

            UnityEngine.AI.NavMeshHit hit;
            // Friends line up one unit behind the main spawn and one unit apart sideways. Friend 2
            // is sampled at spawn + (2, 0, -1) and warped to the nearest navmesh point within 3
            // units, or else stays where it spawned.
            if (UnityEngine.AI.NavMesh.SamplePosition(mainPlayerSpawn.transform.position - Vector3.forward + Vector3.right * i, out hit, 3f, -1)) {
                thisFriend.chrMoveto.GetAgent().Warp(hit.position);
            }

            yield return null;
        }

		// Integer Random.Range excludes its maximum, so this gives a 50% chance of a shop.
		bool hasShop = UnityEngine.Random.Range(0,2) == 0;
		Decoration_items decoItems = DecorationDAO.GetAllWithLocation(1, Game.instance.num_house);
        List<Cloth_item> clothItems = ClothDAO.GetAllWithLocation(1, (int)Game.instance.GetEngine().youtuber.avatar.sex);
		Decoration_owneds decoOwned = DecorationDAO.GetOwnedPurchased();
		Cloth_owneds clothOwned = ClothDAO.GetOwned();

		// Only items not yet owned can be offered; ownership is matched by id.
		List<Decoration_item> decoFinal = new List<Decoration_item>();
		for(int i = 0; i < decoItems.Count; i++){
			if(decoOwned.Find(o => o.Id_decoration == decoItems[i].Id) == null)
				decoFinal.Add(decoItems[i]);
		}

        List<Cloth_item> clothFinal = new List<Cloth_item>();
		for(int i = 0; i < clothItems.Count; i++){
            if (clothOwned.Find(o => o.Id_cloth == clothItems[i].Id) == null)
                clothFinal.Add(clothItems[i]);
		}

		bool isThereSomethingInBlackMarketToBuy = clothFinal.Count > 0 || decoFinal.Count > 0;

		List<PlayerSpawn> spawnsAvailable = new List<PlayerSpawn>(Game.instance.spawns.FindAll(s => !s.isMainPlayer));
		List<Youtuber> bestYoutubers = YoutuberDAO.GetBestYoutubersList();
		// The loop starts at 1 and uses the same index into the spawns and the ranking. Spawn 0
		// therefore stays free for the company NPC, and the loop stops when either list runs out.
		for(int i = 1; i < spawnsAvailable.Count; i++){
			if(bestYoutubers.Count <= i) break;

			PlayerSpawn chosenSpawn = spawnsAvailable[i];
			Youtuber youtuberData = bestYoutubers[i];

			if(youtuberData == null || Game.instance.friends.Exists(psm => psm.youtuber.GetID() == youtuberData.Id)) continue;


			yield return StartCoroutine(Game.instance.SpawnOtherYoutuber(youtuberData, chosenSpawn, 
                dresscode, dresscode_color,null));
            people.Add(youtuberData);

            // A seller spawn with no shop, or nothing to sell, keeps its character spawned but
            // deactivated.
            if (chosenSpawn.sellsStuff) {
                if (!hasShop || !isThereSomethingInBlackMarketToBuy) {
                    PlayerStateManager dude = Game.instance.friends[Game.instance.friends.Count - 1];
                    dude.gameObject.SetActive(false);
                    continue;
                }
            }

			if(hasShop && chosenSpawn.sellsStuff){
				if(clothFinal.Count > 0 || decoFinal.Count > 0){
					PlayerStateManager dude = Game.instance.friends[Game.instance.friends.Count -1];
					dude.rewardDeco = null;
					dude.rewardCloth = null;

					dude.sellType = 0;
					dude.questNumber = 1;

					// Each vendor offers one item: a coin flip picks cloth or decoration when both
					// lists have stock; otherwise the non-empty list is used.
					if(clothFinal.Count>0 && decoFinal.Count > 0){
						if(UnityEngine.Random.Range(0,2) == 0){
							dude.rewardDeco = decoFinal[UnityEngine.Random.Range(0, decoFinal.Count)];
						}
						else{
							dude.rewardCloth = clothFinal[UnityEngine.Random.Range(0, clothFinal.Count)];
						}
					}
					else if(clothFinal.Count > 0){
						dude.rewardCloth = clothFinal[UnityEngine.Random.Range(0, clothFinal.Count)];
					}
					else{
						dude.rewardDeco = decoFinal[UnityEngine.Random.Range(0, decoFinal.Count)];
					}
				}
			}

			yield return null;
		}

		if(companyNPC != null){
            List<PlayerSpawn> spawn = new List<PlayerSpawn>(Game.instance.spawns.FindAll(s => !s.isMainPlayer));

            PlayerSpawn chosenSpawn = spawn[0];
			Debug.Log("DISCOTECA COMPANY NPC = "+companyNPC.Name);
			yield return StartCoroutine(Game.instance.SpawnOtherYoutuber(companyNPC, chosenSpawn, 
                dresscode, dresscode_color,null));
		}

		if(hasShop && isThereSomethingInBlackMarketToBuy)
			goStore.SetActive(true);
		else
			goStore.SetActive(false);

		Logros.Unlock(Logros.LogroID.ACH_DISCO);
	}  
}
