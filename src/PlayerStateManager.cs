/*
 * Drives one character in the scene by combining an animator fan-out, a table of state objects
 * keyed by EPlayerStates, and a small order queue. Callers hand work to EnqueueAction, which
 * rejects duplicate or conflicting OrderQueue requests and stamps each accepted one with an id
 * from a static counter that every instance shares. Each Update frame derives the animation speed
 * from the engine's day length and hides the character on upper floors. It also treats the current
 * order as finished once the root animator is idle again, then lets CheckQueue promote the first
 * active queued order into currentOrder, currentOrderQueue, a wanted state and a currentAction.
 * Initialize has to run before the queue and state methods are used, because it creates the state
 * table, the queue list and the bone colliders. The Pause, Resume and Cancel methods flip isActive
 * on orders or clear the running one, and raise per-instance events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using DAO;

public class PlayerStateManager : MonoBehaviour, IPausable
{
    [HideInInspector]
    public List<PlayerTalkState.ETalkSubject> subs;
    /// <summary>
    /// Backing field that can be set in the inspector; when it is left empty, the
    /// root_animator_player getter fills it on first use and keeps it.
    /// </summary>
    public Animator _root_animator_player;

    /// <summary>
    /// Resolves the body Animator in two steps. It first tries a direct child named "root_smr",
    /// then scans every descendant, inactive ones included, and takes the first with that exact
    /// name. The Animator on that object is cached only when the object is found, so a miss returns
    /// null and the search runs again on the next call. Update stops for the frame while this is
    /// null.
    /// </summary>
    public Animator root_animator_player
    {
        get
        {
            if (_root_animator_player == null)
            {
                var child = transform.Find("root_smr");
                if (child == null)
                {
                    // Passing true includes inactive objects, and GetComponentsInChildren also
                    // returns this object's own Transform, so the root's name is compared too.
                    Transform[] components = this.GetComponentsInChildren<Transform>(true);
                    if (components != null)
                    {
                        for (int i = 0; i < components.Length; i++)
                        {
                            if (components[i].name == "root_smr")
                            {
                                child = components[i];
                                break;
                            }
                        }
                    }
                }

                if (child != null)
                    _root_animator_player = child.gameObject.GetComponent<Animator>();
            }
            return _root_animator_player;
        }
    }


    private Animator _animator;
    /// <summary>
    /// Cache for animatorExpression, filled lazily and never reset in this class.
    /// </summary>
    private Animator _animatorExpression;
    /// <summary>
    /// Cache for animatorParts; it is built once, so Animators added under the character later are
    /// not picked up.
    /// </summary>
    private Animator[] _animatorParts;

    /// <summary>
    /// Looks for BipedBones only under the first child transform and takes the Animator on its eye
    /// bone. Like the root getter, it caches only a non-null result, so a character without an eye
    /// bone repeats the lookup each time Update reads this property.
    /// </summary>
    public Animator animatorExpression
    {
        get
        {
            if (_animatorExpression == null)
            {
                Transform child = transform.GetChild(0);
                // The bool cast uses Unity's object truthiness, which is also false for a
                // destroyed Transform, not just a null reference.
                if ((bool)child)
                {
                    var bip = child.GetComponentInChildren<BipedBones>();
                    if (bip != null)
                    {
                        if ((bool)bip.eyeBone)
                        {

                            _animatorExpression = bip.eyeBone.GetComponent<Animator>();
                        }
                    }
                }
            }

            return _animatorExpression;
        }
    }

    public Animator[] animatorParts
    {
        get
        {
            if (_animatorParts == null)
            {
                List<Animator> _tmp = new List<Animator>();
                Animator[] animatorComponents = GetComponentsInChildren<Animator>();

                for (int i = 0; i < animatorComponents.Length; i++)
                {
                    if (animatorComponents[i].gameObject.name != "emoticon" &&
                        animatorComponents[i].gameObject.name != "bubble" &&
                        animatorComponents[i].gameObject.name != "root_smr")
                    {
                        _tmp.Add(animatorComponents[i]);
                    }
                }

                _tmp.Add(root_animator_player);

                _animatorParts = _tmp.ToArray();
            }

            return _animatorParts;
        }
    }

    /// <summary>
    /// Only gates the broadcasts on a null parts array; the key string appears only in the error
    /// message.
    /// </summary>
    public bool CheckAnimatorState(string key)
    {
        if (animatorParts == null)
        {
            Debug.LogError("CheckAnimatorState, animator parts is null (" + key + ")");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Sends the same trigger to every animator part. Initialize sets logWarnings to false on each
    /// part, so parts whose controller lacks this parameter do not log warnings.
    /// </summary>
    public void AnimatorSetTrigger(string trigger)
    {
        if (!CheckAnimatorState("speed")) return;
        for (int i = 0; i < animatorParts.Length; i++)
        {
            if (animatorParts[i] != null)
                animatorParts[i].SetTrigger(trigger);
        }
    }

    /// <summary>
    /// Update calls this every frame with a value already clamped to 0–3, so any speed set
    /// elsewhere is overwritten on the next frame.
    /// </summary>
    public void SetAnimatorSpeed(float _speed)
    {
        if (!CheckAnimatorState("speed"))
            return;

        for (int i = 0; i < animatorParts.Length; i++)
        {
            if (animatorParts[i] != null)
                animatorParts[i].speed = _speed;
        }
    }

    public void AnimatorSetBool(string key, bool value)
    {
        if (!CheckAnimatorState(key)) return;
        for (int i = 0; i < animatorParts.Length; i++)
        {
            if (animatorParts[i] != null)
                animatorParts[i].SetBool(key, value);
        }
    }

    public void AnimatorSetInteger(string key, int value)
    {
        if (!CheckAnimatorState(key)) return;
        for (int i = 0; i < animatorParts.Length; i++)
        {
            if (animatorParts[i] != null)
                animatorParts[i].SetInteger(key, value);
        }
    }

    public void AnimatorSetFloat(string key, float value)
    {
        if (!CheckAnimatorState(key)) return;
        for (int i = 0; i < animatorParts.Length; i++)
        {
            if (animatorParts[i] != null)
                animatorParts[i].SetFloat(key, value);
        }
    }

    /// <summary>
    /// Plays the state only on parts that are initialized and contain a state with this name's hash
    /// on the given layer, so parts with different controllers are skipped rather than asked to
    /// play a missing state. nt is the normalized start time passed to Animator.Play.
    /// </summary>
    public void AnimatorPlay(string anim, int layer = 0, float nt = 0)
    {
        if (!CheckAnimatorState(anim.ToString()))
            return;

        for (int i = 0; i < animatorParts.Length; i++)
        {
            if (animatorParts[i] != null)
            {
                if (animatorParts[i].isInitialized && animatorParts[i].HasState(layer, Animator.StringToHash(anim)))
                    animatorParts[i].Play(anim, layer, nt);
            }
        }
    }

    /// <summary>
    /// Same as the string overload, but anim is already a state hash as produced by
    /// Animator.StringToHash; ToString is used only for the log message.
    /// </summary>
    public void AnimatorPlay(int anim, int layer = 0, float nt = 0)
    {
        if (!CheckAnimatorState(anim.ToString()))
            return;

        for (int i = 0; i < animatorParts.Length; i++)
        {
            if (animatorParts[i] != null && animatorParts[i].isInitialized)
            {
                if (animatorParts[i].HasState(layer, anim))
                {
                    if (animatorParts[i] != null)
                        animatorParts[i].Play(anim, layer, nt);
                }
            }
        }
    }

    /// <summary>
    /// Clears a pending trigger on every part so it cannot fire later; CancelCurrentAction uses
    /// this for the freezer triggers before firing "freezer_out" itself.
    /// </summary>
    public void AnimatorResetTrigger(string trigger)
    {
        if (!CheckAnimatorState(trigger)) return;
        for (int i = 0; i < animatorParts.Length; i++)
        {
            if (animatorParts[i] != null)
                animatorParts[i].ResetTrigger(trigger);
        }
    }

    /// <summary>
    /// Fires "hurra" only when layer 0 of the root animator is in a state tagged "idle"; otherwise
    /// the call does nothing. It also assumes the root animator was found.
    /// </summary>
    public void TriggerCelebrateLevel()
    {
        if (root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("idle"))
            AnimatorSetTrigger("hurra");
    }

    public void TriggerCelebrateDone()
    {
        AnimatorSetTrigger("targetdone");
    }

    public void TriggerLevel()
    {
        AnimatorSetTrigger("levelup");
    }

    /// <summary>
    /// These events are static, so one subscription hears the raise from every character. They are
    /// raised through the static OnEvent_ methods near the end of the class, and each enabled
    /// instance subscribes to the minigame score event in OnEnable.
    /// </summary>
    public static event Action<int> event_MetWithSomeone;
    public static event Action<int> event_AskedDate;
    public static event Action<int> event_IncreaseToFriend;
    public static event Action<int> event_MinigameCompleteWithScore;
    public static event Action<int> event_IncreasedRelation;
    public static event Action<int> event_TalkedWith;
    public static event Action<int> event_DancedWith;
    public static event Action event_startedMinigame;

    /// <summary>
    /// True when the character is neither a friend nor a collaborator; CheckQueue uses it to clear
    /// the store flag only for this character.
    /// </summary>
    public bool IsMainPlayer
    {
        get
        {
            return !isFriend && !isCollaborator;
        }
    }

    #region initial_configuration

    #region data

    //HEADER STATES
    [Header("States")]
    public EPlayerStates initialStateEnum = EPlayerStates.PS_Idle;

    //HEADER ORDER
    [Header("Order")]
    public EOrderActions currentOrder = EOrderActions.OA_None;

    //HEADER ACTION
    [Header("Action")]
    public EPlayerActions _currentAction = EPlayerActions.PA_None;
    /// <summary>
    /// The setter copies the old value into lastAction on every assignment, even when the value
    /// does not change. Setting PA_Goto twice in a row therefore leaves lastAction at PA_Goto.
    /// </summary>
    public EPlayerActions currentAction
    {
        get
        {
            return _currentAction;
        }

        set
        {
            lastAction = _currentAction;
            _currentAction = value;
        }

    }
    /// <summary>
    /// Cleared by CancelCurrentAction when a vlog or a video-creation order is cancelled; nothing
    /// in this class sets it to true.
    /// </summary>
    public bool hasDoneVlog;
    public EPlayerActions lastAction;

    //HEADER STATE
    public EPlayerStates currentStateEnum;
    /// <summary>
    /// Written by ChangeState just before currentStateEnum changes.
    /// </summary>
    public EPlayerStates previousStateEnum;

    public const float defaultSpeed = 1.54f;

    //HEADER REFERENCES
    [Header("References")]
    public bool autoInit = false;
    /// <summary>
    /// ChangeState and Update both dereference its NavMesh agent, so it must be assigned before
    /// Initialize runs.
    /// </summary>
    public CharacterMoveTo chrMoveto;
    public PlayerCustomizer customizer;
    public UIBubble uiBubble;
    public GameObject goLevelUp;
    public CameraWebCamRealtimeRT cameraWebVlog;
    public CameraWebCamRealtimeRT cameraWebUnboxing;
    public CameraWebCamRealtimeRT cameraWebInterview;

    //HEADER DATA
    [Header("Data")]
    public Vector3 gotoPosition;
    /// <summary>
    /// Overwritten from the current order at the end of CheckQueue, and from the order in the
    /// OA_Eat case for other characters.
    /// </summary>
    public PlayerStateManager targetPlayer;
    /// <summary>
    /// Raised by GoTo and by the OA_WalkTo case of CheckQueue; nothing in this class lowers it
    /// again.
    /// </summary>
    public bool didUpdateGoToPosition;
    public bool isFriend;
    public bool isCollaborator;
    public YoutuberController youtuber;
    /// <summary>
    /// Defaults to -1, and the autoInit path in Update also initializes with -1, so such a
    /// character never matches the engine's youtuber id.
    /// </summary>
    public int youtuberID = -1;
    /// <summary>
    /// Pushed to the "hasDrink" animator bool every frame by Update, so GiveDrink and DisposeDrink
    /// change the pose on the next frame.
    /// </summary>
    public bool hasDrink;



    #region  Prefabs
    public GameObject goDrink;
    public GameObject goMicro;
    /// <summary>
    /// A non-null value means the sign is showing; ShowAlertSign fetches one only when this is
    /// null, and HideAlertSign nulls it again.
    /// </summary>
    public GameObject goAlertSign;
    public Transform goInstrument;
    
    #endregion

    #region  Externals Anchors
    public Transform HookExtern1;
    public Transform HookExtern2;
    public Transform HookExtern3;
    public Transform HookExtern4;
    public Transform HookExtern5;
    public Transform HookExtern6;
    #endregion

    #endregion

    public Transform goToTransform;
    /// <summary>
    /// The order being executed. It is cleared to null when Update finishes the order or when it is
    /// cancelled, and CheckQueue sets it from the first active queued order.
    /// </summary>
    public OrderQueue _currentOrderQueue;
    public OrderQueue currentOrderQueue
    {
        get
        {
            return _currentOrderQueue;
        }
        set
        {
            if (_currentOrderQueue != null && value == null)
            {
            }

            _currentOrderQueue = value;
        }
    }

    public PlayerSoundManager soundManager;



    public TObject currentObject;
    /// <summary>
    /// Compared with Game.instance.currentActiveFloor in Update to hide the character on floors
    /// above the one being shown.
    /// </summary>
    public int currentFloor = 0;
    public bool canGoToExam;
    /// <summary>
    /// SetUpColliders reads this to look for the hand-held "Estropajo" object. Initialize sets it
    /// back to false, so a value given before Initialize does not survive that call.
    /// </summary>
    public bool isMom = false;
    public bool isXaxa = false;
    public bool isTechnician = false;
    public bool isArrow = false;
    /// <summary>
    /// Gives the character the lowest avoidance-priority number in Update, ahead of the walking and
    /// standing rules.
    /// </summary>
    public bool isSegurata = false;
    public bool isVIP = false;

    //aqui indicamos si el player
    //quiere dar el micro a otro
    //player
    public GameObject monitorToGive;
    #region interactions_relations_quest
    //Hablar
    public PlayerTalkState.ETalkSubject talkSubject;
    public int talkAdequation;
    //Regalar
    public bool hasGamePresentation;
    public int gamePresentationID;
    /// <summary>
    /// Reset to 0 by Initialize; this class only resets it.
    /// </summary>
    public int timesTalkedInCurrentAppearence = 0;

    // QUEST MARKET 
    public bool sellsStuff = false;
    public int sellType = 0; // Compras, Venta
    public int questNumber = 0; // Id de Mision (0-2)
    public int completedQuest; // Contador de mision completada
    public Sprite caratulaGameForSell;

    /// <summary>
    /// Recreated empty by Initialize, destroyed item by item in OnDestroy, and checked by
    /// HasCompletedMarketMiniMissions.
    /// </summary>
    public List<EventMiniGameController> eventMinigameController;

    public DAO.Decoration_item rewardDeco;
    public DAO.Cloth_item rewardCloth;

    public Gaming_platform consoleForSell;
    public Gaming_game gameForSell;

    /// <summary>
    /// One counter for all instances, so order ids are unique across characters. Because it is
    /// incremented before use and starts at 0, the first accepted order gets id 1, and the -1 "no
    /// index" value used by Pause and Cancel never matches a real order.
    /// </summary>
    private static int orderId = 0;

    #endregion

    public ConciertoPublicoSpot concertPublicSpot;

    /// <summary>
    /// Copied from the order at the end of CheckQueue.
    /// </summary>
    public bool playerIsActive;

    public AI_Base currentAI;

    public ParticleSystem fxcorazoncitos;

    public const float DISTANCE_TALK = 0.6f;
    public const float DISTANCE_BLACKMARKET = 2.0f;
    /// <summary>
    /// Filled by BipedBones.AddColliders in SetUpColliders; SetColliders toggles them, and
    /// Initialize hands their capsules to each Cloth.
    /// </summary>
    private Collider[] colliders;
    public OutlineObject[] outlines;

    /// <summary>
    /// Seconds of engine time spent without a runnable order, accumulated by CheckIdle and reset
    /// when an order starts or an automatic order is queued.
    /// </summary>
    private float timeIdle = 0.0f;
    /// <summary>
    /// Raised together with foodToEat in the OA_Eat case, on the order's target player, and by
    /// CheckIdle when hunger queues a meal.
    /// </summary>
    public bool autoEat;
    public Food_data foodToEat;


    #region ESTROPAJO
    public GameObject estropajo;

    #endregion

    /// <summary>
    /// The state object whose OnUpdate runs every frame; ChangeState calls OnExitState on the old
    /// one before replacing it.
    /// </summary>
    public BasePlayerState currentState;
    /// <summary>
    /// Maps boxed EPlayerStates values to BasePlayerState objects; built from scratch by
    /// Initialize, and ChangeState fails with an error log for keys missing from it.
    /// </summary>
    private Hashtable stateList;


    /// <summary>
    /// Finds the first BipedBones under the character, which must exist because it is dereferenced
    /// right away. It then asks BipedBones to attach colliders, passing whether this character is
    /// the engine's own youtuber, and finally collects every OutlineObject under the character.
    /// Initialize calls it, and the Cloth setup that follows depends on the colliders it produces.
    /// </summary>
    public void SetUpColliders()
    {


        // generación de hueso
        bipedBones = this.gameObject.GetComponentInChildren<BipedBones>();
        // The lookup runs only for a mom that has no estropajo yet, and searches only the direct
        // children of the right hand bone for "Estropajo".
        if (isMom && estropajo == null)  //Para coger estropajo
        {
            var estropheColider = bipedBones.handBoneR.Find("Estropajo");

            if (estropheColider != null)
            {
                estropajo = estropheColider.gameObject;
            }
        }
        //Colocar cubos en hueso
        bool isCurrentPlayer = false;
        // Compares ids rather than object references, so this works even though Initialize may
        // have swapped youtuber for the engine's instance.
        if (youtuberID == Game.instance.GetEngine().youtuber.GetID()) isCurrentPlayer = true;

        colliders = bipedBones.AddColliders(isCurrentPlayer);

        outlines = this.gameObject.GetComponentsInChildren<OutlineObject>();
    }

    /// <summary>
    /// Does nothing before SetUpColliders has run; afterwards it enables or disables every bone
    /// collider.
    /// </summary>
    public void SetColliders(bool value)
    {
        if (colliders == null)
            return;
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = value;
        }
    }

    /// <summary>
    /// Resets per-appearance fields, resolves the youtuber controller, and registers the character
    /// with Game's pausable list. It then builds the state table and queue, sets up animators,
    /// colliders and cloth, and finally enters the idle state. The order matters: youtuberID must
    /// be set before SetUpColliders compares it, and the state table must exist before ChangeState.
    /// Calling it again replaces actionQueue and eventMinigameController with new lists, so pending
    /// orders and minigame controllers are dropped.
    /// </summary>
    public void Initialize(int _id)
    {
        // Update does nothing while pause is true, so clearing it here is what lets the character
        // run after (re)initialization.
        pause = false;
        canGoToExam = false;
        isMom = false;
        isXaxa = false;

        initialStateEnum = EPlayerStates.PS_Idle;
        gameForSell = null;

        rewardDeco = null;
        rewardCloth = null;

        consoleForSell = null;

        maxMinigameScoreInScene = 0;
        timesTalkedInCurrentAppearence = 0;

        youtuberID = _id;
        // When the DAO controller has the same id as the engine's youtuber, the engine's own
        // instance is used instead, so this character and the engine share one controller object.
        youtuber = YoutuberDAO.GetYoutuberController(youtuberID);
        if (youtuber != null && youtuber.GetID() == Game.instance.GetEngine().youtuber.GetID())
            youtuber = Game.instance.GetEngine().youtuber;

        currentFloor = 0;

        Game.instance.AddPausableElement(this);


        // The state table, minigame list and queue are created only here, so the queue methods
        // will throw on a null list until Initialize has run.
        stateList = new Hashtable();
        eventMinigameController = new List<EventMiniGameController>();
        actionQueue = new List<OrderQueue>();

        // Each state gets a back-reference to this manager. Hashtable.Add throws on a duplicate
        // key, so each EPlayerStates value can be registered only once.
        stateList.Add(EPlayerStates.PS_Walk, new PlayerWalkingState(this));
        stateList.Add(EPlayerStates.PS_Idle, new PlayerIdleState(this));
        stateList.Add(EPlayerStates.PS_ComputerUse, new PlayerComputerUseState(this));
        stateList.Add(EPlayerStates.PS_BedUse, new PlayerUseBedState(this));
        stateList.Add(EPlayerStates.PS_ClosetUse, new PlayerClosetUseState(this));
        stateList.Add(EPlayerStates.PS_ConsoleUse, new PlayerConsoleUseState(this));
        stateList.Add(EPlayerStates.PS_Study, new PlayerStudyState(this));
        stateList.Add(EPlayerStates.PS_UseMobile, new PlayerUseMobileState(this));
        stateList.Add(EPlayerStates.PS_PhoneCall, new PlayerPhoneCallState(this));
        stateList.Add(EPlayerStates.PS_UseFreezer, new PlayerUseFreezerState(this));
        stateList.Add(EPlayerStates.PS_UseTablet, new PlayerUseTabletState(this));
        stateList.Add(EPlayerStates.PS_Talk, new PlayerTalkState(this));
        stateList.Add(EPlayerStates.PS_Dance, new PlayerDanceState(this));
        stateList.Add(EPlayerStates.PS_PrepareParty, new PlayerPreparePartyState(this));
        stateList.Add(EPlayerStates.PS_BoxOpen, new PlayerBoxOpenState(this));
        stateList.Add(EPlayerStates.PS_ExitHouse, new PlayerExitHouseState(this));
        stateList.Add(EPlayerStates.PS_Drink, new PlayerDrinkState(this));
        stateList.Add(EPlayerStates.PS_UsePortable, new PlayerUsePortableState(this));
        stateList.Add(EPlayerStates.PS_Butaca, new PlayerButacaState(this));
        stateList.Add(EPlayerStates.PS_Speech, new PlayerSpeechState(this));
        stateList.Add(EPlayerStates.PS_GuitarUse, new PlayerGuitarUseState(this));
        stateList.Add(EPlayerStates.PS_StandThink, new PlayerStandThink(this));

        stateList.Add(EPlayerStates.PS_Bronca, new PlayerBroncaState(this));
        stateList.Add(EPlayerStates.PS_Congratulate, new PlayerCongratulateState(this));
        stateList.Add(EPlayerStates.PS_Paga, new PlayerPagaState(this));
        stateList.Add(EPlayerStates.PS_StealPC, new PlayerStealPC(this));
        stateList.Add(EPlayerStates.PS_Present, new PlayerPresentState(this));
        stateList.Add(EPlayerStates.PS_GiveMonitor, new PlayerGiveMonitorState(this));
        stateList.Add(EPlayerStates.PS_AskDate, new PlayerAskDateState(this));
        stateList.Add(EPlayerStates.PS_AskEngage, new PlayerAskEngageState(this));
        stateList.Add(EPlayerStates.PS_AskCollaboration, new PlayerAskCollaborationState(this));
        stateList.Add(EPlayerStates.PS_Flirt, new PlayerFlirtState(this));
        stateList.Add(EPlayerStates.PS_Kiss, new PlayerKissState(this));
        stateList.Add(EPlayerStates.PS_BreakPartner, new PlayerBreakCollaboratorState(this));
        stateList.Add(EPlayerStates.PS_Gift, new PlayerGiftRelationState(this));
        stateList.Add(EPlayerStates.PS_Hug, new PlayerHugState(this));
        stateList.Add(EPlayerStates.PS_AskRelation, new PlayerAskRelationState(this));
        stateList.Add(EPlayerStates.PS_BreakRelation, new PlayerBreakRelationState(this));
        stateList.Add(EPlayerStates.PS_SuperKiss, new PlayerSuperKissState(this));
        stateList.Add(EPlayerStates.PS_Selfie, new PlayerSelfieState(this));
        stateList.Add(EPlayerStates.PS_Tweet, new PlayerTweetState(this));
        stateList.Add(EPlayerStates.PS_Mobile, new PlayerMobileState(this));
        stateList.Add(EPlayerStates.PS_DanceGangnam, new PlayerDanceGangnamState(this));
        stateList.Add(EPlayerStates.PS_PlayConvention, new PlayerPlayConventionState(this));
        stateList.Add(EPlayerStates.PS_InterviewConvention, new PlayerInterviewState(this));
        stateList.Add(EPlayerStates.PS_Collection, new PlayerCollectionState(this));
        stateList.Add(EPlayerStates.PS_EnterHouse, new PlayerEnterHouseState(this));
        stateList.Add(EPlayerStates.PS_Repair, new PlayerRepairState(this));
        stateList.Add(EPlayerStates.PS_Clean, new PlayerCleanState(this));
        stateList.Add(EPlayerStates.PS_ArrowIn, new PlayerArrowInState(this));
        stateList.Add(EPlayerStates.PS_ArrowOut, new PlayerArrowOutState(this));
        stateList.Add(EPlayerStates.PS_ArrowShot, new PlayerArrowShotState(this));
        stateList.Add(EPlayerStates.PS_Pose, new PlayerPoseForPhotoState(this));
        stateList.Add(EPlayerStates.PS_PhotocallExit, new PlayerExitPhotocallState(this));

        stateList.Add(EPlayerStates.PS_Recreativa, new PlayerRecreativaState(this));
        stateList.Add(EPlayerStates.PS_RecordVlog, new PlayerRecordVlogState(this));
        stateList.Add(EPlayerStates.PS_RecordInterview, new PlayerRecordInterview(this));
        stateList.Add(EPlayerStates.PS_PlayComputerDuo, new PlayerPlayPcDuo(this));
        stateList.Add(EPlayerStates.PS_PlayConsoleDuo, new PlayerPlayConsoleDuo(this));
        stateList.Add(EPlayerStates.PS_PlayPortableDuo, new PlayerPlayPortableDuo(this));
        stateList.Add(EPlayerStates.PS_PlayTabletDuo, new PlayerPlayTabletDuo(this));
        stateList.Add(EPlayerStates.PS_ComputerUseAuto, new PlayerComputerUseAutoState(this));
        stateList.Add(EPlayerStates.PS_ComputerPlayAuto, new PlayerComputerPlayAutoState(this));
        stateList.Add(EPlayerStates.PS_ConsolePlayAuto, new PlayerConsolePlayAutoState(this));
        stateList.Add(EPlayerStates.PS_PortablePlayAuto, new PlayerPortablePlayAutoState(this));
        stateList.Add(EPlayerStates.PS_TabletPlayAuto, new PlayerTabletPlayAutoState(this));

        stateList.Add(EPlayerStates.PS_PlayMusic, new PlayerPlayMusicState(this));
        stateList.Add(EPlayerStates.PS_PublicConcert, new PlayerConcertPublicState(this));
        stateList.Add(EPlayerStates.PS_EndConcertPlayer, new PlayerEndConcertState(this));
        stateList.Add(EPlayerStates.PS_PlayMusicDuo, new PlayerPlayMusicDuoState(this));
        stateList.Add(EPlayerStates.PS_PlayMusicAuto, new PlayerPlayMusicAutoState(this));
        stateList.Add(EPlayerStates.PS_CreateMusic, new PlayerCreateMusicState(this));

        stateList.Add(EPlayerStates.PS_HouseCocina, new PlayerHouseCocinaState(this));
        stateList.Add(EPlayerStates.PS_HouseCocinaAuto, new PlayerHouseCocinaStateAuto(this));
        stateList.Add(EPlayerStates.PS_HouseCocinaDuo, new PlayerHouseCocinaStateDuo(this));
        stateList.Add(EPlayerStates.PS_HouseCocinaTecnica, new PlayerHouseCocinaStateTecnica(this));
        stateList.Add(EPlayerStates.PS_HouseCocinaTecnicaAuto, new PlayerHouseCocinaStateTecnicaAuto(this));
        stateList.Add(EPlayerStates.PS_CreateRecetaAuto, new PlayerCreateRecetaAuto(this));

        stateList.Add(EPlayerStates.PS_StandAngry, new PlayerStandAngry(this));
      
      

        // Reading animatorParts here builds its cache for the first time. Turning off logWarnings
        // keeps the broadcasts quiet on parts whose controller lacks a parameter.
        foreach (Animator anim in animatorParts)
        {
            if (anim != null)
            {
                anim.logWarnings = false;
            }
            else
            {
                Debug.LogWarning("Warning! animator in animatorParts NULL");
            }
        }

        // Must run before the Cloth loop below, which iterates colliders.
        SetUpColliders();

        // Each Cloth receives every capsule among the bone colliders as its capsuleColliders, so
        // the cloth collides with the body's capsules.
        Cloth[] cloth = this.GetComponentsInChildren<Cloth>();
        foreach (var item in cloth)
        {
            List<CapsuleCollider> capsules_cloth = new List<CapsuleCollider>();
            List<SphereCollider> spheres_cloth = new List<SphereCollider>();

            foreach (var collider in colliders)
            {
                if (collider is CapsuleCollider)
                {
                    capsules_cloth.Add(collider as CapsuleCollider);
                }
                else if (collider is SphereCollider)
                {
                    spheres_cloth.Add(collider as SphereCollider);
                }
            }

            item.capsuleColliders = capsules_cloth.ToArray();

        }

        // Caches the skinned renderers that Update's floor hiding toggles, and resets the
        // see-through flag on their materials.
        UpdateRenderers();

        // isMacho stays true unless the youtuber's data has Sex equal to 1; a character without a
        // youtuber is also treated as true.
        bool newMect = true;
        if (youtuber != null)
        {
            if (youtuber.data.Sex == 1)
            {
                newMect = false;
            }
        }
        AnimatorSetBool("isMacho", newMect);

        // initialStateEnum was set to PS_Idle above, so this always enters the idle state.
        ChangeState(initialStateEnum);

        if (youtuber != null)
        {
            // Gives the youtuber controller a back-reference to this character once the character
            // is fully set up.
            youtuber.SetPlayerStateManager(this);
        }
    }

    /// <summary>
    /// Only SkinnedMeshRenderers go in here, including inactive ones; Update's floor hiding works
    /// only on this cached set.
    /// </summary>
    private Renderer[] allRenderers;
    /// <summary>
    /// Remembers the last visibility that Update applied, so the renderer loops run once per floor
    /// change instead of every frame.
    /// </summary>
    private bool lastWasEnabled = true;
    /// <summary>
    /// Refreshes the renderer cache and, for each material using either of Game's two shaders, sets
    /// its "_VisibleThrough" int to 0. It needs to be called again after the character's meshes
    /// change, so the cache covers the new renderers.
    /// </summary>
    public void UpdateRenderers()
    {
        this.allRenderers = this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);

        if (this.allRenderers != null)
        {
            for (int i = 0; this.allRenderers != null && i < this.allRenderers.Length; i++)
            {
                Renderer renderer = this.allRenderers[i];

                for (int j = 0; j < renderer.materials.Length; j++)
                {
                    if (renderer.materials[j].shader == Game.instance.myShader
                        || renderer.materials[j].shader == Game.instance.myShaderDoubleSided)
                    {
                        renderer.materials[j].SetInt("_VisibleThrough", 0);
                    }
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Highest score reported through the static minigame event while this instance was enabled;
    /// Initialize resets it to 0.
    /// </summary>
    public int maxMinigameScoreInScene = 0;
    /// <summary>
    /// Keeps a running maximum: scores of 30 and then 20 leave 30, and a later 45 raises it to 45.
    /// </summary>
    private void PlayerStateManager_event_MinigameCompleteWithScore(int obj)
    {
        if (obj > maxMinigameScoreInScene)
            maxMinigameScoreInScene = obj;
    }

    GameObject listener_temp;
    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps disabled or destroyed characters from
    /// receiving the static event, and stops the static event from holding on to them.
    /// </summary>
    private void OnEnable()
    {
        event_MinigameCompleteWithScore += PlayerStateManager_event_MinigameCompleteWithScore;
    }

    private void OnDisable()
    {
        event_MinigameCompleteWithScore -= PlayerStateManager_event_MinigameCompleteWithScore;
    }

    #region items

    /// <summary>
    /// Fetches the sign from the item factory only when none is held. SetParent with false keeps
    /// the local values, and those are then reset so the sign sits at the character's origin with
    /// unit scale.
    /// </summary>
    public void ShowAlertSign()
    {
        if (goAlertSign == null)
        {
            goAlertSign = Game.instance.itemsAssigner.GetFactoryItem("player_alert_sign");
            if (goAlertSign)
            {
                goAlertSign.SetActive(true);
                goAlertSign.transform.SetParent(this.transform, false);
                goAlertSign.transform.localPosition = Vector3.zero;
                goAlertSign.transform.localRotation = Quaternion.identity;
                goAlertSign.transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Deactivates and detaches the sign, then forgets it, so the next ShowAlertSign fetches a new
    /// one from the factory.
    /// </summary>
    public void HideAlertSign()
    {
        if (goAlertSign != null)
        {
            goAlertSign.SetActive(false);
            goAlertSign.transform.SetParent(null);
            goAlertSign = null;
        }
    }

    /// <summary>
    /// Each call fetches a new item from the factory and overwrites goMicro. It then attaches the
    /// item to the right hand bone of the customizer's root BipedBones, which must be present.
    /// </summary>
    public void GiveMicro()
    {
        goMicro = Game.instance.itemsAssigner.GetFactoryItem("micro");
        if (goMicro)
        {
            goMicro.SetActive(true);
            // SetParent keeps the world position here, but the three lines below overwrite the
            // local transform, so the item ends up exactly on the bone.
            goMicro.transform.SetParent(customizer.smc.root.GetComponent<BipedBones>().handBoneR);
            goMicro.transform.localPosition = Vector3.zero;
            goMicro.transform.localRotation = Quaternion.identity;
            goMicro.transform.localScale = Vector3.one;
        }
        else
        {
            Debug.LogError("Micro was not given");
        }
    }

    /// <summary>
    /// hasDrink is raised only when the factory returns an item, so a failed fetch leaves the
    /// animator's drink pose off.
    /// </summary>
    public void GiveDrink()
    {
        goDrink = Game.instance.itemsAssigner.GetFactoryItem("vasotubo");
        if (goDrink)
        {
            hasDrink = true;
            goDrink.SetActive(true);
            goDrink.transform.SetParent(customizer.smc.root.GetComponent<BipedBones>().handBoneR);
            // Offset in the hand bone's local space that places the glass in the hand instead of
            // at the bone origin.
            goDrink.transform.localPosition = new Vector3(-0.05f, 0.0f, -0.031f);
            goDrink.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            goDrink.transform.localScale = Vector3.one;
        }
        else
        {
            Debug.LogError("Drink was not given");
        }
    }

    /// <summary>
    /// Deactivates the glass but keeps the reference, and clears hasDrink even when no glass
    /// exists; Update then lowers the "hasDrink" animator bool on the next frame.
    /// </summary>
    public void DisposeDrink()
    {
        if (goDrink)
        {
            goDrink.SetActive(false);
        }
        hasDrink = false;

    }

    #endregion

    /// <summary>
    /// Switches the active state object. The new enum is recorded first, the old state's
    /// OnExitState runs next, and the NavMesh agent is stopped before the new state's OnEnterState
    /// runs, so a state that starts moving does so on a freshly stopped agent.
    /// </summary>
    public void ChangeState(EPlayerStates newState)
    {
        // PS_None has no entry in the table, so it is mapped to idle instead of failing the lookup
        // below.
        if (newState == EPlayerStates.PS_None)
            newState = EPlayerStates.PS_Idle;
        previousStateEnum = currentStateEnum;
        currentStateEnum = newState;


        if (currentState != null)
            currentState.OnExitState();

        //** Todo es correcto porque el agente de navegacion mira el estado que tiene... y si da en algun estado la orden de pararse hay que hacer esto **
        if (chrMoveto.GetAgent().isOnNavMesh)
        {
            // Only set when the agent is on a NavMesh, because Unity reports an error when
            // isStopped is set on an agent that is not placed on one.
            chrMoveto.GetAgent().isStopped = true;
        }


        // A state missing from stateList is reported with an error log and no OnEnterState call.
        if (stateList.ContainsKey(newState))
        {
            currentState = stateList[newState] as BasePlayerState;
            currentState.OnEnterState();
        }
        else
        {
            Debug.LogError("RED CODE! STATE IS NOT CONTAINED IN STATES LIST");
        }
    }

    /// <summary>
    /// Setting currentAction through the property also moves the old action into lastAction.
    /// </summary>
    public void GoTo(Vector3 pos)
    {
        gotoPosition = pos;
        currentAction = EPlayerActions.PA_Goto;
        didUpdateGoToPosition = true;
    }

    /// <summary>
    /// Both IPausable handlers have empty bodies; the pause field that Update checks is only set,
    /// to false, by Initialize in this class.
    /// </summary>
    public void OnPause()
    {
    }

    public void OnResum()
    {
    }

    /// <summary>
    /// True when the running order or any queued order, paused or active, has this action. FindAll
    /// returns an empty list rather than null when nothing matches.
    /// </summary>
    public bool IsOrderEnqueued(EOrderActions order)
    {
        if (currentOrderQueue != null && currentOrderQueue.order == order)
        {
            return true;
        }

        // Fails with an exception on a null queue, so this needs Initialize to have run first.
        List<OrderQueue> aaa = actionQueue.FindAll(q => q.order == order);
        if (aaa != null && aaa.Count > 0)
        {
            return true;
        }

        return false;

    }

    public int id_youtuber_collection;

    /// <summary>
    /// Opens the collection view for the current channel type instead of queueing a walking order;
    /// EnqueueAction calls it and then refuses the order. On a Gaming channel the engine is paused
    /// first, unless it already is, and the shelf camera is chosen by comparing type names. An
    /// exact TCollectionGames target takes the first transition, while any other type, subclasses
    /// included, takes the second.
    /// </summary>
    private void CollectionEnter(OrderQueue order)
    {
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming)
        {
            if (Engine.Get() != null)
            {
                if (!Engine.Get().game_paused)
                {
                    Engine.Get().pause();
                }
            }

            // For the Gaming branch the order must carry a target object, since its runtime type
            // is read here.
            if (typeof(TCollectionGames).ToString() == order.targetObject.GetType().ToString())
            {
                Game.instance.GetEngine().gamesShelf.StartFirstCameraTransition();
            }
            else
            {
                Game.instance.GetEngine().gamesShelf.StartSecondCameraTransition();
            }
        }
        else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
        {
            UIController.instance.ShowScreen(UIController.EPopup.CollectionMusic);
        }
        else
        {
            UIController.instance.ShowScreen(UIController.EPopup.CollectionRecetas);
        }

        // Remembered for whatever reads the collection later; set on every path, whichever channel
        // type was handled.
        id_youtuber_collection = order.id_youtuber_video;
    }
    #region newActionQueue Methods
    /// <summary>
    /// Orders in insertion order. The running order stays in this list until Update or a cancel
    /// removes it, and paused orders stay in it with isActive false.
    /// </summary>
    public List<OrderQueue> actionQueue;

    /// <summary>
    /// Null-safe membership check, unlike is_action_in_queue, which needs the list to exist.
    /// </summary>
    public bool QueueContainsAction(EOrderActions action)
    {
        if (actionQueue != null)
        {
            foreach (OrderQueue orderQueue in actionQueue)
            {
                if (orderQueue.order == action)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true only when the order was appended to actionQueue. Collection and Mobile orders
    /// are handled at once with UI and return false, and rule violations return false without side
    /// effects. A WalkTo that replaces the running walk also returns false even though it runs, so
    /// the return value alone does not tell whether an order will be carried out.
    /// </summary>
    public bool EnqueueAction(OrderQueue order)
    {
        if (order.order == EOrderActions.OA_Collection)
        {
            CollectionEnter(order);
            return false;
        }

        if (order.order == EOrderActions.OA_Mobile)
        {
            UIController.instance.ShowScreen(UIController.EPopup.Mobile);
            return false;
        }

        #region POSE
        // At most one Pose order may wait in the queue; a Pose that is already running is found
        // here too, because the running order stays in the list.
        if (order.order == EOrderActions.OA_Pose)
        {
            if (QueueContainsAction(EOrderActions.OA_Pose))
            {
                return false;
            }
        }
        #endregion


        // While seated in the cinema scene, only orders that want the seat state or a Talk order
        // are accepted.
        if (this.currentAction == EPlayerActions.PA_Butaca || this.currentStateEnum == EPlayerStates.PS_Butaca)
        {

            if (Loader.ActualScene == Loader.Escenario.cine)
            {
                //Sacada del cine
                if (order.wantedState != EPlayerStates.PS_Butaca && order.order != EOrderActions.OA_Talk)
                {
                    return false;
                }
            }

            
        }



        // The running order is still in actionQueue, so it counts toward this limit: with one
        // order running and three waiting, a fifth order is refused.
        if (this.actionQueue.Count >= 4)
        {
            return false;
        }


        // A second CreateVideo, BoxOpen or WaitVideo order is refused while the same kind is
        // running.
        if (currentOrder == order.order)
        {
            if (currentOrder == EOrderActions.OA_CreateVideo ||
                 currentOrder == EOrderActions.OA_BoxOpen ||
                 currentOrder == EOrderActions.OA_WaitVideo)
            {
                return false;
            }
        }

        // BoxOpen is refused when one is running or already queued. The Find runs on a copy of the
        // list.
        if (order.order == EOrderActions.OA_BoxOpen)
        {
            if (currentOrder == EOrderActions.OA_BoxOpen ||
                (actionQueue.Count > 0 && new List<OrderQueue>(actionQueue.ToArray()).Find(o => o.order == EOrderActions.OA_BoxOpen) != null)
                )
            {
                return false;
            }
        }

        // Responding to comments, creating a video, waiting for a video and taking a course are
        // each allowed only once across the running order and the queue.
        if (order.order == EOrderActions.OA_ResponseComents)
        {
            if ((currentOrderQueue != null && currentOrderQueue.order == EOrderActions.OA_ResponseComents) || actionQueue.Find(o => o.order == EOrderActions.OA_ResponseComents) != null)
            {
                return false;
            }
        }

        if (order.order == EOrderActions.OA_CreateVideo)
        {
            if ((currentOrderQueue != null && currentOrderQueue.order == EOrderActions.OA_CreateVideo) || actionQueue.Find(o => o.order == EOrderActions.OA_CreateVideo) != null)
            {
                return false;
            }
        }

        if (order.order == EOrderActions.OA_WaitVideo)
        {
            if ((currentOrderQueue != null && currentOrderQueue.order == EOrderActions.OA_WaitVideo) || actionQueue.Find(o => o.order == EOrderActions.OA_WaitVideo) != null)
            {
                return false;
            }
        }

        if (order.order == EOrderActions.OA_Course)
        {
            if ((currentOrderQueue != null && currentOrderQueue.order == EOrderActions.OA_Course) || actionQueue.Find(o => o.order == EOrderActions.OA_Course) != null)
            {
                return false;
            }
        }

        if (order.order == EOrderActions.OA_Mobile)
        {
            if ((currentOrderQueue != null && currentOrderQueue.order == EOrderActions.OA_Mobile) || actionQueue.Find(o => o.order == EOrderActions.OA_Mobile) != null)
            {
                return false;
            }
        }

        // A new walk is accepted only when nothing is running or a walk is running; any other
        // running order refuses it.
        if (order.order == EOrderActions.OA_WalkTo)
        {
            if ((currentOrder != EOrderActions.OA_WalkTo) && (currentOrder != EOrderActions.OA_None)) //Si tiene otra orden puesta y no es puenter a por minigame... no le manda ir a ningun lao
            {
                return false;
            }


        }

        // While a walk is running, a non-walk order cancels that walk and then continues down to
        // be queued. A new walk instead replaces the running one in place: the old entry leaves
        // the queue and the new order becomes current directly, without entering actionQueue or
        // raising event_OrdererQueued.
        if (currentOrderQueue != null && currentOrderQueue.order == EOrderActions.OA_WalkTo)
        {

            if (order.order != EOrderActions.OA_WalkTo)
            {

                CancelCurrentAction();

            }
            else
            {
                // The new walk is not given a fresh id here, although the counter still advances
                // below.
                RemoveOrderFromQueue(actionQueue.Find(o => o.id == currentOrderQueue.id));
                currentOrderQueue = order;
                currentOrderQueue.wantedState = EPlayerStates.PS_Idle;
                currentAction = EPlayerActions.PA_Goto;

                orderId++;
                return false;
            }


        }



        // Ids come from the shared static counter, pre-incremented, so they start at 1 and rise
        // across every character.
        orderId++;

        order.id = orderId;
        actionQueue.Add(order);

        // Raised only for orders that entered the queue, not for the in-place walk replacement or
        // the immediate Collection and Mobile handling.
        if (event_OrdererQueued != null)
            event_OrdererQueued.Invoke(order);

        return true;
    }

    /// <summary>
    /// Returns the first queued CreateVideo order and its position, or null with index -1 when
    /// there is none.
    /// </summary>
    public OrderQueue getVideoCreateActionQueue(out int index)
    {
        for (int i = 0; i < actionQueue.Count; i++)
        {
            if (actionQueue[i].order == EOrderActions.OA_CreateVideo)
            {
                index = i;
                return actionQueue[i];
            }
        }

        index = -1;
        return null;
    }


    /// <summary>
    /// Per-instance notifications raised by PauseCurrentAction, ResumAction, EnqueueAction,
    /// Update's finishing logic and CancelCurrentAction.
    /// </summary>
    public event Action event_OrderPaused;
    public event Action event_OrderResumed;
    public event Action<OrderQueue> event_OrdererQueued;
    public event Action<OrderQueue> event_OrdererEnded;
    /// <summary>
    /// Carries the id of the cancelled order; it is not raised when a cancel had no order to act
    /// on.
    /// </summary>
    public event Action<int> event_OrderCancelled;

    #endregion


    #region player_update
    /// <summary>
    /// Runs per frame in a fixed order: guards, one-shot auto setup, floor visibility, animator
    /// parameters and speed, finishing the current order, checking WaitVideo, picking the next
    /// order, avoidance priority, and finally the state's OnUpdate.
    /// </summary>
    private void Update()
    {
        // Nothing runs until the game objects exist and loading has finished.
        if (Game.instanceLight == null || Game.instance.loading)
        {
            return;
        }
        // Without a root animator or while paused, no animator parameters, queue handling or state
        // updates happen at all.
        if (root_animator_player == null || pause) return;


        // One-shot setup for characters flagged in the scene: the flag is cleared first so this
        // runs once, then Initialize(-1) builds everything. The frame returns early after the
        // character has been marked as a friend, so the normal update starts on the next frame.
        if (autoInit)
        {
            autoInit = false;
            this.Initialize(-1);
            if (customizer.smc.root.GetComponent<BipedBones>() != null)
            {
                if (customizer.smc.root.GetComponent<BipedBones>().eyeBone)
                {
                    Animator anim = customizer.smc.root.GetComponent<BipedBones>().eyeBone.gameObject.GetComponent<Animator>();
                    if (anim)
                    {
                        // CullUpdateTransforms lets Unity skip transform updates for the
                        // expression animator while it is not visible.
                        anim.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
                        customizer.SetAnimatorExpression(anim);
                    }
                }
            }

            // Starts the AI component only when one sits on the same GameObject.
            if (this.GetComponent<AI_Base>()) this.GetComponent<AI_Base>().Init();

            this.isFriend = true;
            return;
        }

        // In the house, a character on a floor above the active one is hidden and shown again when
        // that floor becomes active. For example, currentFloor 1 with active floor 0 hides it, and
        // switching the active floor to 1 shows it again. lastWasEnabled makes each direction run
        // only once per change.
        if (Loader.IsInHouse())
        {
            if (this.currentFloor > Game.instance.currentActiveFloor)
            {
                if (lastWasEnabled) //disable
                {
                    for (int i = 0; this.allRenderers != null && i < this.allRenderers.Length; i++)
                    {
                        if (this.allRenderers[i] == null)
                            continue;
                        // Sprite renderers whose object name lacks "base" are left untouched in
                        // both directions.
                        if (this.allRenderers[i] is SpriteRenderer && !this.allRenderers[i].gameObject.name.Contains("base"))
                        { //Are floor renderers
                            continue;
                        }
                        else
                        {
                            if (this.allRenderers[i].enabled)
                                this.allRenderers[i].enabled = false;
                        }
                    }

                    // The head and pad bone objects are deactivated in addition to the renderers,
                    // and reactivated on the enable pass below.
                    if (this.bipedBones != null && this.bipedBones.headBone && this.bipedBones.headBone.gameObject.activeSelf)
                        this.bipedBones.headBone.gameObject.SetActive(false);

                    if (this.bipedBones != null && this.bipedBones.padBone)
                        this.bipedBones.padBone.gameObject.SetActive(false);

                    lastWasEnabled = false;
                }

            }
            else if (!lastWasEnabled) //enable
            {
                for (int i = 0; this.allRenderers != null && i < this.allRenderers.Length; i++)
                {
                    if (this.allRenderers[i] == null)
                        continue;
                    if (this.allRenderers[i] is SpriteRenderer && !this.allRenderers[i].gameObject.name.Contains("base")) //Fix for icon bases
                    { //Are floor renderers, DO NOTHING
                        continue;
                    }
                    else
                    {
                        if (!this.allRenderers[i].enabled)
                            this.allRenderers[i].enabled = true;
                    }

                }

                if (this.bipedBones != null && this.bipedBones.headBone && !this.bipedBones.headBone.gameObject.activeSelf)
                    this.bipedBones.headBone.gameObject.SetActive(true);

                if (this.bipedBones != null && this.bipedBones.padBone)
                    this.bipedBones.padBone.gameObject.SetActive(true);

                lastWasEnabled = true;

            }

        }


        // Mirrors the drink flag into the animator every frame, so changes to hasDrink take effect
        // on the next frame.
        AnimatorSetBool("hasDrink", hasDrink);

        // A non-friend or a collaborator looks tired below 20 energy, so energy 15 sets "isTired"
        // true and 20 sets it false. Friends that are not collaborators, and characters without a
        // youtuber, never look tired.
        if (youtuber != null)
        {
            if (!isFriend || isCollaborator)
            {
                AnimatorSetBool("isTired", (youtuber.energy < 20));
            }
            else
            {
                AnimatorSetBool("isTired", false);
            }
        }
        else
        {
            AnimatorSetBool("isTired", false);
        }

        // True only for the engine's own youtuber while its action is WaitingForPC. For that
        // character the animation speed drops to 0 unless a non-pausable popup forces 1, the queue
        // is not checked, and the state's OnUpdate is replaced by stopping the agent.
        bool is__this_avatar__animated = false;
        if (youtuber != null)
        {
            if (youtuber.GetID() == Engine.Get().youtuber.GetID())
            {
                if (Engine.Get().youtuber.action == YoutuberController.YoutuberAction.WaitingForPC)
                    is__this_avatar__animated = true;
            }
        }
      
        float animationSpeed;

        // A running game with time not paused but a speed factor of 0 freezes the animation.
        if (Engine.Get().game_paused == false && Engine.Get().isTimePaused == false && Engine.Get().SpeedFactor == 0)
        {
            animationSpeed = 0;
        }
        else if (!is__this_avatar__animated && Engine.Get().game_paused == false && (Engine.Get().seconds_per_day >= 50 || Engine.Get().isTimePaused))
        {
            // Long days of 50 seconds or more, or paused time, play at normal speed.
            animationSpeed = 1;
        }
        else if (!is__this_avatar__animated && Engine.Get().game_paused == false && Engine.Get().seconds_per_day >= 0.001f)
        {
            // Shorter days speed the animation up in proportion: 25 seconds per day gives 50/25 =
            // 2, and 10 seconds gives 5, which the clamp below limits to 3.
            animationSpeed = (50.0f / Engine.Get().seconds_per_day);
        }
        else
        {
            animationSpeed = 0;
        }
        // When the game is paused behind a popup that the engine does not treat as
        // animation-pausable, characters keep animating at normal speed, even the avatar waiting
        // for the PC.
        if (Engine.Get().game_paused && UIController.instance.activePopup != null &&
            !Engine.Get().is_animation_pausable_screen(UIController.instance.activePopup))
        {
            animationSpeed = 1.0f;
        }

        // Keeps the speed within 0–3 whichever branch produced it.
        animationSpeed = Mathf.Clamp(animationSpeed, 0, 3);

        SetAnimatorSpeed(animationSpeed);

        // The expression animator is not part of animatorParts' broadcast unless it was collected
        // there, so it gets the same speed explicitly.
        if (animatorExpression != null)
            animatorExpression.speed = animationSpeed;




        // House number and friend flag are pushed to the animator every frame.
        AnimatorSetInteger("num_house", Game.instance.GetEngine().current_house);
        AnimatorSetBool("isFriend", isFriend);
        if (!isFriend) //Selector
        {
            //¿Que hago?
            //Cuando me toca una orden el currentOrder estara a None, comprobare si hay algo en la lista
            if (currentAction == EPlayerActions.PA_None)
            {
                // Only for non-friends with no current action: a running order other than
                // WaitVideo is considered finished once layer 0 of the root animator is in an
                // "idle"-tagged state and not in a transition. WaitVideo is finished by the
                // separate check further down instead.
                if (currentOrder != EOrderActions.OA_None)
                {
                    if (currentOrder != EOrderActions.OA_WaitVideo)
                    {
                        if (this.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("idle"))
                        {
                            if (!this.root_animator_player.IsInTransition(0))
                            {
                                //Siempre hasta que no se acabe el vídeo repetimos
                                if (currentOrder == EOrderActions.OA_CreateVideo)
                                {


                                    // An order id of 0 stands for the engine's own youtuber, which
                                    // matches the default id CreateVideo uses when it builds its
                                    // own order.
                                    int id = currentOrderQueue.id_youtuber_video == 0 ? Engine.Get().youtuber.GetID() : currentOrderQueue.id_youtuber_video;
                                    VideoMaker currentVideo = Engine.Get().GetCurrentWorkingVideo(id);
                                    // A video-creation order repeats step by step while its video
                                    // is unpublished: Recording or Editing starts the next step,
                                    // and a failed start or any other status pauses the order. A
                                    // missing or published video finishes the order like any
                                    // other.
                                    if (currentVideo != null && !VideoMaker.IsVideoPublished(currentVideo))
                                    {
                                        if (currentVideo.status == VideoMaker.EState.Recording ||
                                            currentVideo.status == VideoMaker.EState.Editing)
                                        {

                                            // CreateVideo returns whether a step began, and a
                                            // false result pauses the order so CheckQueue skips it
                                            // until resumed.
                                            if (!CreateVideo())
                                            {
                                                PauseCurrentAction();
                                            }
                                            else
                                            {

                                            }
                                        }
                                        else
                                        {
                                            PauseCurrentAction();
                                        }
                                    }
                                    else
                                    {
                                        //Si llega aquí, uppsi
                                        RemoveOrderFromQueue(currentOrderQueue);

                                        if (event_OrdererEnded != null)
                                            event_OrdererEnded.Invoke(currentOrderQueue);

                                        currentOrder = EOrderActions.OA_None;
                                        currentOrderQueue = null;
                                    }
                                }
                                else
                                {
                                    // Every other order is finished here: it leaves the queue,
                                    // listeners receive the finished order, and the current fields
                                    // are cleared so CheckQueue can pick the next one.
                                    RemoveOrderFromQueue(currentOrderQueue);

                                    if (event_OrdererEnded != null)
                                        event_OrdererEnded.Invoke(currentOrderQueue);

                                    currentOrder = EOrderActions.OA_None;
                                    currentOrderQueue = null;
                                }

                            }
                        }
                    }
                }
            }
        }

        // A WaitVideo order ends once the watched youtuber has no working video or that video is
        // published.
        if (currentOrderQueue != null && currentOrderQueue.order == EOrderActions.OA_WaitVideo && currentOrder == EOrderActions.OA_WaitVideo)
        {
            VideoMaker wv = Game.instance.GetEngine().GetCurrentWorkingVideo(currentOrderQueue.id_youtuber_video);
            if (wv == null || VideoMaker.IsVideoPublished(wv))
            {
                RemoveOrderFromQueue(currentOrderQueue);
                if (event_OrdererEnded != null)
                    event_OrdererEnded.Invoke(currentOrderQueue);
                currentOrder = EOrderActions.OA_None;
                currentOrderQueue = null;
            }
        }

        // The avatar that waits for the PC picks no new orders.
        if (!is__this_avatar__animated)
        {
            CheckQueue();
        }

        // Lower avoidance-priority numbers are more important to Unity's NavMeshAgent, so the
        // security character is avoided by everyone. Standing characters, at 99, rank above
        // walking ones, at 100.
        if(isSegurata){
             chrMoveto.GetAgent().avoidancePriority=1;
        }else{
        if (currentStateEnum == EPlayerStates.PS_Walk)
        {
            chrMoveto.GetAgent().avoidancePriority = 100;
        
        }
        else
        {
            chrMoveto.GetAgent().avoidancePriority = 99;
        }
                    }

        // States advance only while the engine runs and the character is not the waiting avatar;
        // otherwise the agent's speed is forced to 0 every frame.
        if (currentState != null)
        {
            if (!Game.instance.GetEngine().game_paused && !is__this_avatar__animated)
                currentState.OnUpdate();
            else
                chrMoveto.GetAgent().speed = 0f;
        }
    }
    #endregion

    /// <summary>
    /// Removes an order and frees any music seat its instrument target still holds. A null order is
    /// ignored, and an order that is not in the list, such as a directly assigned walk, only gets
    /// the seat release.
    /// </summary>
    private void RemoveOrderFromQueue(OrderQueue order)
    {
        if (order == null)
        {
            return;
        }

        actionQueue.Remove(order);

        //Chequeo extra en caso muy preciosista. Si se elimina una tocando los coj***es, nos aseguramos de que el asiento queda libre
        if (order.targetObject != null && order.targetObject is TGenericInstrument)
        {
            // Clearing assignedPlaySeat after returning it keeps a later cancel or removal from
            // returning the same seat twice.
            TGenericInstrument tGenericInstrument = (TGenericInstrument)order.targetObject;
            if (tGenericInstrument.assignedPlaySeat != null)
            {
                Engine.Get().objectsLoader.ReturnAndSetFreeMusicSeat(this, tGenericInstrument.assignedPlaySeat);
                tGenericInstrument.assignedPlaySeat = null;
            }
        }
    }

    #region queue_control
    /// <summary>
    /// Turns the first active queued order into the running one and sets the wanted state and
    /// action for it, or cancels it when its preconditions fail. It does nothing while an order
    /// runs and runs the idle needs check when there is nothing to start.
    /// </summary>
    private void CheckQueue()
    {
        // Only one order runs at a time; the queue is looked at again only after Update or a
        // cancel clears currentOrder.
        if (currentOrder != EOrderActions.OA_None)
        {
            return;
        }

        if (actionQueue == null || actionQueue.Count == 0)
        {
            // With an empty queue, the idle needs check runs at once unless the game is at a place
            // or the engine's youtuber waits for the PC.
            if (Game.instance.place == null &&
                Engine.Get().youtuber.action != YoutuberController.YoutuberAction.WaitingForPC)
            {
                CheckIdle();
                return;
            }
        }

        // New orders start only from the idle or seated state, so a state that is still playing
        // finishes first.
        if (this.currentStateEnum != EPlayerStates.PS_Idle &&
            this.currentStateEnum != EPlayerStates.PS_Butaca)
            return;

        // Paused orders stay queued but are skipped; the first active one in insertion order wins.
        List<OrderQueue> activeOrders = actionQueue.FindAll(q => q.isActive);
        if (activeOrders.Count == 0)
        {
            CheckIdle();
            return;
        }
        timeIdle = 0;

        // The order is not removed from the queue when it starts; Update removes it when it
        // finishes.
        OrderQueue order = activeOrders[0];

        // A collection order waits while any player's working video has status Thinking. The method
        // returns before the order becomes current, so the order is retried on a later frame.
        if (order.order == EOrderActions.OA_Collection)
        {
            // A player slot that is null is skipped; each filled slot must have a youtuber.
            for (int i = 0; i < Game.instance.player.Length; i++)
            {
                if (Game.instance.player[i] == null)
                    continue;

                VideoMaker v = Engine.Get().GetCurrentWorkingVideo(Game.instance.player[i].youtuber.GetID());
                if (v == null)
                    continue;
                if (v.status == VideoMaker.EState.Thinking)
                {
                    return;
                }
            }
        }

        // The running fields are set before the switch, so CancelCurrentAction inside a case can
        // clear them again and remove this order.
        currentOrderQueue = order;
        currentOrder = order.order;



        // Most cases set the state the character should reach and the matching action, and set the
        // youtuber's action to Idle outside parties. Cases whose preconditions fail call
        // CancelCurrentAction, and the break statements inside nested ifs leave the switch early.
        switch (order.order)
        {
            // Sets no wanted state; WaitCreateVideo clears the action and drives the video owner's
            // next step.
            case EOrderActions.OA_WaitVideo:
                WaitCreateVideo();
                break;
            case EOrderActions.OA_BoxOpen:
                // Opening a box is cancelled when another character will use the same object or
                // the delivery system is not showing.
                if (Game.instance.CheckIfAnyPlayerIsWillBeUsing(currentOrderQueue.targetObject, this) || !Engine.Get().deliverySystem.isShowing)
                {
                    CancelCurrentAction();
                }
                else
                {
                    // Outside parties the youtuber is set to Idle, so its running activity stops
                    // while the character walks to the box.
                    currentOrderQueue.wantedState = EPlayerStates.PS_BoxOpen;
                    currentAction = EPlayerActions.PA_BoxOpen;
                    if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                    {
                        youtuber.action = YoutuberController.YoutuberAction.Idle;
                    }
                }
                break;
            case EOrderActions.OA_PartyInvite:
                currentOrderQueue.wantedState = EPlayerStates.PS_PrepareParty;
                currentAction = EPlayerActions.PA_PreparePartyInvite;
                if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                {
                    youtuber.action = YoutuberController.YoutuberAction.Idle;
                }
                break;

            #region 1p
            case EOrderActions.OA_Pose:
                currentOrderQueue.wantedState = EPlayerStates.PS_Pose;
                currentAction = EPlayerActions.PA_Pose;
                this.youtuber.action = YoutuberController.YoutuberAction.Idle;
                break;

            case EOrderActions.OA_Talk:
                currentOrderQueue.wantedState = EPlayerStates.PS_Talk;
                currentAction = EPlayerActions.PA_Talk_Interaction;
                this.talkSubject = currentOrderQueue.talkSubject;
                this.talkAdequation = currentOrderQueue.talkAdequation;
                UISpawner.ShowRelationBox();
                if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                {
                    youtuber.action = YoutuberController.YoutuberAction.Idle;
                }
                break;
            case EOrderActions.OA_Recreativa:
                currentOrderQueue.wantedState = EPlayerStates.PS_Recreativa;
                currentAction = EPlayerActions.PA_Recreativa;
                this.youtuber.action = YoutuberController.YoutuberAction.Idle;
                break;
            case EOrderActions.OA_WalkTo:

                didUpdateGoToPosition = true;
                currentOrderQueue.wantedState = EPlayerStates.PS_Idle;
                currentAction = EPlayerActions.PA_Goto;
                if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                {
                    youtuber.action = YoutuberController.YoutuberAction.Idle;
                }
                break;
            // The bed must not be claimed by another character; otherwise the youtuber is told it
            // will be resting once the character gets there.
            case EOrderActions.OA_Rest:
                if (Game.instance.CheckIfAnyPlayerIsWillBeUsing(currentOrderQueue.targetObject, this))
                {
                    CancelCurrentAction();
                }
                else
                {
                    currentOrderQueue.wantedState = EPlayerStates.PS_BedUse;
                    currentAction = EPlayerActions.PA_UseBed;
                    youtuber.SetFutureAction(YoutuberController.YoutuberAction.Resting);
                }

                break;
            // The order's target must not be claimed by another character. In house 0 the
            // character leaves through the exit-house state, and elsewhere it goes to the freezer.
            case EOrderActions.OA_Eat:
                if (Game.instance.CheckIfAnyPlayerIsWillBeUsing(currentOrderQueue.targetObject, this))
                {
                    CancelCurrentAction();
                }
                else
                {
                    if (Game.instance.GetEngine().current_house == 0)
                    {
                        currentOrderQueue.wantedState = EPlayerStates.PS_ExitHouse;
                        currentAction = EPlayerActions.PA_ExitHouse;
                    }
                    else
                    {
                        currentOrderQueue.wantedState = EPlayerStates.PS_UseFreezer;
                        currentAction = EPlayerActions.PA_UseFreezer;
                    }
                    if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                    {
                        // Outside parties, the engine's own youtuber just goes idle and walks to
                        // the food. Any other character eats immediately through EatFood, with the
                        // order's food or a new Food_data.
                        if (youtuberID == Engine.Get().youtuber.GetID())
                        {
                            youtuber.action = YoutuberController.YoutuberAction.Idle;
                        }
                        else
                        {
                            Debug.Log(2);
                            Food_data _food = null;

                            // When the order carries food, the order's target player is flagged to
                            // auto-eat the same food and becomes this character's targetPlayer.
                            if (order.foodToEat == null)
                            {
                                _food = new Food_data();
                            }
                            else
                            {
                                _food = order.foodToEat;
                                targetPlayer = order.targetPlayer;
                                targetPlayer.foodToEat = _food;
                                targetPlayer.autoEat = true;
                            }

                            Game.instance.GetEngine().EatFood(_food, this, true, 100);
                        }
                    }
                }
                break;
            // Both orders lead to the closet.
            case EOrderActions.OA_ChangeAppearance:
            case EOrderActions.OA_ClothingPreparty:
                currentOrderQueue.wantedState = EPlayerStates.PS_ClosetUse;
                currentAction = EPlayerActions.PA_UseCloset;
                break;
            case EOrderActions.OA_PhotocallExit:
            case EOrderActions.OA_PhotocallEnter:
                currentOrderQueue.wantedState = EPlayerStates.PS_PhotocallExit;
                currentAction = EPlayerActions.PA_PhotocallExit;
                break;
            case EOrderActions.OA_GoParty:
            case EOrderActions.OA_Job:
                // The money and energy checks below are skipped during the tutorial.
                if (!Engine.Get().tutorial.istutorialActive)
                {
                    // A job paying almost nothing (below 0.0001) is treated as study. It is
                    // refused with a thought notification when there is no next exam, five study
                    // sessions were already done that week, or studying is not allowed on the
                    // current day.
                    if (currentOrderQueue.jobData != null && currentOrderQueue.jobData.work.awardMoney < 0.0001f)
                    {
                        if (ExamDAO.GetNext() == null || ExamDAO.GetNext().Times_study_week >= 5 || !ExamDAO.CanStudy(Game.instance.GetEngine().current_day))
                        {
                            UINotification.Data data1 = new UINotification.Data(UINotification.EType.YOUTUBER_THOUGHT);
                            data1.des = LocaleManager.getLiteral("_study_maxed_des");
                            UIController.instance.uiNotificationsManager.EnqueueNotification(data1, youtuber);
                            //Si es un estudio, antes de nada se comprueba que se haya podido hacer la encuesta DONE y el examen no haya finalizado
                            CancelCurrentAction();
                            break;
                        }
                    }

                    if (currentOrderQueue.jobData != null && currentOrderQueue.jobData.work.awardMoney > 0.001f)
                    {
                        // A paid job is refused when energy × 10 plus the job's energy award is
                        // negative. For example, energy 2 with award -30 gives 20 - 30 = -10, so
                        // the job is cancelled, while energy 4 gives 40 - 30 = 10 and it proceeds.
                        if (Engine.Get().youtuber.energy * 10.0f + currentOrderQueue.jobData.work.awardEnergy < 0.0f)
                        {
                            //Si es trabajo y tienes mal el sueño, pasas, no te hago nada ahora no porfis que estoy jugando
                            CancelCurrentAction();
                            break;
                        }
                    }
                }


                // OA_Job orders must carry jobData, since it is read here without a check. The
                // energy rate spreads the award over the job's share of a day: an award of -12
                // over 6 hours gives -12 / (6/24) = -48.
                if (order.order == EOrderActions.OA_Job)
                {
                    Engine.Get().youtuber.SetFutureAction(YoutuberController.YoutuberAction.DoingJob);
                    Engine.Get().youtuber.SetEnergySpeed(YoutuberController.YoutuberAction.DoingJob, currentOrderQueue.jobData.work.awardEnergy / (currentOrderQueue.jobData.work.time / 24.0f));
                    Engine.Get().youtuber.SetFutureWork(currentOrderQueue.jobData.work);
                    Engine.Get().youtuber.SetJobRemainingTime(currentOrderQueue.jobData.remaining);
                }

                if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                {
                    this.youtuber.action = YoutuberController.YoutuberAction.Idle;
                }
                // Party and job orders both end with the character leaving the house.
                currentOrderQueue.wantedState = EPlayerStates.PS_ExitHouse;
                currentAction = EPlayerActions.PA_ExitHouse;
                break;
            // A course needs a bookshelf that is not in use; the course the youtuber picked
            // earlier is started and the youtuber is marked as coursing.
            case EOrderActions.OA_Course:
                if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                {
                    this.youtuber.action = YoutuberController.YoutuberAction.Idle;
                }
                TShelvesBooks shelf = Game.instance.tObjects.Find(o => o is TShelvesBooks && !o.isBeingUsed) as TShelvesBooks;
                if (shelf != null)
                {
                    currentOrderQueue.wantedState = EPlayerStates.PS_Study;
                    currentAction = EPlayerActions.PA_Study;
                    currentOrderQueue.targetObject = shelf;
                    Engine.Get().courses.StartCourse(youtuber.GetFutureCocurse()); //nos quedamos a la espera del curso que el youtuber desea estudiar.
                    youtuber.SetFutureAction(YoutuberController.YoutuberAction.Coursing);
                }
                else
                {
                    CancelCurrentAction();
                }
                break;
            // Sets the composition timer before the state starts; the value is passed through
            // unchanged.
            case EOrderActions.OA_CreateMusic:
                currentOrderQueue.wantedState = EPlayerStates.PS_CreateMusic;
                currentAction = EPlayerActions.PA_CreateMusic;
                Engine.Get().youtuber.SetCreateCompositionRemainingTime(0.4f);
                youtuber.SetFutureAction(YoutuberController.YoutuberAction.CreateMusic);
                break;
            case EOrderActions.OA_CreateRecetaAuto:
                currentOrderQueue.wantedState = EPlayerStates.PS_CreateRecetaAuto;
                currentAction = EPlayerActions.PA_CreateRecetaAuto;
                break;
            // canGoToExam is reset to false by Initialize and must be raised elsewhere before an
            // exam order can proceed.
            case EOrderActions.OA_GoExam:
                if (!this.canGoToExam)
                {
                    CancelCurrentAction();
                }
                else
                {
                    Game.instance.GetEngine().youtuber.SetFutureAction(YoutuberController.YoutuberAction.Exam);
                    if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                    {
                        this.youtuber.action = YoutuberController.YoutuberAction.Idle;
                    }

                    currentOrderQueue.wantedState = EPlayerStates.PS_ExitHouse;
                    currentAction = EPlayerActions.PA_ExitHouse;
                }
                break;
            // The outside video runs through the exit-house state, with the engine youtuber's
            // future action and a remaining time set beforehand.
            case EOrderActions.OA_VideoOutside:
                Game.instance.GetEngine().youtuber.SetFutureAction(YoutuberController.YoutuberAction.VideoOutside);
                Game.instance.GetEngine().youtuber.SetJobRemainingTime(0.5f);
                if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                {
                    this.youtuber.action = YoutuberController.YoutuberAction.Idle;
                }
                currentOrderQueue.wantedState = EPlayerStates.PS_ExitHouse;
                currentAction = EPlayerActions.PA_ExitHouse;
                break;
            // Only makes the character leave the house.
            case EOrderActions.OA_Move:
                if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                {
                    this.youtuber.action = YoutuberController.YoutuberAction.Idle;
                }

                currentOrderQueue.wantedState = EPlayerStates.PS_ExitHouse;
                currentAction = EPlayerActions.PA_ExitHouse;
                break;
            case EOrderActions.OA_Study:
                if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                {
                    this.youtuber.action = YoutuberController.YoutuberAction.Idle;
                }

                // The weekly study limit grows with the study-time perk: a perk value of 0.5 gives
                // st = 1.5 and a limit of 30 hours.
                float st = 1 + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.StudyTime);
                // With no next exam, the study is refused as maxed.
                if (ExamDAO.GetNext() != null && ExamDAO.GetNext().Hours_study_week < 20.0f * st)
                {
                    // The first free bookshelf found becomes the order's target; without one the
                    // study order is cancelled.
                    TShelvesBooks tShelf = Game.instance.tObjects.Find(o => o is TShelvesBooks && !o.isBeingUsed) as TShelvesBooks;
                    if (tShelf != null)
                    {
                        currentOrderQueue.wantedState = EPlayerStates.PS_Study;
                        currentAction = EPlayerActions.PA_Study;
                        currentOrderQueue.targetObject = tShelf;
                        youtuber.SetFutureAction(YoutuberController.YoutuberAction.Studying);
                    }
                    else
                    {
                        CancelCurrentAction();
                    }
                }
                else
                {
                    // Reaching the limit shows the same maxed-study thought as the job branch and
                    // cancels the order.
                    UINotification.Data data1 = new UINotification.Data(UINotification.EType.YOUTUBER_THOUGHT);
                    data1.des = LocaleManager.getLiteral("_study_maxed_des");
                    UIController.instance.uiNotificationsManager.EnqueueNotification(data1, youtuber);

                    CancelCurrentAction();
                }
                break;
            // The store flag is cleared only for the main character.
            case EOrderActions.OA_CreateVideo:
                if (this.IsMainPlayer)
                    UIController.instance.openStore = false;

                // The result is ignored here; the order stays current, and Update's finishing
                // logic drives the following steps or pauses it.
                CreateVideo();
                break;
            // The order needs a UIGameBoxVideo target holding a video. The comments box opens
            // first, and ReponseComents then starts the comment step.
            case EOrderActions.OA_ResponseComents:
                if (this.IsMainPlayer)
                    UIController.instance.openStore = false;

                currentOrderQueue.wantedState = EPlayerStates.PS_ComputerUse;
                currentAction = EPlayerActions.PA_ResponseComents;
                if (order.targetObject != null && order.targetObject is UIGameBoxVideo)
                {
                    VideoMaker video = ((UIGameBoxVideo)order.targetObject).video;
                    if (video != null)
                    {
                        UISpawner.ShowCommentsBox(video);
                        ReponseComents(order);
                    }
                    else
                    {
                        CancelCurrentAction();
                    }
                }
                else
                {
                    CancelCurrentAction();
                }
                break;

            case EOrderActions.OA_Tweeting:
                currentOrderQueue.wantedState = EPlayerStates.PS_Tweet;
                currentAction = EPlayerActions.PA_Tweeting;
                break;
            // Chatting needs the closest computer that is unused, free for this character and
            // whose group is complete.
            case EOrderActions.OA_ChatWithFriend:
                UISpawner.ShowRelationBox();
                TComputer chatPC = (TComputer)Game.instance.GetCloser(this, typeof(TComputer), (obj) =>
                {
                    return !obj.isBeingUsed && Game.instance.IsComputerFree(obj as TComputer, this) && Game.instance.IsPCGroupComplete(obj.GetGroup());
                });
                if (chatPC != null)
                {
                    bool already_playing_this__friend = false;

                    // FindObjectsOfType returns active characters only; if any of them already
                    // represents the friend's youtuber, the chat is cancelled.
                    PlayerStateManager[] extras = GameObject.FindObjectsOfType<PlayerStateManager>();
                    foreach (var ai in extras)
                    {
                        if (ai == null)
                            continue;
                        if (ai.youtuber == null)
                            continue;
                        if (ai.youtuber.GetID() == currentOrderQueue.friend.Youtuber)
                        {
                            already_playing_this__friend = true;
                        }
                    }

                    // Otherwise the computer becomes the target, and the engine youtuber gets the
                    // friend to chat with before the character walks to the computer.
                    if (already_playing_this__friend)
                    {
                        CancelCurrentAction();
                    }
                    else
                    {

                        currentOrderQueue.targetObject = chatPC;
                        Game.instance.GetEngine().youtuber.SetFutureFriendChat(currentOrderQueue.friend);
                        youtuber.SetFutureAction(YoutuberController.YoutuberAction.ChatingFriend);
                        currentOrderQueue.wantedState = EPlayerStates.PS_ComputerUse;
                        currentAction = EPlayerActions.PA_UseComputer;
                        if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                        {
                            youtuber.action = YoutuberController.YoutuberAction.Idle;
                        }
                    }
                }
                else
                {
                    CancelCurrentAction();
                }
                break;
            // The shop uses the order's own computer when it has one.
            case EOrderActions.OA_Shop:
                TComputer shopComputer = currentOrderQueue.targetObject as TComputer;
                if (shopComputer == null)
                {
                    // Without a target it prefers the closest computer with a complete group that
                    // nobody is queued to use and that is not rendering or uploading, and falls
                    // back to the closest complete one.
                    shopComputer = (TComputer)Game.instance.GetCloser(this, typeof(TComputer), (obj) =>
                    {
                        return Game.instance.IsPCGroupComplete(obj.GetGroup()) && (obj as TComputer).NextUser() == null && !Game.instance.IsComputerRenderingOrUploading(obj as TComputer);
                    });
                    if (shopComputer == null)
                    {
                        shopComputer = (TComputer)Game.instance.GetCloser(this, typeof(TComputer), (obj) =>
                        {
                            return Game.instance.IsPCGroupComplete(obj.GetGroup());
                        });
                    }
                }
                // The store is flagged to open and the video editor not, ahead of the computer
                // state.
                if (shopComputer != null)
                {
                    UIController.instance.openStore = true;
                    UIController.instance.openVideoEditor = false;
                    currentOrderQueue.targetObject = shopComputer;
                    currentOrderQueue.wantedState = EPlayerStates.PS_ComputerUse;
                    currentAction = EPlayerActions.PA_UseComputer;
                }
                else
                {
                    CancelCurrentAction();
                }
                break;
            #endregion
            #region RESQUEST
            // Relationship requests share one pattern: the matching interaction state and action,
            // the relation box, and an idle youtuber outside parties.
            case EOrderActions.OA_AskDate:
                currentOrderQueue.wantedState = EPlayerStates.PS_AskDate;
                currentAction = EPlayerActions.PA_AskDate_Interaction;
                UISpawner.ShowRelationBox();
                if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                {
                    youtuber.action = YoutuberController.YoutuberAction.Idle;
                }
                break;
            case EOrderActions.OA_AskEngage:
                currentOrderQueue.wantedState = EPlayerStates.PS_AskEngage;
                currentAction = EPlayerActions.PA_AskEngage_Interaction;
                UISpawner.ShowRelationBox();
                if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                {
                    youtuber.action = YoutuberController.YoutuberAction.Idle;
                }
                break;
            case EOrderActions.OA_AskCollaboration:
                currentOrderQueue.wantedState = EPlayerStates.PS_AskCollaboration;
                currentAction = EPlayerActions.PA_AskCollaboration_Interaction;
                UISpawner.ShowRelationBox();
                if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                {
                    youtuber.action = YoutuberController.YoutuberAction.Idle;
                }
                break;
            case EOrderActions.OA_Flirt:
                currentOrderQueue.wantedState = EPlayerStates.PS_Flirt;
                currentAction = EPlayerActions.PA_Flirt_Interaction;
                UISpawner.ShowRelationBox();
                if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                {
                    youtuber.action = YoutuberController.YoutuberAction.Idle;
                }
                break;
            case EOrderActions.OA_Kiss:
                currentOrderQueue.wantedState = EPlayerStates.PS_Kiss;
                currentAction = EPlayerActions.PA_Kiss_Interaction;
                UISpawner.ShowRelationBox();
                if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                {
                    youtuber.action = YoutuberController.YoutuberAction.Idle;
                }
                break;
            // Breaking a collaboration also undoes shared video work when a story names the target
            // player as collaborator. The order must carry a targetPlayer, which is read below.
            case EOrderActions.OA_BreakCol:
                currentOrderQueue.wantedState = EPlayerStates.PS_BreakPartner;
                currentAction = EPlayerActions.PA_BreakPartner_Interaction;
                UISpawner.ShowRelationBox();

                #region 0.19 eliminacion cola videos pendientes colab ///Si existe
                // The first story whose collaborator id matches the target player is the one
                // cleared; with no match the case ends here, before the youtuber is set to Idle.
                Storys storyyy = new Storys();
                PlayerStateManager psmCollaborator = currentOrderQueue.targetPlayer;
                Predicate<DAO.Story> prediccolab = o => o.Id_colaborator == psmCollaborator.youtuberID;
                storyyy.FillData(prediccolab);
                if (storyyy == null || storyyy.Count <= 0)
                {
                    break;
                }
                // The collaborator's working video is cancelled by the id stored in that story.
                Engine.Get().CancelCurrentWorkingVideo(storyyy[0].Id_colaborator);
                // At most one queued order of the collaborator is cancelled: a WaitingNeedsEncargo
                // order if there is one, otherwise a CreateVideo order.
                OrderQueue ooj = psmCollaborator.actionQueue.Find(a => a.order == EOrderActions.OA_WaitingNeedsEncargo);
                if (ooj != null)
                    psmCollaborator.CancelCurrentAction(ooj.id);
                else
                {
                    OrderQueue oo = psmCollaborator.actionQueue.Find(a => a.order == EOrderActions.OA_CreateVideo);
                    if (oo != null)
                        psmCollaborator.CancelCurrentAction(oo.id);
                }
                // If the collaborator is running either kind of order right now, that order is
                // cancelled as well.
                if (psmCollaborator.currentOrderQueue != null) //Si esta mirando la lista de videos de ese youtuber en el pc y tu le rompes la colaboración 
                {
                    if (psmCollaborator.currentOrderQueue.order == EOrderActions.OA_WaitingNeedsEncargo || psmCollaborator.currentOrderQueue.order == EOrderActions.OA_CreateVideo)
                    {
                        psmCollaborator.CancelCurrentAction(); //debería de seleccionar el mismo video en el que estaba                        
                    }
                }
                // Clearing the collaborator id on the story ends the link once the related work is
                // cancelled.
                storyyy[0].Id_colaborator = 0;
                #endregion
                if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                {
                    youtuber.action = YoutuberController.YoutuberAction.Idle;
                }
                break;
            // A gift costs 2.0 money; when SpendMoney refuses, the order is cancelled.
            case EOrderActions.OA_Gift:
                if (Game.instance.GetEngine().SpendMoney(2.0f))
                {
                    if (currentOrderQueue == null)
                    {
                        break;
                    }
                    currentOrderQueue.wantedState = EPlayerStates.PS_Gift;
                    currentAction = EPlayerActions.PA_Gift_Interaction;
                    UISpawner.ShowRelationBox();
                    if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                    {
                        youtuber.action = YoutuberController.YoutuberAction.Idle;
                    }
                }
                else
                {
                    CancelCurrentAction();
                }
                break;
            case EOrderActions.OA_Hug:
                currentOrderQueue.wantedState = EPlayerStates.PS_Hug;
                currentAction = EPlayerActions.PA_Hug_Interaction;
                UISpawner.ShowRelationBox();
                if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                {
                    youtuber.action = YoutuberController.YoutuberAction.Idle;
                }
                break;
            #endregion
            #region FRIEND
            // Friend interactions follow the same pattern as the relationship requests.
            case EOrderActions.OA_AskRelation:
                currentOrderQueue.wantedState = EPlayerStates.PS_AskRelation;
                currentAction = EPlayerActions.PA_AskRelation_Interaction;
                UISpawner.ShowRelationBox();
                if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                {
                    youtuber.action = YoutuberController.YoutuberAction.Idle;
                }
                break;
            case EOrderActions.OA_BreakRel:
                currentOrderQueue.wantedState = EPlayerStates.PS_BreakRelation;
                currentAction = EPlayerActions.PA_BreakRelation_Interaction;
                UISpawner.ShowRelationBox();
                if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                {
                    youtuber.action = YoutuberController.YoutuberAction.Idle;
                }
                break;
            case EOrderActions.OA_SuperKiss:
                currentOrderQueue.wantedState = EPlayerStates.PS_SuperKiss;
                currentAction = EPlayerActions.PA_SuperKiss_Interaction;
                UISpawner.ShowRelationBox();
                if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                {
                    youtuber.action = YoutuberController.YoutuberAction.Idle;
                }
                break;

            // Dancing uses the Gangnam dance state.
            case EOrderActions.OA_Dance:
                currentOrderQueue.wantedState = EPlayerStates.PS_DanceGangnam;
                currentAction = EPlayerActions.PA_DanceGangnam_Interaction;
                UISpawner.ShowRelationBox();
                if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                {
                    youtuber.action = YoutuberController.YoutuberAction.Idle;
                }
                break;

            // Mobile orders are handled by EnqueueAction before they can be queued, so this case
            // applies only to Mobile orders placed in the list some other way.
            case EOrderActions.OA_Mobile:
                currentOrderQueue.wantedState = EPlayerStates.PS_Mobile;
                currentAction = EPlayerActions.PA_Mobile;
                if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                {
                    youtuber.action = YoutuberController.YoutuberAction.Idle;
                }


                break;

            ///////////COLLECTION/////////////////////////////////
            case EOrderActions.OA_Collection:
                // Collection orders do nothing here; they are also turned away by EnqueueAction.
                break;

            // Repair and music follow the plain pattern of wanted state and action.
            case EOrderActions.OA_Repair:
                currentOrderQueue.wantedState = EPlayerStates.PS_Repair;
                currentAction = EPlayerActions.PA_Repair;
                if (!Game.instance.isParty && !Game.instance.isPartyOutside)
                {
                    youtuber.action = YoutuberController.YoutuberAction.Idle;
                }
                break;

            case EOrderActions.OA_PlayMusic:
                currentOrderQueue.wantedState = EPlayerStates.PS_PlayMusic;
                currentAction = EPlayerActions.PA_PlayMusic;
                this.youtuber.action = YoutuberController.YoutuberAction.Idle;
                break;
                #endregion
        }

        // Cancelled cases have already nulled the running order, so playerIsActive and
        // targetPlayer are copied only from an order that actually started.
        if (currentOrderQueue != null)
        {
            playerIsActive = currentOrderQueue.playerIsActive;
            targetPlayer = currentOrderQueue.targetPlayer;
        }
    }

    /// <summary>
    /// Queues eating or resting on its own when the engine's youtuber has waited long enough in the
    /// house with low needs. The check runs only in the house, at no place and not at an outside
    /// party.
    /// </summary>
    private void CheckIdle()
    {
        if (Game.instance.isPartyOutside || Game.instance.place != null || !Loader.IsInHouse())
        {
            return;
        }

        // Only the character that controls the engine's youtuber builds up idle time.
        if (this.youtuber == Game.instance.GetEngine().youtuber)
        {
            // Idle time grows by the engine's delta time each call and the needs check runs from
            // 0.2 onward. If neither need applies, the timer is not reset, so the check repeats
            // every frame.
            timeIdle += Game.instance.GetEngine().delta_time;
            if (timeIdle >= 0.2f)
            {
                // No automatic orders while an intruder is present or the tutorial runs.
                if (!Game.instance.GetEngine().unexpectedIntruders.IsThereIntruder() && !Engine.Get().tutorial.istutorialActive)
                {
                    // Hunger is checked before energy: below 19 the other orders are paused or
                    // cancelled and a meal order goes to player slot 0.
                    if (this.youtuber.hunger < 19 && !Game.instance.isPartyOutside)
                    {
                        //Código principal del youtuber
                        PauseAllOrders_CancelOthers();
                        // In house 0 the meal order targets the door, so the character leaves to
                        // eat.
                        if (Game.instance.num_house == 0)
                        {
                            Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Eat, Game.instance.player[0],
                                                            Game.instance.tObjects.Find(o => o is TDoor)));
                        }
                        else
                        {
                            // Elsewhere the freezer is used only when some food is owned; with
                            // none, the timer restarts and nothing is queued.
                            DAO.Food_datas datas = FoodDAO.GetOwnedFoods();
                            timeIdle = 0;
                            if (datas.Count == 0)
                            {
                                return;
                            }
                            Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Eat, Game.instance.player[0],
                                                           Game.instance.tObjects.Find(o => o is TFreezer) as TFreezer));
                        }

                        // The character eats automatically with no preset food.
                        autoEat = true;
                        foodToEat = null;
                        timeIdle = 0;
                    }
                    else if (this.youtuber.energy < 19 && !Game.instance.isPartyOutside && !Game.instance.player[0].is_action_in_queue(EOrderActions.OA_Rest))
                    {
                        // Below 19 energy, and when no rest order is queued yet, the other orders
                        // are paused or cancelled and slot 0 is sent to the bed.
                        PauseAllOrders_CancelOthers();
                        Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Rest, Game.instance.player[0],
                                                        Game.instance.tObjects.Find(o => o is TBed) as TBed));

                        timeIdle = 0;
                    }
                }
            }
        }

    }
    #endregion

    /// <summary>
    /// Starts answering comments for the order's video. It returns false for a missing youtuber,
    /// game, engine, video or video data, or when the video is neither in Comments nor Published.
    /// The order's target must be a UIGameBoxVideo, since it is cast and dereferenced.
    /// </summary>
    public bool ReponseComents(OrderQueue order)
    {
        if (youtuber == null)
        {
            return false;
        }

        Game game = Game.instance;
        if (game == null)
        {
            return false;
        }

        Engine gameEngine = game.GetEngine();
        if (gameEngine == null)
        {
            return false;
        }

        VideoMaker vm = (order.targetObject as UIGameBoxVideo).video;

        if (vm == null)
        {
            return false;
        }

        if (vm.data == null)
        {
            return false;
        }

        if (vm.status == VideoMaker.EState.Comments || vm.status == VideoMaker.EState.Published)
        {
            return PlayerCreateVideoHelper.GoCommnet(this, vm);
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// This runs the next step of the youtuber's working video: Thinking leads to think, Recording to
    /// record, Editing to edit. The return value reports whether a step started, and false is also
    /// returned for a missing youtuber, engine, video or data. The order is rebuilt here when it
    /// did not come from the queue.
    /// </summary>
    public bool CreateVideo(int _id_youtuber_video = 0)
    {
        // Each missing piece ends the call with false before anything changes.
        if (youtuber == null)
        {
            return false;
        }

        Game game = Game.instance;
        if (game == null)
        {
            return false;
        }

        Engine gameEngine = game.GetEngine();
        if (gameEngine == null)
        {
            return false;
        }

        // The working video is always the one of this character's own youtuber, whatever id is
        // passed.
        VideoMaker vm = gameEngine.GetCurrentWorkingVideo(youtuber.GetID());

        if (vm == null)
        {
            return false;
        }

        if (vm.data == null)
        {
            return false;
        }

        //Correción desajuste youtuber siendo player independiente
        gameEngine.pendingWorkingVideoMaker = vm;
        // When called outside the queue, the method marks video creation as the running order with
        // a new OrderQueue that never enters actionQueue. With the default id 0, Update's
        // finishing logic later resolves that id to the engine's youtuber.
        if (currentOrder != EOrderActions.OA_CreateVideo)
        {
            currentOrder = EOrderActions.OA_CreateVideo;
            OrderQueue orqueue = new OrderQueue(EOrderActions.OA_CreateVideo, this, _id_youtuber_video);
            currentOrderQueue = orqueue;
        }

        // The video's status picks exactly one step, and that step's result is returned.
        if (vm.status == VideoMaker.EState.Thinking)
        {
            return PlayerCreateVideoHelper.GoThink(this);
        }
        else if (vm.status == VideoMaker.EState.Recording)
        {
            // Gaming unboxing videos need the box in the house; outside the house the engine
            // youtuber's working video is cancelled instead.
            if (vm.channelType == ChannelDAO.ChannelType.Gaming && vm.videoType == VideoMaker.VideoType.Game_Unboxing)
            {
                if (Loader.IsInHouse())
                {
                    if (game.box != null)
                    {
                        return PlayerCreateVideoHelper.GoRecord(this);
                    }
                    else
                    {
                        Transform shelf = game.box != null ? game.box.transform.Find("anim_box") : null;
                        if (shelf != null && shelf.gameObject != null && !shelf.gameObject.activeSelf)
                        {
                            PauseCurrentAction();
                        }
                    }
                }
                else
                {
                    gameEngine.CancelCurrentWorkingVideo(Engine.Get().youtuber.GetID());
                }
            }
            else
            {
                return PlayerCreateVideoHelper.GoRecord(this);
            }


        }
        else if (vm.status == VideoMaker.EState.Editing)
        {
            // Any status other than these three falls through to false.
            return PlayerCreateVideoHelper.GoEdit(this);
        }

        return false;
    }

    /// <summary>
    /// Used by a character that waits on someone else's video: the action is cleared, and the
    /// video's owner is told to run its next creation step.
    /// </summary>
    public void WaitCreateVideo()
    {
        currentAction = EPlayerActions.PA_None;

        // The order's youtuber id picks the video.
        VideoMaker vm = Game.instance.GetEngine().GetCurrentWorkingVideo(currentOrderQueue.id_youtuber_video);

        // With no video left, every order of this character is cancelled.
        if (vm == null)
        {
            CancelAllOrders();
            return;
        }

        PlayerStateManager p = Game.instance.GetPlayerFromId(vm.data.Id_youtuber);

        // An owner that is missing or inactive in the hierarchy cannot run the step, so this
        // character's order is paused instead.
        if (p == null || !p.gameObject.activeInHierarchy)
        {
            this.PauseCurrentAction();
            return;
        }

        Debug.Log("frito estoy");
        p.CreateVideo();
    }

    /// <summary>
    /// Clears the way for an urgent order. A running video, course or wait order is paused and any
    /// other running order is cancelled. In the queue, only CreateVideo and Course orders are
    /// paused, and all others are cancelled.
    /// </summary>
    public void PauseAllOrders_CancelOthers()
    {
        if (currentOrderQueue != null)
        {
            if (currentOrderQueue.order == EOrderActions.OA_CreateVideo ||
                currentOrderQueue.order == EOrderActions.OA_Course || currentOrderQueue.order == EOrderActions.OA_WaitVideo
                )
            {
                PauseCurrentAction();
            }
            else
            {
                CancelCurrentAction();
            }
        }

        // Ids to cancel are collected first because CancelCurrentAction removes from actionQueue,
        // and changing a List during its foreach throws InvalidOperationException.
        List<OrderQueue> to_remove = new List<OrderQueue>();
        foreach (var item in actionQueue)
        {
            if (item.order == EOrderActions.OA_CreateVideo ||
                 item.order == EOrderActions.OA_Course)
            {
                PauseCurrentAction(item.id);
            }
            else
            {
                to_remove.Add(item);
            }
        }

        for (int i = 0; i < to_remove.Count; i++)
        {
            CancelCurrentAction(to_remove[i].id);
        }

    }

    /// <summary>
    /// Cancels the running order, then every queued one by id.
    /// </summary>
    public void CancelAllOrders()
    {
        CancelCurrentAction();

        // Iterates over a copy, since each cancel removes from actionQueue.
        List<OrderQueue> todo = new List<OrderQueue>(actionQueue);
        foreach (var item in todo)
        {
            if (item == null)
                continue;

            CancelCurrentAction(item.id);
        }
    }

    /// <summary>
    /// With -1 or the running order's id, the running order is made inactive and the running fields
    /// are cleared so CheckQueue can start something else. It stays in actionQueue until resumed.
    /// Any other id only makes that queued order inactive. An order that is already inactive
    /// returns early without raising event_OrderPaused.
    /// </summary>
    public void PauseCurrentAction(int index = -1)
    {

        // Unity's overloaded equality makes a destroyed component compare equal to null, so calls
        // on a destroyed character return here.
        if (this == null)
        {
            return;
        }
        if (index == -1 || (currentOrderQueue != null && currentOrderQueue.id == index))
        {
            if (currentOrderQueue != null)
            {
                if (!currentOrderQueue.isActive)
                    return;

                currentOrderQueue.isActive = false;
            }
            // Cleared even when no order was running, in which case the event below is still
            // raised.
            currentOrder = EOrderActions.OA_None;
            //Estado que graba, se recicla un poco si no no me funciona
            currentAction = EPlayerActions.PA_None;
            if (youtuber != null)
            {
                youtuber.action = YoutuberController.YoutuberAction.Idle;
                youtuber.nextAction = YoutuberController.YoutuberAction.Idle;
            }
            // In the house, pausing an unboxing video returns the box's unboxing item to the
            // factory.
            VideoMaker _cv = Engine.Get().GetCurrentWorkingVideo(this.youtuberID);
            if (Loader.IsInHouse() && _cv != null && _cv.videoType == VideoMaker.VideoType.Game_Unboxing)
            {
                if (Game.instance.box != null && Game.instance.box.goUnboxing)
                {
                    Game.instance.itemsAssigner.DisposeFactoyItem(Game.instance.box.goUnboxing);
                    Game.instance.box.goUnboxing = null;
                }
            }

            if (event_OrderPaused != null)
                event_OrderPaused.Invoke();
        }
        else if (index != -1)
        {
            // Pausing a queued order by id does not touch the running fields.
            if (actionQueue != null)
            {
                OrderQueue order = actionQueue.Find(q => q.id == index);
                if (order != null)
                {
                    if (!order.isActive)
                        return;

                    order.isActive = false;

                    if (event_OrderPaused != null)
                        event_OrderPaused.Invoke();
                }
            }
        }
    }

    /// <summary>
    /// Matches by id but raises isActive on the object passed in, and raises the event only when
    /// that id is queued.
    /// </summary>
    public void ResumAction(OrderQueue orden)
    {
        bool resuming = false;
        OrderQueue q = actionQueue.Find(o => o.id == orden.id);
        if (q != null)
        {
            orden.isActive = true;
            resuming = true;
        }

        if (resuming && event_OrderResumed != null)
            event_OrderResumed.Invoke();
    }

    /// <summary>
    /// Same check as QueueContainsAction but fails with an exception on a null list.
    /// </summary>
    public bool is_action_in_queue(EOrderActions action)
    {
        List<OrderQueue> q = actionQueue.FindAll(o => o.order == action);
        if (q != null)
            return q.Count > 0;
        return false;
    }

    /// <summary>
    /// Looks at the running order first, then the queue; an unknown id changes nothing and raises
    /// no event.
    /// </summary>
    public void ResumAction(int index)
    {
        bool resuming = false;
        if (currentOrderQueue != null && currentOrderQueue.id == index)
        {
            currentOrderQueue.isActive = true;
            resuming = true;
        }
        else
        {
            OrderQueue q = actionQueue.Find(o => o.id == index);
            if (q != null)
            {
                q.isActive = true;
                resuming = true;
            }
        }

        if (resuming && event_OrderResumed != null)
            event_OrderResumed.Invoke();
    }

    /// <summary>
    /// With -1 or the running order's id, the running order is wound down: screens, unboxing items,
    /// freezer triggers and music seats are cleaned up and the running fields cleared. Its id is
    /// then removed from the queue and reported. Any other id only removes that queued order. For
    /// example, with order 7 running, Cancel(-1) removes 7 and reports 7, while Cancel(5) only
    /// removes and reports 5.
    /// </summary>
    public void CancelCurrentAction(int index = -1)
    {
        if (index == -1 || (currentOrderQueue != null && currentOrderQueue.id == index))
        {
            // A manual video (Automatic equal to 0) or a shop session closes the active screen;
            // vlog and unboxing leftovers are reset too.
            if (currentOrder == EOrderActions.OA_Shop || currentOrder == EOrderActions.OA_CreateVideo)
            {
                VideoMaker current = Game.instance.GetEngine().GetCurrentWorkingVideo(youtuberID);
                if (current != null && current.data.Automatic == 0)
                {
                    UIController.instance.HideActiveScreen(true);
                }
                if (current != null && current.videoType == VideoMaker.VideoType.Vlog)
                {
                    hasDoneVlog = false; //Process is cancelled (Pickaxe, Chest...)
                }
                if (current != null && current.videoType == VideoMaker.VideoType.Game_Unboxing)
                {
                    if (Game.instance.box.goUnboxing)
                    {
                        Game.instance.itemsAssigner.DisposeFactoyItem(Game.instance.box.goUnboxing);
                        Game.instance.box.goUnboxing = null;
                    }

                }
            }

            // Leaving the exit-house state clears both freezer triggers, then fires "freezer_out"
            // only if the eating animation is playing, so the character stands up without a stale
            // trigger left over.
            if (currentStateEnum == EPlayerStates.PS_ExitHouse)
            {
                AnimatorResetTrigger("freezer_in");
                AnimatorResetTrigger("freezer_out");
                if (this.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("freezer_eat"))
                {
                    AnimatorSetTrigger("freezer_out");
                }
            }




            // Music states hand their seat back and forget the instrument.
            if (currentStateEnum == EPlayerStates.PS_PlayMusic || currentStateEnum == EPlayerStates.PS_PlayMusicAuto)
            {
                if (currentObject != null && currentObject is TGenericInstrument)
                {
                    Engine.Get().objectsLoader.ReturnAndSetFreeMusicSeat(this, (currentObject as TGenericInstrument).assignedPlaySeat);
                }
                currentObject = null;
            }

            if (currentStateEnum == EPlayerStates.PS_Tweet)
            {
                Debug.Log("cancelando la orden de tweeting");
            }

            // Capturing the running order's id makes the removal and event below apply to it even
            // when the call passed -1.
            if (currentOrderQueue != null)
            {
                index = currentOrderQueue.id;
            }

            currentOrder = EOrderActions.OA_None;
            currentAction = EPlayerActions.PA_None;
            if (youtuber != null)
            {
                youtuber.action = YoutuberController.YoutuberAction.Idle;
            }
            currentOrderQueue = null;
            // Frees the seat again for an instrument that still has one, covering states other
            // than the music ones.
            if (currentObject != null && currentObject is TGenericInstrument)
            {
                TGenericInstrument tGenericInstrument = (TGenericInstrument)currentObject;
                if (tGenericInstrument.assignedPlaySeat != null)
                {
                    Engine.Get().objectsLoader.ReturnAndSetFreeMusicSeat(this, tGenericInstrument.assignedPlaySeat);
                }
            }
            //Codigo destinado a arreglar que el PC no se vea reflejado
            if(!this.gameObject.activeSelf && !isFriend){
                 // An inactive non-friend character reports the job as finished with 0.
                 Game.instance.OnJobFinished(0);
            }
        }
        if (index != -1)
        {
            // A queued or running video-creation order also resets the vlog flag.
            OrderQueue oq = actionQueue.Find(q => q.id == index);
            if (oq != null)
                if (oq.order == EOrderActions.OA_CreateVideo)
                {
                    hasDoneVlog = false; //Process is cancelled (Pickaxe, Chest...)
                }

            RemoveOrderFromQueue(oq);

        }
        // No event when there was nothing to cancel, that is, -1 with no running order.
        if (event_OrderCancelled != null && index != -1)
            event_OrderCancelled.Invoke(index);
    }

    /// <summary>
    /// Unregisters from Game's pausable list and tears down every minigame controller this
    /// character created.
    /// </summary>
    private void OnDestroy()
    {
        if (Game.instance != null &&
           Game.instance.pausableElements != null &&
           Game.instance.pausableElements.Contains(this))
        {
            Game.instance.pausableElements.Remove(this);
        }

        if (eventMinigameController != null && eventMinigameController.Count > 0)
        {
            foreach (EventMiniGameController eventMGCtrl in eventMinigameController)
            {
                eventMGCtrl.DestroyController();
            }
        }
    }

    /// <summary>
    /// Sets the static screen that the mobile UI reads; the value is shared by every character.
    /// </summary>
    public void SetMobileScreen(UIMobileDevice.ScreenType screen)
    {
        UIMobileDevice.screenToOpen = screen;
    }

    #region Eventos Relaciones
    /// <summary>
    /// Each static raiser checks for subscribers first, because invoking an event with none throws
    /// a NullReferenceException.
    /// </summary>
    public static void OnEvent_MetWithSomeone(int _id)
    {
        if (event_MetWithSomeone != null) event_MetWithSomeone(_id);
    }

    public static void OnEvent_AskedDate(int _id)
    {
        if (event_AskedDate != null) event_AskedDate(_id);
    }

    public static void OnEvent_event_IncreaseToFriend(int _id)
    {
        if (event_IncreaseToFriend != null) event_IncreaseToFriend(_id);
    }

    public static void OnEvent_eventMinigameCompleteWithScore(int score)
    {
        if (event_MinigameCompleteWithScore != null) event_MinigameCompleteWithScore(score);
    }

    public static void OnEvent_event_IncreasedRelation(int _id)
    {
        if (event_IncreasedRelation != null) event_IncreasedRelation(_id);
    }

    public static void OnEvent_event_TalkedWith(int _id)
    {
        if (event_TalkedWith != null) event_TalkedWith(_id);
    }

    public static void OnEvent_event_DancedWith(int _id)
    {
        if (event_DancedWith != null) event_DancedWith(_id);
    }

    public static void OnEvent_StartedMinigame()
    {
        if (event_startedMinigame != null) event_startedMinigame();
    }
    #endregion

    /// <summary>
    /// False when there are no controllers, and true only when every controller reports completion.
    /// Needs the list from Initialize.
    /// </summary>
    public bool HasCompletedMarketMiniMissions()
    {
        if (eventMinigameController.Count == 0)
            return false;

        for (int i = 0; i < eventMinigameController.Count; i++)
        {
            if (!eventMinigameController[i].IsComplete())
            {
                return false;
            }
        }

        return true;
    }


    #region BipedBones
    /// <summary>
    /// Null until SetUpColliders has run.
    /// </summary>
    public BipedBones GetBipedbones()
    {
        return bipedBones;
    }

    private BipedBones bipedBones;
    #endregion


    /// <summary>
    /// Update returns early while this is true; Initialize is the only place in this class that
    /// sets it, to false.
    /// </summary>
    private bool pause;

    public enum CollectioType
    {
        Games, //Juegos
        Consoles //Consolas
    }

    /// <summary>
    /// Progress value handed in from outside and read back through GetstatePercentage; nothing else
    /// in this class uses it.
    /// </summary>
    float _stateActionPercentage;
    public void SetStatePercentage(float percentage)
    {
        _stateActionPercentage = percentage;
    }

    public float GetstatePercentage()
    {
        return _stateActionPercentage;
    }
}
