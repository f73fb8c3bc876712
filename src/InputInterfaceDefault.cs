/*
 * Implements the input backend on Unity's legacy Input class by mapping each logical axis and
 * button to a named Input Manager entry. The constructor builds both name tables, and Initialize
 * stores the connection callbacks and notes whether a joystick is present. Each query is a
 * dictionary lookup followed by the matching Input call, so it reports whatever device Unity has
 * bound to that name.
 */
using UnityEngine;
using System.Collections.Generic;


public class InputInterfaceDefault : InputInterface 
{
	/// <summary>
	/// Lookup tables from logical input to Input Manager name; the constructor adds an entry for
	/// every enum value.
	/// </summary>
	public Dictionary<InputAxis,string> axis;
	public Dictionary<InputButton,string> buttons;

    /// <summary>
    /// Starts false and is set by Initialize from the first non-empty joystick name.
    /// </summary>
    bool isGamepadConnected = false;
    float gamepadConnectedtimer = 1.0f;

    OnGamepadDisconnected disCallback;
    OnGamepadReconected recCallback;

    public InputInterfaceDefault() 
	{
		axis = new Dictionary<InputAxis, string> ();

		// Each axis name must exist in Unity's Input Manager, or Input.GetAxis throws an
		// ArgumentException when it is queried.
		axis.Add (InputAxis.VerticalLeft, "Vertical");
		axis.Add (InputAxis.HorizontalLeft, "Horizontal");
		axis.Add (InputAxis.VerticalRight, "Vertical Right");
		axis.Add (InputAxis.HorizontalRight, "Horizontal Right");
		axis.Add (InputAxis.VerticalDPad, "VerticalDPad");
		axis.Add (InputAxis.HorizontalDPad, "HorizontalDPad");
		axis.Add (InputAxis.L2, "L2");
		axis.Add (InputAxis.R2, "R2");

		buttons = new Dictionary<InputButton, string> ();
		//en el unity Input manager de window tengo que crear los mismos botones con el mismo nombre que los que me mandan éstso enm los Strings
		buttons.Add(InputButton.Action,"Action");
		buttons.Add (InputButton.Submit, "Submit");
		buttons.Add (InputButton.Cancel, "Cancel");
		buttons.Add (InputButton.Alt1, "Alt1");
		buttons.Add (InputButton.Alt2, "Alt2");
		buttons.Add (InputButton.L1, "L1");
		buttons.Add (InputButton.R1, "R1");
		buttons.Add (InputButton.L3, "L3");
		buttons.Add (InputButton.R3, "R3");
		buttons.Add (InputButton.Back, "Back");
		buttons.Add (InputButton.Start, "Start");

	}

    /// <summary>
    /// The callbacks are only stored here; InputEventManager passes its two forwarding methods.
    /// </summary>
    public override void Initialize(OnGamepadDisconnected _disCallback, OnGamepadReconected _recCallback) 
	{
        disCallback = _disCallback;
        recCallback = _recCallback;

        string gamepadName = InputEventManager.GetFirstActiveJoystickName();
        // A gamepad counts as present when any joystick slot reports a non-empty name.
        isGamepadConnected = string.IsNullOrEmpty(gamepadName) ? false : true;        
    }

	public override void UpdateState()
	{
	}

	public override bool GetButtonDown(InputButton b)
	{
		// Every InputButton and InputAxis value has an entry, so lookups succeed; an enum value
		// added without a matching Add would throw KeyNotFoundException here.
		return Input.GetButtonDown (buttons [b]);
	}

	public override bool GetButtonUp(InputButton b)
	{
		return Input.GetButtonUp (buttons [b]);
	}

	public override bool GetButton(InputButton b)
	{
		return Input.GetButton (buttons [b]);
	}

	public override float GetAxis(InputAxis a)
	{
		return Input.GetAxis (axis [a]);
	}

    // Checks once per second whether the gamepad was disconnected or reconnected
    private void UpdateGamepadState()
    {
        if (gamepadConnectedtimer > 0.0f)
        {
            gamepadConnectedtimer -= Time.unscaledDeltaTime;
        }
        else
        {
            string gamepadName = InputEventManager.GetFirstActiveJoystickName();
            if (string.IsNullOrEmpty(gamepadName))
            {
                if (isGamepadConnected)
                {
                    isGamepadConnected = false;

                    if (disCallback != null)
                    {
                        disCallback();
                    }
                }
            }
            else
            {
                if (!isGamepadConnected)
                {
                    isGamepadConnected = true;

                    if (recCallback != null)
                    {
                        recCallback();
                    }
                }
            }

            gamepadConnectedtimer = 1.0f;
        }
    }

}
