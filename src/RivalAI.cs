/*
 * Moves a rival character around the kitchen along patrol routes added with SetRuta. It keeps the
 * walk and idle animation parameters in step with the agent's velocity. Init configures the
 * NavMeshAgent, loads the kitchen animator controller and starts the patrol coroutine. The
 * coroutine waits two frames before enabling the agent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]

public class RivalAI : MonoBehaviour
{
    public static RuntimeAnimatorController m_runtimeAnimatorController;
    NavMeshAgent m_navMeshAgent;
    Animator m_animator;
    List<List<Vector3>> m_rutas = new List<List<Vector3>>();
    public void Init()
    {
        m_navMeshAgent = GetComponent<NavMeshAgent>();
        // High acceleration and a 720 degrees per second turn rate make the rival start, stop and
        // turn almost instantly at its 1.54 speed.
        m_navMeshAgent.acceleration = 1000.0f;
        m_navMeshAgent.speed = 1.54f;
        m_navMeshAgent.angularSpeed = 720.0f;
        m_navMeshAgent.enabled = false;
        m_animator = GetComponentInChildren<Animator>();
        m_animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Cocina/Control MG cocina chars");
        StartCoroutine(Updaten());
    }

    public void SetDestination(Transform destination)
    {
        m_navMeshAgent.SetDestination(destination.position);
    }

    IEnumerator Updaten()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // i indexes the route and j the point within it. After the last point of the last route,
        // both wrap to 0. With routes of 2 and 3 points, the order is r0p0, r0p1, r1p0, r1p1,
        // r1p2, then r0p0 again.
        int i = 0;
        int j = 0;
        m_navMeshAgent.enabled = true;
        // A new point is set every 4 to 5 seconds, whether or not the previous one was reached. At
        // least one route with points must be added by then.
        for (; ; )
        {
            m_navMeshAgent.SetDestination(m_rutas[i][j]);
            j++;
            if (j == m_rutas[i].Count)
            {
                j = 0;
                i++;
                if (i == m_rutas.Count)
                {
                    i = 0;
                }
            }
            yield return new WaitForSeconds(3.0f+Random.Range(1.0f,2.0f));
        }

       
    }


    public void SetRuta(List<Vector3> patrolPoints)
    {
        m_rutas.Add(patrolPoints);
    }

    void Update()
    {
        // Update animation parameters
        if (m_navMeshAgent.velocity.sqrMagnitude > 0)
        {
            m_animator.SetBool("Walk", true);
            m_animator.SetBool("Idle_Normal", false);
            m_animator.SetFloat("Blend", m_navMeshAgent.velocity.magnitude);
        }
        else
        {
            m_animator.SetBool("Walk", false);
            m_animator.SetBool("Idle_Normal", true);
        }

    }
}
