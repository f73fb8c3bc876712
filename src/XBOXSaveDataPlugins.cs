/*
 * Component holding a popup alert reference and a private sign-in request flag.
 */
using UnityEngine;
using System.Runtime;

public class XBOXSaveDataPlugins : MonoBehaviour {
    public UIPopupAlert alert;

    bool requestingSignin;
}
