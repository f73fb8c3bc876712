// Stand-in for the project's missing Extensions helpers: picking a random free slot of a list and
// shuffling a list in place (list.Shuffle(), the DAO collections too).
using System.Collections.Generic;

public static class Extensions
{
    /// <summary>A random index among the list's null entries, or -1 when none is null.</summary>
    public static int PickRandomIndexWhereNull<T>(IList<T> list) where T : class
    {
        List<int> free = new List<int>();
        for (int i = 0; i < list.Count; i++)
            if (list[i] == null)
                free.Add(i);
        return free.Count == 0 ? -1 : free[UnityEngine.Random.Range(0, free.Count)];
    }

    /// <summary>Shuffles the list in place (Fisher-Yates).</summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }
}
