/*
 * Component whose only member, Awake, is empty, so it does nothing.
 */
using UnityEngine;

public class HairPhysicsRemover : MonoBehaviour
{
    void Awake()
    {
    }
}
