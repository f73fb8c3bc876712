using UnityEngine;
using System.Runtime;
using SQLite4Unity3d;
using UnityEngine.Events;

/// <summary>
/// Holds a popup alert and a sign-in request flag.
/// </summary>
public class XBOXSaveDataPlugins : MonoBehaviour {
    public UIPopupAlert alert;

    bool requestingSignin;
}
