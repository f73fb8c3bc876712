/*
 * Declares TYPE, whose values 0 to 9 match catalog Model codes used for filtering items.
 */
using System;
using UnityEngine;


[Serializable]
public class TechonolgyItem
{
    public enum TYPE
    {
        CASE = 0,
        KEYBOARD = 1,
        MONITOR = 2,
        MOUSE = 3,
        WEBCAM = 4,
        MICRO = 5,
        HEADPHONES = 6,
        SOFTWARE_VIDEO_EDITOR = 7,
        MOBILE = 8,
        CROMA = 9,
    }
}
