/*
 * Keeps a default starting lifetime of 30 and two int-keyed float maps, which the constructor
 * creates empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class TechHealth
{
    public float startingLifetime = 30f;
    public Dictionary<int, float> objects;
    public Dictionary<int, float> lifeTimes;
    public TechHealth()
    {
        objects = new Dictionary<int, float>();
        lifeTimes = new Dictionary<int, float>();
    }
}
