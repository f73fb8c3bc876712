/*
 * Instrument object that offers a sell entry and music-lesson technique entries, prepares a lesson
 * video when one is picked, and animates the instrument into the player's hands. StartAnimation
 * snapshots every transform under the object, then moves hook-named children, or the whole object
 * for instruments of size 0 or less, onto the player's hook transforms, while a coroutine hides
 * and later shows the renderers. StopAnimation runs only for the player at the head of the use
 * queue; it moves hook children back and restores the snapshot by position. The use queue is a
 * list of players without duplicates, and its first element counts as the current user.
 */
using System.Collections.Generic;
using UnityEngine;
using DAO;
using System.Collections;
using System;

public class TGenericInstrument : TActionObject
{
    [Header("Generic Instrument")]
    public InstrumentDAO.Instrument instrument;
    public int group;
    public Transform trDuoPassive;
    public CameraWebCamRealtimeRT cameraWebRT;
    private List<PlayerStateManager> useQueue = new List<PlayerStateManager>();

    [HideInInspector] public ObjectsLoaderMusic_SeatDefinition requiredPlaySeat = null; // Where should the player sit to try to play with this instrument?
    public ObjectsLoaderMusic_SeatDefinition assignedPlaySeat = null; // Where has the player been told to sit for this instrument?

    // MeshRenderer of yourself and children, for quick access and to reuse it
    private MeshRenderer[] myRenderers;
    // This vector will store our position and rotation before having children. That way we can detect if the object and their childs are at 0
    private TransformCopy[] childrenValuesPREAnimation;
    protected List<string> actions;

    public override void Awake()
    {
        base.Awake();
        // An empty snapshot means a StopAnimation before any StartAnimation restores no
        // transforms.
        childrenValuesPREAnimation = new TransformCopy[0];

        // Renderers of inactive children are included, so all of them are hidden and shown
        // together.
        myRenderers = GetComponentsInChildren<MeshRenderer>(true);
    }

    public override void Start()
    {
        base.Start();

        hasUpdate = true;
        // The name literal key is the lowercased instrument enum name.
        literalName = LocaleManager.getLiteral(instrument.ToString().ToLower());
    }

    public override void MyUpdate()
    {
        base.MyUpdate();
    }

    public override CameraWebCamRealtimeRT GetCameraWebcamController()
    {
        return cameraWebRT;
    }

    public override int GetUniqueID()
    {
        // The ID is the group digits followed by the instrument value; for example, group 2 and
        // instrument 7 give 27.
        return int.Parse(group.ToString() + ((int)instrument).ToString());
    }

