using UnityEngine;

public class IntroCinematicSwitchController : MonoBehaviour
{
    public GameObject skipButton;

    public void OnEnable()
    {
        // Hidden on every enable, so a skip only works after some button has been pressed again.
        skipButton.SetActive(false);
        InputEventManager.OnSkip += SkippedClicked;

        InputEventManager.OnAnyButton += OnSkipButtonActivatorPressed;
    }

    void OnDisable()
    {
        InputEventManager.OnSkip -= SkippedClicked;

        InputEventManager.OnAnyButton -= OnSkipButtonActivatorPressed;
    }

    void OnSkipButtonActivatorPressed()
    {
        skipButton.SetActive(true);
    }

    /// <summary>
    /// Skipping only works while the skip button is visible, that is, after an earlier button
    /// press.
    /// </summary>
    void SkippedClicked()
    {
        if (skipButton.activeSelf)
            StopMovie();
    }

    public void StopMovie()
    {
        OnAnimationFinished();
    }

    public void OnAnimationFinished()
    {
        SoundManager.stopMusic();
        Loader.LoadScene("characterCreation");
    }
}
