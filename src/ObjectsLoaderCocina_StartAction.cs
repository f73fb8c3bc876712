/*
 * Kitchen seat data: active and passive positions, current occupant, and camera positions per
 * appliance.
 */
using UnityEngine;

public class ObjectsLoaderCocina_StartAction : MonoBehaviour
{
	public Transform positionActive;
	public Transform positionPasive;

	public PlayerStateManager isBeingUsed;

	public Transform baseCameraPosition;
	public Transform microwaveCameraPosition;
	public Transform ovenCameraPosition;
	public Transform grillCameraPosition;
}
