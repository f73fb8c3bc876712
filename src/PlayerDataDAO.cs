/*
 * An empty Unity component that declares no fields or behaviour of its own.
 */
using UnityEngine;

public class PlayerDataDAO : MonoBehaviour
{
}
