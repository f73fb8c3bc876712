/*
 * Loads and places kitchen utensils, pools basic ingredients and hands out collaborator seats in
 * the house scene. Awake registers with the engine's objects loader and starts InitAnchors, which
 * fills the name-keyed anchor map before its first yield. It then starts LoadCocina, which places
 * each purchased utensil under the anchor named after its family. staticsBucket lets utensil
 * instances be reused, and ingredientsBucket is a pool of inactive ingredients. After ownership
 * changes, ReUpdateCocinaUtensilio re-places one utensil and DeleteOldCocinaTools removes the ones
 * no longer owned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class ObjectsLoaderCocina : MonoBehaviour
{
	public GameObject cameraPlace;
	public CameraWebCamRealtimeRT webCameraPlace;

	public Transform utilsParent;
	public Transform utils_hiden_Parent;

	public ObjectsLoaderCocina_StartAction startActionObject;
	public Transform collaboratorActionsParent;

	private Dictionary<string, Transform> anchorsUtils;
	/// <summary>
	/// Utensils created as static or sized (Size &gt; 0); DisposeUtensilio shows these again
	/// instead of destroying them.
	/// </summary>
	private List<TGenericUtensilio> staticsBucket;

	private List<TGenericIngrediente> ingredientsBucket;

	ObjectsLoaderCocina_CollaboratorAction[] collaboratorActions;

	private void Awake()
	{
		// The collections are created before the early return, so later calls find empty
		// collections rather than null ones even when no game instance exists.
		anchorsUtils = new Dictionary<string, Transform>();
		staticsBucket = new List<TGenericUtensilio>();
		ingredientsBucket = new List<TGenericIngrediente>();

		if (Game.instanceLight == null)
			return;

		if (Engine.Get() != null)
			Engine.Get().objectsLoader.SetCocinaGroup(this);
		else if (Game.currentEngine != null)
			Game.currentEngine.objectsLoader.SetCocinaGroup(this);

		// StartCoroutine runs InitAnchors up to its first yield at once, so the anchor map is
		// filled before LoadCocina starts.
		StartCoroutine(InitAnchors());
		StartCoroutine(LoadCocina());
	}

	public IEnumerator InitAnchors()
	{
		if (utilsParent != null)
		{
			anchorsUtils = new Dictionary<string, Transform>();

			Transform[] cocinaUtilAnchors = utilsParent.GetComponentsInChildren<Transform>(true);

			for (int i = 0; i < cocinaUtilAnchors.Length; i++)
			{
				string name = cocinaUtilAnchors[i].gameObject.name;
				// Inactive anchors count too; when names repeat, the first transform found is kept
				// and later ones are ignored.
				if (!anchorsUtils.ContainsKey(name))
				{
					anchorsUtils.Add(name, cocinaUtilAnchors[i]);
				}
			}
			yield return null;
		}

		if (collaboratorActionsParent != null)
		{
			collaboratorActions = collaboratorActionsParent.GetComponentsInChildren<ObjectsLoaderCocina_CollaboratorAction>(true);
			yield return null;
		}
	}

	public IEnumerator LoadCocina()
	{
		if (!Loader.IsInHouse())
		{
			yield break;
		}

		staticsBucket = new List<TGenericUtensilio>();
		ingredientsBucket = new List<TGenericIngrediente>();

		if (anchorsUtils == null)
			yield break;

		List<DAO.Cocina_utensilio_data> items = UtensilioDAO.GetPhysicalOwnedUtensilios(StoreDAO.PuchaseState.Purchased);
		TGenericUtensilio tUtil = null;
		//check each one
		for (int i = 0; i < items.Count; i += 1)
		{
			// Each owned utensil is fetched as static; only an instance obtained on this first
			// attempt is placed under its family anchor.
			tUtil = GetUtensilio(items[i], true);
			//RETRY ONE TIME
			if (tUtil == null)
			{
				tUtil = GetUtensilio(items[i]);
			}
			else
			{
				FinishCocinaUtilColocation(items[i], tUtil, GetCocinaUtilAnchor(items[i]));
			}

			yield return null;
		}

		Engine.Get().gamesShelf = FindObjectOfType<GameShelf>();
		if (Engine.Get().gamesShelf)
		{
			Engine.Get().gamesShelf.InitShelves();
		}
	}

	public TGenericUtensilio GetUtensilio(DAO.Cocina_utensilio_data uData, bool isStatic = true)
	{
		// Sized utensils (Size > 0) reuse a bucket instance whose utensil enum, compared as an
		// int, equals the Id; Size 0 always gets a new instance.
		if (staticsBucket != null && uData.Size > 0)
		{
			//check if it reposo in bucket or ...
			TGenericUtensilio _tUtil = staticsBucket.Find(ut => ut != null && (int)ut.utensilio == uData.Id);
			if (_tUtil != null)
				return _tUtil;
			else
				return CreateCocinaUtil(uData, isStatic); ;
		}
		return CreateCocinaUtil(uData, isStatic);
	}

	private void DisposeUtensilio(TGenericUtensilio util)
	{
		if (util == null)
			return;		

		if (staticsBucket.Contains(util))
			util.gameObject.SetActive(true);
		else {
			util.gameObject.SetActive(false);
			Destroy(util.gameObject);
		}
	}

	private TGenericUtensilio CreateCocinaUtil(DAO.Cocina_utensilio_data uData, bool isStatic)
	{
		string appendName = string.Empty;
		UtensilioDAO.Utensilio uData_id = (UtensilioDAO.Utensilio)uData.Id;
		// Size 0 utensils have a separate prefab per state: for enum name X, a static load reads
		// kitUtils_X_ENREPOSO and a non-static one reads kitUtils_X_ENACCION, while sized utensils
		// load kitUtils_X.
		if (uData.Size == 0)
			appendName = isStatic ? "_ENREPOSO" : "_ENACCION";

		GameObject kitPrefab = Resources.Load<GameObject>("Cocina/Cocina_kitsUtils/kitUtils_" + uData_id.ToString() + appendName);
		if (kitPrefab == null)
		{
			Debug.LogError("Error finding prefab CocinaTools " + uData_id.ToString());
			return null;
		}
		GameObject newKitUtil = Instantiate(kitPrefab, Vector3.zero, Quaternion.identity);

		//share CAMERA
		TGenericUtensilio aaa = newKitUtil.GetComponentInChildren<TGenericUtensilio>();
		if (aaa != null)
		{
			aaa.goCameraWhenUsed = cameraPlace;
			aaa.cameraWebRT = webCameraPlace;
			aaa.trStart = startActionObject.positionActive;
		}

		// Non-static Size 0 instances stay out of the bucket, so DisposeUtensilio destroys them.
		if (isStatic || uData.Size > 0)
			staticsBucket.Add(aaa);

		return aaa;
	}

	public void FinishCocinaUtilColocation(DAO.Cocina_utensilio_data item, TGenericUtensilio tUtil, Transform parent)
	{
		if (tUtil != null && parent != null)
		{
			tUtil.transform.SetParent(parent, false);
			Transform dreaProp = null;
			// The kit's first child supplies the placement: its local position, rotation and scale
			// are copied onto the kit, which sits under the anchor.
			if (tUtil.transform.childCount > 0)
			{
				dreaProp = tUtil.transform.GetChild(0);

				tUtil.transform.localPosition = dreaProp.localPosition;
				tUtil.transform.localRotation = dreaProp.localRotation;
				tUtil.transform.localScale = dreaProp.localScale;
			}

			tUtil.gameObject.SetActive(true);
		}
		else
		{
			if (tUtil != null) { Destroy(tUtil.gameObject); }
			if(Loader.IsInHouse())
				Debug.LogError(item.Name + " : The object is null or this room does not have anchor for it!!");
		}
	}

	public Transform GetCocinaUtilAnchor(DAO.Cocina_utensilio_data item)
	{
		// Anchors are matched by the family enum's name, which must equal an anchor GameObject's
		// name under utilsParent.
		UtensilioDAO.UtensilioFamilyType typeTool = (UtensilioDAO.UtensilioFamilyType)(int)item.Id_family;
		if (anchorsUtils.ContainsKey(typeTool.ToString()))
		{
			return anchorsUtils[typeTool.ToString()];
		}
		else
		{
			Debug.Log("Anchor uteils no contiene KEY");
			if(Loader.IsInHouse() && item != null)
				Debug.LogWarning("COULD NOT FIND ANCHOR (PROBABLY MISPELLED ON SCENE OR IN DATABASE FIELD prefab): " + item.Name);
			return null;
		}
	}

	public void ReUpdateCocinaUtensilio(TGenericUtensilio tUtil, bool isStatic) //used when you move from reposo
	{
		if (tUtil == null) { return; }
		tUtil.transform.SetParent(null);
		DAO.Cocina_utensilio_data item = UtensilioDAO.GetUtensilio((int)tUtil.utensilio);

		// Missing data, or a Size 0 utensil requested as non-static, goes to DisposeUtensilio;
		// anything else is re-anchored and stays unparented if no anchor exists.
		if (item == null || (item.Size == 0 && !isStatic))
		{
			DisposeUtensilio(tUtil);
		}
		else
		{
			Transform posToSet = GetCocinaUtilAnchor(item);
			if (posToSet != null)
			{
				FinishCocinaUtilColocation(item, tUtil, posToSet);
			}
		}
		DeleteOldCocinaTools();
	}

	public void DeleteOldCocinaTools()
	{
		List<TGenericUtensilio> cocinaToDelete = new List<TGenericUtensilio>();
		List<DAO.Cocina_utensilio_data> myTools = UtensilioDAO.GetPhysicalOwnedUtensilios(StoreDAO.PuchaseState.Purchased);
		// Passing true also catches inactive tools; any tool whose utensil Id is absent from the
		// purchased list is marked for removal.
		TGenericUtensilio[] allUtiles = utilsParent.GetComponentsInChildren<TGenericUtensilio>(true);
		for (int i = 0; i < allUtiles.Length; i++)
		{
			UtensilioDAO.Utensilio utilDef = allUtiles[i].utensilio;
			if (myTools.Find(ins => ins.Id == (int)utilDef) == null)
			{
				cocinaToDelete.Add(allUtiles[i]);
			}
		}
		while (cocinaToDelete.Count > 0)
		{
			// Detaching before Destroy takes the tool out of the hierarchy at once, because
			// Destroy only takes effect after the current frame's update. Hierarchy searches later
			// in this frame then no longer find it under utilsParent.
			cocinaToDelete[0].transform.SetParent(null);
			Destroy(cocinaToDelete[0].gameObject);
			cocinaToDelete.RemoveAt(0);
		}

		foreach (ObjectFloor floorActor in Game.instance.floorObjects)
		{
			floorActor.CollectChildcomponents();
			floorActor._UpdateFloorVisibility(true);
		}
	}

	public ObjectsLoaderCocina_StartAction GetCocinaSeat() {
		return startActionObject;
	}
	/// <summary>
	/// Returns true when some seat has no live occupant; the seat reference converts to bool
	/// through Unity's object check.
	/// </summary>
	public bool CheckFreeCocinaSeat_Collaborator()
	{
		ObjectsLoaderCocina_CollaboratorAction seat = null;

		for (int i = 0; i < collaboratorActions.Length; i += 1)
		{
			if (collaboratorActions[i].isBeingUsed == null)
			{
				seat = collaboratorActions[i];
				break;
			}
		}

		return seat;
	}

	public ObjectsLoaderCocina_CollaboratorAction GetFreeCocinaSeat_Collaborator(PlayerStateManager manager)
	{
		if (manager.IsMainPlayer)
			return null;

		ObjectsLoaderCocina_CollaboratorAction seat = null;

		for (int i = 0; i < collaboratorActions.Length; i += 1)
		{
			// The first seat with no live occupant is claimed by storing the manager in it; null
			// is returned when every seat is taken.
			if (collaboratorActions[i].isBeingUsed)
			{
				continue;
			}
			else
			{
				seat = collaboratorActions[i];
				collaboratorActions[i].isBeingUsed = manager;
				break;
			}
		}

		return seat;
	}

	public void ReturnAndSetFreeCocinaSeat_Collaborator(PlayerStateManager manager) //called in livechat (when exit livechat)
	{
		for (int i = 0; i < collaboratorActions.Length; i += 1)
		{
			// Seats are matched by youtuberID rather than by reference, and every matching seat is
			// freed.
			if (collaboratorActions[i].isBeingUsed != null && collaboratorActions[i].isBeingUsed.youtuberID == manager.youtuberID)
			{
				collaboratorActions[i].isBeingUsed = null;
			}
		}
	}

	//fondos...menestras etc
	#region FONDOS / MENESTRAS / GARNITURAS / INGREDIENTES
	//FONDOS
	public TGenericIngrediente GetIngrediente(IngredienteDAO.IngredientFamily ingredientFamily)
	{
		if (ingredientsBucket == null)
			return null;

		//if exist get else create
		TGenericIngrediente _tIngr = ingredientsBucket.Find(ing => ing != null && ing.ingredientFamily == ingredientFamily);
		if (_tIngr != null)
		{
			_tIngr.transform.SetParent(null);
			ingredientsBucket.Remove(_tIngr);
			return _tIngr;
		}
		else
			return CreateIngredient(ingredientFamily);
	}

	/// <summary>
	/// Moves ingredient to "backbufer"
	/// </summary>
	/// <param name="ingredient"></param>
	public void DisposeIngredient(TGenericIngrediente ingredient)
	{
		if (ingredient == null)
			return;

		// The ingredient is parked inactive under the hidden parent, keeping its world position,
		// until GetIngrediente hands it out again.
		ingredient.gameObject.SetActive(false);

		ingredient.transform.SetParent(utils_hiden_Parent, true);
		ingredientsBucket.Add(ingredient);
	}

	private TGenericIngrediente CreateIngredient(IngredienteDAO.IngredientFamily ingredientFamily)
	{
		// The prefab path is the family enum's name; new instances join the pool only once they
		// are disposed.
		GameObject prefab = Resources.Load<GameObject>("Cocina/Cocina_basicIngredients/" + ingredientFamily.ToString());
		if (prefab == null)
		{
			Debug.LogError("Error finding prefab basicIngredient " + ingredientFamily.ToString());
			return null;
		}
		GameObject newIngrediente = Instantiate(prefab, Vector3.zero, Quaternion.identity);

		//UTILS
		TGenericIngrediente tIngr = newIngrediente.GetComponentInChildren<TGenericIngrediente>();

		return tIngr;
	}
	#endregion FONDOS / MENESTRAS / INGREDIENTES
}
