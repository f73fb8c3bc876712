/*
 * Holds an intro camera and animator idle until StartAnimation plays the intro clip from its
 * start. OnAnimationEnd then re-enables the main camera, clears UIInfoHouse.changeHouse and
 * destroys this object.
 */
using UnityEngine;

public class IntroStartHouseController : MonoBehaviour {


    Animator animator;

    Camera mycamera;

	// Use this for initialization
	void Start () {
        animator = GetComponent<Animator>();
        animator.enabled = false;
        mycamera = GetComponentInChildren<Camera>(true);
        mycamera.gameObject.SetActive(false);
    }

    public void OnAnimationEnd()
    {

        UIInfoHouse.changeHouse = false;
        Game.instance.cameras.mainCamera.enabled = true;
        Destroy(this.gameObject);

    }

    public void StartAnimation()
    {
        mycamera.gameObject.SetActive(true);
        animator.enabled = true;
        animator.Play("intro", 0, 0);
    }

}
