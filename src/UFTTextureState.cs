/*
 * Texture states: passive is zero, and onDrag through invalidPosition count up from one to three.
 */
using UnityEngine;


public enum UFTTextureState
{ 
    passive = 0,
    onDrag,
    showBorder,
    invalidPosition
     
}
