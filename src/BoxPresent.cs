/*
 * Runs a present box that reveals the delivery system's current item. MakeAppear plays the intro
 * and makes the box clickable. Open plays the opening and calls ShowItem 0.1 s later; ShowItem
 * builds or fetches an object for the item type and picks a destination. Hide runs 1.5 s after
 * that and tweens the item toward the destination, and Finish runs 0.81 s later. Finish hands the
 * item to the player or disposes of it, reports completion to the Engine, finishes the delivery
 * and raises EventOpenBox. The goItem, trDestiny, itemShown and didEnd fields carry state between
 * these calls, and Update freezes the animator and the item's tweens while the game is paused.
 */
using UnityEngine;
using DAO;

public class BoxPresent : MonoBehaviour
{
    /// <summary>
    /// Enabled only while the box waits for a click. Finish also copies this collider's local pose
    /// onto trDummy.
    /// </summary>
    public Collider     mycollider;

    /// <summary>
    /// Effect turned on in ShowItem when there is an item object to show.
    /// </summary>
    public GameObject   goChasFX;
    public Animator     animator;
    /// <summary>
    /// Parent that holds the item while it is on show, so the item follows the box animation.
    /// </summary>
    public Transform    trDummy;
    public GameObject   fXAppear;
    public GameObject   fxDissapear;
    public GameObject   fxOpenBox;
    /// <summary>
    /// Set by Finish to the item that was attached to the player's left hand.
    /// </summary>
    public GameObject goUnboxing;
    /// <summary>
    /// Object for the current delivery. ShowItem sets it and Finish clears it.
    /// </summary>
    private GameObject goItem;
    private int         currentIndexMenu;
    /// <summary>
    /// Target of the Hide tween. For instruments and utensils it is a temporary GameObject, which
    /// Finish destroys.
    /// </summary>
    private Transform   trDestiny;
    /// <summary>
    /// True once ShowItem has run for a current item. CancelOpen uses it to choose between hiding
    /// the box and replaying its appearance.
    /// </summary>
    public bool         itemShown;
    private bool        didEnd;

    void Start ()
    {
        // Starts hidden: ResetBox scales the animator transform to zero until MakeAppear restores
        // it.
        ResetBox();
    }

    public void SetClickable(bool v)
    {
        mycollider.enabled = v;
    }
    /// <summary>
    /// Makes pausing and resuming happen once per change of the pause flag rather than every frame.
    /// </summary>
    private bool oncePause = false;
    void Update ()
    {
        // Does nothing while the light game instance is missing or the game is loading.
        if (Game.instanceLight == null || Game.instance.loading)
        {
            return;
        }
        bool isPaused = Engine.Get().game_paused;
        if (isPaused)
        {
            if(!oncePause)
            {
                if(goItem) {
                    iTween.Pause(goItem);
                }
                // Animator speed 0 freezes the box animation in place; resuming sets it back to 1.
                animator.speed = 0.0f;
                oncePause = true;
            }

        }else {
            if (oncePause)
            {
                animator.speed = 1.0f;
                if (goItem)
                {
                    iTween.Resume(goItem);
                }
                oncePause = false;
            }
        }
    }

    public void MakeAppear ()
    {
        // Undoes the zero scale set by ResetBox so the box becomes visible.
        this.animator.transform.localScale = Vector3.one;
        goChasFX.SetActive(false);
        itemShown = false;
        SetClickable(true);
        // Playing from normalized time 0 restarts the intro even if that state is already playing.
        animator.Play("anim_box_in", 0, 0.0f);
        didEnd = false;
        fXAppear.SetActive(true);
        SoundManager.playSound("received_present");
    }


    /// <summary>
    /// If an item was already shown, hides the box. Otherwise replays the appearance so the box can
    /// be clicked again.
    /// </summary>
    public void CancelOpen()
    {
        if (itemShown)
        {
            ResetBox();
        }
        else {
            MakeAppear();
        }
    }

