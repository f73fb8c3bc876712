/*
 * One radial menu entry. Init stores the option data, shows its icon and keeps the callback, and
 * buttonClicked passes the option id to that callback when one is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class RadialMenuOption : MonoBehaviour {

    public Button button;

    public Image icon;

    public RadialMenu.MenuOption data;

    public delegate void OnButtonClicked(int id);
    OnButtonClicked callback;

    public void Init(RadialMenu.MenuOption _data,OnButtonClicked _callback)
    {
        data = _data;

        icon.sprite = data.icon;

        callback = _callback;
    }

    public void buttonClicked()
    {
        if(callback != null)
            callback(data.id);
    }
}
