/*
 * Runs the final cinematic scene: Start loads the locale, closes the loading screen, caps the
 * frame rate at 60, starts the final music and fills the credits text. OnAnimationFinished stops
 * the music, disables the camera, destroys the canvas and loads the room. The sound methods play
 * named clips through sound_manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalCinematicController : MonoBehaviour
{
    public Camera cam;
    public Canvas canvas;
    private int numclicks;
    private bool launched;
    public Text localization_credits;
    public PlayerSoundManager sound_manager;
    void OnEnable()
    {
        // Subscribed only while enabled; OnDisable removes the handler, so a disabled or destroyed
        // controller stops receiving skip input.
        InputEventManager.OnSkip += SkippedClicked;
    }

    private void OnDisable()
    {
        InputEventManager.OnSkip -= SkippedClicked;
    }
    // Use this for initialization
    void Start ()
    {
        LocaleManager.loadCurrentLocale();
        UILoading.instance.SetPercent(1);
        UILoading.instance.HideLoading();
        Application.targetFrameRate = 60;
        SoundManager.setCurrentMusic("final_cinematic");
        localization_credits.text = LocaleManager.GetLocalesCredits();

        Debug.Log(localization_credits.text);
    }

    public void OnAnimationFinished()
    {
        SoundManager.stopMusic();
        if (cam!=null)
        {
            cam.enabled = false;
        }
        if (canvas!=null)
        {
            Destroy(canvas.gameObject);
        }
        Loader.LoadRoom();
    }

    public void PlaySoundTurbine()
    {
        sound_manager.playSound("turbine");
    }

    public void PlaySoundRocket()
    {
        sound_manager.playSound("rocket");
    }

    public void PlaySoundSpace()
    {
        sound_manager.playSound("space");
    }

    public void PlaySoundVanish()
    {
        sound_manager.playSound("vanish");
    }
    private void SkippedClicked()
    {
        numclicks++;

        // Three skip inputs end the cinematic early, and launched keeps further presses from
        // loading the room again.
        if (numclicks>=3 && !launched)
        {
            launched = true;
            OnAnimationFinished();
        }
    }
}
