/*
 * Holds a filter entry's label text together with an arbitrary data object, both set by SetData.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFilterItem : MonoBehaviour {
    public Text textFilter;
    public Button btn;

    public GameObject detail;

    public object data;

    public void SetData(string text, object _data)
    {
        textFilter.text = text;
        data = _data;
    }
}
