/*
 * Holds one queued order for a player state manager: an action type, its target player and object,
 * and payloads for specific actions such as food, friend, talk subject, video id or state data.
 * Every constructor except the parameterless one sets isActive, sets wantedState to PS_None, and
 * then builds uniqueID from engine state, so Game.instance and its engine must exist when they
 * run.
 */
using UnityEngine;

/// <summary>
/// run states and operations queue for TObjects and State Managers
/// </summary>
public class OrderQueue
{
    public EOrderActions order;
    public PlayerStateManager targetPlayer;
    /// <summary>
    /// Only the talk constructor sets this flag.
    /// </summary>
    public bool playerIsActive;
    public TObject targetObject;
    public TObject targetObjectExtra;
    public Vector3 targetPosition;
    public EPlayerStates wantedState;
    public DAO.Friend_data friend;
    public JobData jobData;
    /// <summary>
    /// Set to true by every parameterised constructor; the parameterless one leaves it false.
    /// </summary>
    public bool isActive;

    public PlayerTalkState.ETalkSubject talkSubject;
    /// <summary>
    /// The talk constructor defaults this to 1 and talkSubject to None.
    /// </summary>
    public int talkAdequation;

    public int id;

    public YoutuberController.YoutuberAction exitDoorAction;
    public DAO.Food_data foodToEat;
    /// <summary>
    /// Set only by the two constructors that take a video id.
    /// </summary>
    public int id_youtuber_video;

    public string uniqueID;

    public PlayerHouseCocinaState.StateData cocinaStatedata;
    public PlayerTweetState.StateData tweetStatedata;

    /// <summary>
    /// Leaves uniqueID null and isActive false; the caller fills in the fields.
    /// </summary>
    public OrderQueue()
    {
    }

    public OrderQueue(EOrderActions t, PlayerStateManager _target, TObject _tobj, Vector3 _targetPosition)
    {
        order = t;
        targetPlayer = _target;
        targetObject = _tobj;
        wantedState = EPlayerStates.PS_None;
        targetPosition = _targetPosition;
        isActive = true;

        GenerateUniqueId();
    }

    public OrderQueue(EOrderActions t, PlayerStateManager _target, TObject _tobj)
    {
        order = t;
        targetPlayer = _target;
        targetObject = _tobj;
        wantedState = EPlayerStates.PS_None;
        targetPosition = Vector3.zero;
        isActive = true;

        GenerateUniqueId();
    }

    public OrderQueue(EOrderActions t, PlayerStateManager _target, TObject _tobj, DAO.Food_data _foodToEat)
    {
        order = t;
        targetPlayer = _target;
        targetObject = _tobj;
        wantedState = EPlayerStates.PS_None;
        targetPosition = Vector3.zero;
        isActive = true;
        foodToEat = _foodToEat;

        GenerateUniqueId();
    }

    public OrderQueue(EOrderActions t, PlayerStateManager _target, TObject _tobj, YoutuberController.YoutuberAction _exitDoorAction)
    {
        order = t;
        targetPlayer = _target;
        targetObject = _tobj;
        wantedState = EPlayerStates.PS_None;
        targetPosition = Vector3.zero;
        isActive = true;
        exitDoorAction = _exitDoorAction;

        GenerateUniqueId();
    }

    public OrderQueue(EOrderActions t, PlayerStateManager _target, TObject _tobj, bool _playerisactive, PlayerTalkState.ETalkSubject _talkSubject = PlayerTalkState.ETalkSubject.None, int _talkAdequation = 1)
    {
        order = t;
        targetPlayer = _target;
        targetObject = _tobj;
        wantedState = EPlayerStates.PS_None;
        targetPosition = Vector3.zero;
        isActive = true;
        playerIsActive = _playerisactive;
        talkSubject = _talkSubject;
        talkAdequation = _talkAdequation;

        GenerateUniqueId();
    }

    public OrderQueue(EOrderActions t, PlayerStateManager _target, TObject _tobj, DAO.Friend_data _friend)
    {
        order = t;
        targetPlayer = _target;
        targetObject = _tobj;
        wantedState = EPlayerStates.PS_None;
        targetPosition = Vector3.zero;
        friend = _friend;
        isActive = true;

        GenerateUniqueId();
    }

    /// <summary>
    /// This constructor, the video-id one without an object and the tweet one leave targetPosition
    /// at its default zero.
    /// </summary>
    public OrderQueue(EOrderActions t, PlayerStateManager _target)
    {
        order = t;
        targetPlayer = _target;
        targetObject = null;
        wantedState = EPlayerStates.PS_None;
        isActive = true;

        GenerateUniqueId();
    }

    public OrderQueue(EOrderActions t, PlayerStateManager _target, int _id_youtuber_video)
    {
        order = t;
        targetPlayer = _target;
        targetObject = null;
        wantedState = EPlayerStates.PS_None;
        isActive = true;
        id_youtuber_video = _id_youtuber_video;

        GenerateUniqueId();
    }

    /// <summary>
    /// Order constructor for youtube
    /// </summary>
    /// <param name="t">T.</param>
    /// <param name="_target">Target.</param>
    /// <param name="_tobj">Tobj.</param>
    public OrderQueue(EOrderActions t, PlayerStateManager _target, TObject _tobj, int _id_youtuber_video)
    {
        order = t;
        targetPlayer = _target;
        targetObject = _tobj;
        wantedState = EPlayerStates.PS_None;
        targetPosition = Vector3.zero;
        isActive = true;
        id_youtuber_video = _id_youtuber_video;

        GenerateUniqueId();
    }

    /// <summary>
    /// Targets the desk and moves to its trStart when set, otherwise to the desk's own position.
    /// chefDesk must be non-null.
    /// </summary>
    public OrderQueue(EOrderActions t, PlayerStateManager _target, PlayerHouseCocinaState.StateData _cocinaData, TChefDesk chefDesk)
    {
        order = t;
        targetPlayer = _target;
        cocinaStatedata = _cocinaData;
        wantedState = EPlayerStates.PS_None;
        targetObject = chefDesk;
        targetPosition = chefDesk.trStart != null ? chefDesk.trStart.position : chefDesk.transform.position;
        isActive = true;

        GenerateUniqueId();
    }

    public OrderQueue(EOrderActions t, PlayerStateManager _target, PlayerTweetState.StateData _tweetData)
    {
        order = t;
        targetPlayer = _target;
        tweetStatedata = _tweetData;
        wantedState = EPlayerStates.PS_None;
        isActive = true;

        GenerateUniqueId();
    }

    /// <summary>
    /// Joins youtuber ID, current day and order name: ID 7 on day 3 with an order named X gives
    /// "7_3_X". Orders of the same type for the same youtuber on the same day therefore get equal
    /// IDs, and targetPlayer has no part in it.
    /// </summary>
    public void GenerateUniqueId()
    {
        uniqueID = Game.instance.GetEngine().youtuber.GetID() + "_" + Game.instance.GetEngine().current_day + "_" + order.ToString();

    }

    /// <summary>
    /// Pairs a work entry with a remaining amount.
    /// </summary>
    public class JobData
    {
        public WorkData.Work work;
        public float remaining;
    }
}
