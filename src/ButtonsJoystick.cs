/*
 * Enum of joystick buttons, D-pad directions and stick axes, as named identifiers.
 */
using UnityEngine;

public enum ButtonsJoystick
{
  ButtonY, ButtonB, ButtonA, ButtonX,
  DPad, DPadUp, DPadRight, DPadDown, DPadLeft,
  RB, RT,RButton, LB, LT, LButton, LStick,
  LeftStickVertical, LeftStickHorizontal, RStick,
  RightStickVertical, RightStickHorizontal, Start, Back
}
