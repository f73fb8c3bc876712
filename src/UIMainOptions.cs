/*
 * Options hub screen: Cancel returns to the main screen while the screen is enabled, and
 * ButtonGame opens the game options screen.
 */
using UnityEngine;

public class UIMainOptions : UIMainScreen
{
	
	private void OnEnable()
	{
		InputEventManager.OnCancel += OnCancel;
	}

	private void OnDisable()
	{
		InputEventManager.OnCancel -= OnCancel;
	}

	public void OnCancel()
	{
		UIMainController.instance.ChangeScreen(UIMainController.MAIN_SCREEN.MAIN);
	}

    public void ButtonGame()
    {
        UIMainController.instance.ChangeScreen(UIMainController.MAIN_SCREEN.OPTIONS_GAME);
    }
}
