/*
 * Each frame reads a 512-bin spectrum from the attached AudioSource and folds it into eight
 * weighted bands. It then derives a smoothed, falling copy of the bands plus a running max and
 * min, and shows them on labels and fill bars. The bands and the smoothed copy live in static
 * arrays that FrequencyBall reads. The static instance set in Awake lets ConfigPanel reach the
 * bars and the buffer toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExtractSamples : MonoBehaviour
{
    private AudioSource _audioSource;
    public static float[] _samples = new float[512];
    public static float[] _freqBand = new float[8];
    public static float[] _bandBuffer = new float[8];
    float[] _bufferDecrease = new float[8];

    public string result = string.Empty;
    public Text[] labels;
    public Image[] bars;

    float[] _max = new float[8];
    /// <summary>
    /// Starting at 1000 lets the first real band value replace the minimum.
    /// </summary>
    float[] _min = new float[8] { 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000 };
    public bool useBuffer = false;

    public static ExtractSamples instance;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    void GetSpectrumAudioSource()
    {
        _audioSource.GetSpectrumData(_samples, 0, FFTWindow.Blackman);
    }

    void BandBuffer()
    {
        for (int i = 0; i < 8; ++i)
        {
            if (_freqBand[i] > _bandBuffer[i])
            {
                _bandBuffer[i] = _freqBand[i];
                // A new peak resets the fall rate. While the band stays below the buffer, the
                // buffer drops 0.005, then 0.006, then 0.0072, the step growing 20% per frame.
                _bufferDecrease[i] = 0.005f;
            }

            if (_freqBand[i] < _bandBuffer[i])
            {
                _bandBuffer[i] -= _bufferDecrease[i];
                _bufferDecrease[i] *= 1.2f;
            }

            if (_freqBand[i] > _max[i])
                _max[i] = _freqBand[i];

            if (_freqBand[i] < _min[i])
                _min[i] = _freqBand[i];
        }
    }

    void MakeFrequencyBands()
    {
        int count = 0;
        for (int i = 0; i < 8; ++i)
        {
            float average = 0;
            // Bands take 2, 4, 8 … 128 bins, and the last takes 256 plus 2, which is 258, so all
            // 512 bins are used exactly once.
            int sampleCount = (int)Mathf.Pow(2, i) * 2;

            if (i == 7)
                sampleCount += 2;


            for (int j = 0; j < sampleCount; ++j)
            {
                // Each bin is weighted by its index plus one, which lifts the higher bins.
                average += _samples[count] * (count + 1);
                count++;
            }

            // Divides by count, the total bins consumed so far, not by this band's size: band 0
            // sums bins 0–1 over 2, and band 1 sums bins 2–5 over 6.
            average /= count;

            _freqBand[i] = average * 10;
        }
    }

    float trunc(float v)
    {
        return Mathf.Round(v * 100) / 100;
    }

    // Update is called once per frame
    void Update()
    {
        GetSpectrumAudioSource();
        MakeFrequencyBands();
        BandBuffer();

        for (int i = 0; i < _freqBand.Length; ++i)
        {
            Debug.DrawLine(new Vector3(i, 0, 2), new Vector3(i, _freqBand[i], 2), Color.cyan);
            float v = 0;

            if (useBuffer)
                v = _bandBuffer[i];
            else
                v = _freqBand[i];

            labels[i].text = "Ch.<size=20>" + i + "</size>" + "\n\n" + "<color=red>" + trunc(_max[i]) + "</color>" + "\n" + trunc(v) + "\n" + "<color=green>" + trunc(_min[i]) + "</color>";
            // A value of 5 fills the bar, and larger values stay at full.
            bars[i].fillAmount = (v / 5f);
        }
    }
}
