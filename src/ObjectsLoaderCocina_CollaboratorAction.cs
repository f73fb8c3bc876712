/*
 * Collaborator seat; isBeingUsed holds its occupant, or null when free.
 */
using UnityEngine;

public class ObjectsLoaderCocina_CollaboratorAction : MonoBehaviour
{
	public PlayerStateManager isBeingUsed;
}
