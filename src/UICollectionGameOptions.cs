/*
 * Lets the player choose the type of video to make about a collection game and starts that video.
 * Init fills the linked info card and maps the six type boxes to video types. It then locks types
 * whose talents are not unlocked, selects a type and shows per-type video counts. It also shows a
 * row of result slots for the game's earliest videos on the channel. When a multiplayer game is
 * pending, only the live-with-friends type can be chosen. Otherwise that type is never selectable.
 * ButtonSelectGame cancels the youtuber's current work, builds a VideoMakerGaming for the selected
 * type, and starts it either immediately or through the order queue.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using DAO;

public class UICollectionGameOptions : MonoBehaviour
{
    private Gaming_game game;
    private UIGamesCollection parent;
    public UICollectionGameInfo info;
    public Button botonCrear;

    /// <summary>
    /// activeSelect is public and not read by the methods here.
    /// </summary>
    public int activeSelect;

    /// <summary>
    /// Kept across Init calls, so reopening the screen preselects the last chosen type, unless that
    /// type was live-with-friends.
    /// </summary>
    private VideoMaker.VideoType videoSelected = VideoMaker.VideoType.Gameplay;
    private Dictionary<int, VideoMaker.VideoType> dropdownRelations;
    private bool MultiplayerForcedVideo = false;
    /// <summary>
    /// Counts keyed by (game Id, video type); a missing key is shown as 0.
    /// </summary>
    private Dictionary<KeyValuePair<long, VideoMaker.VideoType>, long> numVideosRelation;

    [Header("Boxes VideoTypes")]
    public Button[] boxes;
    public Text[] numberVideos;
    public Image[] lockets;
    public GameObject[] selecteds;
    public GameObject[] veryGoods;
    public GameObject[] goods;
    public GameObject[] bads;
    public Image[] imageTypes;
    public Text[] textTypes;

    public Color enabledTypeColor;
    public Color disabledTypeColor;

    [Header("Combos")]
    public GameObject[] focusBox;
    public Text[] interrogationText;
    public Image[] filledImage;
    public GameObject[] successBox;
    public GameObject[] failBox;
    public Text[] videotypeText;
    public Color successColor, failColor, noneColor;


    /// <summary>
    /// The game comes from _info, while the info field is the card that gets initialised. Callers
    /// pass the card whose game should be shown.
    /// </summary>
    public void Init(UIGamesCollection _parent,UICollectionGameInfo _info, Dictionary<KeyValuePair<long, VideoMaker.VideoType>, long> _numVideosRelation)
    {
        numVideosRelation = _numVideosRelation;
        parent = _parent;
        game = _info.game;

        info.Init(parent,game);

        // Box index to video type; the other code finds a type's box through BoxOf.
        dropdownRelations = new Dictionary<int, VideoMaker.VideoType>();
        dropdownRelations.Clear();
        dropdownRelations.Add(0, VideoMaker.VideoType.FirstImpressions);
        dropdownRelations.Add(1, VideoMaker.VideoType.Gameplay);
        dropdownRelations.Add(2, VideoMaker.VideoType.Review);
        dropdownRelations.Add(3, VideoMaker.VideoType.Tutorial);
        dropdownRelations.Add(4, VideoMaker.VideoType.Live_GamingWFriends);
        dropdownRelations.Add(5, VideoMaker.VideoType.Proeza);

        // Read from a static on UIGamesCollection when Init runs; a pending multiplayer game
        // forces the live-with-friends type.
        MultiplayerForcedVideo = UIGamesCollection.MultiplayerGamePending;
        // Runs before ForceMultiplayer, so the forced type is enabled again even if its talent is
        // locked.
        CheckUnlockeds();

        if (MultiplayerForcedVideo)
            ForceMultiplayer();
        else
        {
            if (videoSelected == VideoMaker.VideoType.Live_GamingWFriends)
                videoSelected = VideoMaker.VideoType.Gameplay;
            // Looks up dropdownRelations by box index, so boxes may hold at most six entries or
            // the dictionary lookup throws.
            for (int i = 0; i < boxes.Length; i++)
            {
                if (videoSelected == dropdownRelations[i])
                {
                    selecteds[i].SetActive(true);
                    SelectVideoType(i);
                    break;
                }
            }
            // Outside multiplayer, the live-with-friends box is made non-interactable after the
            // unlock checks. This keeps it disabled even when its talent is unlocked.
            boxes[BoxOf(VideoMaker.VideoType.Live_GamingWFriends)].interactable = false;
            selecteds[BoxOf(VideoMaker.VideoType.Live_GamingWFriends)].SetActive(false);
        }

        // For example, with game Id 7 and 2 stored Review videos, box 2 shows "2"; a type with no
        // entry shows "0".
        for (int i = 0; i < numberVideos.Length; i++)
        {
            KeyValuePair<long, VideoMaker.VideoType> result = new KeyValuePair<long, VideoMaker.VideoType>(game.Id, dropdownRelations[i]);
            long value = numVideosRelation.ContainsKey(result) ? numVideosRelation[result] : 0;
            numberVideos[i].text = value.ToString();
        }

        // INIT COMBO VIDEOTYPE

        List<Gaming_platforms_owned> platformsOwned = new List<Gaming_platforms_owned>(GamingPlatformDAO.GetPlatformsOwned().ToArray());
        bool hasthisConsole = platformsOwned.Find(o => o.Id_platform == game.Id_platform) != null;

        int combolength = focusBox.Length;

        // Asks for at most focusBox.Length videos. The per-slot arrays below are indexed up to the
        // returned count, so they must be at least that long.
        List<Video> videosGame = ChannelDAO.GetFirstItemVideos(game.Id, ChannelDAO.getChannel().Id, combolength);
        int videoslength = videosGame.Count;

        for (int i=0;i< videoslength;i++)
        {
            filledImage[i].sprite = VideoMaker.GetVideoTypeIcon(videosGame[i].Video_type);
            filledImage[i].enabled = true;

            // Only videos that have reached Watching status show their trend. A trend of 50 or
            // more counts as success, so 72 shows the success box in successColor and 30 shows the
            // fail box.
            if (videosGame[i].Status >= (long)VideoMaker.VideoStatus.Watching)
            {
                videotypeText[i].text = LocaleManager.formatNumber(videosGame[i].Trending_video_type, 0);

                bool success = videosGame[i].Trending_video_type >= 50;
                successBox[i].SetActive(success);
                failBox[i].SetActive(!success);
                videotypeText[i].color = success ? successColor : failColor;
            }
            else
            {
                videotypeText[i].text = "?";
                successBox[i].SetActive(false);
                failBox[i].SetActive(false);
                videotypeText[i].color = noneColor;

            }

            videotypeText[i].enabled = true;

            focusBox[i].SetActive(false);
            interrogationText[i].enabled = false;
        }

        // Clears every unused slot, then marks the first empty one with the focus box and question
        // mark. For example, with three slots and one video, slot 0 is filled, slots 1 and 2 are
        // cleared, and slot 1 is focused; a full row gets no focus marker.
        if(videoslength < combolength)
        {
            for (int i = videoslength; i < combolength; i++)
            {
                filledImage[i].enabled = false;
                videotypeText[i].enabled = false;

                successBox[i].SetActive(false);
                failBox[i].SetActive(false);
                videotypeText[i].color = noneColor;

                focusBox[i].SetActive(false);
                interrogationText[i].enabled = false;
            }
            focusBox[videoslength].SetActive(true);
            interrogationText[videoslength].enabled = true;
        }

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Reverse lookup from video type to box index. Enumerable.First throws if the type has no box.
    /// </summary>
    private int BoxOf(VideoMaker.VideoType type)
    {
        return dropdownRelations.First(r => r.Value == type).Key;
    }

    /// <summary>
    /// Disables and unhighlights every box, then enables only the live-with-friends box and selects
    /// it.
    /// </summary>
    private void ForceMultiplayer()
    {
        for (int i = 0; i < boxes.Length; i++)
        {
            boxes[i].interactable = false;
            selecteds[i].SetActive(false);
        }
        videoTypeEnabling(BoxOf(VideoMaker.VideoType.Live_GamingWFriends), true);
        videoSelected = VideoMaker.VideoType.Live_GamingWFriends;
        selecteds[BoxOf(VideoMaker.VideoType.Live_GamingWFriends)].SetActive(true);
        SelectVideoType(BoxOf(VideoMaker.VideoType.Live_GamingWFriends));
    }

    /// <summary>
    /// Hides all three rating markers and shows the one for the adequacy score: 2, 1 or -1. Any
    /// other score, such as 0, leaves the box with no marker.
    /// </summary>
    private void setBoxColor(int box)
    {
        veryGoods[box].SetActive(false);
        goods[box].SetActive(false);
        bads[box].SetActive(false);
        switch (VideoMakerGaming.getVideoComboAdequation(dropdownRelations[box], game.Id))
        {
            case 2:
                veryGoods[box].SetActive(true);
                break;
            case 1:
                goods[box].SetActive(true);
                break;
            case -1:
                bads[box].SetActive(true);
                break;
        }
    }

    /// <summary>
    /// A locked box is non-interactable and shows its lock icon and no type image. An enabled box
    /// shows its image and its adequacy marker.
    /// </summary>
    private void videoTypeEnabling(int index,bool enabled)
    {
        boxes[index].interactable = enabled;
        lockets[index].gameObject.SetActive(!enabled);

        if (!enabled)
            imageTypes[index].gameObject.SetActive(false);
        else
        {
            imageTypes[index].gameObject.SetActive(true);
            setBoxColor(index);
        }
    }
    
    /// <summary>
    /// Enables every box first, then locks each type whose talent is not unlocked. Gameplay has no
    /// talent check here, so it is never locked by this method.
    /// </summary>
    private void CheckUnlockeds()
    {
        for (int i = 0; i < boxes.Length; i++)
        {
            selecteds[i].SetActive(false);
            videoTypeEnabling(i, true);
        }

        TalentTree talentTree = Engine.Get().talentController.talentTree;

        if (!talentTree.GetUnlockedValue(TalentTree.TalentType.PrimerasImpresiones))
        {
            videoTypeEnabling(BoxOf(VideoMaker.VideoType.FirstImpressions), false);
        }
        if (!talentTree.GetUnlockedValue(TalentTree.TalentType.Review))
        {
            videoTypeEnabling(BoxOf(VideoMaker.VideoType.Review), false);
        }
        if (!talentTree.GetUnlockedValue(TalentTree.TalentType.Tutorial))
        {
            videoTypeEnabling(BoxOf(VideoMaker.VideoType.Tutorial), false);
        }
        if (!talentTree.GetUnlockedValue(TalentTree.TalentType.LiveGamingFriend))
        {
            videoTypeEnabling(BoxOf(VideoMaker.VideoType.Live_GamingWFriends), false);
        }
        if (!talentTree.GetUnlockedValue(TalentTree.TalentType.SpeedRun))
        {
            videoTypeEnabling(BoxOf(VideoMaker.VideoType.Proeza), false);
        }
    }

    /// <summary>
    /// Clears every highlight, then highlights the chosen box and stores its type for
    /// ButtonSelectGame.
    /// </summary>
    public void SelectVideoType(int videoTypeNum)
    {
        for(int i=0;i<selecteds.Length;i++)
        {
            selecteds[i].SetActive(false);
        }
        videoSelected = dropdownRelations[videoTypeNum];
        selecteds[videoTypeNum].SetActive(true);
        KeyValuePair<long, VideoMaker.VideoType> result = new KeyValuePair<long, VideoMaker.VideoType>(game.Id, dropdownRelations[videoTypeNum]);
        long value = numVideosRelation.ContainsKey(result) ? numVideosRelation[result] : 0;
    }

    /// <summary>
    /// Returns without effect when the game's console is not owned.
    /// </summary>
    public void ButtonSelectGame()
    {
        List<Gaming_platforms_owned> platformsOwned = new List<Gaming_platforms_owned>(GamingPlatformDAO.GetPlatformsOwned().ToArray());
        bool hasthisConsole = platformsOwned.Find(o => o.Id_platform == game.Id_platform) != null;

        if (!hasthisConsole)
        {
            return;
        }

        // The youtuber who makes the video is the one whose Id player 0 stores in
        // id_youtuber_collection, which need not be player 0.
        PlayerStateManager otroplayer = Game.instance.GetPlayerFromId(Game.instance.player[0].id_youtuber_collection);
        YoutuberController actualYoutuber = otroplayer.youtuber;


        int actual_otro_youtuber_collection = Game.instance.player[0].id_youtuber_collection;
        DAO.Channel channel = ChannelDAO.getChannel(ChannelDAO.ChannelType.Gaming);

        OrderQueue order = Game.instance.player[0].actionQueue.Find(o => o.order == EOrderActions.OA_Collection);

        if (order != null)
            Game.instance.player[0].CancelCurrentAction(order.id);

        // The collection is closed, and that youtuber's working video and any queued or running
        // create-video orders are cancelled, before the new maker exists. These steps still happen
        // if the collaborator check below returns early.
        parent.Out(null);

        Engine.Get().CancelCurrentWorkingVideo( otroplayer.youtuber.GetID());

        OrderQueue playerOrder = otroplayer.actionQueue.Find(a => a.order == EOrderActions.OA_CreateVideo);

        if(playerOrder != null)
            otroplayer.CancelCurrentAction(playerOrder.id);


        if (otroplayer.currentOrderQueue != null && otroplayer.currentOrderQueue.order == EOrderActions.OA_CreateVideo)
        {
            otroplayer.CancelCurrentAction();
        }


        VideoMakerGaming vidMaker = new VideoMakerGaming(videoSelected, (int)channel.Id, actualYoutuber.GetID(), game);
        // The collaborator is looked up from the static pending multiplayer youtuber Id.
        // IsWithFriend decides whether it is used.
        vidMaker.collaborator = YoutuberDAO.GetYoutuberController((int)UIGamesCollection.MultiplayerGameYoutuberId);

        // A with-friend video is dropped, unregistered, when the collaborator is not present in
        // the scene.
        if (vidMaker.IsWithFriend())
        {
            if (Game.instance.GetPlayerInSceneWithId(vidMaker.collaborator.GetID()) == null)
            {
                vidMaker = null;
                return;
            }
        }

        Game.instance.GetEngine().videoMaker.Add(vidMaker);
        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.EscogeJuego);

        // The maker is registered with the engine and the tutorial objective is completed before
        // its first step runs.
        vidMaker.NextStep();

        //INIT ORDER

        if (Engine.Get().youtuber.GetID() != actual_otro_youtuber_collection && actual_otro_youtuber_collection != 0)
        {
            otroplayer.CancelAllOrders();
            otroplayer.ChangeState(EPlayerStates.PS_Idle);
            OrderQueue creaVideo = new OrderQueue(EOrderActions.OA_CreateVideo, otroplayer);
            otroplayer.currentOrderQueue = creaVideo;
            Debug.Log("frito estoy");
            otroplayer.CreateVideo();

        }
        else
        {
            otroplayer.EnqueueAction(new OrderQueue(EOrderActions.OA_CreateVideo, otroplayer));
        }


        gameObject.SetActive(false);
    }
}
