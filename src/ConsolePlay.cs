/*
 * Moves a controller or this object onto a character's bone and back again. Grab and Leave
 * reparent mando to the pad bone and restore the pose Start recorded. GrabPortable and GrabIpad
 * save this object's local pose, reparent it to the right or left hand, and LeaveNonPad restores
 * the saved pose. The Copy methods instead attach a fresh instance and leave the original in
 * place; each copy is kept in its own field until the matching leave method destroys it. beingUsed
 * changes only in the methods that move the real objects.
 */
using UnityEngine;

public class ConsolePlay : MonoBehaviour
{
    private Quaternion originalrotation;
    private Vector3 originalPosition;
    private Vector3 consoleOriginalPos;
    private Quaternion consoleOriginalRot;
    public bool beingUsed;
    private GameObject copyMando;
    private GameObject portableCopy;
    private GameObject copyTablet;

    public Transform mando;
    // Use this for initialization
    public void Start()
    {
        // The mando rest pose is recorded only when one is assigned; Leave restores these values.
        if (mando)
        {
            originalPosition = mando.localPosition;
            originalrotation = mando.localRotation;
        }
    }

    public void GrabCopy(PlayerStateManager holder)
    {
        copyMando = Instantiate(mando.gameObject);
        copyMando.transform.SetParent(holder.gameObject.GetComponent<PlayerCustomizer>().smc.root.GetComponent<BipedBones>().padBone);
        // Same offset and rotation as Grab, so the copy and the real controller sit identically on
        // the pad bone.
        copyMando.transform.localPosition = new Vector3(0.0081f, 0.0064f, -0.001f);
        copyMando.transform.localRotation = Quaternion.Euler(4.372453f, 86.38051f, 132.1555f);
    }

    public void LeaveCopy()
    {
        // Unity's bool conversion treats a destroyed object as missing, so a second call, or a
        // call with no copy, does nothing.
        if (!copyMando)
        {
            return;
        }

        Destroy(copyMando);
    }



    public void Grab(PlayerStateManager holder)
    {
        beingUsed = true;
        mando.transform.SetParent(holder.gameObject.GetComponent<PlayerCustomizer>().smc.root.GetComponent<BipedBones>().padBone);
        mando.localPosition = new Vector3(0.0081f, 0.0064f, -0.001f);
        mando.localRotation = Quaternion.Euler(4.372453f, 86.38051f, 132.1555f);

    }

    public void Leave()
    {
        // Reparenting back under this object first makes the restored local pose relative to it,
        // matching what Start recorded.
        mando.SetParent(gameObject.transform);
        mando.localPosition = originalPosition;
        mando.localRotation = originalrotation;
        beingUsed = false;
    }

    public void GrabPortable(PlayerStateManager holder)
    {
        // The local pose is saved before reparenting for LeaveNonPad to restore; GrabIpad writes
        // the same two fields.
        consoleOriginalPos = transform.localPosition;
        consoleOriginalRot = transform.localRotation;
        transform.SetParent(holder.gameObject.GetComponent<PlayerCustomizer>().smc.root.GetComponent<BipedBones>().handBoneR);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        beingUsed = true;
    }

    public void GrabPortableCopy(PlayerStateManager holder)
    {
        // Instantiate clones this whole GameObject, components included; only the clone goes to
        // the hand.
        portableCopy = Instantiate(gameObject);
        portableCopy.transform.SetParent(holder.gameObject.GetComponent<PlayerCustomizer>().smc.root.GetComponent<BipedBones>().handBoneR);
        portableCopy.transform.localPosition = Vector3.zero;
        portableCopy.transform.localRotation = Quaternion.identity;
    }

    public void LeavePortableCopy()
    {
        if (!portableCopy)
        {
            return;
        }

        Destroy(portableCopy);
    }

    public void GrabIpadCopy(PlayerStateManager holder)
    {
        Debug.Log("IPAAAAAAAAD COPY");
        copyTablet = Instantiate(gameObject);
        copyTablet.transform.SetParent(holder.gameObject.GetComponent<PlayerCustomizer>().smc.root.GetComponent<BipedBones>().handBoneL);
        copyTablet.transform.localPosition = Vector3.zero;
        copyTablet.transform.localRotation = Quaternion.identity;
    }

    public void LeaveTabletCopy()
    {
        if (!copyTablet)
        {
            return;
        }

        Destroy(copyTablet);
    }

    public void GrabIpad(PlayerStateManager holder)
    {
        Debug.Log("IPAAAAAAAAAAAD");
        consoleOriginalPos = transform.localPosition;
        consoleOriginalRot = transform.localRotation;
        transform.SetParent(holder.gameObject.GetComponent<PlayerCustomizer>().smc.root.GetComponent<BipedBones>().handBoneL);
        transform.localPosition = Vector3.zero;
        // Turns the tablet half a turn about its local Y axis, unlike the zero rotation
        // GrabPortable uses.
        Quaternion targetRot = Quaternion.Euler(new Vector3(0, 180, 0));
        transform.localRotation = targetRot;
        beingUsed = true;
    }

    public void LeaveNonPad()
    {
        // With a TGenericConsole, the object returns under the transform objectsLoader gives for
        // its owned platform; otherwise it goes to the scene root. The saved local pose then
        // applies relative to that new parent.
        TGenericConsole console = GetComponent<TGenericConsole>();
        if (console != null)
        {
            DAO.Gaming_platforms_owned platform = GamingPlatformDAO.GetPlatformOwned(console.platform);
            Transform destiny = Engine.Get().objectsLoader.GetConsoleDestiny(platform);
            transform.SetParent(destiny);
        }
        else
        {
            transform.SetParent(null);
        }
        transform.localPosition = consoleOriginalPos;
        transform.localRotation = consoleOriginalRot;
        beingUsed = false;
    }
}
