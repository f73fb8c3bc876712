/*
 * Records beats against a playing clip and shows them on a moving track and a progress bar, then
 * writes them to a text file. Time is always read from the AudioSource sample position. PlaySong
 * and TestSong switch the static mode, and Update uses that mode to scroll the track while
 * recording or testing. AddBeat stores a beat and spawns a ball and a marker coloured by the first
 * frequency ball's level. Save writes the stored beats to the Resources Midis folder under the
 * clip name and level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Text;

public class SongManager : MonoBehaviour
{
    public class BeatData
    {
        public bool continous;
        public float time;
    }

    public enum Mode { Stopped, Recording, Paused, Testing, TestPaused};
    /// <summary>
    /// Static, so any script can read the mode through the class; the last SongManager to wake sets
    /// both it and instance.
    /// </summary>
    public static Mode currentMode;
    public FrequencyBall[] freqBalls;
    public GameObject signalPrefab;
    public RectTransform timeBarTransform;
    public Image timeBarImage;
    public AudioSource audio;
    public static SongManager instance;
    public ConfigPanel configPanel;
    public GameObject testBallPrefab;
    public RectTransform trackTransform;
    public RectTransform trackSource;
    public RectTransform trackDest;
    public float distancePerSecond = 100f;
    float last_time = 0f;
    private List<BeatData> data = new List<BeatData>();
    /// <summary>
    /// Horizontal gap between the source and destination markers, subtracted from the track
    /// position while testing.
    /// </summary>
    private float trackDiffDist;

    private void Awake()
    {
        instance = this;
        Debug.Log(Application.dataPath);
        currentMode = Mode.Stopped;
    }
    // Start is called before the first frame update
    void Start()
    {
        configPanel.gameObject.SetActive(false);
        trackDiffDist = trackSource.localPosition.x - trackDest.localPosition.x;
        Debug.Log(trackDiffDist);
    }

    // Update is called once per frame
    void Update()
    {
        if (audio.clip != null)
        {
            // Fill is playback time over clip length, from 0 at the start to 1 at the end.
            timeBarImage.fillAmount = GetSongTime() / audio.clip.length;

            if(currentMode == Mode.Recording)
                trackTransform.localPosition = new Vector3(GetSongTime() * distancePerSecond, 0, 0);
            else if (currentMode == Mode.Testing)
                trackTransform.localPosition = new Vector3(GetSongTime() * distancePerSecond - trackDiffDist, 0, 0);

        }
    }

    private float GetSongTime()
    {
        // Samples divided by sample rate; 88200 samples at 44100 Hz is 2 seconds.
        return audio.timeSamples * (1f / audio.clip.frequency);
    }

    public void AddBeat(bool continous)
    {
        BeatData bd = new BeatData();
        bd.continous = continous;
        bd.time = GetSongTime();
        data.Add(bd);
        GameObject ball = Instantiate(testBallPrefab, trackTransform);
        ball.transform.localPosition = new Vector3(-GetSongTime() * distancePerSecond, 0, 0);

        GameObject signal = Instantiate(signalPrefab, timeBarTransform);
        // The marker's x is the same fraction of the bar width as the song time is of the clip
        // length.
        signal.transform.localPosition = new Vector3(timeBarTransform.rect.width * GetSongTime() / audio.clip.length, 0, 0);

        // last_time still holds the previous beat's time here, so a continuous beat's bar spans
        // the gap since that beat; it is updated only at the end of this method.
        ball.GetComponent<TestBall>().SetBeatData(bd, last_time, distancePerSecond);
        // Colour follows the first frequency ball's level: 1 is green, 2 is yellow and any other
        // value is red.
        if (freqBalls[0].level == 1)
        {
            signal.GetComponent<Image>().color = Color.green;
            ball.GetComponent<TestBall>().ball.color = Color.green;
            ball.GetComponent<TestBall>().bar.color = Color.green;
        }
        else if(freqBalls[0].level == 2)
        {
            signal.GetComponent<Image>().color = Color.yellow;
            ball.GetComponent<TestBall>().ball.color = Color.yellow;
            ball.GetComponent<TestBall>().bar.color = Color.yellow;
        }
        else
        {
            signal.GetComponent<Image>().color = Color.red;
            ball.GetComponent<TestBall>().ball.color = Color.red;
            ball.GetComponent<TestBall>().bar.color = Color.red;
        }

        last_time = GetSongTime();
    }

    public void PlaySong()
    {
        // While paused or recording this only toggles between the two; from any other mode it
        // clears everything and starts recording from the beginning.
        if(currentMode == Mode.Paused || currentMode == Mode.Recording)
        {
            if (audio.isPlaying)
            {
                audio.Pause();
                currentMode = Mode.Paused;
            }
            else
            {
                audio.Play();
                currentMode = Mode.Recording;
            }
        }
        else
        {
            // StopSong sets the mode to Stopped, so Recording must be set after it.
            StopSong();
            currentMode = Mode.Recording;
            audio.Stop();
            audio.Play();

        }
    }

    /// <summary>
    /// Cycles testing and test-paused. From any other mode it starts playback from the beginning in
    /// testing mode, keeping the recorded beats.
    /// </summary>
    public void TestSong()
    {
        if(currentMode == Mode.TestPaused)
        {
            audio.Play();
            currentMode = Mode.Testing;
        }
        else if(currentMode == Mode.Testing)
        {
            audio.Stop();
            currentMode = Mode.TestPaused;
        }
        else
        {
            currentMode = Mode.Testing;
            audio.Stop();
            audio.Play();
        }
    }

    public void StopSong()
    {
        currentMode = Mode.Stopped;
        audio.Stop();
        data.Clear();
        // Unity destroys objects only at the end of the frame, so childCount and child indexes
        // stay fixed during these loops.
        for (int i = 0; i < timeBarTransform.childCount; i++)
            Destroy(timeBarTransform.GetChild(i).gameObject);
        for (int i = 0; i < trackTransform.childCount; i++)
            Destroy(trackTransform.GetChild(i).gameObject);
    }

    public void OnConfig(int level)
    {
        configPanel.gameObject.SetActive(true);
        configPanel.SetFreqBall(freqBalls[0]);
    }

    public void Save()
    {
        StringBuilder sb = new StringBuilder();
        foreach(BeatData bd in data)
        {
            // Each beat is written as "time#flag|", with the decimal comma replaced by a dot; a
            // continuous beat at 1.5 s becomes "1.5#1|".
            sb.Append(bd.time.ToString().Replace(",", ".")).Append("#").Append(bd.continous ? 1 : 0).Append("|");
        }
        // The file name is the clip name plus "_" and the level. The "_1" file for a clip is the
        // one AudioCore2.GetCurrentSongData loads from Resources.
        File.WriteAllText(Application.dataPath + "/AudioCore/Musica/Resources/Midis/"+audio.clip.name+"_" + freqBalls[0].level + ".txt", sb.ToString());
    }
}
