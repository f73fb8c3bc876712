/*
 * Gift box tied to the delivery system. A click while deliverySystem.state is 0 opens a menu with
 * an Open entry. For gaming channels it also adds an Unboxing entry when the delivered item is a
 * game, the Unboxing talent is unlocked and a new video may start. Open calls the global box,
 * while Unboxing replaces the current video work with a game-unboxing video. The unboxing webcam
 * comes from cameraWebUnboxing.
 */
using System.Collections.Generic;
using UnityEngine;

public class TBoxGift : TActionObject
{
    public BoxPresent box;
    public CameraWebCamRealtimeRT cameraWebUnboxing;
    List<EOrderActions> actions;


    public override void Start()
    {
        base.Start();

        literalName = LocaleManager.getLiteral("regalo");
    }

    public override void ClickedObject(Vector3 world)
    {
        base.ClickedObject(world);
        if (Game.instance.GetEngine().deliverySystem.state == 0)
        {
            List<UICircularMenu.MenuData> items = new List<UICircularMenu.MenuData>();
            var videoMakerPendingPost = Engine.Get().GetMyYoutuberWorkingVideo();
            // The third MenuData argument is true when there is no working video, when it is
            // automatic, or when it is neither recording nor editing.
            var blockOpenAnimationButton = videoMakerPendingPost == null || videoMakerPendingPost.data.Automatic == 1 || (!videoMakerPendingPost.status.Equals(VideoMaker.EState.Recording) && !videoMakerPendingPost.status.Equals(VideoMaker.EState.Editing));
            // It is also true while that video's player manager is idle.
            blockOpenAnimationButton |= (videoMakerPendingPost != null && videoMakerPendingPost.PlayerManager != null && videoMakerPendingPost.PlayerManager.currentStateEnum == EPlayerStates.PS_Idle);

            items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("OA_BoxOpen"), (int)OptionBoxGift.Open, blockOpenAnimationButton));

            if(Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming
                && Game.instance.GetEngine().deliverySystem.currentItem != null
                && Game.instance.GetEngine().deliverySystem.currentItem.type == DeliverySystem.Item.TYPE.GAME
                && Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.Unboxing))
            {
                
                // Unboxing is offered only with no working video, or when that video's status lets
                // a new one be created.
                if (videoMakerPendingPost == null || VideoMaker.CanCreateNewVideo(videoMakerPendingPost.status))
                {
                    items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("video_type_game_unboxing"), (int)OptionBoxGift.Unboxing));
                }
                    
            }

            UISpawner.CreateMenu(world, items.ToArray(), OnActionClicked, this);
        }
    }

    private void OnActionClicked(int index)
    {
        NotClickedObject();
        if (index == -1) { return; }

        if(index == (int)OptionBoxGift.Unboxing)
        {
            // The game id comes from the delivery item currently held, so the video is built for
            // that game.
            int gameID = Game.instance.GetEngine().deliverySystem.currentItem.referenceDataGame;
            DAO.Gaming_game game = GamingGameLibraryDAO.GetGameForID(gameID);

            // Old work is cleared before the new video starts. First the working video is
            // cancelled, then a queued create-video order by its id, then the running order if it
            // is a create-video order.
            Engine.Get().CancelCurrentWorkingVideo(Game.instance.player[0].youtuber.GetID());

            OrderQueue currentActionInQueue = Game.instance.player[0].actionQueue.Find(a => a.order == EOrderActions.OA_CreateVideo);
            if(currentActionInQueue != null)
            {
                Game.instance.player[0].CancelCurrentAction(currentActionInQueue.id);
            }

            if (Game.instance.player[0].currentOrderQueue != null && Game.instance.player[0].currentOrderQueue.order == EOrderActions.OA_CreateVideo)
                Game.instance.player[0].CancelCurrentAction(-1);

            VideoMaker videoMaker = new VideoMakerGaming(VideoMaker.VideoType.Game_Unboxing, (int)(ChannelDAO.getChannel(ChannelDAO.ChannelType.Gaming).Id), Engine.Get().youtuber.GetID(), game);

            Game.instance.GetEngine().videoMaker.Add(videoMaker);
            // The video is registered with the engine and at once moved to its first step, before
            // the order is queued.
            videoMaker.NextStep();


            // The queued order points at this box, whose GetCameraWebcamController returns the
            // unboxing webcam.
            OrderQueue actionUnboxing = new OrderQueue(EOrderActions.OA_CreateVideo, Game.instance.player[0], this);
            actionUnboxing.playerIsActive = true;
            Game.instance.player[0].EnqueueAction(actionUnboxing);

        }

        if(index == (int)OptionBoxGift.Open)
        {
            Game.instance.box.Open();
        }
    }

    public override CameraWebCamRealtimeRT GetCameraWebcamController()
    {
        return cameraWebUnboxing;
    }
}
