using UnityEngine;

/// <summary>
/// Interface que define a las clases que son vistas de UI, pensada para que todos tengan la misma funcion
/// CustomUpdate en lugar de Update
/// </summary>
public interface IUIView
{
    /// <summary>
    /// Called by the view's owner in place of Unity's Update; dt comes from that caller.
    /// </summary>
    void CustomUpdate(float dt);

}
