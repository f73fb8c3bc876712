/*
 * Pauses and resumes the AudioSource ac along with the game through Engine's static paused and
 * resumed events, hooked only while enabled.
 */
using UnityEngine;

public class PlayerSound : MonoBehaviour
{
	public AudioSource ac;

    void OnEnable()
    {
        Engine.eventGamePaused += Engine_eventGamePaused;
        Engine.eventGameResumed += Engine_eventGameResumed;
    }

    void OnDisable()
	{
        Engine.eventGamePaused -= Engine_eventGamePaused;
        Engine.eventGameResumed -= Engine_eventGameResumed;
    }

    void Engine_eventGameResumed()
    {
        if (ac == null)
            return;
        ac.UnPause();
    }

    void Engine_eventGamePaused()
    {
		// A source that is not playing is left alone on pause.
		if (ac == null || ac.isPlaying == false)
			return;

		ac.Pause();
    }
}
