/*
 * Runs the game options screen. Init finds the general and PC option panels among its children,
 * including inactive ones, and hands each one this screen. init_process is true during that call,
 * so a reload requested while the panels are being set up is ignored. cReloadGame shows the
 * loading overlay, waits one real second, runs the caller's callback and restarts from the
 * splashscreen scene. Cancel reapplies game settings and returns to the main screen, and disabling
 * the screen saves pending preference changes and ends its gamepad panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIMainGameOptions : UIMainScreen
{
	private UIMainOptionsPanel_General generalOptions;
    private UIMainOptionsPanel_PC pcOptions;

	bool init_process = true;

	public delegate void ReloadGameCallback();

	private void OnEnable()
	{
		// Subscribed only while the screen is enabled, so Cancel acts on this screen only while it
		// is shown.
		InputEventManager.OnCancel += OnCancel;
	}

	private void OnDisable()
	{
		InputEventManager.OnCancel -= OnCancel;

		GameSettings.SavePlayerPrefsPendingChanges();
		GamepadGUIController.instance.EndPanel (gameObject);
	}



	// Use this for initialization
	override public void Init ()
	{
			
		init_process = true;

		generalOptions = GetComponentInChildren<UIMainOptionsPanel_General> (true);
		pcOptions = GetComponentInChildren<UIMainOptionsPanel_PC> (true);

		// Either panel may be absent; a missing one is skipped.
		if (generalOptions != null)
		{
			generalOptions.Init (this);
		}

        if (pcOptions != null)
        {
            pcOptions.Init(this);
        }


			
		init_process = false;
	}



	/// <summary>
	/// Runs as a coroutine; it ends at once without reloading while Init is still running.
	/// </summary>
	public IEnumerator cReloadGame(ReloadGameCallback callback)
	{

		if (init_process)
		{
			yield break;
		}

		UILoading.instance.ShowLoading(null);
		Debug.Log("esperando 1 segs");
		// A realtime wait, so a paused time scale does not hold it up.
		yield return new WaitForSecondsRealtime(1);

		if (callback != null)
		{
			callback();
		}

        Loader.LoadScene ("splashscreen");


    }

	public void OnCancel()
	{
		GameSettings.ApplyGameSettings();

		if (UIMainController.instance)
		{
			UIMainController.instance.ChangeScreen(UIMainController.MAIN_SCREEN.MAIN);
		}
	}
}
