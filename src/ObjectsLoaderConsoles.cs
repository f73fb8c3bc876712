/*
 * Places the player's gaming consoles in the house scene, one instance per owned platform except
 * PC. Anchors go into two name-keyed maps: one holds every transform under this object and the
 * other the shelf's transforms. An owned platform uses the active map when its Active field is 1
 * and the shelf map otherwise. consolesLoaded caches each platform's instance so CreateConsole
 * never builds one twice. LoadConsoles runs once from Awake under a per-house limit, while
 * ReUpdateConsoles hides every console, re-places the purchased ones without that limit, then
 * refreshes the games shelf and floor objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class ObjectsLoaderConsoles : MonoBehaviour
{
	public Transform shelfConsoles;
	public Transform consoleStartAction;
	public Transform portableStartAction;
	public Transform tabletStartAction;
	public Transform consoleStartActionPasive;
	public Transform portableStartActionPasive;
	public Transform tabletStartActionPasive;
	public GameObject cameraConsolesAndMobile;
	public GameObject cameraPortablesAndTablets;
	public CameraWebCamRealtimeRT webCameraConsolesAndMobile;
	public CameraWebCamRealtimeRT webCameraPortablesAndTablets;
	private Dictionary<GamingPlatformDAO.GamingPlatform, GameObject> consolesLoaded;
	Dictionary<string, Transform> anchorsConsolesActive;
	Dictionary<string, Transform> anchorsConsolesShelf;


	void GetSceneReferences()
	{
		Transform[] allTransforms = GetComponentsInChildren<Transform>(true);

		Transform transform;
		//ESTO ES UN PARCHE QUE HACE REEMPLAZAR ANCLAJES DUPLICADOS.
		for (int i = 0; i < allTransforms.Length; i++)
		{
			transform = allTransforms[i];
			// Later transforms with the same name replace earlier ones, so the last one found
			// wins.
			if (anchorsConsolesActive.ContainsKey(transform.name))
			{
				anchorsConsolesActive[transform.name] = transform;
			} else {
				anchorsConsolesActive.Add(transform.name, transform);
			}
		}
		// Shelf anchors get their own map, since GetConsoleDestiny picks one map per item.
		if (shelfConsoles != null)
		{
			allTransforms = shelfConsoles.GetComponentsInChildren<Transform>(true);
			for (int i = 0; i < allTransforms.Length; i++)
			{
				transform = allTransforms[i];
				if (anchorsConsolesShelf.ContainsKey(transform.name))
				{
					anchorsConsolesShelf[transform.name] = transform;
				} else {
					anchorsConsolesShelf.Add(transform.name, transform);
				}
			}
		}
	}

	void Awake()
	{
		// The maps are created only past this check, so with no game instance they stay null.
		if (Game.instanceLight == null)
			return;

		consolesLoaded = new Dictionary<GamingPlatformDAO.GamingPlatform, GameObject>();
		anchorsConsolesActive = new Dictionary<string, Transform>();
		anchorsConsolesShelf = new Dictionary<string, Transform>();
		Engine.Get().objectsLoader.SetConsolesGroup(this);
		StartCoroutine(LoadConsoles());
	}

	public IEnumerator LoadConsoles()
	{
		GetSceneReferences();
		// One frame passes between gathering anchors and placing consoles.
		yield return null;

		consolesLoaded = new Dictionary<GamingPlatformDAO.GamingPlatform, GameObject>();

		if (!Loader.IsInHouse())
		{
			yield break;
		}

		// Placement is skipped entirely when the shelf offers no anchors.
		if (anchorsConsolesShelf == null || anchorsConsolesShelf.Count == 0)
			yield break;
		DAO.Gaming_platforms_owneds items = GamingPlatformDAO.GetPlatformsOwned();
		// Caps placement at the house's console space: with 5 owned entries and a space of 3, the
		// loop stops after the third placed console.
		int maxResults = Mathf.Min(items.Count, HouseData.consolesSpace[Engine.Get().current_house]);
		int consoles_placed = 0;
		for (int i = 0; i < items.Count; i += 1)
		{
			GamingPlatformDAO.GamingPlatform itemDef = (GamingPlatformDAO.GamingPlatform)items[i].Id_platform;
			if (itemDef == GamingPlatformDAO.GamingPlatform.PC)
			{
				continue;
			}

			GameObject console;

			if (!consolesLoaded.ContainsKey(itemDef))
			{
				console = CreateConsole(itemDef);
			}
			else
			{
				console = consolesLoaded[itemDef];
			}

			if (console != null)
			{
				FinishConsoleColocation(itemDef, console, GetConsoleDestiny(items[i]));
				// Counts each non-null console handed to placement, even one destroyed there for
				// lack of an anchor; skipped PC entries do not count.
				consoles_placed++;
			}

			if(consoles_placed >= maxResults) { break; }

			yield return null;
		}
	}

	public GameObject CreateConsole(GamingPlatformDAO.GamingPlatform itemDef)
	{
		if (consolesLoaded.ContainsKey(itemDef))
		{
			return consolesLoaded[itemDef];
		}

		GameObject consolePrefab = Resources.Load<GameObject>("Gaming/GamingPlatforms/" + itemDef.ToString());
		if (consolePrefab == null)
		{
			Debug.LogError("Error finding prefab console " + itemDef.ToString());
			return null;
		}
		GameObject newConsole = Instantiate(consolePrefab, Vector3.zero, Quaternion.identity);
		consolesLoaded.Add(itemDef, newConsole);

		TGenericConsole aaa = newConsole.GetComponentInChildren<TGenericConsole>();
		if(aaa != null)
		{
			// Platform names containing Tablet or Portable use the portables camera; all others
			// use the consoles-and-mobile camera.
			if(itemDef.ToString().Contains("Tablet") || itemDef.ToString().Contains("Portable"))
			{
				aaa.goCameraWhenUsed = cameraPortablesAndTablets;
				aaa.cameraWebRT = webCameraPortablesAndTablets;
			}
			else
			{
				aaa.goCameraWhenUsed = cameraConsolesAndMobile;
				aaa.cameraWebRT = webCameraConsolesAndMobile;
			}
		}

		return newConsole;
	}

	public void FinishConsoleColocation(GamingPlatformDAO.GamingPlatform itemDef, GameObject obj, Transform parent)
	{
		if (obj != null && parent != null)
		{
			// Local values are reset and the parent is set without keeping world position, so the
			// console sits at the anchor's origin.
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;
			obj.transform.SetParent(parent, false);
			obj.SetActive(true);
			TGenericConsole aaa = obj.GetComponentInChildren<TGenericConsole>();
			// Tablet is checked before Portable, so a name containing both gets the tablet seat
			// positions.
			if(itemDef.ToString().Contains("Tablet"))
			{
				aaa.trStart = tabletStartAction;
				aaa.trDuoPassive = tabletStartActionPasive;
			}
			else 
			{
				if(itemDef.ToString().Contains("Portable"))
				{
					aaa.trStart = portableStartAction;
					aaa.trDuoPassive = portableStartActionPasive;
				}
				else
				{
					aaa.trStart = consoleStartAction;
					aaa.trDuoPassive = consoleStartActionPasive;
				}
			}

			if (obj.transform.childCount > 0)
			{
				// Every inactive descendant is switched on, so parts disabled in the prefab are
				// shown once placed.
				Transform[] childTransforms = obj.transform.GetComponentsInChildren<Transform>(true);

				foreach (Transform childTransform in childTransforms)
				{
					if (childTransform != obj.transform && !childTransform.gameObject.activeSelf)
					{
						childTransform.gameObject.SetActive(true);
					}
				}
			}
		}
		else
		{
			if (obj != null) { Destroy(obj);
            }
			Debug.LogError(itemDef.ToString() + " : The object is null or this room does not have anchor for it!!");
		}
	}

	public Transform GetConsoleDestiny(DAO.Gaming_platforms_owned item)
	{
		if (item != null)
		{
			Dictionary<string, Transform> selectedAnchor;
			// An Active value of 1 selects the active anchors; any other value selects the shelf.
			if(item.Active != 1)
			{
				selectedAnchor = anchorsConsolesShelf;
			} else
			{
				selectedAnchor = anchorsConsolesActive;
			}
			GamingPlatformDAO.GamingPlatform typeTool = (GamingPlatformDAO.GamingPlatform)item.Id_platform;
			if (selectedAnchor.ContainsKey(typeTool.ToString()))
			{
				return selectedAnchor[typeTool.ToString()];
			}
			else
			{
				// On a miss, the Active value and every available key are logged to help match
				// scene names.
				Debug.Log(item.Active);
				foreach (string key in selectedAnchor.Keys)
				{
					Debug.Log(key);
				}
				Debug.LogError("COULD NOT FIND ANCHOR (PROBABLY MISPELLED ON SCENE OR IN DATABASE FIELD prefab): " + typeTool.ToString());
				return null;
			}
		}
		return null;
	}

	public Dictionary<GamingPlatformDAO.GamingPlatform, GameObject> GetConsoles()
	{
		// Returns the cache itself, so callers see later additions.
		return consolesLoaded;
	}

	public void ReUpdateConsoles()
	{
		// disable all existing consoles
		foreach (GameObject console in consolesLoaded.Values)
		{
			if(console != null)
			{
				console.SetActive(false);
			}
		}

		DAO.Gaming_platforms_owneds items = GamingPlatformDAO.GetPlatformsOwned();
		for (int i = 0; i < items.Count; i += 1)
		{
			GamingPlatformDAO.GamingPlatform itemDef = (GamingPlatformDAO.GamingPlatform)items[i].Id_platform;
			if (itemDef == GamingPlatformDAO.GamingPlatform.PC)
			{
				continue;
			}
			// Only entries whose Purchasestate is 4 are re-placed.
			if (items[i].Purchasestate != 4)
			{
				continue;
			}

			GameObject console;

			if (!consolesLoaded.ContainsKey(itemDef))
			{
				console = CreateConsole(itemDef);
			}
			else
			{
				console = consolesLoaded[itemDef];
			}

			if (console != null)
			{
				FinishConsoleColocation(itemDef, console, GetConsoleDestiny(items[i]));
			}
		}

		((GameShelfGaming)Engine.Get().gamesShelf).SetConsoles();

		foreach (ObjectFloor floorActor in Game.instance.floorObjects)
		{
			floorActor.CollectChildcomponents();
			floorActor._UpdateFloorVisibility(true);
		}
	}
}
