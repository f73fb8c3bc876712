/*
 * Unity component with one public loop flag, editable in the Inspector.
 */
using UnityEngine;

public class PlayMovie : MonoBehaviour
{
    public bool loop;
}
