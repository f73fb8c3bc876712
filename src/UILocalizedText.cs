// Stand-in for the project's missing UILocalizedText: on enable, the Text on the same object shows
// the current language's text for its key.
using UnityEngine;
using UnityEngine.UI;

public class UILocalizedText : MonoBehaviour
{
    public string key;

    void OnEnable()
    {
        if (!string.IsNullOrEmpty(key))
            GetComponent<Text>().text = LocaleManager.getLiteral(key);
    }
}
