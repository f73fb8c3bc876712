// Stand-in for the project's missing Utils helpers: delayed calls, MD5 hashes, JSON values,
// folder removal, screen aspect ratio, array shuffling, scale maxima and the pointer events that
// gamepad and cursor navigation send to UI items.
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Utils
{
    /// <summary>Coroutine that waits the given seconds and then calls the function.</summary>
    public static IEnumerator DelayedFunction(Action function, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        function();
    }

    /// <summary>Lower-case hex MD5 of the UTF-8 text.</summary>
    public static string Md5Sum(string text)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
        return Convert.ToHexString(hash).ToLowerInvariant();
    }

    /// <summary>The value written as JSON in the text (e.g. "12" gives 12).</summary>
    public static T GetFromJson<T>(string json)
    {
        return System.Text.Json.JsonSerializer.Deserialize<T>(json);
    }

    /// <summary>Removes the folder with all its files and subfolders, if it exists.</summary>
    public static void DeleteDirectory(string path)
    {
        if (Directory.Exists(path))
            Directory.Delete(path, true);
    }

    /// <summary>The screen's aspect ratio class: 4:3 (and narrower), 16:10, or 16:9 (and wider).</summary>
    public static EAspectRatio CheckAspectRatio()
    {
        float ratio = (float)Screen.width / Screen.height;
        if (ratio < 1.47f)
            return EAspectRatio.AR_4_3;
        if (ratio < 1.7f)
            return EAspectRatio.AR_16_10;
        return EAspectRatio.AR_16_9;
    }

    /// <summary>Shuffles the array in place (Extensions.Shuffle).</summary>
    public static void reshuffleArray<T>(T[] array)
    {
        array.Shuffle();
    }

    /// <summary>The scale maximum for a value: the first power of ten not below it (at least 10).</summary>
    public static float GetMaxForNum(double num, out float max)
    {
        max = 10f;
        while (max < num)
            max *= 10f;
        return max;
    }

    /// <summary>Sends the pointer-enter event to the item, as the cursor entering it does.</summary>
    public static void ItemEnter(GameObject item)
    {
        ExecuteEvents.Execute(item, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
    }

    /// <summary>Sends the pointer-exit event to the item.</summary>
    public static void ItemExit(GameObject item)
    {
        ExecuteEvents.Execute(item, new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler);
    }

    /// <summary>Sends the pointer-click event to the item (a Button runs its onClick).</summary>
    public static void ItemClick(GameObject item)
    {
        ExecuteEvents.Execute(item, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }
}
