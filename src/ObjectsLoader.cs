/*
 * Builds the room's object state when a scene starts. It scans the active scene for decoration
 * containers, computer groups and a channel controller, then creates owned decorations and PC
 * parts from Resources and parents each under an anchor found by name or by part type. InitScene
 * has to run first because it clears and refills the dictionaries that every later lookup reads.
 * objectsLoaded and techLoaded record what has been placed, so the ReUpdate methods can hide
 * everything, reactivate what is still owned and create only what is missing. Console, instrument
 * and cocina calls forward to groups registered through setters and return null or false while no
 * group is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectsLoader
{
    /// <summary>
    /// Transform name to transform, for every transform under any ObjectsLoaderContainer; a
    /// decoration's Prefab string is the lookup key, and when names repeat the last transform
    /// scanned wins.
    /// </summary>
    Dictionary<string, Transform> anchorsDecorations;
    /// <summary>
    /// Placed decoration instances keyed by Prefab name; entries are added only after
    /// FinishDecorationColocation has parented the object, and the first instance per name is kept.
    /// </summary>
    Dictionary<string, GameObject> objectsLoaded;
    /// <summary>
    /// One ObjectsLoaderComputer per group number; the first one found for a group is kept and
    /// later ones are ignored.
    /// </summary>
    Dictionary<int, ObjectsLoaderComputer> computerGroups;
    /// <summary>
    /// Placed tech keyed as group plus "_" plus item id, for example group 2 and item 15 give
    /// "2_15"; the ghost for a group uses "2_GHOST".
    /// </summary>
    Dictionary<string, GameObject> techLoaded;

    /// <summary>
    /// Found during the scene scan and not cleared by InitScene, so the first controller found
    /// stays in use.
    /// </summary>
    ObjectsLoaderChannel channelController;
    /// <summary>
    /// Null until SetConsolesGroup, SetInstrumentsGroup or SetCocinaGroup is called; the forwarding
    /// methods check for this.
    /// </summary>
    ObjectsLoaderConsoles consolesGroup;
    ObjectsLoaderMusic instrumentsGroup;
    ObjectsLoaderCocina cocinaGroup;

    public ObjectsLoader()
    {
        this.anchorsDecorations = new Dictionary<string, Transform>();
        this.objectsLoaded = new Dictionary<string, GameObject>();
        this.computerGroups = new Dictionary<int, ObjectsLoaderComputer>();
        this.techLoaded = new Dictionary<string, GameObject>();
    }

    /// <summary>
    /// Coroutine that yields between phases to spread the work over frames: references first,
    /// because decorations need anchorsDecorations and tech needs computerGroups, then decorations,
    /// channel objects, tech and finally the game shelf.
    /// </summary>
    public IEnumerator InitScene()
    {
        // Emptied so a rerun starts from the new scene only; channelController and the registered
        // groups are not reset here.
        anchorsDecorations.Clear();
        objectsLoaded.Clear();
        computerGroups.Clear();
        techLoaded.Clear();

        GetSceneReferences();
        yield return null;

        yield return LoadSceneObjects();

        yield return GenerateChannelObjects();

        yield return LoadSceneTech();

        //para mostrar los juegos
        Engine.Get().gamesShelf = GameObject.FindObjectOfType<GameShelf>();
        // When no GameShelf is found an error is logged and the coroutine ends without
        // initialising shelves.
        if (Engine.Get().gamesShelf)
        {
            Engine.Get().gamesShelf.InitShelves();
            yield return null;
        }
        else
        {
            Debug.LogError("ALEEEERT! you are missing an important component, no game shelf has been found on the scene! load first the channel group prefab please" );
        }
    }
    
    /// <summary>
    /// Each active object's whole subtree is searched, so a component under several active
    /// ancestors is found once per ancestor; the ContainsKey checks and the name overwrite absorb
    /// these repeats.
    /// </summary>
    void GetSceneReferences()
    {
        GameObject[] sceneObjects = GameObject.FindObjectsOfType<GameObject>();

        List<ObjectsLoaderContainer> allContainers = new List<ObjectsLoaderContainer>();

        for (int i = 0; i < sceneObjects.Length; i++)
        {
            // Only the starting objects must be active; GetComponentsInChildren(true) still
            // returns inactive descendants.
            if (!sceneObjects[i].activeInHierarchy)
                continue;

            allContainers.AddRange(sceneObjects[i].transform.GetComponentsInChildren<ObjectsLoaderContainer>(true));

            ObjectsLoaderComputer[] compus = sceneObjects[i].transform.GetComponentsInChildren<ObjectsLoaderComputer>(true);
            for (int j = 0; j < compus.Length; j++)
            {
                int compNumPack = compus[j].group;
                if (!computerGroups.ContainsKey(compNumPack))
                {
                    computerGroups.Add(compNumPack, compus[j]);
                }
            }

            // Once a controller is stored, the search is skipped for the remaining objects.
            if (this.channelController == null)
            {
                ObjectsLoaderChannel channFinded = sceneObjects[i].transform.GetComponentInChildren<ObjectsLoaderChannel>(true);
                if(channFinded != null)
                {
                    this.channelController = channFinded;
                }
            }
        }

        for (int i = 0; i < allContainers.Count; i++)
        {
            // GetComponentsInChildren<Transform> includes the container's own transform, so the
            // container's name becomes a key as well.
            Transform[] anchors = allContainers[i].GetComponentsInChildren<Transform>(true);
            for (int j = 0; j < anchors.Length; j++)
            {
                if (anchorsDecorations.ContainsKey(anchors[j].name))
                {
                    anchorsDecorations[anchors[j].name] = anchors[j];
                }
                else
                {
                    anchorsDecorations.Add(anchors[j].name, anchors[j]);
                }
            }
        }
    }

    /// <summary>
    /// Does nothing when the scan found no ObjectsLoaderChannel.
    /// </summary>
    public IEnumerator GenerateChannelObjects()
    {
        if (this.channelController != null)
        {
            yield return this.channelController.GenerateChannelObjects();
        }
        yield break;
    }

    /// <summary>
    /// Returns at once unless Loader.IsInHouse(); otherwise places each owned decoration and yields
    /// one frame per item, skipped ones included.
    /// </summary>
    IEnumerator LoadSceneObjects()
    {
        //Only if already in house
        if (!Loader.IsInHouse())
            yield break;
        
        DAO.Decoration_items items = DecorationDAO.GetItemsOwned();
        for (int i = 0; i < items.Count; i++)
        {
            DAO.Decoration_item item = items[i];
            // When the owned list repeats a Prefab, only the first occurrence gets an instance.
            if (!objectsLoaded.ContainsKey(item.Prefab)) {

                GameObject tObj = CreateDecoration(item);
                FinishDecorationColocation(item.Prefab, tObj);
            }
            yield return null;
        }
    }

    /// <summary>
    /// If the decoration is already recorded and its anchor exists, the anchor's first child is
    /// returned instead of a new copy. Otherwise the prefab folder is chosen by season, and the new
    /// instance sits at the origin without a parent until the caller hands it to
    /// FinishDecorationColocation.
    /// </summary>
    public GameObject CreateDecoration(DAO.Decoration_item item)
    {
        if (objectsLoaded.ContainsKey(item.Prefab) && anchorsDecorations.ContainsKey(item.Prefab))
        {
            // The record says placed but the anchor is empty, so null is returned and nothing is
            // created.
            if(anchorsDecorations[item.Prefab].transform.childCount <= 0)
            {
                Debug.LogError("Error finding purchased decoration " + item.Prefab);
                return null;
            }

            if (anchorsDecorations[item.Prefab].GetChild(0) != null)
                return anchorsDecorations[item.Prefab].GetChild(0).gameObject;

            return null;
        }
            
        GameObject prefab;       

        if(item.Season == (int)SeasonCustomizer.SeasonName.Halloween)
        {
            prefab = Resources.Load<GameObject>("DecoHalloween/" + item.Prefab);
        }
        else if(item.Season == (int)SeasonCustomizer.SeasonName.Christmas)
        {
            prefab = Resources.Load<GameObject>("DecoChristmas/" + item.Prefab);
        }
        else
        {
            // Num_house is zero-based here: Num_house 0 loads from "DecoRoom1/" followed by the
            // Prefab name.
            prefab = Resources.Load<GameObject>("DecoRoom" + (item.Num_house + 1) + "/" + item.Prefab);
        }

        if (prefab == null)
        {
            Debug.LogError("Error finding prefab decoration " + item.Prefab);
            return null;
        }

        GameObject decoration = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;

        return decoration;
    }

    /// <summary>
    /// Resolves the item by id and places it by its Prefab name; if no item is found, nothing
    /// happens and obj is left as it is.
    /// </summary>
    public void FinishDecorationColocation(long id_deco, GameObject obj)
    {
        DAO.Decoration_item item = DecorationDAO.GetItem(id_deco);
        if (item != null)
        {
            FinishDecorationColocation(item.Prefab, obj);
        }
    }

    /// <summary>
    /// Local values are reset and SetParent runs with worldPositionStays false, so the object lands
    /// exactly on the anchor's origin and takes on the anchor's rotation and scale.
    /// </summary>
    public void FinishDecorationColocation(string name, GameObject obj)
    {
        if (obj != null && anchorsDecorations.ContainsKey(name))
        {
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
            obj.transform.SetParent(anchorsDecorations[name], false);

            if (!objectsLoaded.ContainsKey(name))
            {
                objectsLoaded.Add(name, obj);
            }
            
            // Every floor object recollects its children after each placement, so the new
            // decoration takes part in floor visibility.
            foreach (ObjectFloor floor in Game.instance.floorObjects)
            {
                floor.CollectChildcomponents();
                floor._UpdateFloorVisibility(true);
            }
        }
        else
        {
            // On failure the passed object is destroyed so that no unparented copy stays at the
            // world origin.
            if (obj != null)
                GameObject.Destroy(obj);

            Debug.LogError(name + " : The object is null or this room does not have anchor for it!!");
        }
    }

    /// <summary>
    /// Runs in a single call, with no IsInHouse check. All recorded decorations are hidden first;
    /// owned ones are then reactivated or created. Decorations that are no longer owned stay in
    /// objectsLoaded but inactive.
    /// </summary>
    public void ReUpdateDecoration()
    {
        foreach (GameObject decoration in objectsLoaded.Values)
        {
            decoration.SetActive(false);
        }

        DAO.Decoration_items items = DecorationDAO.GetItemsOwned();
        for (int i = 0; i < items.Count; i++)
        {
            DAO.Decoration_item item = items[i];
            if (!objectsLoaded.ContainsKey(item.Prefab))
            {
                GameObject tObj = CreateDecoration(item);
                FinishDecorationColocation(item.Prefab, tObj);
            }
            else
            {
                objectsLoaded[item.Prefab].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Returns the anchor named after the item's Prefab, or logs an error and returns null when the
    /// scene has no such anchor.
    /// </summary>
    public Transform GetDecorationDestiny(DAO.Decoration_item item)
    {
        if (anchorsDecorations.ContainsKey(item.Prefab))
        {
            return anchorsDecorations[item.Prefab];
        }

        Debug.LogError("COULD NOT FIND ANCHOR (PROBABLY MISPELLED ON SCENE OR IN DATABASE FIELD prefab): " + item.Prefab);
        return null;
    }

    string GetTechPath(DAO.Technology_item item)
    {
        // The path is built from the enum name of Model and Model_level, for example MONITOR at
        // level 3 gives "PC_PARTS/MONITOR/MONITOR_3".
        return "PC_PARTS/" + ((TechonolgyItem.TYPE)item.Model).ToString() + "/" + ((TechonolgyItem.TYPE)item.Model).ToString() + "_" + item.Model_level;
    }

    /// <summary>
    /// For each computer group, places every owned part with one yield per part. The group's
    /// TComputer then runs UpdateIsComplete once, after all of its parts exist.
    /// </summary>
    IEnumerator LoadSceneTech()
    {
        //Only if already in house
        if (!Loader.IsInHouse())
            yield break;

        foreach (int groupPC in this.computerGroups.Keys)
        {
            DAO.Technology_items items = TechnologyDAO.GetItemsOwneds(groupPC);
            for (int j = 0; j < items.Count; j++)
            {
                DAO.Technology_item item = items[j];
                GameObject tObj = CreateTech(groupPC, item);

                FinishTechColocation(groupPC, item, tObj);

                yield return null;
            }

            TComputer computer = this.computerGroups[groupPC].GetComponent<TComputer>();
            computer.UpdateIsComplete();
        }
    }

    public GameObject CreateTech(int groupPC, DAO.Technology_item item)
    {
        // SOFTWARE_VIDEO_EDITOR has no object; the null it returns makes FinishTechColocation do
        // nothing.
        if (item.Model == (long)TechonolgyItem.TYPE.SOFTWARE_VIDEO_EDITOR)
            return null;

        string techPath = GetTechPath(item);
        GameObject prefab = Resources.Load<GameObject>(techPath);

        if (prefab == null)
        {
            Debug.LogError("Error finding prefab tech " + techPath);
            return null;
        }

        GameObject newObj = GameObject.Instantiate(prefab) as GameObject;

        // The part learns its item id (narrowed from long to int), its type and the TComputer of
        // its group; without a TComputerPart the instance is returned unlinked.
        TComputerPart cPart = newObj.GetComponentInChildren<TComputerPart>();
        if (cPart != null)
        {
            cPart.id = (int)item.Id;
            cPart.type = (TechonolgyItem.TYPE)item.Model;

            if (this.computerGroups.ContainsKey(groupPC))
            {
                ObjectsLoaderComputer loaderComputer = this.computerGroups[groupPC];
                if (loaderComputer != null)
                {
                    TComputer computer = loaderComputer.GetComponent<TComputer>();
                    cPart.computer = computer;
                }
                else
                {
                    Debug.LogWarning("Warning! ObjectLoaderComputer null: computer not found (groupPc " + groupPC + ") when creating " + item.Id);
                }
            }
            else
            {
                Debug.LogWarning("ObjectLoader CreateTech: computer not found (groupPc " + groupPC + ") when creating " + item.Id);
            }
        }
        
        return newObj;
    }

    /// <summary>
    /// Does nothing for a null object. Otherwise it picks the anchor by part type, replaces
    /// whatever is already there, parents the new object, records it in techLoaded and refreshes
    /// the group's computer.
    /// </summary>
    public void FinishTechColocation(int groupPC, DAO.Technology_item item, GameObject obj)
    {
        if (obj != null)
        {
            // The world transform is reset while unparented; with worldPositionStays false these
            // become the local values, which puts the part on the anchor's origin.
            obj.transform.position = Vector3.zero;
            obj.transform.rotation = Quaternion.identity;

            Transform techDestiny = null;

            // Types not listed here leave techDestiny null, so the object is destroyed further
            // down.
            if (item.Model == (long)TechonolgyItem.TYPE.CASE)
            {
                techDestiny = this.computerGroups[groupPC].caseAnchor;
            }
            else if (item.Model == (long)TechonolgyItem.TYPE.HEADPHONES)
            {
                techDestiny = this.computerGroups[groupPC].headsetsAnchor;
            }
            else if (item.Model == (long)TechonolgyItem.TYPE.KEYBOARD)
            {
                techDestiny = this.computerGroups[groupPC].keyboardAnchor;
            }
            else if (item.Model == (long)TechonolgyItem.TYPE.MICRO)
            {
                techDestiny = this.computerGroups[groupPC].microAnchor;
            }
            else if (item.Model == (long)TechonolgyItem.TYPE.MONITOR)
            {
                techDestiny = this.computerGroups[groupPC].monitorAnchor;
            }
            else if (item.Model == (long)TechonolgyItem.TYPE.MOUSE)
            {
                techDestiny = this.computerGroups[groupPC].mouseAnchor;
            }
            else if (item.Model == (long)TechonolgyItem.TYPE.WEBCAM)
            {
                techDestiny = this.computerGroups[groupPC].webcamAnchor;
            }
            else if (item.Model == (long)TechonolgyItem.TYPE.CROMA)
            {
                techDestiny = this.GetChromaParent();
            }

            bool showingUIShop = false;
            bool showingUIEditor = false;
            // An existing part is dropped from Game.instance.tObjects and techLoaded before it is
            // destroyed. If it was a monitor, the state of its shop and editor screens is
            // remembered so that the replacement can reopen them.
            if (techDestiny != null && techDestiny.childCount > 0)
            {
                foreach (Transform child in techDestiny)
                {
                    TComputerPart part = child.GetComponentInChildren<TComputerPart>();
                    if (part is TMonitor)
                    {
                        TMonitor monit = (TMonitor)part;
                        showingUIShop = monit.shopScreen != null && monit.shopScreen.gameObject.activeSelf;
                        showingUIEditor = monit.editorScreen != null && monit.editorScreen.gameObject.activeSelf;
                    }

                    Game.instance.tObjects.Remove(part);
                    techLoaded.Remove(groupPC + "_" + part.id);
                    // DestroyImmediate removes the old child at once rather than at the end of the
                    // frame, so the later RefreshRenderers no longer sees it.
                    GameObject.DestroyImmediate(child.gameObject);
                }
            }

            if (techDestiny != null)
            {
                // An object without a TComputerPart is not parented but is still recorded in
                // techLoaded below.
                TComputerPart newPart = obj.GetComponentInChildren<TComputerPart>();
                if (newPart != null)
                {
                    obj.transform.SetParent(techDestiny, false);
                    newPart.SetOriginalParent();

                    if (newPart is TMonitor)
                    {
                        TMonitor monit = (TMonitor)newPart;
                        if (showingUIShop)
                        {
                            monit.ActivateUI(TMonitor.UIType.Shop, null);
                        }
                        if (showingUIEditor)
                        {
                            // The editor screen is reopened on the video maker currently held by
                            // Engine.
                            monit.ActivateUI(TMonitor.UIType.Editor, Engine.Get().currentWorkingVideoMaker);
                        }
                    }
                }

                // Dictionary.Add throws when the key already exists, so the same item id cannot be
                // recorded twice for a group unless its old entry was removed above.
                techLoaded.Add(groupPC + "_" + item.Id, obj);
            }
            else
            {
                // No anchor for this type: the object is destroyed and not recorded.
                GameObject.DestroyImmediate(obj);
            }

            // Health, completeness and outline renderers are refreshed even when the new object
            // was destroyed.
            TComputer computer = this.computerGroups[groupPC].GetComponent<TComputer>();
            computer.initHealthStatus();
            computer.UpdateIsComplete();
            computer.GetComponent<OutlineObject>().RefreshRenderers();
        }
    }

    /// <summary>
    /// The same type-to-anchor mapping as FinishTechColocation, without side effects. For every
    /// type except CROMA, an unknown groupPC makes the dictionary indexer throw; unlisted types
    /// return null.
    /// </summary>
    public Transform GetTechDestiny(int groupPC, DAO.Technology_item item)
    {
        Transform techDestiny = null;

        if (item.Model == (long)TechonolgyItem.TYPE.CASE)
        {
            techDestiny = this.computerGroups[groupPC].caseAnchor;
        }
        else if (item.Model == (long)TechonolgyItem.TYPE.HEADPHONES)
        {
            techDestiny = this.computerGroups[groupPC].headsetsAnchor;
        }
        else if (item.Model == (long)TechonolgyItem.TYPE.KEYBOARD)
        {
            techDestiny = this.computerGroups[groupPC].keyboardAnchor;
        }
        else if (item.Model == (long)TechonolgyItem.TYPE.MICRO)
        {
            techDestiny = this.computerGroups[groupPC].microAnchor;
        }
        else if (item.Model == (long)TechonolgyItem.TYPE.MONITOR)
        {
            techDestiny = this.computerGroups[groupPC].monitorAnchor;
        }
        else if (item.Model == (long)TechonolgyItem.TYPE.MOUSE)
        {
            techDestiny = this.computerGroups[groupPC].mouseAnchor;
        }
        else if (item.Model == (long)TechonolgyItem.TYPE.WEBCAM)
        {
            techDestiny = this.computerGroups[groupPC].webcamAnchor;
        }
        else if (item.Model == (long)TechonolgyItem.TYPE.CROMA)
        {
            techDestiny = this.GetChromaParent();
        }
        return techDestiny;
    }

    /// <summary>
    /// Hides all recorded tech except ghosts, then for each group reactivates parts that are still
    /// owned and creates missing ones. Destroyed entries compare as null and are skipped.
    /// </summary>
    public void ReUpdateTech()
    {
        GameObject techObject = null;

        foreach (string key in techLoaded.Keys)
        {
            techObject = techLoaded[key];
            if (!key.Contains("GHOST"))
            {
                if (techObject != null)
                    techObject.SetActive(false);
            }
        }

        foreach (int groupPC in this.computerGroups.Keys)
        {
            DAO.Technology_items items = TechnologyDAO.GetItemsOwneds(groupPC);
            for (int j = 0; j < items.Count; j++)
            {
                DAO.Technology_item item = items[j];
                if (!techLoaded.ContainsKey(groupPC + "_" + item.Id))
                {
                    GameObject tObj = CreateTech(groupPC, item);
                    FinishTechColocation(groupPC, item, tObj);
                }
                else
                {
                    if (techLoaded[groupPC + "_" + item.Id] != null)
                        techLoaded[groupPC + "_" + item.Id].SetActive(true);
                }
            }

            TComputer computer = this.computerGroups[groupPC].GetComponent<TComputer>();
            computer.UpdateIsComplete();
        }
    }

    /// <summary>
    /// Creates the ghost under the group's ghostAnchor and records it as group plus "_GHOST".
    /// Calling this twice for a group without DisableGhostAt makes Dictionary.Add throw. If the
    /// prefab has no TBasicPCBuyer, the ghost is still created and null is returned.
    /// </summary>
    public TBasicPCBuyer EnableGhostAt(int groupPC)
    {
        GameObject prefab = Resources.Load<GameObject>("PC_PARTS/GHOST");
        if (prefab == null)
        {
            Debug.LogError("Error finding prefab tech GHOST");
            return null;
        }

        GameObject ghost = GameObject.Instantiate(prefab) as GameObject;
        ghost.transform.SetParent(this.computerGroups[groupPC].ghostAnchor, false);

        TBasicPCBuyer basicPC = ghost.GetComponentInChildren<TBasicPCBuyer>();
        if (basicPC != null)
        {
            basicPC.SetGroup(groupPC);
        }

        techLoaded.Add(groupPC + "_GHOST", ghost);

        return basicPC;
    }

    /// <summary>
    /// Removes the ghost key and destroys every child under the group's ghostAnchor, not only the
    /// one recorded.
    /// </summary>
    public void DisableGhostAt(int groupPC)
    {
        techLoaded.Remove(groupPC + "_GHOST");

        Transform techDestiny = this.computerGroups[groupPC].ghostAnchor;

        if (techDestiny != null && techDestiny.childCount > 0)
        {
            foreach (Transform child in techDestiny)
            {
                TBasicPCBuyer part = child.GetComponentInChildren<TBasicPCBuyer>();
                Game.instance.tObjects.Remove(part);
                GameObject.DestroyImmediate(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Registers the consoles group; until then GetConsoles, CreateConsole and GetConsoleDestiny
    /// return null and ReUpdateConsoles does nothing.
    /// </summary>
    public void SetConsolesGroup(ObjectsLoaderConsoles consGr)
    {
        this.consolesGroup = consGr;
    }

    public Dictionary<GamingPlatformDAO.GamingPlatform, GameObject> GetConsoles()
    {
        if (this.consolesGroup != null)
        {
            return this.consolesGroup.GetConsoles();
        }

        return null;
    }

    public void ReUpdateConsoles()
    {
        if (this.consolesGroup != null)
        {
            this.consolesGroup.ReUpdateConsoles();
        }
    }

    public GameObject CreateConsole(GamingPlatformDAO.GamingPlatform itemDef)
    {
        if (this.consolesGroup != null)
        {
            return this.consolesGroup.CreateConsole(itemDef);
        }
        return null;
    }
    
    public Transform GetConsoleDestiny(DAO.Gaming_platforms_owned item)
    {
        if(this.consolesGroup != null)
        {
            return this.consolesGroup.GetConsoleDestiny(item);
        }
        return null;
    }

    /// <summary>
    /// Registers the instruments group that the instrument, seat and chroma calls below forward to.
    /// </summary>
    public void SetInstrumentsGroup(ObjectsLoaderMusic musicGr)
    {
        this.instrumentsGroup = musicGr;
    }

    public void ReUpdateInstrument(TGenericInstrument instrumentObj)
    {
        if (instrumentsGroup != null)
        {
            this.instrumentsGroup.ReUpdateInstrument(instrumentObj);
        }
    }

    public void DeleteOldInstruments()
    {
        if (instrumentsGroup != null)
        {
            this.instrumentsGroup.DeleteOldInstruments();
        }
    }

    public GameObject GetInstrument(InstrumentDAO.Instrument itemDef)
    {
        if (this.instrumentsGroup != null)
        {
            return instrumentsGroup.GetInstrument(itemDef);
        }
        return null;
    }

    public GameObject CreateInstrument(InstrumentDAO.Instrument itemDef)
    {
        if (this.instrumentsGroup != null)
        {
            return this.instrumentsGroup.CreateInstrument(itemDef);
        }
        return null;
    }

    public Transform GetInstrumentDestiny(DAO.Instrument_data item)
    {
        if (this.instrumentsGroup != null)
        {
            return this.instrumentsGroup.GetInstrumentDestiny(item);
        }
        return null;
    }

    /// <summary>
    /// True when the group finds a seat for no particular manager, optionally limited to
    /// forcedSeat; false while no group is registered.
    /// </summary>
    public bool CheckFreeMusicSeat(ObjectsLoaderMusic_SeatDefinition forcedSeat = null)
    {
        if (this.instrumentsGroup != null)
        {
            return this.instrumentsGroup.CheckFreeMusicSeat(null, forcedSeat) != null;
        }
        return false;
    }

    public ObjectsLoaderMusic_SeatDefinition GetFreeMusicSeat(PlayerStateManager manager, TGenericInstrument instrument = null)
    {
        if (this.instrumentsGroup != null)
        {
            return this.instrumentsGroup.GetFreeMusicSeat(manager, instrument);
        }
        return null;
    }

    public void ReturnAndSetFreeMusicSeat(PlayerStateManager manager, ObjectsLoaderMusic_SeatDefinition forcedSeat)
    {
        if (this.instrumentsGroup != null)
        {
            this.instrumentsGroup.ReturnAndSetFreeMusicSeat(manager, forcedSeat);
        }
    }

    /// <summary>
    /// Unlike its neighbours it has no null branch, so an instruments group must be registered
    /// before a CROMA part is placed.
    /// </summary>
    public Transform GetChromaParent()
    {
        return this.instrumentsGroup.anchorCroma;
    }

    public Transform InitializePassiveSeat(DAO.Instrument_data inst)
    {
        if (this.instrumentsGroup != null)
        {
            return this.instrumentsGroup.InitializePassiveSeat(inst);
        }
        return null;
    }

    public void SetPassiveInstrumentCameraPosition(TGenericInstrument instrumentObj)
    {
        if (this.instrumentsGroup != null)
        {
            this.instrumentsGroup.SetPassiveInstrumentCameraPosition(instrumentObj);
        }
    }

    public void HidePassiveSeat()
    {
        if (this.instrumentsGroup != null)
        {
            this.instrumentsGroup.HidePassiveSeat();
        }
    }

    /// <summary>
    /// The enum value is used as the numeric id for the data lookup, and the utensil is always
    /// requested with isStatic true.
    /// </summary>
    public TGenericUtensilio GetUtensilio(UtensilioDAO.Utensilio itemDef)
    {
        if (cocinaGroup != null)
        {
            DAO.Cocina_utensilio_data util = UtensilioDAO.GetById((int)itemDef);
            return cocinaGroup.GetUtensilio(util, true);
        }
        return null;
    }

    public Transform GetUtensilioDestiny(DAO.Cocina_utensilio_data utensilio)
    {
        if (cocinaGroup != null)
        {
            return cocinaGroup.GetCocinaUtilAnchor(utensilio);
        }
        Debug.Log("COCINA GROUP ES NULL");
        return null;
    }

    /// <summary>
    /// Registers the cocina group; until then the cocina calls return null or false, or do nothing.
    /// </summary>
    public void SetCocinaGroup(ObjectsLoaderCocina cocinaGr)
    {
        this.cocinaGroup = cocinaGr;
    }

    public void ReUpdateCocinaUtensilio( TGenericUtensilio tUtil, bool isStatic = false)
    {
        if (cocinaGroup != null)
        {
            this.cocinaGroup.ReUpdateCocinaUtensilio(tUtil, isStatic);
        }
    }

    public void DeleteOldCocinaTools()
    {
        if (cocinaGroup != null)
        {
            this.cocinaGroup.DeleteOldCocinaTools();
        }
    }

    public TGenericUtensilio GetUtensilio(DAO.Cocina_utensilio_data util, bool isStatic = false)
    {
        if (cocinaGroup != null)
        {
            return cocinaGroup.GetUtensilio(util, isStatic);
        }
        return null;
    }

    public ObjectsLoaderCocina_StartAction GetCocinaSeat()
    {
        if(cocinaGroup != null)
        {
            return cocinaGroup.GetCocinaSeat();
        }
        return null;
    }

    /// <summary>
    /// False while no cocina group is registered.
    /// </summary>
    public bool CheckFreeCocinaSeat_Collaborator()
    {
        if (cocinaGroup != null)
        {
            return cocinaGroup.CheckFreeCocinaSeat_Collaborator();
        }
        return false;
    }

    public ObjectsLoaderCocina_CollaboratorAction GetFreeCocinaSeat_Collaborator(PlayerStateManager manager)
    {
        if (cocinaGroup != null)
        {
            return cocinaGroup.GetFreeCocinaSeat_Collaborator(manager);
        }
        return null;
    }

    public void ReturnAndSetFreeCocinaSeat_Collaborator(PlayerStateManager manager)
    {
        if (cocinaGroup != null)
        {
            cocinaGroup.ReturnAndSetFreeCocinaSeat_Collaborator(manager);
        }
    }

    public TGenericIngrediente GetIngrediente(IngredienteDAO.IngredientFamily ingredientFamily)
    {
        if (cocinaGroup != null)
        {
            return cocinaGroup.GetIngrediente(ingredientFamily);
        }
        return null;
    }

    public void DisposeIngredient(TGenericIngrediente ingredient)
    {
        if(cocinaGroup != null)
        {
            cocinaGroup.DisposeIngredient(ingredient);
        }
    }
}
