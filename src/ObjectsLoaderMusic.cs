/*
 * Places the player's purchased physical instruments in a music room and hands out playing seats.
 * On Awake it registers itself with the engine's objects loader. A coroutine then spawns each
 * owned instrument from Resources, caches it by enum in instrumentsLoaded, and parents it under an
 * anchor chosen by name prefix or by size. Seats in instrumentStartActions record their occupant
 * in isBeingUsed: CheckFreeMusicSeat finds a seat, GetFreeMusicSeat claims it and may move the web
 * camera, and ReturnAndSetFreeMusicSeat frees it. DeleteOldInstruments drops cached instruments
 * that are no longer owned and refreshes the floor objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ObjectsLoaderMusic : MonoBehaviour
{
    /// <summary>
    /// Seats that players can take. Seats are matched by seatID (their sibling index), not by
    /// reference, and an isBeingUsed of null means the seat is free.
    /// </summary>
    public ObjectsLoaderMusic_SeatDefinition[] instrumentStartActions;
    public GameObject cameraInstrument;
    public CameraWebCamRealtimeRT webCameraInstrument;
    public Transform[] anchorsSmall;
    public Transform[] anchorsMedium;
    public Transform[] anchorsBig;
    public Transform anchorMicro;
    public Transform anchorCroma;

    /// <summary>
    /// Shared passive seat. InitFreeSeats copies its actionPosition into every seat's
    /// positionPasive, and the passive camera placement reads its camera transforms.
    /// </summary>
    public ObjectsLoaderMusic_PasiveSeat duetoSpot;

    public List<GameObject> songBoxes;

    /// <summary>
    /// Cache of spawned instrument objects keyed by enum. It is only created by LoadInstruments
    /// when in house, and DeleteOldInstruments returns early while it is null.
    /// </summary>
    private Dictionary<InstrumentDAO.Instrument, GameObject> instrumentsLoaded;

    void Awake()
    {
        //to generate references
        if (Game.instanceLight == null)
            return;

		// Registers with Engine.Get() when present, otherwise with Game.currentEngine. If both are
		// null, loading still goes ahead without registering.
		if (Engine.Get() != null)
		    Engine.Get().objectsLoader.SetInstrumentsGroup(this); 
		else if (Game.currentEngine != null)
			Game.currentEngine.objectsLoader.SetInstrumentsGroup(this);

        // The coroutine runs synchronously up to its first yield, so InitFreeSeats runs after the
        // first instrument is handled and the rest follow one per frame.
        StartCoroutine(LoadInstruments());
        InitFreeSeats();
    }

	public IEnumerator LoadInstruments()
    {
        // Outside the house the cache is never created and nothing is placed.
        if(!Loader.IsInHouse()) yield break;

        this.instrumentsLoaded = new Dictionary<InstrumentDAO.Instrument, GameObject>();

		// With no small anchors the load stops here, leaving the cache created but empty.
		if (anchorsSmall == null || anchorsSmall.Length == 0) yield break;
		// Hides the taburete and peana props until InitializePassiveSeat shows them.
		duetoSpot.HidePassiveSeat();

		var instrumentObjects = InstrumentDAO.GetPhysicalOwnedInstruments ( StoreDAO.PuchaseState.Purchased );

        for ( int i=0; i < instrumentObjects.Count; i++ )
        {
            // Id is cast straight to the enum, so database ids must equal the enum values; the
            // enum name also forms the prefab path.
            var itemDef = (InstrumentDAO.Instrument)instrumentObjects[i].Id;
            var item = this.GetInstrument (itemDef);

            if ( item != null )
            {
                //we disable to prevent original item from being visible before arranged in socket
                item.SetActive(false);
                // When GetInstrumentDestiny finds no free anchor it returns null, and
                // FinishInstrumentColocation then destroys the object and logs an error.
                this.FinishInstrumentColocation( instrumentObjects[i], item, this.GetInstrumentDestiny( instrumentObjects[i] ) );
            }
            
            // Spreads the placement over frames, one instrument per frame.
            yield return null;
        }
		// Shelves are initialised only after every owned instrument has been placed.
		Engine.Get().gamesShelf = FindObjectOfType<GameShelf>();
		if(Engine.Get().gamesShelf)
			Engine.Get().gamesShelf.InitShelves();
    }


    /// <summary>
    /// Returns the cached object for the enum or spawns one, so each enum value maps to at most one
    /// object.
    /// </summary>
    public GameObject GetInstrument(InstrumentDAO.Instrument itemDef)
    {
        if (this.instrumentsLoaded.ContainsKey(itemDef))
            return this.instrumentsLoaded[itemDef];
        else
            return this.CreateInstrument(itemDef);
    }

    public GameObject CreateInstrument(InstrumentDAO.Instrument itemDef)
    {
        // The path is "Musica/Instruments/" plus the enum name; for a member named X it loads
        // Musica/Instruments/X.
        GameObject prefab = Resources.Load<GameObject>("Musica/Instruments/" + itemDef);
        if (prefab == null)
        {
            Debug.LogError("Error finding prefab instrument " + itemDef);
            return null;
        }

        // Spawned at the world origin; FinishInstrumentColocation later reparents it and sets its
        // local pose.
        var item = (GameObject)Instantiate(prefab,Vector3.zero,Quaternion.identity);
        // Guard against Dictionary.Add throwing on a key that is already present.
        if (!this.instrumentsLoaded.ContainsKey(itemDef))
            this.instrumentsLoaded.Add(itemDef, item);

        // Gives the instrument component the camera objects it uses while being played.
        var insObj = item.GetComponentInChildren<TGenericInstrument>();
        if (insObj != null)
        {
            insObj.goCameraWhenUsed = this.cameraInstrument;
            insObj.cameraWebRT = this.webCameraInstrument;
        }

        var animator = item.GetComponent<Animator>();
        if(animator != null)
        {
            // The Animator is left disabled; ReUpdateInstrument disables it again when an
            // instrument is placed anew.
            animator.enabled = false;   
        }

        return item;
    }

	/// <summary>
	/// Parents obj under parent, takes its local pose from its first child, activates it and sets
	/// requiredPlaySeat from a SeatReference on the anchor. If obj or parent is null, obj is
	/// destroyed instead, and the error is logged only in house.
	/// </summary>
	public void FinishInstrumentColocation(DAO.Instrument_data item, GameObject obj, Transform parent)
    {        
        if ( obj != null && parent != null )
        {
            TGenericInstrument insObj = obj.GetComponentInChildren<TGenericInstrument>();
            // worldPositionStays is false, so the local values set below are relative to the
            // anchor.
            obj.transform.SetParent( parent, false );

            // The prefab's first child holds the pose to use relative to the anchor. A prefab with
            // no children would throw here, so every instrument prefab needs one.
            var t = obj.transform.GetChild(0);
            obj.transform.localPosition = t.localPosition;
            obj.transform.localRotation = t.localRotation;
            obj.transform.localScale = t.localScale;

            obj.SetActive(true);

            if (insObj != null)
            {
                ObjectsLoaderMusic_SeatReference reference = parent.GetComponent<ObjectsLoaderMusic_SeatReference>();
                // Without a reference the seat stays null, and GetFreeMusicSeat then gets the
                // first free seat.
                if (reference == null || reference.seatReference == null)
                {
                    insObj.requiredPlaySeat = null;
                }else
                {
                    insObj.requiredPlaySeat = reference.seatReference;
                }
            }
        }else
        {
            //safety destroy
            if (obj != null)
                Destroy(obj);

            if ( Loader.IsInHouse() )
                Debug.LogError ( item.Name + " : The object is null or this room does not have anchor for it!!" );
        }
    }

	/// <summary>
	/// Micro- and Croma-prefixed enum names always go to their single anchors, even if occupied.
	/// Otherwise Instrument_size 2 uses anchorsBig, 1 uses anchorsMedium and any other value
	/// anchorsSmall, and the first anchor with no children wins. Example: size 1, anchorsMedium[0]
	/// holds an instrument and [1] is empty, so [1] is returned.
	/// </summary>
	public Transform GetInstrumentDestiny(DAO.Instrument_data item)
    {
        var instrumentDef = (InstrumentDAO.Instrument)item.Id;

        if (instrumentDef.ToString ().StartsWith ("Micro"))
            return this.anchorMicro;
        else if (instrumentDef.ToString ().StartsWith ("Croma"))
            return this.anchorCroma;

        Transform[] actualAnchors;

		if ( item.Instrument_size == 2 )
			actualAnchors = anchorsBig;
		else if ( item.Instrument_size == 1 )
			actualAnchors = anchorsMedium;
		else
			actualAnchors = anchorsSmall;


        for (int i=0; i < actualAnchors.Length; i++)
        {
            // Any child at all under an anchor makes it count as taken.
            if (actualAnchors[i].childCount <= 0)
                return actualAnchors[i];
        }

        if ( Loader.IsInHouse () && item != null )
            Debug.LogWarning("COULD NOT FIND ANCHOR (PROBABLY MISPELLED ON SCENE OR IN DATABASE FIELD prefab): " + item.Name);

        // Null means every anchor of that size is occupied.
        return null;
    }

    /// <summary>
    /// Returns the cache itself, so changes made by callers change the loader's state.
    /// </summary>
    public Dictionary<InstrumentDAO.Instrument, GameObject> GetInstruments()
    {
        return this.instrumentsLoaded;
    }

	/// <summary>
	/// Re-places one instrument. Size-0 instruments are always detached and lose their required
	/// seat, and any instrument left without a parent is placed again at a free anchor. Afterwards
	/// all unowned instruments are purged.
	/// </summary>
	public void ReUpdateInstrument(TGenericInstrument instrumentObj)
    {
		//ReUpdate
		DAO.Instrument_data instrument = InstrumentDAO.GetInstrument ( (int) instrumentObj.instrument );
		// May spawn and cache a new object if this enum is not cached yet.
		GameObject gm = this.GetInstrument (instrumentObj.instrument);

        if (gm != null)
        {
            Animator animator = instrumentObj.GetComponent<Animator>();
            if (animator != null)
            {
                animator.enabled = false;
            }

            // Detaching size-0 instruments sends them back through GetInstrumentDestiny, so they
            // land on the first free small anchor.
            if ( instrument.Instrument_size == 0 )
            {
                instrumentObj.transform.SetParent(null,false);
                instrumentObj.requiredPlaySeat = null;
            }

            // The parent is checked on instrumentObj's transform, but the object placed is gm from
            // the cache.
            if (instrumentObj.transform.parent == null)
            {
                this.FinishInstrumentColocation ( instrument, gm, this.GetInstrumentDestiny ( instrument ) );
            }
        }

        this.DeleteOldInstruments();
    }

    /// <summary>
    /// Keys are collected first and removed afterwards, because changing a Dictionary while
    /// enumerating its Keys throws.
    /// </summary>
    public void DeleteOldInstruments()
    {
        List<InstrumentDAO.Instrument> toDel = new List<InstrumentDAO.Instrument>();

        //Obtenemos las que ya no estan en la lista
		var instruments = InstrumentDAO.GetPhysicalOwnedInstruments ( StoreDAO.PuchaseState.Purchased );

        if ( this.instrumentsLoaded == null )
        {
            return;
        }

        foreach ( var instDef in this.instrumentsLoaded.Keys )
        {
            // Linear search of the owned list for each cached key; a key is kept if any owned
            // entry has the same Id.
            if (instruments.Find((DAO.Instrument_data ins)=>
            {
				return ins.Id == (int)instDef;
            }) == null)
            {
                toDel.Add(instDef);
            }
        }

        GameObject item = null;
        while (toDel.Count > 0)
        {
            if (this.instrumentsLoaded.ContainsKey(toDel[0]))
            {
                item = this.instrumentsLoaded[toDel[0]];
                if (item != null)
                {
                    // Unparenting first makes the anchor's childCount drop right away. Destroy is
                    // deferred to the end of the frame, so this lets GetInstrumentDestiny see the
                    // anchor as free in the same frame.
                    item.transform.SetParent(null);
                    Destroy(item);
                }

                this.instrumentsLoaded.Remove(toDel[0]);
            }

            toDel.RemoveAt(0);
        }
        //Update floor
        foreach (ObjectFloor floor in Game.instance.floorObjects)
        {
            floor.CollectChildcomponents();
            floor._UpdateFloorVisibility(true);
        }

    }

    /// <summary>
    /// Marks every seat free and points its passive position at duetoSpot, which must be assigned.
    /// </summary>
    public void InitFreeSeats()
    {
        for(int i=0;i<instrumentStartActions.Length;i++)
        {
            instrumentStartActions[i].isBeingUsed = null;
            instrumentStartActions[i].positionPasive = duetoSpot.actionPosition;
        }
    }

    /// <summary>
    /// Read-only; it does not claim a seat. With forcedSeat, it returns the seat with the same
    /// seatID only if that seat is free or already held by psm, compared by instance ID, so psm
    /// must be non-null. Without forcedSeat, it returns the first free seat in array order; for
    /// example, with seat 0 taken and seat 1 free it returns seat 1. It returns null when none
    /// fits.
    /// </summary>
    public ObjectsLoaderMusic_SeatDefinition CheckFreeMusicSeat(PlayerStateManager psm,ObjectsLoaderMusic_SeatDefinition forcedSeat = null)
	{
        ObjectsLoaderMusic_SeatDefinition returnSeat = null;

        if ( forcedSeat != null )
        {
        	for(int i=0;i<instrumentStartActions.Length;i++)
	        {
        	    if (instrumentStartActions[i].seatID == forcedSeat.seatID)
	            {
	                // No break here, so if several seats share the ID, the last one that qualifies
	                // is returned.
	                if(instrumentStartActions[i].isBeingUsed == null || psm.GetInstanceID () == instrumentStartActions[i].isBeingUsed.GetInstanceID () )
                	{
                    	returnSeat = instrumentStartActions[i];
                	}
	            }
        	}
        }else{
            //Buscamos un Action Point que este libre
	        for(int i=0;i<instrumentStartActions.Length;i++)
	        {
                if(instrumentStartActions[i].isBeingUsed == null)
                {
                    returnSeat = instrumentStartActions[i];
                    break;
                }
	        }

        }

        return returnSeat;
    }

    /// <summary>
    /// Without an instrument no search happens and null is returned. Otherwise the found seat is
    /// claimed for manager, and for the main player the web camera is moved to it.
    /// </summary>
    public ObjectsLoaderMusic_SeatDefinition GetFreeMusicSeat(PlayerStateManager manager, TGenericInstrument instrument = null)
	{

		ObjectsLoaderMusic_SeatDefinition returnSeat = null;

        if(instrument != null)
            returnSeat = this.CheckFreeMusicSeat(manager, instrument.requiredPlaySeat);

        //Si encontramos un lugar libre
        if (returnSeat != null)
        {
            // Claims by seatID, so every seat sharing that ID is marked as taken by manager.
            for (int i = 0; i < instrumentStartActions.Length; i++)
            {
                if (instrumentStartActions[i].seatID == returnSeat.seatID)
                {
                    instrumentStartActions[i].isBeingUsed = manager;
                }
            }

            if ( manager.IsMainPlayer )
            {
                //Set position for camera
                SetInstrumentCameraPosition(returnSeat, instrument);
            }

        }

        return returnSeat;
    }

    /// <summary>
    /// forcedSeat only gates the call; every seat held by a manager with the same youtuberID is
    /// freed, not just forcedSeat.
    /// </summary>
    public void ReturnAndSetFreeMusicSeat(PlayerStateManager manager, ObjectsLoaderMusic_SeatDefinition forcedSeat)
    {
        if (forcedSeat == null)
            return;

	    for(int i=0;i<instrumentStartActions.Length;i++)
	    {
    	    if (instrumentStartActions[i].isBeingUsed != null && instrumentStartActions[i].isBeingUsed.youtuberID == manager.youtuberID)
        	    instrumentStartActions[i].isBeingUsed = null;
	    }

    }

    /// <summary>
    /// Instrument_size 0 uses the seat's small-instrument camera transform; every other size uses
    /// the big one. instrumentObj must be non-null.
    /// </summary>
    private void SetInstrumentCameraPosition(ObjectsLoaderMusic_SeatDefinition seat,TGenericInstrument instrumentObj)
    {
        if (seat == null)
            return;


		DAO.Instrument_data instrument = InstrumentDAO.GetInstrument ( (int) instrumentObj.instrument );
		if (instrument.Instrument_size == 0) {
			this.webCameraInstrument.transform.position = seat.cameraPositionSmallInstruments.position;
			this.webCameraInstrument.transform.rotation = seat.cameraPositionSmallInstruments.rotation;
		} else {
			this.webCameraInstrument.transform.position = seat.cameraPositionBigInstruments.position;
			this.webCameraInstrument.transform.rotation = seat.cameraPositionBigInstruments.rotation;
        }

    }

    /// <summary>
    /// Returns the anchor from the passive seat, which may be null for sizes other than 1 or 2.
    /// </summary>
    public Transform InitializePassiveSeat(DAO.Instrument_data inst)
    {
        return duetoSpot.InitializePassiveSeat(inst);
    }

    /// <summary>
    /// Same size rule as SetInstrumentCameraPosition, but using the passive seat's camera
    /// transforms.
    /// </summary>
    public void SetPassiveInstrumentCameraPosition(TGenericInstrument instrumentObj)
    {
        if ( duetoSpot == null )
            return;

		DAO.Instrument_data instrument = InstrumentDAO.GetInstrument ( (int) instrumentObj.instrument );
		if (instrument.Instrument_size == 0) {
			this.webCameraInstrument.transform.position = duetoSpot.cameraPositionSmallInstruments.position;
			this.webCameraInstrument.transform.rotation = duetoSpot.cameraPositionSmallInstruments.rotation;
		} else {
			this.webCameraInstrument.transform.position = duetoSpot.cameraPositionBigInstruments.position;
			this.webCameraInstrument.transform.rotation = duetoSpot.cameraPositionBigInstruments.rotation;
        }
    }

    public void HidePassiveSeat()
    {
        duetoSpot.HidePassiveSeat();
    }

}
