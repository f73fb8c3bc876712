using UnityEngine;

/// <summary>
/// Lets an animation event deactivate the GameObject it is playing on.
/// </summary>
public class AnimationEventListener : MonoBehaviour
{
    public void Disable()
    {
        gameObject.SetActive(false);
    }
}
