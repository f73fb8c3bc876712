/*
 * Drives one client character. Init3D builds a randomly customised character from the Player_final
 * resource, strips its movement components and swaps in this view's animator controller. InitUI
 * creates an order panel that starts hidden. Each frame CustomUpdate receives patience from 0 to
 * 1. It recolours the patience bar and fires the one-shot reaction callback once a React animation
 * finishes. While the NavMesh agent is enabled, it also turns the client toward the destination's
 * facing and calls the arrival callback set by SetDestination.
 */
using UnityEngine;
using UnityEngine.AI;

public class ClientView : InteractableView
{
    [SerializeField]
    private NavMeshAgent m_navmeshAgent;

    System.Action ReachedDestination;

    private UIClientView m_castedUIView;
    Vector3 FaceTo;

    public Animator m_animator;
    [SerializeField] private RuntimeAnimatorController m_animatorController;

    private System.Action m_finishReactionCallback;

    public NavMeshAgent NavmeshAgent { get => m_navmeshAgent; set => m_navmeshAgent = value; }

    PlayerSoundManager m_sound;
    public UIBubble bubble;
    public ClientView() {}

    public override void Init(string model3D, Transform spawnPoint, System.Action clicked, System.Action onOver)
    {
        base.Init(model3D, spawnPoint, clicked, onOver);
        m_castedUIView = (UIClientView)m_UIView;
        m_sound = GetComponent<PlayerSoundManager>();
    }

	public override void Init3D()
	{
        Game.instance.SpawnPlayer(null, typeof(AI_Dummy), -1, -1, null);
        GameObject Controlable_Character_Instance = GameObject.Instantiate(Resources.Load("Charater Hierarchy/Player_final"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;

        PlayerStateManager stateManager = Controlable_Character_Instance.GetComponent<PlayerStateManager>();

        stateManager.uiBubble.enabled = false;
        AvatarData randomAvatar = AvatarData.CreateRandom();
        stateManager.customizer.Customize(randomAvatar, null, false);
        bubble = stateManager.transform.Find("bubble base").gameObject.GetComponent<UIBubble>();

        // Adds 0.25 to the bubble's x and y scale, on top of its prefab scale.
        stateManager.transform.Find("bubble base").gameObject.transform.localScale += new Vector3(0.25f, 0.25f, 0);

        // Removes the character's own movement components and state manager, leaving its mesh,
        // animator and bubble under this view's control.
        GameObject.Destroy(stateManager.GetComponent<CharacterMoveTo>());
        GameObject.Destroy(stateManager.GetComponent<NavMeshAgent>());
        GameObject.Destroy(stateManager);

        m_animator = Controlable_Character_Instance.GetComponentInChildren<Animator>();
        m_animator.runtimeAnimatorController = m_animatorController;

        Controlable_Character_Instance.transform.parent = transform;
        Controlable_Character_Instance.transform.localPosition = Vector3.zero;
        // Places the model 0.933 units below this view's origin.
        Controlable_Character_Instance.transform.localPosition += new Vector3(0.0f, -0.933f, 0.0f);

    }

    public void SetWalking()
    {
        m_animator.SetTrigger("Walk");
    }

    public void SetIdle()
    {
        m_animator.SetTrigger("Idle_Normal");
    }

    public void SetIdleAngry()
    {
        m_animator.SetTrigger("Idle_Angry");
    }

	public override void InitUI()
    {
        if (m_UIViewPrefab)
        {
            base.InitUI();
            m_castedUIView = (UIClientView)m_UIView;
            // Resets the local position that base.InitUI set through anchoredPosition. The panel
            // stays hidden until EnableUI reparents it to a client slot.
            m_UIView.transform.localPosition = Vector3.zero;
            DisableUI();
        }
    }

    public void SetOrderData(OrderData orderData)
    {
        m_castedUIView.SetRoderData(orderData);
    }

    public void CustomUpdate(float patience)
    {
        m_castedUIView.Patience.fillAmount = patience;    //update Patience UI

        //update color of the patience UI
        Color newPatienceColor = Color.white;
        newPatienceColor.b = 0;
        // Colour runs from green through yellow to red. Patience 1 gives r 0 and g 2, 0.5 gives r
        // 1 and g 1, and 0 gives r 2 and g 0.
        newPatienceColor.g = patience * 2;
        newPatienceColor.r = 2 - (patience * 2);
        m_castedUIView.Patience.color = newPatienceColor;

        m_castedUIView.CustomUpdate(patience);

        if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("React Happy") || m_animator.GetCurrentAnimatorStateInfo(0).IsName("React Angry"))
        {
            // A normalizedTime of 0.99 or more means the reaction clip has played through. The
            // callback is then cleared so it fires only once.
            if (m_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f && m_finishReactionCallback != null)
            {
                m_finishReactionCallback();
                m_finishReactionCallback = null;
            }
        }

        //return early if not navmezh
        if (!NavmeshAgent.enabled)
            return;

        //if the agent reached its destination
        if (NavmeshAgent.remainingDistance == 0 && !NavmeshAgent.pathPending)
        {
            NavmeshAgent.enabled = false;
            ReachedDestination();
        }
        else
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(FaceTo), 1 - NavmeshAgent.remainingDistance);
    }

    public void SetDestination(Transform destination, System.Action finishedCallback)
    {
        NavmeshAgent.SetDestination(destination.position);
        
        // The destination's forward becomes the direction the client turns toward as it arrives.
        FaceTo = destination.forward;
        ReachedDestination = finishedCallback;
    }
    
    public override void ClickedAction()
    {
       
    }

    public void SetReaction(int reaction, System.Action Callback)
	{
        // Reaction 1 plays the fail sound and 0 the success sound. Any value goes to the React
        // animator integer. Callback later runs from CustomUpdate when a React Happy or React
        // Angry state finishes.
        if (reaction == 1)
		{
            m_sound.playSound("fail");
		}
		else if (reaction == 0)
		{
            m_sound.playSound("success");
        }
        m_animator.SetInteger("React",reaction);
        m_finishReactionCallback = Callback;
    }

    public void DisableUI()
	{
        m_UIView.gameObject.SetActive(false);
    }

    public void EnableUI(int indexForUi)
    {
        m_UIView.gameObject.SetActive(true);

        // indexForUi picks both the anchor slot and the background sprite, so it must be a valid
        // index into both arrays.
        m_UIView.transform.SetParent((UIMiniGameController.Instance.ClientsUIAnchors[indexForUi]), false);
        m_castedUIView.SetBackGround(indexForUi);
        m_UIView.transform.localPosition = Vector3.zero;
    }
}
