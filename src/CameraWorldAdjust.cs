/*
 * Copies the CameraMove object's position onto this object every LateUpdate.
 */
using UnityEngine;

public class CameraWorldAdjust : MonoBehaviour
{
    public CameraMove camMove;
    void LateUpdate()
    {
        transform.position = camMove.transform.position;
    }
}
