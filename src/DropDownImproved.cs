/*
 * Extends Unity's Dropdown so that each row of the open list can be styled from a per-option
 * dictionary and looked up by index. ClearAndAddOptions stores the dictionaries next to the
 * options. When the list opens, CreateDropdownList starts a coroutine that gathers the rows and
 * applies dictionary i to row i. The overridden hooks keep the blocker and list objects so
 * OnDisable can close them.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class DropDownImproved : Dropdown {
	
	/// <summary>
	/// Rows of the open list in child order, rebuilt on each opening and emptied when the list is
	/// destroyed.
	/// </summary>
	public List<DropDownItemImproved> items;
	private List<Dictionary<string,System.Object>> dataExtra;
	
	//I added this line because the original dropdown list object was not accessible
	[HideInInspector]
	public GameObject dropdownObject;
	
	//I added this line because the original blocker object was not accessible
	private GameObject blocker;

	/// <summary>
	/// Invokes the blocker's click handler, the same path a click outside the list takes, so an
	/// open list is closed before the component goes inactive.
	/// </summary>
	protected override void OnDisable()
    {
		base.OnDisable();
        if (blocker != null)
        {
            blocker.GetComponent<Button>().onClick.Invoke();
        }
        DestroyBlocker(blocker);
        DestroyDropdownList(dropdownObject);
    }
	
	/// <summary>
	/// Returns null when no list is open or the index is out of range; for example, index 3 with
	/// three rows gives null.
	/// </summary>
	public DropDownItemImproved GetItemAt(int index)
	{
		if(items == null)
			return null;
		if(items.Count == 0)
			return null;
		if(index < 0 || index >= items.Count)
			return null;
		return items[index];
	}
	
	/// <summary>
	/// The options and _data must line up by index, because row i is styled from _data[i]. The data
	/// only takes effect the next time the list opens.
	/// </summary>
	public void ClearAndAddOptions(OptionData[] options, List<Dictionary<string,System.Object>> _data)
	{
		dataExtra = _data;
		base.ClearOptions();
		base.options.AddRange(options);
	}
	
	/// <summary>
	/// Keeps the created blocker so OnDisable can close the list through it.
	/// </summary>
	protected override GameObject CreateBlocker(Canvas cscaler)
	{
		blocker = base.CreateBlocker(cscaler);
		return blocker;
	}
	
	protected override void DestroyBlocker(GameObject bock)
	{
		base.DestroyBlocker(bock);
	}
	
	protected override void DestroyDropdownList(GameObject dropdownList)
	{
		base.DestroyDropdownList(dropdownList);
		items.Clear();
	}
	
	/// <summary>
	/// Waits one frame because the base dropdown adds the rows after CreateDropdownList returns.
	/// Inactive rows are skipped.
	/// </summary>
	private IEnumerator cCreateDropDown(GameObject drop)
	{
		yield return null;
		
		if(drop == null) {
			yield break; // This can happen if there are no options left
		}
		
		items = new List<DropDownItemImproved>();
		DropDownItemImproved[] ddItemsImproved = drop.GetComponentsInChildren<DropDownItemImproved>(false);
		if(ddItemsImproved != null)
		{
			items.AddRange(ddItemsImproved);
		}
		
		if(dataExtra == null) yield break;

		int i = 0;
		// i also advances for null entries, so entry i always styles items[i].
		foreach(var data in dataExtra)
		{
			if(data!=null){
				// A "bg" value of 0 hides the background and any other number shows it; without
				// the key, the background is shown in a fixed grey.
				if (data.ContainsKey("bg"))
				{
					//hide or show the BG of the item (use dropdown with custom template)
					items[i].imageBG.enabled = Convert.ToInt32(data["bg"])==0 ? false : true;
				}else{
					//set default BG color
					items[i].imageBG.enabled = true;
					items[i].imageBG.color = new Color(0.7f,0.7f,0.7f);
				}
				

				// A missing "_visible" key hides that part, while a missing count key leaves its
				// label text unchanged.
				if (data.ContainsKey("energy_visible") && items[i].goEnergy)
					items[i].goEnergy.SetActive(System.Convert.ToBoolean(data["energy_visible"]));
				else if(items[i].goEnergy)
					items[i].goEnergy.SetActive(false);

				if(data.ContainsKey("numenergy") && items[i].labelEnergyNum!=null){
					int energyCount = Convert.ToInt32(data["numenergy"]);
					items[i].labelEnergyNum.text = energyCount.ToString();
				}

				if (data.ContainsKey("fx_visible") && items[i].goFX)
					items[i].goFX.SetActive(System.Convert.ToBoolean(data["fx_visible"]));
				else if(items[i].goFX)
					items[i].goFX.SetActive(false);

				if(data.ContainsKey("numfx") && items[i].labelFXNum!=null){
					int fxCount = Convert.ToInt32(data["numfx"]);
					items[i].labelFXNum.text = fxCount.ToString();
				}

				if (data.ContainsKey("audio_visible") && items[i].goAudio)
					items[i].goAudio.SetActive(System.Convert.ToBoolean(data["audio_visible"]));
				else if(items[i].goAudio)
					items[i].goAudio.SetActive(false);

				if (data.ContainsKey("numaudio") && items[i].labelAudioNum!=null){
					int audioCount = Convert.ToInt32(data["numaudio"]);
					items[i].labelAudioNum.text = audioCount.ToString();
				}

				if (data.ContainsKey("script_visible") && items[i].goScript)
					items[i].goScript.SetActive(System.Convert.ToBoolean(data["script_visible"]));
				else if(items[i].goScript)
					items[i].goScript.SetActive(false);

				if (data.ContainsKey("numscript") && items[i].labelScriptNum!=null){
					int scriptCount = Convert.ToInt32(data["numscript"]);
					items[i].labelScriptNum.text = scriptCount.ToString();
				}

				if (data.ContainsKey("acting_visible") && items[i].goActing)
					items[i].goActing.SetActive(System.Convert.ToBoolean(data["acting_visible"]));
				else if(items[i].goActing)
					items[i].goActing.SetActive(false);

				if (data.ContainsKey("numacting") && items[i].labelActingNum!=null){
					int actingCount = Convert.ToInt32(data["numacting"]);
					items[i].labelActingNum.text = actingCount.ToString();
				}
			}

			i++;
		}
	}

	protected override GameObject CreateDropdownList(GameObject template)
	{
		// Clears references from an earlier opening so stale objects are not reused.
		dropdownObject = null;
		blocker = null;
		dropdownObject = base.CreateDropdownList(template);
		StartCoroutine(cCreateDropDown(dropdownObject));
		return dropdownObject;
	}
}

/// <summary>
/// Holds the per-row widgets that the "bg", "_visible" and count keys control.
/// </summary>
public class DropDownItemImproved : MonoBehaviour{
	public GameObject goFX;
	public Text labelFXNum;

	public GameObject goAudio;
	public Text labelAudioNum;

	public GameObject goEnergy;
	public Text labelEnergyNum;

	public GameObject goActing;
	public Text labelActingNum;

	public GameObject goScript;
	public Text labelScriptNum;

	public Image imageBG;
}
