using System;
using System.Collections.Generic;
using UnityEngine;

public class InputInterfacePS4 : InputInterfaceDefault 
{
	public InputInterfacePS4()
	{
	}

	public override void Initialize(OnGamepadDisconnected _disCallback, OnGamepadReconected _recCallback)
	{
		base.Initialize(_disCallback, _recCallback);

		// Replaces the axis map the base Initialize may have set; keys missing here throw in
		// GetAxis unless handled before lookup.
		this.axis = new Dictionary<InputAxis, string>
		{
			{
				InputAxis.VerticalLeft,
				"Vertical"
			},
			{
				InputAxis.HorizontalLeft,
				"Horizontal"
			},
			{
				InputAxis.VerticalRight,
				"Vertical Right"
			},
			{
				InputAxis.HorizontalRight,
				"Horizontal Right"
			},
			{
				InputAxis.R2,
				"L2"
			},
			{
				InputAxis.VerticalDPad,
				"VerticalDPad"
			},
			{
				InputAxis.HorizontalDPad,
				"HorizontalDPad"
			}
		};
		this.buttons = new Dictionary<InputButton, string>
		{
			{
				InputButton.Action,
				"Action"
			},
			{
				InputButton.Submit,
				"Submit"
			},
			{
				InputButton.Cancel,
				"Cancel"
			},
			{
				InputButton.Alt1,
				"Alt1"
			},
			{
				InputButton.Alt2,
				"Alt2"
			},
			{
				InputButton.L1,
				"L1"
			},
			{
				InputButton.R1,
				"R1"
			},
			{
				InputButton.L3,
				"L3"
			},
			{
				InputButton.R3,
				"R3"
			},
			{
				InputButton.Back,
				"Back"
			},
			{
				InputButton.Start,
				"Start"
			}
		};
	}

	/// <summary>
	/// R2 is special-cased: it returns the sum of the "R2" and "L2" axes, so pressing both triggers
	/// can cancel or add up.
	/// </summary>
	public override float GetAxis(InputAxis a)
	{
		if (a == InputAxis.R2)
		{
			// The dictionary entry for R2 is never read because this branch returns first.
			return 0f + (Input.GetAxis("R2") + Input.GetAxis("L2"));
		}
		return Input.GetAxis(this.axis[a]);
	}
}
