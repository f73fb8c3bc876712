/*
 * Keeps a progress box on screen above a player's character while that player answers a video's
 * comments or writes a tweet. Show or ShowTweet binds the box to a player, and Show also loads the
 * video's comment list. Each frame, CheckData moves the box to the character's head, fills the bar
 * from the player's state percentage and hides the box once the player leaves the matching state.
 * While comments are being answered, a coroutine takes one comment about every three seconds,
 * queues it as a notification and records a hint when the comment carries extra info. When the bar
 * is full, endComments marks the video as replied, returns the player to idle and rolls a buff or
 * debuff for the channel.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DAO;

public class UIBoxComments : MonoBehaviour
{
    /// <summary>
    /// Records whether Show or ShowTweet last set up the box. Callers read it through GetBoxType.
    /// </summary>
    public enum BoxType
    {
        Comments,
        Tweet
    }

    BoxType _boxtype;

    public BoxType GetBoxType
    {
        get { return _boxtype; }
    }

    YoutuberController youtuber;

    public YoutuberController Youtuber
    {
        get { return youtuber; }
    }

    public Image bar;
    public Text nameText;

    public Animator animatorArrow;

    public GameObject container;

    VideoMaker video;

    private PlayerStateManager player;

    /// <summary>
    /// Last screen point used to place the box. The RectTransform is only recomputed when the
    /// projected head position changes.
    /// </summary>
    private Vector3 boxScreenPositioner_Previous = Vector3.zero;


    public GameObject cosmetics;

    public Sprite good;
    public Sprite bad;

    //LOGICA
    private float lastPopupChecked;
    PlayerStateManager playerStudying;


    /// <summary>
    /// Show fills commentslist. videoindex is the cursor into it: getNextComment advances it and
    /// resetCommentcount sets it back to zero.
    /// </summary>
    Video_comments commentslist;
    int videoindex;
    /// <summary>
    /// Set the first time CheckData opens the container. UpdateFloorVisibility keeps the container
    /// closed until then, even when floors match.
    /// </summary>
    private bool init;

    /// <summary>
    /// The container starts hidden. Any EventHideBar event hides the box, and destroys it when
    /// spawned is set.
    /// </summary>
    void Awake()
    {

        container.SetActive(false);
        EventMessagingManager.AddListener<EventHideBar>(EndBar);

    }

    void Start()
    {
        boxScreenPositioner_Previous = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {
        CheckData();
    }
    /// <summary>
    /// When true, Hide destroys the whole GameObject instead of only deactivating it.
    /// </summary>
    public bool spawned;
    /// <summary>
    /// Does not open the container. CheckData opens it once the player is in the computer-use state
    /// with the RespondingComments action.
    /// </summary>
    public void Show(VideoMaker v)
    {
        _boxtype = BoxType.Comments;
        Game.eventSceneChangeFloor += UpdateFloorVisibility;
        nameText.text = LocaleManager.getLiteral("ui_ResponseComents");
        bar.fillAmount = 0;

        video = v;

        player = Game.instance.GetPlayerFromId(video.data.Id_youtuber, true);
        youtuber = player.youtuber;
        commentslist = VideoComments.GetVideoComments(video.data.Id);
    }
    /// <summary>
    /// Unlike Show, this activates the object and container at once and loads no comments, so
    /// CheckData's tweet branch only moves the box and fills the bar.
    /// </summary>
    public void ShowTweet(string literal, PlayerStateManager _player)
    {
        _boxtype = BoxType.Tweet;
        Game.eventSceneChangeFloor += UpdateFloorVisibility;
        nameText.text = LocaleManager.getLiteral("ui_tweet");
        bar.fillAmount = 0;

        player = _player;
        youtuber = player.youtuber;
        container.SetActive(true);
        gameObject.SetActive(true);
    }
    /// <summary>
    /// The `this != null` test uses Unity's overloaded comparison, so a call on a destroyed
    /// component does nothing. The -= pairs with the += in Show and ShowTweet, and removing a
    /// handler that is not subscribed is harmless.
    /// </summary>
    public void Hide()
    {
        if (this != null)
        {
            Game.eventSceneChangeFloor -= UpdateFloorVisibility;
            gameObject.SetActive(false);
            container.SetActive(false);
            if (spawned)
            {
                Destroy(this.gameObject);
            }
        }
    }

    /// <summary>
    /// Disabling the object from outside goes through the same cleanup: the floor event is
    /// unsubscribed and a spawned box is destroyed.
    /// </summary>
    private void OnDisable()
    {
        Hide();
    }
    
    void OnDestroy()
    {
        Game.eventSceneChangeFloor -= UpdateFloorVisibility;
    }

    /// <summary>
    /// Returns comments in list order. It advances videoindex and then returns the element at the
    /// old index, and it returns null once every comment has been handed out. For example, with two
    /// comments the calls return [0], then [1], then null.
    /// </summary>
    public Video_comment getNextComment()
    {
        Debug.Log("numero de comentarios del video:" + commentslist.Count);
        if (videoindex < commentslist.Count)
        {
            videoindex++;
            Debug.Log("indice del video que devolvemos:" + (videoindex - 1) + "   /// " + commentslist[(videoindex - 1)]);
            return commentslist[videoindex - 1];
        }
        return null;
    }
    public void resetCommentcount()
    {
        videoindex = 0;
    }
    /// <summary>
    /// Runs from Update every frame. Nothing happens while the game is loading or before Show or
    /// ShowTweet has set a player and youtuber.
    /// </summary>
    public void CheckData()
    {
        if (Game.instance.loading || player == null || youtuber == null)
            return;

        // Cosmetics are shown only while the active camera is the main camera.
        bool isVisibleTop = Game.instance != null && Game.instance.cameras != null && Game.instance.cameras.GetActiveCamera() == Game.instance.cameras.mainCamera;
        if (!isVisibleTop)
        {
            DisableCosmetic();
        }
        else
        {
            EnableCosmetic();
        }

        // Without biped bones there is nothing to project the box onto, so the rest of the frame
        // is skipped.
        if (youtuber == null || Game.instance.player[0].GetBipedbones() == null)
            return;

        // Comment branch. Both the player state and the youtuber action must match. If either one
        // changes, control falls through to the final else, which hides the box.
        if (player.currentState is PlayerComputerUseState && youtuber.action == YoutuberController.YoutuberAction.RespondingComments)
        {
            // Leaving the house hides the box at once. The check near the end of this branch then
            // also calls endComments in the same frame.
            if (!Loader.IsInHouse())
            {
                Hide();
            }

            //Movemos la caja
            Vector3 point = Vector3.zero;
            if (Game.instance.cameras != null)
            {
                // Projects a point 1.4 units above the character's bones into screen space. That
                // point is converted into world space on the parent rect through the UI camera,
                // then shifted 40 units to the right.
                point = Game.instance.cameras.mainCamera.WorldToScreenPoint(player.GetBipedbones().transform.position + new Vector3(0.0f, 1.4f, 0.0f));
                if (point != boxScreenPositioner_Previous)
                {
                    Vector3 pos;
                    RectTransformUtility.ScreenPointToWorldPointInRectangle(transform.parent as RectTransform, new Vector2(point.x, point.y), UISpawner.myCamera, out pos);
                    (transform as RectTransform).anchoredPosition3D = transform.parent.InverseTransformPoint(pos) + new Vector3(40f, 0f);

                    boxScreenPositioner_Previous = point;
                }
            }

            // On the first active frame the container is opened and init is set.
            // UpdateFloorVisibility may then close it again if the player is on a different floor.
            if (!container.activeSelf)
            {
                container.SetActive(true);
                init = true;
                UpdateFloorVisibility();
            }

            // Used as a 0 to 1 fraction, and Image.fillAmount clamps values outside that range.
            float timelapsed = player.GetstatePercentage();

            bar.fillAmount = timelapsed;
            // The flag ensures only one showComment coroutine runs at a time. The coroutine clears
            // the flag after each pass, so a new comment starts about every three seconds while
            // this state lasts.
            if(showingcomment == false)
            {
                showingcomment = true;
                StartCoroutine("showComment");
            }

            // A full bar ends the session. For example, a percentage of 1.0 triggers endComments,
            // which restores idle and hides the box.
            if (timelapsed >= 1 || !Loader.IsInHouse())
            {
                endComments();
            }

        }

        else if (player.currentState is PlayerTweetState && youtuber.action == YoutuberController.YoutuberAction.Tweeting)
        {
            //Movemos la caja
            Vector3 point = Vector3.zero;
            if (Game.instance.cameras != null)
            {
                // Same placement as the comment branch, but 1.1 units up. This branch never calls
                // endComments; the box closes through the final else once the tweet state ends.
                point = Game.instance.cameras.mainCamera.WorldToScreenPoint(player.GetBipedbones().transform.position + new Vector3(0.0f, 1.1f, 0.0f));
                if (point != boxScreenPositioner_Previous)
                {
                    Vector3 pos;
                    RectTransformUtility.ScreenPointToWorldPointInRectangle(transform.parent as RectTransform, new Vector2(point.x, point.y), UISpawner.myCamera, out pos);
                    (transform as RectTransform).anchoredPosition3D = transform.parent.InverseTransformPoint(pos) + new Vector3(40f, 0f);

                    boxScreenPositioner_Previous = point;
                }
            }

            if (!container.activeSelf)
            {
                container.SetActive(true);
                init = true;
                UpdateFloorVisibility();
            }

            float timelapsed = player.GetstatePercentage();
            bar.fillAmount = timelapsed;
        }

        else
        {
            // Any other state closes an open box.
            if (container.activeSelf)
                Hide();
        }
    }

    bool showingcomment;
    /// <summary>
    /// Waits three seconds, then takes the next comment. The notification is built inside the
    /// GetPhoto callback, so it is queued whenever that callback runs, possibly after
    /// showingcomment has already been cleared.
    /// </summary>
    IEnumerator showComment()
    {
        yield return new WaitForSeconds(3);

        Video_comment comment = getNextComment();

        if (comment != null)
        {
            Game.instance.youtubeGen.GetPhoto(YoutuberDAO.GetYoutuberController(comment.Id_user), (Sprite s, UnityEngine.Object res) =>
            {
                var data = new UINotification.Data(UINotification.EType.COMMENT_ALERT);

                Dictionary<string, string> replacements = new Dictionary<string, string>();
                replacements.Add("param1", comment.Param1);
                replacements.Add("param2", comment.Param2);
                replacements.Add("param3", comment.Param3);
                // The title is set only when a youtuber entry exists for the commenter; otherwise
                // the Data default is kept.
                if(DAO.DAOExcel.Youtuber.getByid(comment.Id_user) != null)
                {
                    data.title = DAO.DAOExcel.Youtuber.getByid(comment.Id_user).Name;
                }
                // The comment text is a localization key, with param1 to param3 substituted from
                // the comment.
                data.des = LocaleManager.getLiteral(comment.Comment, replacements);
                data.sprite = s;

                // Karma above zero marks the comment as good; zero or negative marks it as bad.
                if (comment.Karma > 0)
                {
                    data.good_comment = true;
                }else
                {
                    data.good_comment = false;
                }

                UIController.instance.uiNotificationsManager.EnqueueNotification(data);

                // Only comments whose Extra_info is not the name of the None member reach Anotar.
                if (comment.Extra_info != VideoComments.CommentExtraInfoType.None.ToString())
                {
                    Anotar(comment);
                }
            });

           

        }
        showingcomment = false;
    }
    /// <summary>
    /// Compares Extra_info with enum member names. The three adequation kinds record Item hints
    /// from the current video's data. Any other name is parsed into the enum and stored as a Video
    /// hint, with the comment's karma as the value. A name that is not in the enum makes Enum.Parse
    /// throw, and the exception is logged.
    /// </summary>
    public void Anotar(Video_comment videoComment) {
        Debug.Log("ANOTAMOS");
        if (videoComment.Extra_info == VideoComments.CommentExtraInfoType.InstrumentGenreAdecuation.ToString())
        {
            // The instrument comes from Extra_id2. If it is missing, the method returns without
            // recording a hint.
            var inst = InstrumentDAO.GetInstrument(video.data.Extra_id2);
            if (inst == null)
                return;

            ChannelDAO.addHint((int) inst.Id, (int) video.data.Extra_id3, UICommentBox.CommentHintType.Item);
        }
        else
             if (videoComment.Extra_info == VideoComments.CommentExtraInfoType.Utensilio1GastronomiaAdecuation.ToString())
        {
            // Utensil 1 is looked up from Extra_id2 and paired with the gastronomy of the recipe
            // in Extra_id.
            var rc = CocinaLibraryDAO.GetRecetaForID(video.data.Extra_id);
            var utl = UtensilioDAO.GetById(video.data.Extra_id2);
          
            ChannelDAO.addHint((int)utl.Id_family, (int)rc.Id_gastronomia, UICommentBox.CommentHintType.Item);
        }

        else
        if (videoComment.Extra_info == VideoComments.CommentExtraInfoType.Utensilio2GastronomiaAdecuation.ToString())
        {
            // Utensil 2 is looked up from Extra_id3 instead; the recipe lookup is the same as
            // above.
            var utl = UtensilioDAO.GetById(video.data.Extra_id3);
            var rc = CocinaLibraryDAO.GetRecetaForID(video.data.Extra_id);

            ChannelDAO.addHint((int)utl.Id_family, (int)rc.Id_gastronomia, UICommentBox.CommentHintType.Item);
        }

        else
        {
            try
            {
                var enumc = (VideoComments.CommentExtraInfoType)Enum.Parse(typeof(VideoComments.CommentExtraInfoType), videoComment.Extra_info);
                ChannelDAO.addHint((int)enumc, videoComment.Karma, UICommentBox.CommentHintType.Video);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
      }

    /// <summary>
    /// The guard returns when video is null, which is the case for a box set up only by ShowTweet.
    /// </summary>
    public void endComments()
    {
        if (Game.instance.loading || player == null || youtuber == null || video == null)
            return;

        // Marks the video as having its comments replied to.
        video.data.Reply_comments = 1;
        var c = ChannelDAO.getChannel();
        if (c != null)
        {
            ChannelDAO.UpdateMoral(c, MoralSystemDAO.Action.response);
        }
        

        // The current action is cancelled before the state is switched to idle, and the youtuber's
        // action is reset to match. Without the reset, CheckData's branch conditions would no
        // longer agree with the state.
        player.currentState.manager.CancelCurrentAction();
        player.currentState.manager.ChangeState(EPlayerStates.PS_Idle);
        youtuber.setAction(YoutuberController.YoutuberAction.Idle);

        calcBufs();
        calcAdquisition();

        Hide();

    }

    public void calcAdquisition()
    {
    }
    /// <summary>
    /// The bonus chance equals moral clamped to the range [min, max], compared with a roll from 0
    /// to 99. For example, with min 20 and max 80: moral 10 gives a 20% chance, moral 50 gives 50%,
    /// and moral 90 gives 80%.
    /// </summary>
    public void calcBufs()
    {
        float moral = ChannelDAO.average_status;


        var min = DAO.DAOExcel.Game_balance.comment_report_bonus_chance_min.Value;
        var max = DAO.DAOExcel.Game_balance.comment_report_bonus_chance_max.Value;


        var inc_min = DAO.DAOExcel.Game_balance.comment_report_discover_adeq.Value;
        var inc_max = DAO.DAOExcel.Game_balance.comment_report_discover_adeq_inc.Value;


        int randomchance = UnityEngine.Random.Range(0, 100);
        bool isBonus = false;

        if (moral < min)
        {
            if (randomchance < min)
            {
                isBonus = true;
            }
        }
        else
            if (moral < max)
        {
            if (randomchance < moral)
            {
                isBonus = true;
            }
        }
        else
        {
            if (randomchance < max)
            {
                isBonus = true;
            }
        }


        var channel = ChannelDAO.getChannel();
        if (isBonus == true)
        {
            Debug.Log("DAme un bufo colega");
            //nos da un bufo
            var b = DAO.DAOExcel.Game_balance.comment_report_bonus_buff.Value;
            var d = DAO.DAOExcel.Game_balance.comment_report_bonus_time_seconds.Value;

            // Replaces any current modifier and duration instead of adding to them.
            channel.Bufmodificator = b;
            channel.Bufduration = d;


        }
        else
        {
            Debug.Log("DAme un DEbufo colega");
            var b = DAO.DAOExcel.Game_balance.comment_report_bonus_debuff.Value;
            var d = DAO.DAOExcel.Game_balance.comment_report_bonus_time_seconds.Value;

            // A debuff is stored as the negated configured value, with the same duration as a
            // buff.
            channel.Bufmodificator = -b;
            channel.Bufduration = d;

        }


        // Broadcasts the new duration and modifier to listeners.
        EventBufChange eventData = new EventBufChange(channel.Bufduration, channel.Bufmodificator);
        EventMessagingManager.TriggerEvent(eventData);

    }

    private void EndBar(EventHideBar e)
    {
        Hide();
    }
    /// <summary>
    /// Cosmetics are toggled only when their state actually differs.
    /// </summary>
    private void EnableCosmetic()
    {
        if (cosmetics && !cosmetics.activeSelf)
            cosmetics.SetActive(true);
    }

    private void DisableCosmetic()
    {
        if (cosmetics && cosmetics.activeSelf)
            cosmetics.SetActive(false);
    }
    /// <summary>
    /// Runs on every floor change. The container is shown only after init is set and while the
    /// player's floor matches the active floor.
    /// </summary>
    void UpdateFloorVisibility()
    {
        if (init && Game.instance.currentActiveFloor == player.currentFloor)
            container.SetActive(true);
        else
            container.SetActive(false);
    }
}
