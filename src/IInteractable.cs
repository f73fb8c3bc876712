using UnityEngine;

/// <summary>
/// Interface que define los objetos interactuables. Para dar funcionalidad a los objetos Ribbon, Book y Slider.
/// </summary>
public interface IInteractable
{
    /// <summary>
    /// Gets a position, while NotClickedObject gets none; implementers must provide both.
    /// </summary>
    void ClickedObject(Vector3 world);
    void NotClickedObject();
}
