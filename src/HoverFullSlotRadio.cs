/*
 * Hover subclass for a full radio slot; both hover callbacks do nothing.
 */
using UnityEngine;

public class HoverFullSlotRadio : NewHover {

    public UIRadioPrefab uiRadioPrefab;

    public override void ActiveHover(){}
    public override void DisableHover(){}
}
