/*
 * Gathers the colliders and named bones under a character rig. AddColliders gives each child
 * collider a TPlayer and an OutlineObject and links both to the PlayerStateManager found among the
 * parents. GetBones maps bone names to their transforms.
 */
using UnityEngine;
using System.Collections.Generic;

public class BipedBones : MonoBehaviour {
	#region Body
	[Header("Body")]
	public Transform eyeBone;
	public Transform padBone;
	public Transform bookBone;
	public Transform handBoneL;
	public Transform handBoneR;
	public Transform headBone;
	#endregion

	List<Collider> colliders;

	public Collider[] AddColliders (bool isMainChar = false)
	{
		// The list is rebuilt on each call, so the returned array holds only the colliders found
		// this time. Existing TPlayer and OutlineObject components are reused, so calling again
		// adds no duplicates.
		colliders = new List<Collider>();

		foreach (Collider collider in this.gameObject.GetComponentsInChildren(typeof(Collider)))
		{
			colliders.Add(collider);

			TPlayer TPlayerComponent = collider.gameObject.GetComponent<TPlayer>()== null ? collider.gameObject.AddComponent<TPlayer>() : collider.gameObject.GetComponent<TPlayer>();

			PlayerStateManager playerComponent = gameObject.GetComponentInParent<PlayerStateManager>();

			if (playerComponent.youtuber != null)
			{
				TPlayerComponent.literalName = playerComponent.youtuber.name;
			}

			OutlineObject outline = collider.gameObject.GetComponent<OutlineObject>() == null ? collider.gameObject.AddComponent<OutlineObject>() : collider.gameObject.GetComponent<OutlineObject>();
			outline.player = playerComponent;
			outline.isPlayer = true;
			outline.GrabPlayerRenderers();

			TPlayerComponent.targetPlayer = playerComponent;

			TPlayerComponent.trStart = playerComponent.transform;
		}

		return colliders.ToArray();
	}

	public Dictionary<string, Transform> GetBones()
	{
		Dictionary<string, Transform> bones = new Dictionary<string, Transform>();

		foreach (Transform bone in gameObject.GetComponentsInChildren<Transform>())
		{
			// Names can repeat in a hierarchy; the first transform in GetComponentsInChildren
			// order wins, and later ones with the same name are skipped.
			if (!bones.ContainsKey(bone.name))
			{
				bones.Add(bone.name, bone);
			}
		}

		return bones;
	}
}
