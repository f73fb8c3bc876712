/*
 * Drives the panel where the player sets up a cooking video for one recipe. Init takes the recipe,
 * per-recipe video counts and owned utensils, splits the utensils into preparation and cooking
 * lists, resets the selection bars, locks video types by talent tree and fills the combo history
 * slots from the channel's first videos for the recipe. Each select method records one of three
 * choices, updates its preview and calls checkenableCreateButton, which enables the create button
 * once all three flags are set. ButtonSelectReceta then cancels pending collection and video
 * orders, builds a VideoMakerCocina from the choices and starts or queues video creation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DAO;

public class UICollectionCookingOptions : MonoBehaviour {
    public UICollectionCookingInfo info;
    public Button botonCrear;

    [Header ("Boxes VideoTypes")]
    public Animator AnimVideoTypeBoxx;
    public Button videotypeBut;
    public GameObject videoBox; 
    /// <summary>
    /// The arrays in this group are parallel and indexed by the keys of dropdownVideoTypeRelations
    /// (0 to 5). Loops run to boxes.Length, so every other array here must be at least that long.
    /// </summary>
    public Button[] boxes;
    /// <summary>
    /// Init looks up dropdownVideoTypeRelations[i] for each entry, so this array may hold at most
    /// six texts, or the lookup throws KeyNotFoundException.
    /// </summary>
    public Text[] numberVideos;
    public Image[] lockets;
    public GameObject[] selecteds;
    public Image imageChosen;
    public Text textChosen;
    public GameObject inactiveSelect;
    public GameObject activeSelect;
    /// <summary>
    /// Adequation markers; setBoxColor shows at most one of veryGoods, goods and bads per box.
    /// </summary>
    public GameObject[] veryGoods;
    public GameObject[] goods;
    public GameObject[] bads;
    public Image[] imageTypes;
    public Text[] textTypes;
    public Text numVideosOfSelected;

    public Color enabledTypeColor;
    public Color disabledTypeColor;

    [Header("Boxes UtensiliosPreparacion")]
    public Animator AnimPreparacionBoxx;
    public Button preparacionBut;
    public Image imageChosenPreparacion;
    public Text textChosenPreparacion;
    public Text numVideosOfSelectedPreparacion;
    public GameObject preparacionBox;
    /// <summary>
    /// Pool of slots reused by OpenPreparacionBox; it needs at least as many slots as there are
    /// owned preparation utensils, or indexing goes out of range.
    /// </summary>
    public GameObject[] preparacionItems;
    public Text titlePreparacion;
    public GameObject inactivePreparacionSelect;
    public GameObject activePreparacionSelect;
    /// <summary>
    /// Bar segments coloured by SelectPreparacionUtensilio from the chosen utensil's adequation.
    /// </summary>
    public Image[] preparacionAdecuations;
    public GameObject preparacionRandomGO;

    [Header("Boxes UtensiliosCoccion")]
    public Animator AnimCoccionBoxx;
    public Button coccionBut;
    public Image imageChosenCoccion;
    public Text textChosenCoccion;
    public Text numVideosOfSelectedCoccion;
    public GameObject coccionBox;
    public GameObject[] coccionItems;
    public Text titleCoccion;
    public GameObject inactiveCoccionSelect;
    public GameObject activeCoccionSelect;
    public Image[] coccionAdecuations;
    public GameObject coccionRandomGO;

    /// <summary>
    /// Lets initialize run only on the first Init, so the index-to-type map is built once and
    /// reused on later calls.
    /// </summary>
    bool initialized = false;
    private UICookingCollection parent;
    /// <summary>
    /// Maps a box index to its video type; every per-type lookup in this class goes through it.
    /// </summary>
    private Dictionary<int, VideoMaker.VideoType> dropdownVideoTypeRelations;
    /// <summary>
    /// Copied from UICookingCollection.MultiplayerVideoPending on each Init; while true, OpenBox
    /// does nothing and only CocinandoCon is offered.
    /// </summary>
    private bool MultiplayerForcedVideo;
    /// <summary>
    /// Missing keys are read as zero, both in Init and in SelectVideoType.
    /// </summary>
    Dictionary<KeyValuePair<long, VideoMaker.VideoType>, long> numVideosRelation; // "contador" de cuantas veces se ha creado esa relacion de video.

    DAO.Cocina_utensilio_datas ownedUtensilios;
    List<DAO.Cocina_utensilio_data> ownedPreparacionUtensilios;
    List<DAO.Cocina_utensilio_data> ownedCoccionUtensilios;

    /// <summary>
    /// Kept across Init calls; outside multiplayer, Init reselects the box whose type equals this
    /// value, so the last chosen type comes back.
    /// </summary>
    VideoMaker.VideoType videoTypeSelected;
    DAO.Cocina_utensilio_data preparacionSelected;
    DAO.Cocina_utensilio_data coccionSelected;
    /// <summary>
    /// All three flags are reset by Init and must all be true before checkenableCreateButton
    /// enables the create button.
    /// </summary>
    bool videoTSel = false;
    bool preparacionSel = false;
    bool coccionSel = false;


    DAO.Cocina_receta receta;

    [Header ("Combos")]


    public GameObject[] focusBox;
    /// <summary>
    /// These arrays are parallel to focusBox, whose length decides how many combo history slots are
    /// filled.
    /// </summary>
    public Text[] interrogationText;
    public Image[] filledImage;
    public GameObject[] successBox;
    public GameObject[] failBox;
    public Text[] videotypeText;

    public Color successColor;
    public Color failColor;
    public Color noneColor;

    // INIT
    public void Init(UICookingCollection _parent, UICollectionCookingInfo _info, Dictionary<KeyValuePair<long, VideoMaker.VideoType>, long> _numVideosRelation, DAO.Cocina_utensilio_datas _ownedUtensilios, DAO.Youtuber_skills _skills) {

        // The counts dictionary is kept by reference; the counts are read both in Init and later
        // in SelectVideoType.
        this.numVideosRelation = _numVideosRelation;
        this.parent = _parent;
        this.receta = _info.receta;

        // Option FOOD
        info.Init(parent, receta);

        this.ownedUtensilios = _ownedUtensilios;
        // Tipo_uso 1 goes to the preparation list and 2 to the cooking list; utensils with any
        // other value appear in neither box.
        this.ownedPreparacionUtensilios = ownedUtensilios.FindAll((Cocina_utensilio_data ow) => ow.Tipo_uso == 1);
        this.ownedCoccionUtensilios = ownedUtensilios.FindAll((Cocina_utensilio_data ow) => ow.Tipo_uso == 2);

        // Must run before anything below reads dropdownVideoTypeRelations.
        if (!initialized) {
            initialize();
        }

        initialized = true;


        // Bars go back to their empty state; preparacionSelected and coccionSelected keep old
        // values, but with the flags cleared below they are not treated as chosen.
        inactiveSelect.SetActive(true);
        activeSelect.SetActive(false);

        inactivePreparacionSelect.SetActive(true);
        activePreparacionSelect.SetActive(false);
        inactiveCoccionSelect.SetActive(true);
        activeCoccionSelect.SetActive(false);

        numVideosOfSelectedCoccion.gameObject.SetActive(false);
        numVideosOfSelectedPreparacion.gameObject.SetActive(false);

        // The create button stays disabled until a type, a preparation utensil and a cooking
        // utensil are all picked.
        botonCrear.interactable = false;

        videoTSel = false;
        coccionSel = false;
        preparacionSel = false;

        MultiplayerForcedVideo = UICookingCollection.MultiplayerVideoPending;

        // Runs first because it enables or locks every box; ForceMultiplayer and the else branch
        // then override parts of that state.
        CheckUnlockeds();

        if (MultiplayerForcedVideo)
            ForceMultiplayer();
        else {
            for (int i = 0; i < boxes.Length; i++) {
                // Index 5 is skipped, so CocinandoCon is never restored outside multiplayer.
                if (i != 5 && this.videoTypeSelected == dropdownVideoTypeRelations[i]) {
                    this.selecteds[i].SetActive(true);
                    SelectVideoType(i);
                    break;
                }
            }

            // Index 5 may have been enabled by CheckUnlockeds; outside multiplayer it is forced
            // off here.
            boxes[5].interactable = false;
            selecteds[5].SetActive(false);
            imageTypes[5].color = disabledTypeColor;
        }

        long numVideos = 0;

        for (int i = 0; i < numberVideos.Length; i++) {
            // Example: if the counts hold 3 for this recipe and Receta, the text at index 1 shows
            // "3"; a missing key shows "0".
            KeyValuePair<long, VideoMaker.VideoType> key = new KeyValuePair<long, VideoMaker.VideoType>(receta.Id, dropdownVideoTypeRelations[i]);
            numVideos = numVideosRelation.ContainsKey(key) ? numVideosRelation[key] : 0;
            numberVideos[i].text = numVideos.ToString();
        }

        // combos shit
        int itemBoxLength = focusBox.Length;
        // Requests at most one video per history slot; fewer may come back, so numUsed can be
        // below itemBoxLength.
        List<DAO.Video> firstVideos = ChannelDAO.GetFirstItemVideos(receta.Id, ChannelDAO.getChannel().Id, itemBoxLength);

        int numUsed = firstVideos.Count;
        for (int i = 0; i < numUsed; i++) {
            filledImage[i].sprite = VideoMaker.GetVideoTypeIcon(firstVideos[i].Video_type);
            filledImage[i].enabled = true;
            // A status of 6 or more is treated as having a trending result: a value of 72 shows
            // the success box in successColor, 30 shows the fail box in failColor. Lower statuses
            // show "?" in noneColor.
            if (firstVideos[i].Status >= 6) {
                videotypeText[i].text = LocaleManager.formatNumber(firstVideos[i].Trending_video_type, 0);
                bool success = firstVideos[i].Trending_video_type >= 50;
                successBox[i].SetActive(success);
                failBox[i].SetActive(!success);
                videotypeText[i].color = success ? successColor : failColor;
            } else {
                videotypeText[i].text = "?";
                successBox[i].SetActive(false);
                failBox[i].SetActive(false);
                videotypeText[i].color = noneColor;
            }
            videotypeText[i].enabled = true;

            focusBox[i].SetActive(false);
            interrogationText[i].enabled = false;
        }
        // Unused slots are blanked, and the first empty slot gets the focus frame and question
        // mark; if every slot is filled, none is focused.
        if (numUsed < itemBoxLength) {
            for (int i = numUsed; i < itemBoxLength; i++) {
                filledImage[i].enabled = false;
                videotypeText[i].enabled = false;
                successBox[i].SetActive(false);
                failBox[i].SetActive(false);
                videotypeText[i].color = noneColor;
                focusBox[i].SetActive(false);
                interrogationText[i].enabled = false;
            }
            focusBox[numUsed].SetActive(true);
            interrogationText[numUsed].enabled = true;
        }
        botonCrear.gameObject.SetActive(true);
        // The panel is shown only after all widgets are set up.
        this.gameObject.SetActive(true);
    }

    private void initialize() {
        // Fixed index-to-type order; it must match the order of the boxes and their parallel
        // arrays in the scene.
        dropdownVideoTypeRelations = new Dictionary<int, VideoMaker.VideoType>();
        dropdownVideoTypeRelations.Clear();
        dropdownVideoTypeRelations.Add(0, VideoMaker.VideoType.ConsejoCulinario);
        dropdownVideoTypeRelations.Add(1, VideoMaker.VideoType.Receta);
        dropdownVideoTypeRelations.Add(2, VideoMaker.VideoType.Kyaraben);
        dropdownVideoTypeRelations.Add(3, VideoMaker.VideoType.SpeedCook);
        dropdownVideoTypeRelations.Add(4, VideoMaker.VideoType.MenuDegustacion);
        dropdownVideoTypeRelations.Add(5, VideoMaker.VideoType.CocinandoCon);
    }

    public void OpenBox() {
        // In multiplayer the type is locked to CocinandoCon, so the chooser is not opened.
        if (!MultiplayerForcedVideo) {
            videotypeBut.interactable = false;
            videoBox.SetActive(true);
        }
    }

    public void OpenPreparacionBox() {
        // Each owned utensil fills slot i and is passed its list index i, the same index
        // SelectPreparacionUtensilio uses into ownedPreparacionUtensilios.
        for (int i = 0; i < ownedPreparacionUtensilios.Count; i++) {
            preparacionItems[i].SetActive(true);
            // The preparacionSel check keeps a stale preparacionSelected from an earlier Init from
            // being shown as chosen.
            if (preparacionSel && ownedPreparacionUtensilios[i].Id == preparacionSelected.Id)
                preparacionItems[i].GetComponent<UIBoxUtensilioSelect>().initPreparacion(ownedPreparacionUtensilios[i], this, true, i);
            else
                preparacionItems[i].GetComponent<UIBoxUtensilioSelect>().initPreparacion(ownedPreparacionUtensilios[i], this, false, i);

            // The adequation is shown only when a hint exists for the utensil family and the
            // recipe's gastronomy.
            int utensilioAdecuation = UtensilioDAO.GetUtensilioGastronomiaAdecuation(ownedPreparacionUtensilios[i], receta.Id_gastronomia);
            if (ChannelDAO.existsHint((int) ownedPreparacionUtensilios[i].Id_family, receta.Id_gastronomia, UICommentBox.CommentHintType.Item))
                preparacionItems[i].GetComponent<UIBoxUtensilioSelect>().showAdecuation(utensilioAdecuation);

        }
        // Hides the pool slots that have no owned utensil.
        for (int i = ownedPreparacionUtensilios.Count; i < preparacionItems.Length; i++) {
            preparacionItems[i].SetActive(false);
        }
        preparacionBox.SetActive(true);
    }

    public void OpenCoccionBox() {
        for (int i = 0; i < ownedCoccionUtensilios.Count; i++) {
            coccionItems[i].SetActive(true);
            if (coccionSel && ownedCoccionUtensilios[i].Id == coccionSelected.Id)
                coccionItems[i].GetComponent<UIBoxUtensilioSelect>().initCoccion(ownedCoccionUtensilios[i], this, true, i);
            else
                coccionItems[i].GetComponent<UIBoxUtensilioSelect>().initCoccion(ownedCoccionUtensilios[i], this, false, i);

            int utensilioAdecuation = UtensilioDAO.GetUtensilioGastronomiaAdecuation(ownedCoccionUtensilios[i], receta.Id_gastronomia);
            if(ChannelDAO.existsHint((int) ownedCoccionUtensilios[i].Id_family, receta.Id_gastronomia, UICommentBox.CommentHintType.Item))
                coccionItems[i].GetComponent<UIBoxUtensilioSelect>().showAdecuation(utensilioAdecuation);

        }
        for (int i = ownedCoccionUtensilios.Count; i < coccionItems.Length; i++) {
            coccionItems[i].SetActive(false);
        }
        coccionBox.SetActive(true);
    }

    public void CloseBox() {
        // All three chooser buttons are re-enabled, not only the video type one.
        videotypeBut.interactable = true;
        preparacionBut.interactable = true;
        coccionBut.interactable = true;
        if (AnimVideoTypeBoxx.isInitialized) {
        }
        videoBox.SetActive(false);
    }

    public void ClosePreparacionBox() {
        preparacionBut.interactable = true;
        if (AnimPreparacionBoxx.isInitialized) {
        }
        preparacionBox.SetActive(false);
    }

    public void CloseCoccionBox() {
        coccionBut.interactable = true;
        if (AnimCoccionBoxx.isInitialized) {
        }
        coccionBox.SetActive(false);
    }

    public void ChangeTitlePreparacion(Text label) {
        // Copies the given label's text into the preparation title.
        titlePreparacion.text = label.text;
    }

    public void ChangeTitleCoccion(Text label) {
        titleCoccion.text = label.text;
    }

    private void ForceMultiplayer() {
        // Every box is disabled and greyed first, so only index 5 is re-enabled below.
        for (int i = 0; i < boxes.Length; i++) {
            boxes[i].interactable = false;
            selecteds[i].SetActive(false);
            imageTypes[i].color = disabledTypeColor;
        }
        // Enabling index 5 through videoTypeEnabling also runs setBoxColor on it.
        videoTypeEnabling(5, true);
        videotypeBut.interactable = false;

        videoTypeSelected = VideoMaker.VideoType.CocinandoCon;
        // SelectVideoType ends in CloseBox, which turns videotypeBut back on; OpenBox still
        // refuses to open because MultiplayerForcedVideo is true.
        SelectVideoType(5);
    }

    private void setBoxColor(int box) {
        // All three markers are cleared first, then at most one is shown. Adequation 2 shows very
        // good, 1 good, -1 bad. Any other value shows none and sets the icon to enabledTypeColor;
        // in the other cases the icon keeps its current colour.
        veryGoods[box].SetActive(false);
        goods[box].SetActive(false);
        bads[box].SetActive(false);
        switch (VideoMakerCocina.getVideoComboAdequation(dropdownVideoTypeRelations[box], receta.Id)) {
            case 2:
                veryGoods[box].SetActive(true);
                break;
            case 1:
                goods[box].SetActive(true);
                break;
            case -1:
                bads[box].SetActive(true);
                break;
            default:
                imageTypes[box].color = enabledTypeColor;
                break;
        }
    }

    private void videoTypeEnabling(int index, bool enabled) {
        boxes[index].interactable = enabled;
        // A locked box shows the lock icon and hides its type image; an unlocked one shows the
        // image and gets its adequation marker.
        lockets[index].gameObject.SetActive(!enabled);
        if (!enabled) {
            imageTypes[index].color = disabledTypeColor;
            imageTypes[index].gameObject.SetActive(false);
        } else {
            imageTypes[index].gameObject.SetActive(true);
            setBoxColor(index);
        }
    }

    private void CheckUnlockeds() {
        // Every box is unlocked and deselected first; index 0 has no talent check, so it is never
        // locked here.
        for (int i = 0; i < boxes.Length; i++) {
            selecteds[i].SetActive(false);
            videoTypeEnabling(i, true);
        }

        TalentTree currentTree = Engine.Get().talentController.talentTree;

        // Indexes 1 to 5 each depend on one talent in the current talent tree.
        if (!currentTree.GetUnlockedValue(TalentTree.TalentType.Receta)) {
            videoTypeEnabling(1, false);
        }
        if (!currentTree.GetUnlockedValue(TalentTree.TalentType.Kyaraben)) {
            videoTypeEnabling(2, false);
        }
        if (!currentTree.GetUnlockedValue(TalentTree.TalentType.SpeedCook)) {
            videoTypeEnabling(3, false);
        }
        if (!currentTree.GetUnlockedValue(TalentTree.TalentType.Menu)) {
            videoTypeEnabling(4, false);
        }
        if (!currentTree.GetUnlockedValue(TalentTree.TalentType.CocinandoCon)) {
            videoTypeEnabling(5, false);
        }
    }

    public void SelectVideoType(int videoTypeNum) {
        videoTSel = true;
        // Deseleccionar los otros
        for (int i = 0; i < selecteds.Length; i++)
            selecteds[i].SetActive(false);

        // Set imatges de muestra
        imageChosen.sprite = imageTypes[videoTypeNum].sprite;
        // The type's label text is used as the key for the localised name.
        textChosen.text = LocaleManager.getLiteral(textTypes[videoTypeNum].text);

        // Numero de videos de este tipo disponibles
        VideoMaker.VideoType _videoType = dropdownVideoTypeRelations[videoTypeNum];
        videoTypeSelected = _videoType;

        selecteds[videoTypeNum].SetActive(true);
        KeyValuePair<long, VideoMaker.VideoType> key = new KeyValuePair<long, VideoMaker.VideoType>(receta.Id, dropdownVideoTypeRelations[videoTypeNum]);
        // Same lookup as in Init, using the selected type for this recipe.
        long numVideos = numVideosRelation.ContainsKey(key) ? numVideosRelation[key] : 0;
        numVideosOfSelected.text = numVideos.ToString();

        checkenableCreateButton();

        // Activar la barra de seleccion
        inactiveSelect.SetActive(false);
        activeSelect.SetActive(true);

        // Closing the chooser also re-enables all three chooser buttons.
        CloseBox();
    }

    public void SelectPreparacionUtensilio(int utensilioNum, int numVideos) {
        preparacionSel = true;

        // Set imatges de muestra
        preparacionSelected = ownedPreparacionUtensilios[utensilioNum];
        imageChosenPreparacion.sprite = UtensilioDAO.GetUtensiliosImage(preparacionSelected);
        textChosenPreparacion.text = UtensilioDAO.GetUtensilioName(preparacionSelected.Id);

        // Activar la barra de seleccion
        inactivePreparacionSelect.SetActive(false);
        activePreparacionSelect.SetActive(true);

        checkenableCreateButton();

        ClosePreparacionBox();

        // With a hint, the first utensilioAdecuation segments take colorAdecuation[i] and the rest
        // take colorAdecuation[5]. Example: adequation 3 on five segments colours 0 to 2 with
        // their own entries and 3 and 4 with entry 5. Without a hint, every segment takes entry 5
        // and the random marker is shown.
        if (ChannelDAO.existsHint((int)preparacionSelected.Id_family, receta.Id_gastronomia, UICommentBox.CommentHintType.Item)) {
            int utensilioAdecuation = UtensilioDAO.GetUtensilioGastronomiaAdecuation(preparacionSelected, receta.Id_gastronomia);
            for (int i = 0; i < preparacionAdecuations.Length; i++) {
                if (i < utensilioAdecuation) {
                    preparacionAdecuations[i].color = ChannelDAO.colorAdecuation[i];
                } else {
                    preparacionAdecuations[i].color = ChannelDAO.colorAdecuation[5];
                }
            }
            preparacionRandomGO.SetActive(false);
        }else {
            for (int i = 0; i < preparacionAdecuations.Length; i++) {
                preparacionAdecuations[i].color = ChannelDAO.colorAdecuation[5];
            }
            preparacionRandomGO.SetActive(true);
        }
    }

    /// <summary>
    /// Mirrors SelectPreparacionUtensilio for the cooking list, its bar and its random marker.
    /// </summary>
    public void SelectCoccionUtensilio(int utensilioNum, int numVideos) {
        coccionSel = true;

        // Set imatges de muestra
        coccionSelected = ownedCoccionUtensilios[utensilioNum];
        imageChosenCoccion.sprite = UtensilioDAO.GetUtensiliosImage(coccionSelected);
        textChosenCoccion.text = UtensilioDAO.GetUtensilioName(coccionSelected.Id);

        // Activar la barra de seleccion
        inactiveCoccionSelect.SetActive(false);
        activeCoccionSelect.SetActive(true);

        checkenableCreateButton();

        CloseCoccionBox();

        if (ChannelDAO.existsHint((int)coccionSelected.Id_family, receta.Id_gastronomia, UICommentBox.CommentHintType.Item)) {
            int utensilioAdecuation = UtensilioDAO.GetUtensilioGastronomiaAdecuation(coccionSelected, receta.Id_gastronomia);
            for (int i = 0; i < coccionAdecuations.Length; i++) {
                if (i < utensilioAdecuation) {
                    coccionAdecuations[i].color = ChannelDAO.colorAdecuation[i];
                } else {
                    coccionAdecuations[i].color = ChannelDAO.colorAdecuation[5];
                }
            }
            coccionRandomGO.SetActive(false);
        } else {
            for (int i = 0; i < coccionAdecuations.Length; i++) {
                coccionAdecuations[i].color = ChannelDAO.colorAdecuation[5];
            }
            coccionRandomGO.SetActive(true);
        }
    }

    public void ButtonSelectReceta() {

        PlayerStateManager player = Game.instance.GetPlayerFromId(Game.instance.player[0].id_youtuber_collection, true);
        YoutuberController youtuber = player.youtuber;
        int idYTPlayer = Game.instance.player[0].id_youtuber_collection;
        Channel channel = ChannelDAO.getChannel(ChannelDAO.ChannelType.Cocina);

        // Any pending collection order of the first player is cancelled before the panel closes.
        OrderQueue action = Game.instance.player[0].actionQueue.Find(o => o.order == EOrderActions.OA_Collection);
        if (action != null) {
            Game.instance.player[0].CancelCurrentAction(action.id);
        }

        this.parent.Out(null);

        // The working video, any queued create-video order and a current create-video order are
        // all cancelled, so the new video does not overlap an old one.
        Engine.Get().CancelCurrentWorkingVideo(player.youtuber.GetID());
        OrderQueue actionVideo = player.actionQueue.Find(a => a.order == EOrderActions.OA_CreateVideo);
        if (actionVideo != null) {
            player.CancelCurrentAction(actionVideo.id);
        }

        if (player.currentOrderQueue != null && player.currentOrderQueue.order == EOrderActions.OA_CreateVideo) {
            player.CancelCurrentAction(-1);
        }

        // Built from the three selections; it has no check that the flags are set, so it relies on
        // the create button being enabled only after all three choices.
        VideoMakerCocina videoMaker = new VideoMakerCocina(this.videoTypeSelected, (int)channel.Id, youtuber.GetID(), receta, preparacionSelected, coccionSelected);

        YoutuberController youtuberFriend = YoutuberDAO.GetYoutuberController((int)UICookingCollection.MultiplayerVideoYoutuberId);
        videoMaker.collaborator = youtuberFriend;
        // A video with a collaborator who is not in the scene is dropped; by now the orders are
        // already cancelled and the panel is closed.
        if (videoMaker.IsWithFriend() && Game.instance.GetPlayerInSceneWithId(videoMaker.collaborator.GetID()) == null) {
            videoMaker = null;
            return;
        }

        // The maker is registered with the engine before NextStep starts it.
        Game.instance.GetEngine().videoMaker.Add(videoMaker);
        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.EscogeJuego);
        
        videoMaker.NextStep();

        // When the engine's youtuber is not the collection player (and the id is not 0), that
        // player is reset to idle and starts creating at once; otherwise a create-video order is
        // queued.
        if (Engine.Get().youtuber.GetID() != idYTPlayer && idYTPlayer != 0) {
            player.CancelAllOrders();
            player.ChangeState(EPlayerStates.PS_Idle);
            OrderQueue aux = new OrderQueue(EOrderActions.OA_CreateVideo, player);
            player.currentOrderQueue = aux;
            Debug.Log("frito estoy");
            player.CreateVideo(0);
        } else {
            player.EnqueueAction(new OrderQueue(EOrderActions.OA_CreateVideo, player));
        }


    }

    /// <summary>
    /// Only ever enables the button; Init is what disables it again.
    /// </summary>
    private void checkenableCreateButton() {
        if (videoTSel && preparacionSel && coccionSel) {
            botonCrear.interactable = true;
        }
    }
}
