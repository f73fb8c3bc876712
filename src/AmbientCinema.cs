/*
 * A serializable group of scene objects with their ambient colour and intensity.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AmbientCinema
{
    public List<GameObject> objectsList;
    public Color colorAmbient;
    public float ambientIntensity = 1;
}
