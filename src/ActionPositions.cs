/*
 * Scene anchor points; AI_Base.ForceWalk reads the trDanceFloor spots.
 */
using UnityEngine;

public class ActionPositions : MonoBehaviour
{
    public Transform trStartingPlayer;

    public Transform trDoorEntrance;

    public Transform[] trDanceFloor;

    public Transform[] trDiscoIdle;
}
