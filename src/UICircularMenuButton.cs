/*
 * Stores a callback and an index through setCallBack and passes that index to the callback when
 * OnButtonClicked runs.
 */
using UnityEngine;


public class UICircularMenuButton : MonoBehaviour 
{
    public delegate void OnItemClicked(int index);
    OnItemClicked callback;

    int index;

	public void setCallBack(OnItemClicked _callback, int _index) {

		callback = _callback;
		index = _index;
	}

	public void OnButtonClicked()
	{
		if (callback != null) {
			callback(index);
		}
	}

}
