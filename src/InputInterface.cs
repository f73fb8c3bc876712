/*
 * Defines the abstract input backend that InputEventManager queries: logical axes and buttons,
 * press, release and hold checks, an axis reader, and an Initialize hook that receives the gamepad
 * disconnect and reconnect callbacks.
 */
using System;

public abstract class InputInterface
{
    public enum InputAxis
    {
        VerticalLeft,
        HorizontalLeft,

        VerticalRight,
        HorizontalRight,
        
        VerticalDPad,
        HorizontalDPad,

        L2,
        R2
    }

    public enum InputButton
    {
        Action,

        Submit,
        Cancel,

        Alt1,
        Alt2,   // This is useful as a Start button too.

		L1,
		R1,

        L3,
		R3,

		Back,
		Start
    }


    public delegate void OnGamepadDisconnected();
    public delegate void OnGamepadReconected();

    public abstract void Initialize(OnGamepadDisconnected _disCallback , OnGamepadReconected _recCallback);
    /// <summary>
    /// InputEventManager calls this at the start of each unblocked Update, before any query.
    /// </summary>
    public abstract void UpdateState();
    public abstract bool GetButtonDown(InputButton b);
    public abstract bool GetButtonUp(InputButton b);
    public abstract bool GetButton(InputButton b);
    public abstract float GetAxis(InputAxis b);
}
