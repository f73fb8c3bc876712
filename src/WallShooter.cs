/*
 * LateUpdate is empty, so the component adds no per-frame behaviour.
 */
using UnityEngine;

public class WallShooter : MonoBehaviour
{
	private void LateUpdate()
	{
	}
}
