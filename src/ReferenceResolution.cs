/*
 * Uses the slider value as the reference width of canvas scalers, with the height fixed at 1080,
 * then saves the graphics settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReferenceResolution : MonoBehaviour
{
    public Slider slider;
    public Text title;
    public Text scale;

    void Start()
    {
    }

    public void OnChange()
    {
        // When the current scene is Unknown, only the main menu scaler is changed. Otherwise all
        // six in-game scalers get the same size, so a slider at 1600 gives 1600 by 1080 for each.
        if (Loader.ActualScene == Loader.Escenario.Unknown)
        {
            UIMainController.instance.canvasScalerMainMenu.referenceResolution = new Vector2(slider.value, 1080);
        }
        else
        {
            UIController.instance.canvasScalerHUD.referenceResolution = new Vector2(slider.value, 1080);
            UIController.instance.canvasScalerExtra.referenceResolution = new Vector2(slider.value, 1080);
            UIController.instance.canvasScalerNotification.referenceResolution = new Vector2(slider.value, 1080);
            UIController.instance.canvasScalerScreens.referenceResolution = new Vector2(slider.value, 1080);
            UIController.instance.canvasScalerPopups.referenceResolution = new Vector2(slider.value, 1080);
            UIController.instance.canvasScalerTutorial.referenceResolution = new Vector2(slider.value, 1080);
        }
        GameSettings.SaveGraphicsSettings();
    }
}
