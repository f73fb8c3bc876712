/*
 * Shows a one-message alert and closes it on the OK input. showAlertMessage sets the text, an
 * optional accept callback and whether OK is accepted, then activates the popup and starts a
 * gamepad panel for it. OnOkButton runs the callback, and Hide deactivates the popup and ends the
 * panel. The OK subscription exists only while the popup is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupAlert : MonoBehaviour
{

	public Text message;
	/// <summary>
	/// Chooses OnOKAll instead of OnOK; it must not change while the popup is enabled, because
	/// OnDisable unsubscribes from whichever event the current value picks.
	/// </summary>
	public bool listenAllJoysticks;

	public delegate void OnAlertAccept();

	private OnAlertAccept callback;

	/// <summary>
	/// When false, OK is ignored and the popup closes only through a direct Hide call.
	/// </summary>
	bool hasButton = true;

	void OnEnable()
	{
		if (listenAllJoysticks)
		{
			InputEventManager.OnOKAll += OnOkButton;
		}
		else
		{
			InputEventManager.OnOK += OnOkButton;
		}
	}

	void OnDisable()
	{
		if (listenAllJoysticks)
		{
			InputEventManager.OnOKAll -= OnOkButton;
		}
		else
		{
			InputEventManager.OnOK -= OnOkButton;
		}
	}

	public void showAlertMessage(string text, OnAlertAccept _callback, bool _hasButton = true)
	{
		message.text = text;
		callback = _callback;
		hasButton = _hasButton;
		gameObject.SetActive(true);

		if (GamepadGUIController.instance != null)
		{
			GamepadGUIController.instance.StartPanel(gameObject);
		}

	}

	/// <summary>
	/// Overload without a callback; a call with a string and a bool, as UIMain and UIMainPanelSlot
	/// make, resolves here and clears any earlier callback.
	/// </summary>
	public void showAlertMessage(string text, bool _hasButton = true)
	{
		message.text = text;
		callback = null;
		hasButton = _hasButton;
		gameObject.SetActive(true);

		if (GamepadGUIController.instance != null)
		{
			GamepadGUIController.instance.StartPanel(gameObject);
		}

	}

	public void OnOkButton()
	{		
		if(hasButton==false)
		{
			return;
		}
		// The callback runs before the popup is hidden.
		if (callback != null)
		{
			callback();
		}
		Hide();
	}

	public void Hide()
	{
		gameObject.SetActive(false);

		if (GamepadGUIController.instance != null)
		{
			GamepadGUIController.instance.EndPanel(gameObject);
		}
	}
}
