/*
 * Shows a modal confirmation panel with a title and one or two buttons, pausing the engine while
 * it is open and reporting the choice through a stored callback. In fills the labels and activates
 * the panel, which registers it with GamepadGUIController in OnEnable. The button handlers call
 * Out to close it, then invoke the callback with true or false.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMenuConfirmation : MonoBehaviour
{
	public delegate void delegate_Result(bool ok);

	/// <summary>
	/// Replaced by each In call; both button handlers check it for null before invoking.
	/// </summary>
	protected delegate_Result callbackResult = null;

	// Referencias UI
	public Text title;
	public Text acceptBut;
	public Text cancelBut;
	public GameObject acceptButton;
	public GameObject cancelButton;

	void OnEnable()
	{
		if (GamepadGUIController.instance != null)
		{
			GamepadGUIController.instance.StartPanel(gameObject);
		}
		else
			Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
	}

	void OnDisable()
	{
		if (GamepadGUIController.instance != null)
		{
			GamepadGUIController.instance.EndPanel(gameObject);
		}
		else
			Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
	}

	/// <summary>
	/// One-button variant: the cancel label and button are hidden so only accept shows.
	/// </summary>
	public void In(string _title, string _acceptBut, delegate_Result _callback)
	{
		title.text = _title;
		acceptBut.text = _acceptBut.ToUpper();
		cancelBut.gameObject.SetActive(false);
		cancelButton.SetActive(false);
		callbackResult = _callback;

		gameObject.SetActive(true);

		// Pauses only when not already paused, so a game that was paused beforehand keeps that
		// state.
		if (Engine.Get() != null && !Engine.Get().game_paused)
			Engine.Get().pause();
	}

	public void In(string _title, string _acceptBut, string _cancelBut , delegate_Result _callback)
	{
		title.text = _title;
		cancelBut.gameObject.SetActive(true);
		cancelButton.SetActive(true);
		acceptBut.text = _acceptBut.ToUpper();
		cancelBut.text = _cancelBut.ToUpper();
		callbackResult = _callback;
		
		gameObject.SetActive(true);
		
		if (Engine.Get() != null && !Engine.Get().game_paused )
			Engine.Get().pause();
	}

	public void Out()
	{
		gameObject.SetActive(false);
		
		// Resume also needs canResumeTime() to return true; otherwise the game stays paused after
		// closing.
		if (Engine.Get() != null && Engine.Get().game_paused && UIController.instance.canResumeTime())
			Engine.Get().resume();
	}

	public void OnButtonAccept()
	{
		// Out runs before the callback, so a callback that opens another confirmation through In
		// is not hidden again by this Out.
		Out();

		if (callbackResult != null)
			callbackResult(true);
	}

	public void OnButtonCancel()
	{
		Out();

		if (callbackResult != null)
			callbackResult(false);
	}
}
