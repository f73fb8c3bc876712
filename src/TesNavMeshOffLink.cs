/*
 * Sends a NavMeshAgent to destiny and plays a root-motion jump when the agent reaches an off-mesh
 * link. Update stops the agent on the link and eases the transform onto the link start, facing the
 * link end. OnJumpFinished moves the root to where the animation left child 0, then completes the
 * link and resumes the agent.
 */
using UnityEngine;
using UnityEngine.AI;

public class TesNavMeshOffLink : MonoBehaviour {


  public NavMeshAgent agent;
  public Transform destiny;
  public Animator animator;
  bool startLink;
  bool updatePosAndRot;

  void Start ()
  {
    startLink = false;
    agent.SetDestination (destiny.position);
  }

  void Update ()
  {
        
    // startLink keeps the jump from restarting on every frame while the agent stays on the link.
    if(agent.isOnOffMeshLink && !startLink)
    {
      updatePosAndRot = true;
      agent.isStopped = true;
      agent.updateRotation = false;
      animator.applyRootMotion = true;
      animator.Play ("jump",0,0);
      startLink = true;
    }
		
    if(updatePosAndRot)
    {
      OffMeshLinkData oData = agent.currentOffMeshLinkData;

      transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation ((oData.endPos - oData.startPos).normalized), Time.deltaTime * 5f);
      transform.position = Vector3.Lerp (transform.position, new Vector3 (oData.startPos.x, transform.position.y, oData.startPos.z), Time.deltaTime * 5f);
    }

  }
    
  public void OnJumpFinished()
  {
    updatePosAndRot = false;
      
    // The child's world position is read before it is zeroed, so the root takes over the offset
    // without a visible snap.
    Vector3 posi = transform.GetChild(0).position;
    transform.GetChild (0).localPosition = Vector3.zero;
    transform.position = posi;

    agent.updateRotation = true;
    agent.CompleteOffMeshLink ();
    agent.isStopped = false;
    startLink = false;
  }

}
