/*
 * Drives a NavMeshAgent with the Horizontal and Vertical axes relative to the camera view, by
 * casting screen points onto the y=0 plane to get the ground directions of screen up and right.
 */
using UnityEngine;
using UnityEngine.AI;

public class ControllerTest : MonoBehaviour
{
    NavMeshAgent agent;
    Plane ground;
    Vector3 screen_center, screen_up, screen_right;

    // Start is called before the first frame update
    void Start()
    {
      agent = GetComponent<NavMeshAgent>();
      ground = new Plane(Vector3.up, Vector3.zero);

      screen_center = new Vector3( Screen.width /2, Screen.height /2, 0 );
      // Top-centre and right-centre screen points; their ground hits minus the centre hit give the
      // movement directions.
      screen_up = new Vector3( Screen.width /2, Screen.height , 0);
      screen_right = new Vector3( Screen.width , Screen.height /2, 0 );
    }

    public Vector3 getHitPoint(Vector3 pos) {
        var ray = Camera.main.ScreenPointToRay(pos);

        float distance = 0;
        if(ground.Raycast(ray, out distance)) {
          return ray.GetPoint(distance);
        }
        // A miss returns Vector3.up, which then enters the direction math like any hit.
        return Vector3.up;
    }

    // Update is called once per frame
    void Update()
    {

      Vector3 center = getHitPoint(screen_center);
      Vector3 up = getHitPoint(screen_up);
      Vector3 right = getHitPoint(screen_right);

      Vector3 dest = Vector3.zero;
      float sx = Input.GetAxis("Horizontal");
      float sy = Input.GetAxis("Vertical");
        dest += ( up - center ).normalized * sy ;
        dest += ( right - center ).normalized * sx ;

        // Full forward input alone sets a target 0.4 units along the ground direction of screen
        // up.
        agent.SetDestination( transform.position + (dest * 0.4f) );

    }
}
