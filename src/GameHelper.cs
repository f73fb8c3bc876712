/*
 * Searches a ring of the given radius around center for a NavMesh point by testing 18 directions
 * 20 degrees apart. The first hit within 0.1 units wins, and result is left untouched on failure.
 */
using UnityEngine;
using UnityEngine.AI;

public static class GameHelper {

	public static bool GetNavMeshPositionAnywhereInRadius(Vector3 center, float radius, ref Vector3 result)
	{        
        Vector3 initialForwardVector = Vector3.forward;
        for (float step = 0; step < 360; step += 20)
        {
            // Step 0 points along -Z, giving center + (0, 0, -radius).
            Vector3 direction = (Quaternion.Euler(0, step, 0) * -initialForwardVector).normalized;
            Vector3 point = center + (direction * radius);

            NavMeshHit hit;
            if (NavMesh.SamplePosition(point, out hit, 0.1f, NavMesh.AllAreas))
            {
                result = hit.position;
                return true;
            }
        }

        return false;
	}
}
