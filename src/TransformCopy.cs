// Stand-in for the project's missing TransformCopy: a snapshot of a Transform's local position,
// rotation and scale that can be put back later.
using UnityEngine;

public class TransformCopy
{
    Vector3 localPosition;
    Quaternion localRotation;
    Vector3 localScale;

    public TransformCopy(Transform t)
    {
        localPosition = t.localPosition;
        localRotation = t.localRotation;
        localScale = t.localScale;
    }

    /// <summary>Gives the transform the saved local values.</summary>
    public void Assign(Transform t)
    {
        t.localPosition = localPosition;
        t.localRotation = localRotation;
        t.localScale = localScale;
    }

    /// <summary>Places the transform exactly on its parent: zero local position and no local rotation.</summary>
    public static void GoToZero(Transform t)
    {
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
    }
}
