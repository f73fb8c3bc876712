/*
 * Collects the row components under content whose child names contain ':' and returns them sorted
 * by name. A matching child without the component adds null.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropDownTemplateImproved : MonoBehaviour {
	public DropDownImproved dropdown;
	public Transform content;
	
	public DropDownItemImproved[] GetItems()
	{
		List<DropDownItemImproved> ddItemsImprovedList = new List<DropDownItemImproved>();
		foreach(Transform child in content)
		{
			if(!child.name.Contains(":"))
				continue;
			ddItemsImprovedList.Add(child.gameObject.GetComponent<DropDownItemImproved>());
		}
		// This is a plain string compare, so "Item 10" sorts before "Item 2".
		ddItemsImprovedList.Sort((DropDownItemImproved x, DropDownItemImproved y) => {return x.name.CompareTo(y.name);});
		return ddItemsImprovedList.ToArray();
	}
}
