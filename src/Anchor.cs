/*
 * Nine anchor positions, each a vertical row paired with a horizontal alignment.
 */
using System;
using UnityEngine;

[System.Serializable]
public enum Anchor
{CENTER,
 CENTER_RIGHT,
 CENTER_LEFT,
 TOP_CENTER,
 TOP_RIGHT,
 TOP_LEFT,
 BOTTOM_CENTER,
 BOTTOM_RIGHT,
 BOTTOM_LEFT}
;
