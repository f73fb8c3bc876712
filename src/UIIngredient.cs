/*
 * Serializable struct that pairs an int id and weight with a UI Text and a Sprite.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
 
[Serializable]
public struct UIIngredient
{
    public int id;
    public Text name;
    public Sprite icon;
    public int weight;
}
