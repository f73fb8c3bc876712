using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// Plays the intro clip on the camera's far plane and then loads character creation, either at clip
/// end or on a skip.
/// </summary>
public class IntroCinematicController : MonoBehaviour
{
	public Camera cam;

    public Canvas canvas;
	public VideoPlayer videoImage;
    public GameObject skipButton;

	int vsyncold;

    /// <summary>
    /// Restores the vsync count saved in Start; if the clip was missing, vsyncold is still its
    /// default 0.
    /// </summary>
    public void OnAnimationFinished()
    {
		QualitySettings.vSyncCount = vsyncold;
		SoundManager.stopMusic();
		if (cam != null)
			cam.enabled = false;

		if(canvas != null)
			Destroy(canvas.gameObject);

		Loader.LoadScene("characterCreation");
    }

    private void OnEnable()
    {
        // Skip needs two steps: any button shows the skip button, and only then does OnSkip finish
        // the intro.
        InputEventManager.OnSkip += SkippedClicked;

        InputEventManager.OnAnyButton += OnSkipButtonActivatorPressed;
    }

    private void OnDisable()
    {
        InputEventManager.OnSkip -= SkippedClicked;

        InputEventManager.OnAnyButton -= OnSkipButtonActivatorPressed;

    }

    void OnSkipButtonActivatorPressed()
    {
        // Ignores input while the loading screen is up so the skip button cannot appear
        // mid-transition.
        if (UILoading.instance.IsShowing())
            return;


        skipButton.SetActive(true);
    }
	
    public void SkippedClicked()
    {
        // After OnAnimationFinished destroys the canvas, later skips return here instead of
        // loading the scene again.
        if (canvas == null || !canvas.gameObject)
            return;

        if (skipButton.activeSelf)
        {
            OnAnimationFinished();
            skipButton.SetActive(false);
        }
        
    }
	
	void Start()
	{
		UILoading.instance.SetPercent(1);
		Debug.Log("***** IntroCinematicController start");
		// The player is added at runtime, so the videoImage field assigned in the inspector is
		// overwritten.
		videoImage = gameObject.AddComponent<VideoPlayer>();
		if (videoImage != null)
		{
			videoImage.clip = Resources.Load<VideoClip>("Movies/Intro");
			videoImage.waitForFirstFrame = true;
			videoImage.isLooping = false;
			videoImage.targetCamera = cam;
			videoImage.renderMode = VideoRenderMode.CameraFarPlane;
			videoImage.aspectRatio = VideoAspectRatio.FitHorizontally;
			videoImage.audioOutputMode = VideoAudioOutputMode.None;
			videoImage.playOnAwake = false;

			// Without a clip the intro is skipped straight to the next scene, before vsync and
			// music are touched.
			if (videoImage.clip == null) {
				OnAnimationFinished();
				return;
			}

			// The saved vsync count is restored when the intro ends; vsync is off during playback
			// so the 60 fps target applies.
			vsyncold = QualitySettings.vSyncCount;
			Application.targetFrameRate = 60;
			QualitySettings.vSyncCount = 0;
			
			SoundManager.setCurrentMusic("intro_cinematic");

			UILoading.instance.HideLoading();          
            GameCursor.instance.HideCursor();

			if (videoImage.clip != null)
			{
				StartCoroutine("FindEnd");
			}

		}
		else
			Debug.LogWarning("videoImage not referenced on editor!");
	}

	IEnumerator FindEnd()
	{
		// frameCount is 0 until the clip is prepared, so the loop waits for it before comparing
		// the current frame to the total.
		while (videoImage.frameCount == 0 || ((ulong)videoImage.frame < videoImage.frameCount))
		{
			yield return 0;
		}
		OnAnimationFinished();
	}
}
