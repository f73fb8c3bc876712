/*
 * Screen that, on each open, hides the template item box and destroys the boxes listed in
 * shownItems. GetBoxItem clones the template under trContent and activates the clone.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIPromoteScreen: UIGenericScreen, IScrollable
{
	public UIGenericItemBox origianlBoxItem;

	public Transform trContent;

	public static VideoMaker promoted_video;

	/// <summary>
	/// Boxes from the last fill; FillData destroys and clears them.
	/// </summary>
	List<UIGenericItemBox> shownItems = new List<UIGenericItemBox>();

	protected override void FillData()
	{
		if (Game.instance.loading)
			return;

		// The template stays inactive so it never appears as an item itself.
		origianlBoxItem.gameObject.SetActive(false);

		foreach (UIGenericItemBox go in shownItems)
		{
			GameObject.Destroy(go.gameObject);
		}
		shownItems.Clear();
	}



	public void OnButtonClose()
	{
		Out();
	}


	public void ScrollDown()
	{
	}

	public void ScrollUp()
	{
	}


	public override void In(delegate_InFinished callback = null)
	{
		base.In();

		FillData();

		if (callback != null)
			callback();
	}

	public override void Out(delegate_OutFinished callback = null)
	{
		base.Out();

		if (callback != null)
			callback();
	}

	private UIGenericItemBox GetBoxItem()
	{
		GameObject go = GameObject.Instantiate(origianlBoxItem.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
		go.transform.SetParent(trContent);
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.SetActive(true);

		return go.GetComponent<UIGenericItemBox>();
	}

}
