using UnityEngine;

public class AnimChange : MonoBehaviour {

  public Animator anim;

  bool change;

	// Use this for initialization
	void Start ()
	{		
	}
	
	// Update is called once per frame
	void Update ()
	{		
    // Each left-button release alternates the state, starting with "state2".
    if(Input.GetMouseButtonUp(0))
    {
      if(!change)
        anim.Play("state2");
      else
        anim.Play("state1");

      change = !change;
    }
	}
}
