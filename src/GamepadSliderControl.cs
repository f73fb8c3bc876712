/*
 * Lets a gamepad's horizontal axis move a UI slider while its own GameObject is the item selected
 * in GamepadGUIController. Update polls that selection each frame, sets the active flag and
 * subscribes or unsubscribes OnNavigate. OnNavigate then changes the slider value from the right
 * axis.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamepadSliderControl : MonoBehaviour
{
    public Slider sliderControlled;
    public bool active;

    public void EnableListen()
    {
		InputEventManager.OnNavigate += OnNavigate;
    }

    void OnDisable()
    {
        DisableListen();
    }

    public void DisableListen()
    {
        InputEventManager.OnNavigate -= OnNavigate;
    }

	void OnNavigate(float up, float down, float left, float right)
    {
        // Axis values within 0.1 of zero are ignored. Only LeftToRight and RightToLeft sliders
        // react, and RightToLeft reverses the sign.
        if (active && sliderControlled != null && Mathf.Abs(right) > 0.1f)
        {
            if (sliderControlled.direction == Slider.Direction.RightToLeft && !sliderControlled.wholeNumbers)
            {
                // Continuous sliders move by unscaled frame time times the full range times the
                // axis. With a range of 0 to 1 and the axis at 1, a full sweep takes about one
                // second of real time whatever the time scale.
                sliderControlled.value -= Time.unscaledDeltaTime * (sliderControlled.maxValue - sliderControlled.minValue) * (right);
            }
            else if(sliderControlled.direction == Slider.Direction.RightToLeft && Mathf.Abs(right)>0.5f)
            {
                // Whole-number sliders need the axis past 0.5, then step by the rounded axis
                // clamped to the range, so 0.6 steps one unit.
                sliderControlled.value = Mathf.Clamp(sliderControlled.value - Mathf.Round(right), sliderControlled.minValue, sliderControlled.maxValue);
            }
            else if (sliderControlled.direction == Slider.Direction.LeftToRight && !sliderControlled.wholeNumbers)
            {
                sliderControlled.value += Time.unscaledDeltaTime * (sliderControlled.maxValue - sliderControlled.minValue) * (right);
            }
            else if (sliderControlled.direction == Slider.Direction.LeftToRight && Mathf.Abs(right) > 0.5f)
            {
                sliderControlled.value = Mathf.Clamp(sliderControlled.value + Mathf.Round(right), sliderControlled.minValue, sliderControlled.maxValue);
            }
        }
    }

    void Update()
    {
        Selectable selectable = GamepadGUIController.instance.GetSelectedItem();
        if (selectable != null && selectable.gameObject.GetInstanceID() == gameObject.GetInstanceID() && !active)
        {
            active = true;
            // Removing before adding leaves a single handler subscribed even if EnableListen
            // already ran.
            DisableListen();
            EnableListen();
        }
        else if (selectable == null || selectable.gameObject.GetInstanceID() != gameObject.GetInstanceID())
        {
            // Any frame where this object is not selected falls here and unsubscribes.
            if (active)
            {
                DisableListen();
            }

            active = false;
        }
    }
}
