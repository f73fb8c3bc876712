/*
 * Spins the object each frame and calls GameManager.GoNextPhase one second after Start and again
 * on any key press.
 */
using UnityEngine;
using System.Collections;

public class SimpleRotate : MonoBehaviour
{
    private IEnumerator Start()
    {
        yield return new WaitForSeconds(1);

        GameManager.GoNextPhase();
    }
	// Update is called once per frame
	void Update () {
        transform.Rotate(new Vector3(1, 2, 3));
        if(Input.anyKeyDown)
            GameManager.GoNextPhase();
    }
}