    public override void ClickedObject(UnityEngine.Vector3 world)
    {
        // There is no menu while the instrument is in use, outside a house scene, or during a
        // tutorial; these checks come before the base click handler.
        if (isBeingUsed)
            return;

        if (!Loader.IsInHouse())
            return;

        if (Engine.Get().tutorial.istutorialActive)
            return;

        base.ClickedObject(world);

        List<UICircularMenu.MenuData> items = new List<UICircularMenu.MenuData>();

        // Instruments whose enum name begins with "Micro" get no sell entry and, through
        // CheckOutline, no outline.
        if (!instrument.ToString().StartsWith("Micro"))
            items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_sell"), 1001));

        // Technique entries need the MusicLesson talent; they read the youtuber's skill in this
        // instrument's family.
        if (Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.MusicLesson))
        {
            DAO.Instrument_data instrument_data = InstrumentDAO.GetInstrument((int)instrument);
            Youtuber_skill ys = YoutuberSkillDAO.getYoutuberSkill(Engine.Get().youtuber.GetID(), (int)instrument_data.Instrument_family);
            // The family name forms the literal key "tecnica_<family>_<n>" for each technique
            // title.
            string istr = ((InstrumentDAO.InstrumentFamilyType)((int)instrument_data.Instrument_family)).ToString();
            Video_instrument_tactics vidInTacs = InstrumentDAO.getInstrumentTacticsRecorded((int)instrument_data.Instrument_family);

            // Skill thresholds 5, 10, 15 and 20 unlock techniques 1 to 4 with ids 1002 to 1005,
            // and a technique already recorded for the family is left out. Example: skill 12 with
            // technique 1 recorded gives only id 1003.
            if (1.0f * ys.Skill_amount >= 5)
            {
                if (vidInTacs.Find((t) => { return t.Tecnica_num == 1; }) == null)
                {
                    string idStr = LocaleManager.getLiteral("tecnica_" + istr + "_1");
                    // The tecnica_num literal is filled with the number under "n" and the title
                    // under "nombre".
                    items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("tecnica_num", "n", "1", "nombre", idStr), 1002));
                }
            }
            if (1.0f * ys.Skill_amount >= 10)
            {
                if (vidInTacs.Find((t) => { return t.Tecnica_num == 2; }) == null)
                {
                    string idStr = LocaleManager.getLiteral("tecnica_" + istr + "_2");
                    items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("tecnica_num", "n", "2", "nombre", idStr), 1003));
                }
            }
            if (1.0f * ys.Skill_amount >= 15)
            {
                if (vidInTacs.Find((t) => { return t.Tecnica_num == 3; }) == null)
                {
                    string idStr = LocaleManager.getLiteral("tecnica_" + istr + "_3");
                    items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("tecnica_num", "n", "3", "nombre", idStr), 1004));
                }
            }
            if (1.0f * ys.Skill_amount >= 20)
            {
                if (vidInTacs.Find((t) => { return t.Tecnica_num == 4; }) == null)
                {
                    string idStr = LocaleManager.getLiteral("tecnica_" + istr + "_4");
                    items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("tecnica_num", "n", "4", "nombre", idStr), 1005));
                }
            }
        }

        // With no entries, such as a Micro instrument without the talent, the click shows nothing.
        if (items.Count > 0)
            UISpawner.CreateMenu(world, items.ToArray(), new UICircularMenu.OnItemClicked(OnActionClicked), this);
    }

    public override bool CheckOutline()
    {
        // An outline is offered only when the engine exists, clicks are allowed, the object is
        // free, a house scene is loaded and the instrument is not a Micro.
        if (Engine.Get() == null || !canDoClick)
            return false;

        if (isBeingUsed || !Loader.IsInHouse())
            return false;

        if (instrument.ToString().StartsWith("Micro"))
            return false;

        return true;
    }

    public override int GetGroup()
    {
        return group;
    }

    void OnActionClicked(int index)
    {
        NotClickedObject();

        if (index == -1)
            return;

        // Ids are tested one by one; because they are distinct, at most one branch runs, and 1002
        // to 1005 map to techniques 1 to 4.
        if (index == 1001)
        {
            OpenSellMenu();
        }

        if (index == 1002)
        {
            PrepareMusicLesson(1);
        }
        if (index == 1003)
        {
            PrepareMusicLesson(2);
        }
        if (index == 1004)
        {
            PrepareMusicLesson(3);
        }
        if (index == 1005)
        {
            PrepareMusicLesson(4);
        }
    }

    private void OpenSellMenu()
    {
        UISellItem.wantToSellType = UISellItem.SellType.Instrument;
        UISellItem.sellId = (int)instrument;
        UIController.instance.ShowScreen(UIController.EPopup.SellItem);
    }

    private void PrepareMusicLesson(int tecnica)
    {
        Instrument_data inst = InstrumentDAO.GetInstrument((int)instrument);

        // Before the lesson starts, video work in progress is cancelled: the engine's current
        // video for this youtuber, the first queued create-video order, and the running order when
        // it is a create-video.
        Engine.Get().CancelCurrentWorkingVideo(Game.instance.player[0].youtuber.GetID());
        OrderQueue createVideoOrder = Game.instance.player[0].actionQueue.Find((OrderQueue a) => { return a.order == EOrderActions.OA_CreateVideo; });
        if (createVideoOrder != null)
            Game.instance.player[0].CancelCurrentAction(createVideoOrder.id);
        if (Game.instance.player[0].currentOrderQueue != null && Game.instance.player[0].currentOrderQueue.order == EOrderActions.OA_CreateVideo)
            Game.instance.player[0].CancelCurrentAction();

        // The lesson is a Music_Lessons video on the Music channel with the Blues genre, tagged
        // with the technique number, registered with the engine's video maker and advanced one
        // step before its create-video order is queued with playerIsActive set.
        VideoMakerMusic video = new VideoMakerMusic(VideoMaker.VideoType.Music_Lessons, (int)(ChannelDAO.getChannel(ChannelDAO.ChannelType.Music).Id), Engine.Get().youtuber.GetID(), null, inst, MusicLibraryDAO.MusicSongGenre.Blues);
        video.setTacticNum(tecnica);
        Game.instance.GetEngine().videoMaker.Add(video);
        video.NextStep();
        OrderQueue order = new OrderQueue(EOrderActions.OA_CreateVideo, Game.instance.player[0], this);
        order.playerIsActive = true;
        Game.instance.player[0].EnqueueAction(order);
    }

    public void StartAnimation(PlayerStateManager manager)
    {
        // Returns without doing anything if the object was destroyed or no player is given; an
        // inactive object is turned on before anything is moved.
        if (this == null || transform == null || manager == null)
            return;

        if (gameObject != null && !gameObject.activeSelf)
            gameObject.SetActive(true);

        Instrument_data inst = InstrumentDAO.GetInstrument((int)instrument);

        // Get all children
        Transform[] allChilds = GetComponentsInChildren<Transform>(true);
        // The array includes this object's own transform, and the snapshot keeps the same order so
        // that StopAnimation can match entries by index.
        if (allChilds != null)
        {
            childrenValuesPREAnimation = new TransformCopy[allChilds.Length];
            for (int i = 0; i < allChilds.Length; i++)
            {
                if (allChilds[i] != null)
                {
                    childrenValuesPREAnimation[i] = new TransformCopy(allChilds[i]);
                }
            }
        }
        else
            childrenValuesPREAnimation = new TransformCopy[0];

        // If it has childs, they are the instrument - extern objects - Extern objects will be attached from the player hands
        if (transform.childCount > 1 && allChilds != null)
        {
            foreach (var child in allChilds)
            {
                if (child != null && !string.IsNullOrEmpty(child.name))
                {
                    // Name matching ignores case; each hook-named child is parented to the
                    // matching hand hook with worldPositionStays false and then reset to zero, and
                    // a null hook leaves its children where they are.
                    if (manager.HookExtern1 != null && child.name.ToLower().Contains("hook_extern1"))
                    {
                        child.SetParent(manager.HookExtern1, false);
                        TransformCopy.GoToZero(child);
                    }
                    else if (manager.HookExtern2 != null && child.name.ToLower().Contains("hook_extern2"))
                    {
                        child.SetParent(manager.HookExtern2, false);
                        TransformCopy.GoToZero(child);
                    }
                }
            }
        }
        // If it does not have childs, it can be the extern object of other invisible object - Object will be attached from the player hand  
        else if (inst != null && inst.Instrument_size <= 0 && manager.HookExtern1 != null)
        {
            // With at most one direct child, an instrument of size 0 or less is itself attached
            // under HookExtern1.
            transform.SetParent(manager.HookExtern1, false);
            TransformCopy.GoToZero(manager.HookExtern1);
        }

        StartCoroutine(cStartAnimation(manager, inst));
    }

    private IEnumerator cStartAnimation(PlayerStateManager manager, Instrument_data iData)
    {
        // Wait times scale with the day length relative to the default; at the default length the
        // factor is 1.
        float ponderatorTime = 1f * (Engine.Get().seconds_per_day / Engine.seconds_per_day_default);

        if (transform != null)
        {
            // For size 0 or less, the renderers go off and the object snaps to the hook's origin,
            // with a 1.1-factor wait only inside a house; other instruments wait 1.2 factor.
            if (iData != null && iData.Instrument_size <= 0)
            {
                if (myRenderers != null)
                {
                    for (int i = 0; i < myRenderers.Length; i++)
                    {
                        if (myRenderers[i] != null)
                        {
                            myRenderers[i].enabled = false;
                        }
                    }
                }

                transform.localPosition = Vector3.zero;
                transform.localRotation = Quaternion.identity;

                // Esta en contexto de casa
                if (Loader.IsInHouse())
                    yield return new WaitForSeconds(1.1f * ponderatorTime);
            }
            else
            {
                yield return new WaitForSeconds(1.2f * ponderatorTime);
            }
        }

        // After a further 0.5-factor wait all renderers are switched on; at factor 1, a size-0
        // instrument in a house reappears after 1.6 s and a larger one after 1.7 s.
        yield return new WaitForSeconds(0.5f * ponderatorTime);

        if (myRenderers != null)
        {
            for (int i = 0; i < myRenderers.Length; i++)
            {
                if (myRenderers[i] != null)
                {
                    myRenderers[i].enabled = true;
                }
            }
        }
    }

    public void StopAnimation(PlayerStateManager manager)
    {
        if (this == null)
            return;

        if (transform == null)
            return;

        if (manager == null)
            return;

        // Only the player at the head of the use queue may put the instrument back; for any other
        // player the method returns without changes.
        if (!IsNextUser(manager))
            return;

        // Don't reparent the instruments of the player   
        if (manager.HookExtern1 != null)
        {
            // Every hook child except this object is moved under the instrument; each move shrinks
            // childCount, so i is stepped back to read the next child at the same index.
            for (int i = 0; i < manager.HookExtern1.childCount; i++)
            {
                Transform child = manager.HookExtern1.GetChild(i);
                if (child != null && child != transform)
                {
                    child.SetParent(transform, false);
                    i--;
                }
            }
        }
        if (manager.HookExtern2 != null)
        {
            // The same pass runs for the second hook.
            for (int i = 0; i < manager.HookExtern2.childCount; i++)
            {
                Transform child = manager.HookExtern2.GetChild(i);
                if (child != null && child != transform)
                {
                    child.SetParent(transform, false);
                    i--;
                }
            }
        }

        // Reassign all positions and rotations already stored
        if (gameObject != null)
        {
            if (childrenValuesPREAnimation != null)
            {
                Transform[] allChilds = GetComponentsInChildren<Transform>(true);
                if (allChilds != null)
                {
                    // Snapshot entries and current children are paired by index up to the shorter
                    // length, so the result depends on the hierarchy order matching the order
                    // captured in StartAnimation.
                    for (int i = 0; i < Mathf.Min(childrenValuesPREAnimation.Length, allChilds.Length); i++)
                    {
                        if (childrenValuesPREAnimation[i] != null && allChilds[i] != null)
                        {
                            childrenValuesPREAnimation[i].Assign(allChilds[i]);
                        }
                    }
                }
            }

            if (Engine.Get() != null && Engine.Get().objectsLoader != null)
            {
                // ReUpdateInstrument is called with this instrument only when both the engine and
                // its objects loader exist.
                Engine.Get().objectsLoader.ReUpdateInstrument(this);
            }
        }
    }

    public override void AddToUseQueue(PlayerStateManager pmanager)
    {
        // A player who is already queued is not added twice.
        if (!useQueue.Contains(pmanager))
        {
            useQueue.Add(pmanager);
        }
    }

    public override PlayerStateManager NextUser()
    {
        // Returns the head of the queue without removing it, or null when the queue is empty.
        if (useQueue.Count > 0)
        {
            return useQueue[0];
        }
        return null;
    }

    public override bool IsNextUser(PlayerStateManager pmanager)
    {
        // The check compares youtuberID rather than the reference, so a different manager for the
        // same youtuber also counts.
        return useQueue != null && useQueue.Count > 0 && useQueue[0].youtuberID == pmanager.youtuberID;
    }

    public override void RemoveFromQueue(PlayerStateManager pmanager)
    {
        // Removes the player if present; a player who is not queued leaves the queue unchanged.
        if (useQueue.Count > 0 && useQueue.Contains(pmanager))
        {
            useQueue.Remove(pmanager);
        }
    }
}
