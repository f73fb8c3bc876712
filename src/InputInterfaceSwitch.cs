using UnityEngine;

/// <summary>
/// Every query returns a neutral value: no button is ever pressed and every axis reads zero.
/// </summary>
public class InputInterfaceSwitch : InputInterface
{

	public InputInterfaceSwitch()
	{
		
	}

	/// <summary>
	/// Leaves the disconnect and reconnect callbacks unstored, so they are never invoked from here.
	/// </summary>
	public override void Initialize(OnGamepadDisconnected _disCallback, OnGamepadReconected _recCallback)
	{

	}

	override public void UpdateState()
	{
	}


	override public bool GetButtonDown(InputButton b)
	{
		return false;
	}

	override public bool GetButtonUp(InputButton b)
	{
		return false;
	}

	override public bool GetButton(InputButton b)
	{
		return false;
	}

	override public float GetAxis(InputAxis b)
	{
		return 0.0f;
	}

}
