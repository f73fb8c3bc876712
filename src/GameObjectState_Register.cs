/*
 * Stores a serialized list pairing scene objects with a visibility flag, with no behavior of its
 * own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameObjectState_Register : MonoBehaviour
{
    [Serializable]
    public class VisibilityPair
    {
        public GameObject obj;
        public bool isVisible;
    }

    public List<VisibilityPair> objectList;
}
