using UnityEngine;
using UnityEngine.UI;

public class TestBall : MonoBehaviour
{
    public Image ball;
    public Image bar;
    public Image icon;

    public void SetBeatData(SongManager.BeatData bd, float last_time, float distancePerSec)
    {
        if (bd.continous)
        {
            bar.gameObject.SetActive(true);
            // The bar length is the time since the previous beat multiplied by the scroll speed.
            // Example: beats at 2.0 s and 2.5 s at 100 units per second give a bar 50 units long.
            bar.rectTransform.sizeDelta = new Vector2((bd.time - last_time) * distancePerSec, bar.rectTransform.sizeDelta.y);
        }
        else
        {
            bar.gameObject.SetActive(false);
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
