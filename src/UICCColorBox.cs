/*
 * Shows one color swatch among sibling boxes, where the active box is marked by showing goActive
 * and disabling its button. A click passes the stored data to the callback, then marks this box
 * active and releases a previously active sibling.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICCColorBox : MonoBehaviour {

    public delegate void OnClick(object data);

    public Button button;

    public GameObject goActive;

    public Image imgColor;

    private OnClick callback;

    private object data;

    /* API */
    #region API
    public void Fill(bool isActive, Color color, object _data, OnClick _callback) {
        data = _data;
        callback = _callback;
        imgColor.color = color;

        setActive(isActive);
    }
    #endregion

    public void OnButtonClick() {
        if (callback != null) {
            callback(data);
        }

        setActive(true);
    }

    void setActive(bool isActive) {

        if (isActive) {

            // Searches every box under the parent, including inactive ones and this one, and
            // resets only the first active one found.
            UICCColorBox[] boxes = transform.parent.GetComponentsInChildren<UICCColorBox>(true);
            foreach (UICCColorBox box in boxes) {
                if (box.button.interactable == false) {
                    box.goActive.SetActive(false);
                    box.button.interactable = true;
                    break;
                }
            }
        }
        
        goActive.SetActive(isActive);
        button.interactable = !isActive;
    }
}
