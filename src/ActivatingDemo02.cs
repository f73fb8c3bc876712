/*
 * Activates nextObj, if set, after _time seconds and hides this object. Until then it spins either
 * itself or its rendered children.
 */
using UnityEngine;

public class ActivatingDemo02 : MonoBehaviour
{
    public GameObject nextObj;
    bool Many;

    public float _time = 8f;

    private void Start()
    {
        Transform[] tArray = GetComponentsInChildren<Transform>();
        // The array includes this object's own Transform, so a length of 2 means one descendant
        // and the whole object spins. Any other count makes FixedUpdate rotate each child that has
        // a parent and a Renderer.
        if (tArray.Length == 2) Many = false;
        else Many = true;
        Invoke("ShowNext", _time);
    }

    private void ShowNext()
    {
        if (nextObj != null)
        {

            nextObj.SetActive(true);
        }
        gameObject.SetActive(false);
    }

    private void FixedUpdate()
    {
        if (Many)
        {
            Transform[] tArray = GetComponentsInChildren<Transform>();
            foreach (Transform item in tArray)
            {
                if (item.transform.parent!=null && item.GetComponent<Renderer>() != null)
                {
                    Debug.Log(item.transform.gameObject);
                    item.transform.Rotate(Vector3.up * 1);
                }
            }
        }
        else
        {
            transform.Rotate(Vector3.up * 1);
        }
    }
}
