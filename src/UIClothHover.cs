/*
 * Hover panel that shows a cloth item's localized title. Extra attribute rows are cloned from a
 * template that is hidden in Awake. Each OnEnable and each Fill destroys the rows tracked in
 * hoverAttributes before the panel is refilled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIClothHover : MonoBehaviour
{
	public UIClothHoverAttribute originalHoverAttribute;
	public Text labelName;

	private DAO.Cloth_item item;

	private List<UIClothHoverAttribute> hoverAttributes = new List<UIClothHoverAttribute>();

	private void Awake()
	{
		originalHoverAttribute.gameObject.SetActive(false);
	}

	void OnEnable()
	{
		Reset();
	}

	void Reset()
	{
		for (int i = 0; i < hoverAttributes.Count; i++) {
			// Rows destroyed by an earlier Reset compare equal to null in Unity, so this check
			// skips them.
			if (hoverAttributes[i] == null) {
				continue;
			}
			Destroy(hoverAttributes[i].gameObject);
		}
	}

	public void Fill(DAO.Cloth_item _item, List<DAO.Cloth_item> e)
	{
		Reset();

		item = _item;

		labelName.text = LocaleManager.getLiteral(item.Title);
	}

	UIClothHoverAttribute GetAttribute()
	{
		// Clones the template as an active child of this panel, at local position zero and unit
		// scale.
		GameObject obj = Object.Instantiate(originalHoverAttribute.gameObject) as GameObject;
		obj.transform.SetParent(transform);
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		obj.gameObject.SetActive(true);

		return obj.GetComponent<UIClothHoverAttribute>();
	}
}
