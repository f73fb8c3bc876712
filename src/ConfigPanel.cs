/*
 * Inspector panel for one FrequencyBall. SetFreqBall binds a ball and copies its settings into the
 * controls, and each change handler writes an edit back to that ball. The channel and buffer
 * handlers also update the shared ExtractSamples instance. SetFreqBall must run before any
 * handler, because ball starts unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfigPanel : MonoBehaviour
{
    private FrequencyBall ball;

    public Dropdown channel;
    public Dropdown level;
    public Slider down;
    public Slider up;
    public Slider max;
    public Toggle useBuffer;
    public Text tdown;
    public Text tup;
    public Text tmax;

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Rounds to two decimals for display: 1.23456 becomes 123.456, rounds to 123, then becomes
    /// 1.23.
    /// </summary>
    float trunc(float v)
    {
        return Mathf.Round(v * 100) / 100;
    }

    public void OnChannelChange()
    {
        ball.band = channel.value;

        // Greys every bar, then tints only the selected band's bar yellow, so channel.value must
        // be a valid index into bars.
        for (int i = 0; i < ExtractSamples.instance.bars.Length; i++)
        {
            ExtractSamples.instance.bars[i].color = new Color(0.3f, 0.3f, 0.3f, 0.4f);
        }

        ExtractSamples.instance.bars[ball.band].color = new Color(1, 1, 0, 0.3f);
    }

    public void OnLevelChange()
    {
        // The dropdown counts from 0 while levels start at 1, so option 0 is level 1; SetFreqBall
        // subtracts 1 to go the other way.
        ball.ChangeLevel(level.value + 1);
    }

    public void OnDownChange()
    {
        tdown.text = trunc(down.value).ToString();
        ball.thresholdDown = down.value;
    }

    public void OnUpChange()
    {
        tup.text = trunc(up.value).ToString();
        ball.thresholdUp = up.value;
    }

    public void OnMaxChange()
    {
        tmax.text = trunc(max.value).ToString();
        ball.thresholdUpMax = max.value;
    }

    public void SetFreqBall(FrequencyBall _fball)
    {
        ball = _fball;
        channel.value = ball.band;
        down.value = ball.thresholdDown;
        up.value = ball.thresholdUp;
        max.value = ball.thresholdUpMax;
        level.value = ball.level - 1;
        useBuffer.isOn = ball.useBuffer;
    }

    public void OnChangeUseBuffer()
    {
        ball.useBuffer = useBuffer.isOn;
        // Also switches the global spectrum display, so every label and bar follows this toggle.
        ExtractSamples.instance.useBuffer = useBuffer.isOn;
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }

}
