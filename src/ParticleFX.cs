/*
 * Declares the callback type run when a particle animation finishes, which ClipMaker.StartFx
 * passes on.
 */
using UnityEngine;

public class ParticleFX : MonoBehaviour
{
    public delegate void OnAnimFinish();
    public OnAnimFinish callback;
}
