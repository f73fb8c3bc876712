/*
 * Trash bin view that passes Init through to the base and does nothing on its own when clicked.
 */
using System;
using UnityEngine;

public class TrashView : InteractableView
{
    public override void Init(string model3D, Transform spawnPoint, Action clicked, Action Over)
    {
        base.Init(model3D, spawnPoint, clicked, Over);
    }

    public override void ClickedAction()
    {
    }
}