    /// <summary>
    /// Called through Invoke from Open. Without a player it returns before touching the delivery.
    /// </summary>
    public void ShowItem()
    {
        if (Game.instance == null ||Game.instance.player==null || Game.instance.player.Length <= 0)
        {
            return;
        }
        // Defaults to decoration, but when there is no current item nothing is built and the
        // method returns at the check below.
        var type = DeliverySystem.Item.TYPE.DECORATION;

        if (Engine.Get().deliverySystem.currentItem != null)
            type = Engine.Get().deliverySystem.currentItem.type;

        if (Engine.Get().deliverySystem.currentItem != null)
        {
            // First picks a channel-specific destination: the collection games object, the music
            // shelf or the receipt shelf. It falls back to the first player's transform, and the
            // type branches below may override it.
            this.trDestiny = null;

            if (Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming)
            {
                TCollectionGames gg = (Game.instance.tObjects.Find(
                                o => o is TCollectionGames) as TCollectionGames);

                if (gg != null)
                    this.trDestiny = gg.trDestiny;
            }

            if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
            {
                TMusicShelf mg = (Game.instance.tObjects.Find(
                                o => o is TMusicShelf) as TMusicShelf);

                if (mg != null)
                    this.trDestiny = mg.trDestiny;
            }

            if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
            {
                TReceiptShelf mg = (Game.instance.tObjects.Find(
                                o => o is TReceiptShelf) as TReceiptShelf);

                if (mg != null)
                    this.trDestiny = mg.trDestiny;
            }

            if (this.trDestiny == null)
                this.trDestiny = Game.instance.player[0].transform;
            // Each type branch sets goItem and usually replaces trDestiny.
            if (type == DeliverySystem.Item.TYPE.DECORATION)
            { //For decoration
                int itemID = Engine.Get().deliverySystem.currentItem.referenceDataDeco;
                DAO.Decoration_item item = DecorationDAO.GetItem(itemID);
                
                if (item == null)
                {
                    goItem = null;
                }
                else
                {
                    goItem = Engine.Get().objectsLoader.CreateDecoration(item);
                    var decoDest = Engine.Get().objectsLoader.GetDecorationDestiny(item);

                    // A decoration with its own destiny is placed there at once. Without one, the
                    // object keeps its created position and trDestiny stays the channel or player
                    // target.
                    if (decoDest != null)
                        trDestiny = decoDest;

                    if (goItem != null && decoDest != null)
                        goItem.transform.position = trDestiny.position;
                }
            }
            else if (type == DeliverySystem.Item.TYPE.TECH)
            { //For technology devices

                int itemID = Engine.Get().deliverySystem.currentItem.referenceDataTech;
                int group_id = Engine.Get().deliverySystem.currentItem.referenceDataTechGroup;

                // Looks up the technology entry by the id from the current item.
                DAO.Technology_item tech = TechnologyDAO.GetAll().Find(t => t.Id == itemID);

                //is a TECLADO
                if (tech.Model == 7)
                {
                    // The model 7 branch uses a factory item named from the model level; for
                    // example, Model_level 2 gives "software_3". The destination is an active
                    // TCase of the same group.
                    goItem = Game.instance.itemsAssigner.GetFactoryItem("software_" + (tech.Model_level + 1).ToString());

                    //find the proper object in a tech container
                    TObject result = Game.instance.tObjects.Find(o => o != null && o is TCase &&
                        o.GetGroup() == group_id && o.gameObject != null && o.gameObject.activeInHierarchy);

                    if(result != null)
                        trDestiny = result.transform;
                }
                else if(tech.Model == 8) //is a ROUTER
                {
                    // The model 8 branch creates the tech object and targets an active TKeyboard
                    // of the same group.
                    goItem = Engine.Get().objectsLoader.CreateTech(group_id, tech);

                    TObject result = Game.instance.tObjects.Find(o => o != null && o is TKeyboard &&
                        o.GetGroup() == group_id && o.gameObject != null && o.gameObject.activeInHierarchy);

                    if (result != null)
                        trDestiny = result.transform;
                }
                else {
                    // Any other model is created by the loader and uses the loader's destination
                    // for that group.
                    goItem = Engine.Get().objectsLoader.CreateTech(group_id, tech);
                    trDestiny = Engine.Get().objectsLoader.GetTechDestiny(group_id, tech);
                }
            }
            else if (type == DeliverySystem.Item.TYPE.CONSOLE)
            { //For console

                GamingPlatformDAO.GamingPlatform platform_id = Engine.Get().deliverySystem.currentItem.referenceDataConsole;
                int group_id = Engine.Get().deliverySystem.currentItem.referenceConsoleGroup;

                // Builds a temporary owned-platform record with Active = 1 only to ask the loader
                // for the console destination. The console is then marked completed for the group.
                DAO.Gaming_platforms_owned tmpPlatform = new Gaming_platforms_owned();
                
                tmpPlatform.Id_platform = (long)platform_id;
                tmpPlatform.Active = 1;

                goItem = Engine.Get().objectsLoader.CreateConsole(platform_id);
                trDestiny = Engine.Get().objectsLoader.GetConsoleDestiny(tmpPlatform);

                GamingPlatformDAO.SetConsoleCompleted((int)platform_id, group_id);
            }
            else if(type == DeliverySystem.Item.TYPE.GAME)
            {
                // Games, songs and recipes are copies from the items assigner. They keep the
                // channel shelf or player destination chosen above.
                int game_id = Engine.Get().deliverySystem.currentItem.referenceDataGame;
                goItem = Game.instance.itemsAssigner.GetCopyOfGame(game_id);
            }
            else if (type == DeliverySystem.Item.TYPE.SONG)
            {
                int song_id = Engine.Get().deliverySystem.currentItem.referenceSong;
                goItem = Game.instance.itemsAssigner.GetCopyOfSong(song_id);
            }
            else if (type == DeliverySystem.Item.TYPE.RECETA)
            {
                int r_id = Engine.Get().deliverySystem.currentItem.referenceReceta;
                goItem = Game.instance.itemsAssigner.GetCopyOfReceta(r_id);
            }
            else if (type == DeliverySystem.Item.TYPE.INSTRUMENT) //For Instruments
            {
                // Old instruments are deleted before the new one is fetched.
                Engine.Get().objectsLoader.DeleteOldInstruments();
                int instrument_id = Engine.Get().deliverySystem.currentItem.referenceInstrument;
                DAO.Instrument_data tmpInstrument = InstrumentDAO.GetInstrument(instrument_id);

                goItem = Engine.Get().objectsLoader.GetInstrument((InstrumentDAO.Instrument)instrument_id);
                Transform instrumentDestiny = Engine.Get().objectsLoader.GetInstrumentDestiny(tmpInstrument);

                // A temporary child of the instrument destiny is given the local pose of the
                // item's first child, so the tween lands the item at that offset. Finish destroys
                // this object.
                GameObject _newDestOffset = new GameObject();
                _newDestOffset.name = "Temp instrument position";

                trDestiny = _newDestOffset.transform;
                trDestiny.SetParent(instrumentDestiny, false);
                var offsetTr = goItem.transform.GetChild(0);
                if (offsetTr != null)
                {
                    trDestiny.localPosition = offsetTr.localPosition;
                    trDestiny.localRotation = offsetTr.localRotation;
                    trDestiny.localScale = offsetTr.localScale;
                }
                InstrumentDAO.SetInstrumentCompleted(instrument_id);
            }
            else if (type == DeliverySystem.Item.TYPE.UTENSILIO) //For Cocina Utensilio
            {
                // Old cooking tools are deleted before the new utensil is fetched, in the same way
                // as instruments.
                Engine.Get().objectsLoader.DeleteOldCocinaTools();
                int utensilio_id = Engine.Get().deliverySystem.currentItem.referenceUtensilio;
                DAO.Cocina_utensilio_data utensilio_data = UtensilioDAO.GetById(utensilio_id);
                var res = Engine.Get().objectsLoader.GetUtensilio((UtensilioDAO.Utensilio)utensilio_id);

                // Unity object truthiness: false when the result is null or destroyed, in which
                // case goItem is left unchanged.
                if (res)
                {
                    goItem = res.gameObject;
                    
                    Transform utensilioDestiny = Engine.Get().objectsLoader.GetUtensilioDestiny(utensilio_data);

                    GameObject _newDestOffset = new GameObject();
                    _newDestOffset.name = "Temp utensilio position";

                    trDestiny = _newDestOffset.transform;
                    trDestiny.SetParent(utensilioDestiny, false);
                    var offsetTr = goItem.transform.GetChild(0);
                    if (offsetTr != null)
                    {
                        trDestiny.localPosition = offsetTr.localPosition;
                        trDestiny.localRotation = offsetTr.localRotation;
                        trDestiny.localScale = offsetTr.localScale;
                    }
                }
                // The utensil is marked completed whether or not an object was found.
                UtensilioDAO.SetUtensilioCompleted(utensilio_id);
            }
        }


        // Without a current item nothing is shown and no state changes.
        if (Engine.Get().deliverySystem.currentItem == null)
            return;

        // While the first player is in PS_BoxOpen, the destination becomes the left hand bone for
        // every type.
        if (Game.instance.player[0].currentStateEnum == EPlayerStates.PS_BoxOpen)
        {
            trDestiny = Game.instance.player[0].GetBipedbones().handBoneL;
        }

        if (goItem != null)
        {
            if (goChasFX)
                goChasFX.SetActive(true);

            goItem.SetActive(true);
            // The local pose set below is relative to trDummy.
            goItem.transform.SetParent(trDummy);


            if (type == DeliverySystem.Item.TYPE.GAME ||
                type == DeliverySystem.Item.TYPE.SONG ||
                type == DeliverySystem.Item.TYPE.RECETA)
            {
                // Shelf copies (game, song, recipe) show at 0.2 scale, 0.15 in front. Every other
                // type shows at half size, turned 90 degrees on x.
                goItem.transform.localScale = Vector3.one * 0.2f;
                goItem.transform.localPosition = new Vector3(0, 0, -0.15f);
                goItem.transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
            else
            {
                goItem.transform.localScale = Vector3.one / 2f;
                goItem.transform.localPosition = Vector3.zero;
                goItem.transform.localRotation = Quaternion.Euler(90, 0, 0);
            }

            if (type == DeliverySystem.Item.TYPE.TECH)
            {
                DAO.Technology_item tech = TechnologyDAO.GetAll().Find(t => 
                    t.Id == Engine.Get().deliverySystem.currentItem.referenceDataTech);

                //is a TECLADO
                if (tech.Model == 7)
                {
                    // The model 7 tech item replaces the default pose with 0.2 scale at z -0.34.
                    goItem.transform.localScale = Vector3.one * 0.2f;
                    goItem.transform.localPosition = new Vector3(0, 0, -0.34f);
                    goItem.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
            }

            if (type == DeliverySystem.Item.TYPE.INSTRUMENT) //an INSTRUMENT
            {
            }

            if (type == DeliverySystem.Item.TYPE.UTENSILIO) //a COCINA UTENSILIO
            {
            }

            // Applies to every type not listed, which includes games, songs and recipes. Fade
            // components are made opaque and then destroyed, all renderers (including those on
            // inactive children) are enabled, and TObject, OutlineObject and colliders are removed
            // so the copy cannot be interacted with.
            if (type != DeliverySystem.Item.TYPE.DECORATION &&
                type != DeliverySystem.Item.TYPE.CONSOLE &&
                type != DeliverySystem.Item.TYPE.TECH &&
                type != DeliverySystem.Item.TYPE.INSTRUMENT &&
                type != DeliverySystem.Item.TYPE.UTENSILIO)
            {
                #region REMOVE DESTROY ITEM COMPONENTS
                //remove renders to make the item partially visible
                FadeObject[] fadeFactoryObjects = goItem.GetComponentsInChildren<FadeObject>(true);
                // Destroy is deferred to the end of the frame, so the loops below still find these
                // components.
                if (fadeFactoryObjects != null)
                {
                    foreach (FadeObject fadeObject in fadeFactoryObjects)
                    {
                        if (fadeObject != null)
                        {
                            fadeObject.SetOpaqueMaterial(true);
                        }

                        Destroy(fadeObject);
                    }
                }

                Renderer[] renderComponents = goItem.GetComponentsInChildren<Renderer>(true);
                if (renderComponents != null && renderComponents.Length > 0)
                {
                    foreach (Renderer renderer in renderComponents)
                    {
                        if (renderer != null)
                        {
                            renderer.enabled = true;
                        }
                    }
                }

                //remove components to avoid touching
                TObject tObject = goItem.GetComponentInChildren<TObject>();
                OutlineObject outlineObject = goItem.GetComponentInChildren<OutlineObject>();
                Collider collider = goItem.GetComponentInChildren<Collider>();

                if (tObject != null)
                {
                    Destroy(tObject);
                }

                if (outlineObject != null)
                {
                    Destroy(outlineObject);
                }

                if (collider != null)
                {
                    Destroy(collider);
                }

                // Without the includeInactive flag, only colliders on active children are found
                // here.
                var factoryColliders = goItem.GetComponentsInChildren<Collider>();
                foreach (Collider c in factoryColliders)
                {
                    if (c != null)
                    {
                        Destroy(c);
                    }
                }
                #endregion
            }


            // Marks the delivery state as 1 and schedules Hide in 1.5 s. Hide's tween then
            // schedules Finish.
            Engine.Get().deliverySystem.state = 1;
            itemShown = true;
            Invoke("Hide", 1.5f);
        }
        else
        {
            // With no object to show, the box closes straight away and Finish runs now instead of
            // through Hide.
            animator.Play("anim_box_out", 0, 0.0f);
            fxDissapear.SetActive(true);
            Engine.Get().deliverySystem.state = 1;
            itemShown = true;
            Finish();
        }

    }

    /// <summary>
    /// Closes the box and detaches the item while keeping its world pose, then tweens it. Finish is
    /// invoked at 0.81 s, just after the 0.8 s move ends.
    /// </summary>
    public void Hide()
    {
        if (animator != null)
        {
            animator.Play("anim_box_out", 0, 0.0f);
        }

        if (fxDissapear != null)
        {
            fxDissapear.SetActive(true);
        }

        if (goItem != null)
        {
            var type = DeliverySystem.Item.TYPE.DECORATION;
            if (Engine.Get().deliverySystem.currentItem != null)
                type = Engine.Get().deliverySystem.currentItem.type;

            goItem.transform.SetParent(null, true);

            if (type == DeliverySystem.Item.TYPE.GAME ||
                type == DeliverySystem.Item.TYPE.SONG ||
                type == DeliverySystem.Item.TYPE.RECETA)
            {
				
				// Assumes trDestiny is set; for these types it is at least the player transform or
				// hand bone chosen in ShowItem.
				iTween.MoveTo(goItem, iTween.Hash("position", trDestiny.position, "time", .8f));
				Invoke("Finish", .81f);
				// Passing a Transform as "rotation" makes iTween rotate toward that transform's
				// rotation.
				iTween.RotateTo(goItem, iTween.Hash("rotation", trDestiny, "time", .78f));
				iTween.ScaleTo(goItem, iTween.Hash("scale", Vector3.one * 0.2f, "time", .5f));
            }
            else
            {
                // Scale target is 1 for most types and 0.2 for the model 7 tech item, matching its
                // display scale.
                float newAxixs = 1.0f;
                if (type == DeliverySystem.Item.TYPE.TECH)
                {
                    DAO.Technology_item tech = TechnologyDAO.GetAll().Find(obj =>
                        obj.Id == Engine.Get().deliverySystem.currentItem.referenceDataTech);

                    if (tech.Model == 7)
                    {
                        newAxixs = 0.2f;
                    }
                }
                iTween.ScaleTo(goItem, iTween.Hash("scale", Vector3.one * newAxixs, "time", .25f));

                // With no destination the item does not move, but Finish is still invoked.
                if (trDestiny != null)
                {
                    iTween.MoveTo(goItem, iTween.Hash("position", trDestiny.position, "time", .8f));
                    Invoke("Finish", .81f);
                    iTween.RotateTo(goItem, iTween.Hash("rotation", trDestiny, "time", .78f));
                }
                else
                {
                    Invoke("Finish", .81f);
                }
            }
        }
    }

    /// <summary>
    /// Stops any tweens still running on the box object when it is disabled.
    /// </summary>
    void OnDisable()
    {
        if (gameObject)
        {
            iTween.Stop(gameObject);
        }

    }
    /// <summary>
    /// Works on a local copy of goItem, which is cleared at the end of this method.
    /// </summary>
    void Finish ()
    {
        var _goItem = goItem;
        SetClickable(false);
        if (trDummy != null)
        {
            // Puts trDummy back at the collider's local pose after the box animation.
            trDummy.localPosition = mycollider.transform.localPosition;
            trDummy.localRotation = mycollider.transform.localRotation;
        }
        var type = DeliverySystem.Item.TYPE.DECORATION;
        if (Engine.Get().deliverySystem.currentItem != null)
            type = Engine.Get().deliverySystem.currentItem.type;

        if (_goItem != null)
        {
            var player = Game.instance.player[0];
            // If the player is opening the box and the PC for the current working video exists
            // with a complete group, the computer use is queued (the auto variant when Automatic
            // is 1). The item is then attached to the left hand and kept as goUnboxing. If no PC
            // is found, the item is left as it is.
            if (player != null && player.currentStateEnum == EPlayerStates.PS_BoxOpen)
            {
                var channel = Game.instance.GetEngine().GetCurrentWorkingVideo(player.youtuber.GetID());
                TComputer pc = null;

                if(channel != null)
                {
                    pc = Game.instance.tObjects.Find(
                                    o => o is TComputer && o.GetGroup() == (int)channel.data.Id_group_pc && 
                                    Game.instance.IsPCGroupComplete(o.GetGroup())) as TComputer;
                }
                if (pc != null)
                {
                    player.currentOrderQueue.targetObject = pc;
                    var isAuto = channel.data.Automatic == 1;
                    if (isAuto)
                    {
                        player.currentAction = EPlayerActions.PA_ComputerUseAuto;
                        player.currentOrderQueue.wantedState = EPlayerStates.PS_ComputerUseAuto;
                    }
                    else
                    {
                        player.currentAction = EPlayerActions.PA_UseComputer;
                        player.currentOrderQueue.wantedState = EPlayerStates.PS_ComputerUse;
                    }
                    _goItem.transform.SetParent(player.GetBipedbones().handBoneL);
                    _goItem.transform.localPosition = Vector3.zero;
                    _goItem.transform.localRotation = Quaternion.identity;
                    goUnboxing = _goItem;
                }
            }
            else if(Engine.Get().deliverySystem.currentItem != null)
            {
                // Otherwise the item is handled by type. Shelf copies and the model 7 tech item
                // are returned to the items assigner, decorations, consoles and other tech items
                // stay, and instruments and utensils lose their temporary destination object at
                // once. Any other type is deactivated and destroyed.
                if (type == DeliverySystem.Item.TYPE.GAME ||
                    type == DeliverySystem.Item.TYPE.SONG ||
                    type == DeliverySystem.Item.TYPE.RECETA)
                {
                    //la copia del item del factoryitems queda DESACTIVADA, debe DESTRUIRSE
                    Game.instance.itemsAssigner.DisposeFactoyItem(_goItem);
                }
                else if(type == DeliverySystem.Item.TYPE.TECH)
                {
                    DAO.Technology_item tech = TechnologyDAO.GetAll().Find(obj => 
                        obj.Id == Engine.Get().deliverySystem.currentItem.referenceDataTech);

                    //is a TECLADO
                    if (tech != null && tech.Model == 7)
                    {
                        Game.instance.itemsAssigner.DisposeFactoyItem(_goItem);
                    }
                    else {
                        //el caso del ROUTER no requiere accion especial:
                        //la copia en el deliverysystem, y el tobject en el container de tecnologias
                        //SE QUEDAN ACTIVADOS
                    }
                }
                else if (type == DeliverySystem.Item.TYPE.DECORATION ||
                    type == DeliverySystem.Item.TYPE.CONSOLE)
                {
                    //dont need to do anything since the console and the decoration are not copies
                }
                else if (type == DeliverySystem.Item.TYPE.INSTRUMENT)
                {
                    if( trDestiny != null)
                        MonoBehaviour.DestroyImmediate(trDestiny.gameObject);
                }
                else if (type == DeliverySystem.Item.TYPE.UTENSILIO)
                {
                    if (trDestiny != null)
                        MonoBehaviour.DestroyImmediate(trDestiny.gameObject);
                }
                else if (_goItem != null) //for not previous identified object cases
                {
                    _goItem.transform.SetParent(null);
                    _goItem.SetActive(false);
                    Destroy(_goItem);
                }
            }
            else if (_goItem != null)
            {
                _goItem.transform.SetParent(null);
                _goItem.SetActive(false);
                Destroy(_goItem);
            }
        }
        // Reports completion per type. Decoration and tech are reported only when an object
        // exists, while the other types need no object.
        if (Engine.Get().deliverySystem.currentItem != null && type == DeliverySystem.Item.TYPE.DECORATION && _goItem != null)
        { //For decoration
            Engine.Get().CompleteDeco(Engine.Get().deliverySystem.currentItem.referenceDataDeco, _goItem);
        }
        else if (Engine.Get().deliverySystem.currentItem != null && type == DeliverySystem.Item.TYPE.TECH && _goItem != null)
        { //For technology devices
            Engine.Get().CompleteTech(Engine.Get().deliverySystem.currentItem.referenceDataTechGroup, _goItem);
        }
        else if (type == DeliverySystem.Item.TYPE.CONSOLE)
        { //For console
            Engine.Get().CompleteConsole();
        }
        else if (type == DeliverySystem.Item.TYPE.GAME) //For Games
        {
            Engine.Get().CompleteGame();
        }
        else if (type == DeliverySystem.Item.TYPE.SONG) //For Songs
        {
            Engine.Get().CompleteSong();
        }
        else if (type == DeliverySystem.Item.TYPE.INSTRUMENT) //For Instruments
        {
            Engine.Get().CompleteInstrument();
        }
        else if (type == DeliverySystem.Item.TYPE.RECETA) //For Recetas
        {
            Engine.Get().CompleteReceta();
        }
        else if (type == DeliverySystem.Item.TYPE.UTENSILIO) //For Cocina Utensilio
        {
            Engine.Get().CompleteUtensilio();
        }

        // The delivery is finished for every type, whether or not an item was shown.
        Parent_FinishDelivery();

        //stop tween
        if (goItem != null)
        {
            // Removes any iTween component left on the item so no leftover tween moves it
            // afterwards.
            iTween itween = goItem.GetComponent<iTween>();
            if (itween != null)
            {
                Destroy(itween);
            }
        }

        goItem = null;
        didEnd = true;
        // didEnd is set before the event fires, so listeners that call DidEnd see true.
        var _e = new EventOpenBox();
        EventMessagingManager.TriggerEvent(_e);
    }
    public void Parent_FinishDelivery()
    {
        Engine.Get().deliverySystem.FinishDelivery();
    }
    public bool DidEnd()
    {
        return didEnd;
    }
    /// <summary>
    /// Disables clicks and schedules ShowItem 0.1 s after the open animation starts.
    /// </summary>
    public void Open ()
    {
        SoundManager.playSound("unbox_present");
        animator.Play("anim_box_open", 0, 0.0f);
        Invoke("ShowItem", .1f);
        SetClickable(false);
    }

    /// <summary>
    /// Hides the box by scaling it to zero and clears the shown and ended flags for the next
    /// delivery.
    /// </summary>
    public void ResetBox()
    {
        itemShown = false;
        didEnd = false;
        this.animator.transform.localScale = Vector3.zero;
    }
}
