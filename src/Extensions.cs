// Stand-in for the project's missing Extensions helpers: picking a random free slot of a list.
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
}
