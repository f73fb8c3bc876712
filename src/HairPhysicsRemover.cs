using UnityEngine;
using BitStrap;

public class HairPhysicsRemover : MonoBehaviour
{
    void Awake()
    {
    }
}
