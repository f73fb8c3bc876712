/*
 * Watches one spectrum band from ExtractSamples and flashes the ball when the band's value enters
 * a window. While the song manager is recording, each beat is also recorded. While ready, a value
 * above thresholdUp and at most thresholdUpMax fires a beat, and the ball then shows for delay
 * seconds. Once the ball hides, the value must fall under thresholdDown before the ball is ready
 * again. That fall also fires a continuous beat if more than two seconds have passed since the
 * last beat.
 */
using UnityEngine;

public class FrequencyBall : MonoBehaviour
{
    public GameObject ball;

    bool ready = true;
    float lastv;
    public float delay;

    public int band;
    public float thresholdUp;
    public float thresholdUpMax = 10.0f;
    public float thresholdDown;
    public int level;
    public bool useBuffer;

    float min_time_cont = 2f;
    float time_last_beat;
    bool had_cont = false;
    // Start is called before the first frame update
    void Start()
    {
        ball.SetActive(false);

        // Colours the ball by level: 1 is green, 2 is yellow and anything else is red; ChangeLevel
        // repeats this.
        if (level == 1)
            ball.GetComponent<MeshRenderer>().material.color = Color.green;
        else if (level == 2)
            ball.GetComponent<MeshRenderer>().material.color = Color.yellow;
        else
            ball.GetComponent<MeshRenderer>().material.color = Color.red;
    }
    void AddBeat(bool continous)
    {
        ball.SetActive(true);
        ready = false;
        // ready stays false after the ball hides, so a new beat needs the value to drop first.
        Invoke("DisableBall", delay);
        time_last_beat = Time.time;

        if (SongManager.currentMode == SongManager.Mode.Recording)
        {
            SongManager.instance.AddBeat(continous);
        }
    }

    // Update is called once per frame
    void Update()
    {
        float v = 0;

        if (useBuffer)
            v = ExtractSamples._bandBuffer[band];
        else
            v = ExtractSamples._freqBand[band];

        // Nothing is checked while the ball is visible, so each flash lasts at least delay
        // seconds.
        if (!ball.activeSelf)
        {
            if (ready)
            {
                if (v > thresholdUp && v <= thresholdUpMax)
                {
                    AddBeat(false);
                }
            }
            else
            {
                if (v < thresholdDown)
                {
                    if (Time.time - time_last_beat > min_time_cont)
                    {
                        AddBeat(true);
                    }

                    // Runs after any continuous AddBeat and overrides the ready flag that call
                    // cleared.
                    ready = true;
                }
            }
        }

        lastv = v;
    }

    void DisableBall()
    {
        ball.SetActive(false);
    }

    public void ChangeLevel(int l)
    {
        level = l;
        if (level == 1)
            ball.GetComponent<MeshRenderer>().material.color = Color.green;
        else if (level == 2)
            ball.GetComponent<MeshRenderer>().material.color = Color.yellow;
        else
            ball.GetComponent<MeshRenderer>().material.color = Color.red;
    }
}
