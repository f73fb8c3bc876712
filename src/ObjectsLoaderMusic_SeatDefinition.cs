/*
 * Describes one playing seat. seatID is set in Awake to the sibling index, so IDs are unique only
 * among seats that share one parent.
 */
using UnityEngine;

public class ObjectsLoaderMusic_SeatDefinition : MonoBehaviour
{
    [HideInInspector]
    public int seatID;
    public Transform positionActive;
    public Transform positionPasive;

    public Transform cameraPositionSmallInstruments;
    public Transform cameraPositionBigInstruments;
    
    public PlayerStateManager isBeingUsed;

    void Awake()
    {
        seatID = this.transform.GetSiblingIndex();
    }
}
