/*
 * Builds a note track from the text resource "song" and scrolls it with playback. Entries are
 * separated by '|' and each holds a time and a level. Notes for levelSelected are placed at x =
 * -time × distancePerSec. Each frame, content moves to x = songTime × distancePerSec, so a note
 * cancels out when the song reaches its time: a 3 s note sits at -3d and reaches 0 at 3 s.
 */
using UnityEngine;

public class InstantiateNotas : MonoBehaviour
{
    public GameObject prefab;
    public float distancePerSec;
    public Transform content;
    public AudioSource aus;
    public int levelSelected = 1;

    // Start is called before the first frame update
    void Start()
    {
        TextAsset txt = Resources.Load<TextAsset>("song");
        string[] temp = txt.text.Split("|".ToCharArray());

        foreach (string t in temp)
        {
            // Skips empty pieces, such as the one after a trailing '|'.
            if (string.IsNullOrEmpty(t))
                continue;

            string[] data = t.Split(",".ToCharArray());
            // Invariant culture keeps '.' as the decimal separator whatever the system locale is.
            float real = float.Parse(data[0], System.Globalization.CultureInfo.InvariantCulture);
            int level = int.Parse(data[1]);

            if (level == levelSelected)
            {
                GameObject go = Instantiate(prefab, content);
                go.transform.localPosition = new Vector3(-real * distancePerSec, 0, 0);

                if (level == 1)
                    go.GetComponent<MeshRenderer>().material.color = Color.green;
                else if (level == 2)
                    go.GetComponent<MeshRenderer>().material.color = Color.yellow;
                else
                    go.GetComponent<MeshRenderer>().material.color = Color.red;

            }
        }
    }

    float GetSongTime()
    {
        // Sample position divided by sample rate gives seconds: 88200 samples at 44100 Hz is 2 s.
        return aus.timeSamples * (1f / (aus.clip).frequency);
    }

    // Update is called once per frame
    void Update()
    {
        content.localPosition = new Vector3(distancePerSec * GetSongTime(), -2, 0);
    }
}
