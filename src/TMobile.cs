/*
 * Phone prop that remembers its scene placement at Start, hangs itself on a player's left hand
 * bone in SetToPlayer, and returns to the remembered parent, position and rotation in LeaveMobile.
 */
using UnityEngine;

public class TMobile : TGenericConsole
{
    Vector3 originalPosition;
    Quaternion originalRotation;
    Transform originalParent;

    public override void Start()
    {
        base.Start();
        originalPosition = transform.position;
        originalRotation = transform.rotation;
        originalParent = transform.parent;
    }
    public void SetToPlayer(PlayerStateManager m)
    {
        transform.SetParent(m.gameObject.GetComponent<PlayerCustomizer>().smc.root.GetComponent<BipedBones>().handBoneL);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        gameObject.SetActive(true);

    }
    public void LeaveMobile()
    {

        if (gameObject == null) return;

        // Parenting keeps world values, which are then overwritten with the ones saved at Start.
        transform.SetParent(originalParent);
        transform.position = originalPosition;
        transform.rotation = originalRotation;

    }
}
