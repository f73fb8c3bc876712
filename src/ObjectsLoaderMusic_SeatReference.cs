/*
 * Links an instrument anchor to the seat that instrument requires.
 */
using UnityEngine;

public class ObjectsLoaderMusic_SeatReference : MonoBehaviour
{
    public ObjectsLoaderMusic_SeatDefinition seatReference; 

}
