/*
 * Tracks one event's scoring for a youtuber and turns it into experience. SetEvent loads the event
 * data and avatar, resets state through Init, and fixes the dresscode score from the worn pieces.
 * Later relation and promotion actions add to their running scores. GetTotalExpGained combines all
 * three scores into one experience total, and each action pays out only the rise in that total,
 * through an FX callback. Friends met and comments are gathered per event and cleared by Init.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EventController  {
    //  Score
    private const int SCORE_DRESSCODE_TORSO = 40;
    private const int SCORE_DRESSCODE_LEGS = 40;
    private const int SCORE_DRESSCODE_SHOES = 10;
    private const int SCORE_DRESSCODE_OTHERS = 10;
    private const int SCORE_RELATION_ASKDATE = 2;
    private const int SCORE_RELATION_TALK = 1;
    private const int SCORE_RELATION_DANCE = 1;
    private const int SCORE_RELATION_FLIRT = 3;
    private const int SCORE_RELATION_KISS = 4;
    private const int SCORE_RELATION_GIFT = 3;
    private const int SCORE_RELATION_ASKRELATION = 3;
    private const int SCORE_RELATION_ASKENGAGE = 4;
    private const int SCORE_RELATION_POSTPHOTO = 3;
    private const int SCORE_RELATION_SUPERKISS = 5;
    private const int SCORE_PROMOTION_TALKGAME = 1;
    private const int SCORE_PROMOTION_TALKPLAT = 2;
    private const int SCORE_PROMOTION_TALKCHANNEL = 5;
    /// <summary>
    /// Event being scored; GetTotalExpGained returns 0 while it or currentEventData is null.
    /// </summary>
    DAO.Event currentEvent;
    public DAO.Event_data currentEventData;
    DAO.Youtuber youtuber;
    AvatarData youtuberAvatar;
    int score_relation;
    int score_promotion;
    public int score_desscode;
    /// <summary>
    /// Experience for the dresscode alone, fixed in SetEvent and paid out later by
    /// AddDresscodeScore.
    /// </summary>
    int expForDresscode;
    /// <summary>
    /// Not used below; Init clears it with the other per-event collections.
    /// </summary>
    public Dictionary<int, int> dictTalks;
    List<int> newFriends;
    List<MessageData> comments;

	public EventController () {
        dictTalks = new Dictionary<int, int>();
        newFriends = new List<int>();
        comments = new List<MessageData>();
	}

    /// <summary>
    /// Notifies PlayerStateManager only the first time an id is seen since the last Init, so
    /// meeting the same person again in an event is not counted twice.
    /// </summary>
    public void AddNewFriend(int y)
    {
        if (newFriends.Contains(y))
            return;

        PlayerStateManager.OnEvent_MetWithSomeone(y);

        newFriends.Add(y);
    }

    /// <summary>
    /// Resets the per-event scores and collections. SetEvent calls it, so each new event starts
    /// from zero; expForDresscode is not cleared here but is recomputed by SetEvent.
    /// </summary>
    public void Init()
    {
        score_relation = 0;
        score_promotion = 0;
        score_desscode = 0;

        newFriends.Clear();
        comments.Clear();
        dictTalks.Clear();
    }

    public class MessageData
    {
        public string text;
        public int youtuber_id;

        public MessageData(string _text, int _youtuber_id)
        {
            text = _text;
            youtuber_id = _youtuber_id;
        }
    }

    public MessageData[] GetComments()
    {
        return comments.ToArray();
    }

    /// <summary>
    /// Duplicates are detected by text alone, so the same message from a second youtuber is
    /// dropped.
    /// </summary>
    public void AddComment(string msg, int youtuber_id)
    {
        if (comments.Find(c => c.text == msg) != null) return;

        comments.Add(new MessageData(msg,youtuber_id));
    }


    public int[] GetNewFriends()
    {
        return newFriends.ToArray();
    }

    public DAO.Event GetEvent()
    {
        return currentEvent;
    }

    /// <summary>
    /// The avatar and event data must be loaded before the dresscode parts are scored, because
    /// GetScoreDresscodePart reads both.
    /// </summary>
    public void SetEvent(DAO.Event _event, DAO.Youtuber _youtuber)
    {
        currentEvent = _event;        
        youtuber = _youtuber;
        youtuberAvatar = YoutuberDAO.GetYoutuberController((int)youtuber.Id).avatar;
        currentEventData = EventDAO.GetEventData((int)currentEvent.Id_event);
        Init();

        //  Calcultar valor del DRESSCODE.
        float _valueT = GetScoreDresscodePart(CustomizerDAO.ClothType.torso);
        float _valueL = GetScoreDresscodePart(CustomizerDAO.ClothType.legs);
        float _valueShoes = GetScoreDresscodePart(CustomizerDAO.ClothType.shoes);
        float _valueOthers = GetScoreDresscodePart(CustomizerDAO.ClothType.hat) + GetScoreDresscodePart(CustomizerDAO.ClothType.piercing) + GetScoreDresscodePart(CustomizerDAO.ClothType.glasses) + GetScoreDresscodePart(CustomizerDAO.ClothType.neck);
        // With the ActividadConEstilo progress element the dresscode score is doubled.
        int _progressMethodMult = 1;
        if (Game.instance.GetEngine().progress.CheckProgressElement(ProgressController.ProgressElement.ActividadConEstilo))
        {
            _progressMethodMult = 2;
        }
        Debug.Log("dresscodeTorsoScore=" + _valueT);
        Debug.Log("dresscodeLegsScore=" + _valueL);
        Debug.Log("dresscodeShoesScore=" + _valueShoes);
        Debug.Log("dresscodeOtherScore=" + _valueOthers);
        Debug.Log("dc=" + (_valueT + _valueL + _valueShoes + _valueOthers));
        // Parts sum to at most 40 + 40 + 10 + 4 × 2.5 = 100, or 200 when doubled; FloorToInt drops
        // the fraction that the 2.5 parts can leave, e.g. 40 + 40 + 2.5 = 82.5 becomes 82.
        score_desscode = Mathf.FloorToInt((_valueT + _valueL + _valueShoes + _valueOthers) * _progressMethodMult);
        currentEvent.Dress_score = score_desscode;
        Debug.Log("dc score=" + score_desscode);
        // Called right after Init, while relation and promotion scores are 0, so this total is the
        // dresscode share only.
        expForDresscode = GetTotalExpGained();
        Debug.Log("dc exp=" + expForDresscode);
    }

    /// <summary>
    /// Fame_max is scaled by each weight taken as a percentage and by each score's clamped progress
    /// toward its goal; once a goal is reached, further score in that category adds nothing.
    /// Example: Fame_max 100, Weight_promotion 30, Goal_promotion 10 and score_promotion 5 give 100
    /// × 0.3 × 0.5 = 15. The int cast truncates the sum.
    /// </summary>
    public int GetTotalExpGained()
    {
        if (currentEvent == null || currentEventData == null) return 0;
        return (int)(currentEventData.Fame_max * 
            (((float)currentEventData.Weight_dresscode / 100.0f) * Mathf.Clamp01(score_desscode / (float)currentEventData.Goal_relation) +
             ((float)currentEventData.Weight_relation / 100.0f) * Mathf.Clamp01(score_relation / (float)currentEventData.Goal_relation) +
             ((float)currentEventData.Weight_promotion / 100.0f) * Mathf.Clamp01(score_promotion / (float)currentEventData.Goal_promotion)
            )
        );
    }

    /// <summary>
    /// Grants the dresscode experience with an FX spawned 0.6 units above the first player's
    /// BipedBones; the experience is added only when the FX callback runs. Each call pays again, as
    /// expForDresscode is not cleared here.
    /// </summary>
    public void AddDresscodeScore()
    {
        if (expForDresscode > 0)
        {
            UISpawner.StartExpFX(Game.instance.player[0].gameObject.GetComponentInChildren<BipedBones>().transform.position + Vector3.up * 0.6f, delegate
            {
                Game.instance.GetEngine().youtuber.AddMainExp(expForDresscode);
            }, YoutubersEnums.FXType.xp, null, false);
        }
        return;
    }

    /// <summary>
    /// Topics other than Game, Platform and Channel return without changing anything.
    /// </summary>
    public void AddPromotionScore(PlayerTalkState.ETalkSubject talkSubject)
    {
        int pScore = 0;

        if(talkSubject == PlayerTalkState.ETalkSubject.Game)
        {
            pScore = SCORE_PROMOTION_TALKGAME;
        }else if(talkSubject == PlayerTalkState.ETalkSubject.Platform)
        {
            pScore = SCORE_PROMOTION_TALKPLAT;
        }else if(talkSubject == PlayerTalkState.ETalkSubject.Channel)
        {
            pScore = SCORE_PROMOTION_TALKCHANNEL;
        }else
        {
            return;
        }

        // Only the rise in the total is paid. Because totals are truncated, a small score gain can
        // yield no experience now and be paid by a later gain; at or past the goal the rise is 0
        // and no FX is shown.
        int lastExp = GetTotalExpGained();
        score_promotion += pScore;
        int currentExp = GetTotalExpGained();
        if(currentExp - lastExp > 0)
        {
            UISpawner.StartExpFX(Game.instance.player[0].gameObject.GetComponentInChildren<BipedBones>().transform.position + Vector3.up * 0.6f, delegate
            {
                Game.instance.GetEngine().youtuber.AddMainExp(currentExp - lastExp);
            }, YoutubersEnums.FXType.xp, null, false);
        }
    }

    /// <summary>
    /// An action with no listed score leaves returnValue at 0, so the totals before and after match
    /// and nothing is paid.
    /// </summary>
    public void AddRelationAction(FriendData.EFriendActions _action)
    {
        int returnValue = 0;
        if (_action == FriendData.EFriendActions.AskDate)
        {
            returnValue = SCORE_RELATION_ASKDATE;
        }
        else if (_action == FriendData.EFriendActions.Talk)
        {
            returnValue = SCORE_RELATION_TALK;
        }
        else if (_action == FriendData.EFriendActions.Dance)
        {
            returnValue = SCORE_RELATION_DANCE;
        }
        else if (_action == FriendData.EFriendActions.Flirt)
        {
            returnValue = SCORE_RELATION_FLIRT;
        }
        else if (_action == FriendData.EFriendActions.Kiss)
        {
            returnValue = SCORE_RELATION_KISS;
        }
        else if (_action == FriendData.EFriendActions.Gift)
        {
            returnValue = SCORE_RELATION_GIFT;
        }
        else if (_action == FriendData.EFriendActions.AskSeriousRelation)
        {
            returnValue = SCORE_RELATION_ASKRELATION;
        }
        else if (_action == FriendData.EFriendActions.AskEngage)
        {
            returnValue = SCORE_RELATION_ASKENGAGE;
        }
        else if (_action == FriendData.EFriendActions.PostPhoto)
        {
            returnValue = SCORE_RELATION_POSTPHOTO;
        }
        else if (_action == FriendData.EFriendActions.SuperKiss)
        {
            returnValue = SCORE_RELATION_SUPERKISS;
        }

        // Same before-and-after pattern as promotion: the experience granted is the rise in the
        // overall total caused by this action's score.
        int lastExp = GetTotalExpGained();
        score_relation += returnValue;
        int currentExp = GetTotalExpGained();
        if (currentExp - lastExp > 0)
        {
            UISpawner.StartExpFX(Game.instance.player[0].gameObject.GetComponentInChildren<BipedBones>().transform.position + Vector3.up * 0.6f, delegate
            {
                Game.instance.GetEngine().youtuber.AddMainExp(currentExp-lastExp);
            }, YoutubersEnums.FXType.xp, null, false);
        }
    }

    /// <summary>
    /// A missing piece scores full only when the event sets no dresscode and no colour; a piece
    /// whose cloth is not found always scores full.
    /// </summary>
    private float GetScoreDresscodePart(CustomizerDAO.ClothType _type)
    {
        DAO.Avatar_piece _avatarPiece = youtuberAvatar.GetPiece(_type);

        if(_avatarPiece == null)
        {
            if(currentEventData.Dresscode == 0 && currentEventData.Dresscode_color == 0)
            {
                return GetDresscodeScoreConstant(_type);
            }else
            {
                return 0;
            }
        }

        DAO.Cloth_item _startcloth = ClothDAO.GetClothByPiece(_avatarPiece, (int)youtuberAvatar.sex);

        if (_startcloth == null)
        {
            return GetDresscodeScoreConstant(_type);
        }

        // A value of 0 in the event data accepts any style or colour, so both checks must pass for
        // the part's score.
        if (currentEventData.Dresscode == _startcloth.Dresscode || currentEventData.Dresscode == 0)
        {
            if(currentEventData.Dresscode_color == _startcloth.Dresscode_color || currentEventData.Dresscode_color == 0)
            {
                return GetDresscodeScoreConstant(_type);
            }
        }
        return 0;
    }

    private float GetDresscodeScoreConstant(CustomizerDAO.ClothType _type)
    {
        if(_type == CustomizerDAO.ClothType.torso)
        {
            return SCORE_DRESSCODE_TORSO;
        }else if(_type == CustomizerDAO.ClothType.legs)
        {
            return SCORE_DRESSCODE_LEGS;
        }else if(_type == CustomizerDAO.ClothType.shoes)
        {
            return SCORE_DRESSCODE_SHOES;
        }else if (_type == CustomizerDAO.ClothType.hat || _type == CustomizerDAO.ClothType.piercing || _type == CustomizerDAO.ClothType.glasses || _type == CustomizerDAO.ClothType.neck)
        {
            // The four accessory slots share SCORE_DRESSCODE_OTHERS, 2.5 each, so wearing all four
            // matching gives the full 10.
            return SCORE_DRESSCODE_OTHERS / 4.0f;
        }
        // Any other cloth type adds nothing to the dresscode score.
        return 0.0f;
    }
}
