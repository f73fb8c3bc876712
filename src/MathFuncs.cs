// Stand-in for the project's missing MathFuncs helpers: random ranges, bell-shaped random values,
// percentage checks, title case and array strings.
using System.Globalization;
using System.Linq;

public static class MathFuncs
{
    /// <summary>Random integer from min (inclusive) to max (exclusive), as Random.Range on ints.</summary>
    public static int RandomRange(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>Random float from min to max (both inclusive).</summary>
    public static float RandomRange(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>Mean of n uniform draws between min and max: values gather near the middle.</summary>
    public static float NormalizedRandom(float min, float max, int n)
    {
        float sum = 0f;
        for (int i = 0; i < n; i++)
            sum += UnityEngine.Random.Range(min, max);
        return sum / n;
    }

    /// <summary>Rounded mean of n integer draws from min (inclusive) to max (exclusive).</summary>
    public static int NormalizedRandom(int min, int max, int n)
    {
        int sum = 0;
        for (int i = 0; i < n; i++)
            sum += UnityEngine.Random.Range(min, max);
        return (int)System.Math.Round((double)sum / n);
    }

    /// <summary>True with the given chance in percent (0-100).</summary>
    public static bool CheckProbability(int percent)
    {
        return UnityEngine.Random.Range(0, 100) < percent;
    }

    /// <summary>Each word starts with a capital: "dark night" gives "Dark Night".</summary>
    public static string toTitleCase(string text)
    {
        return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text);
    }

    /// <summary>An array of count copies of value, written comma-separated: (0, 3) gives "0,0,0".</summary>
    public static string stringArrayInit(int value, int count)
    {
        return string.Join(",", Enumerable.Repeat(value.ToString(), count));
    }
}
