/*
 * Opens the subscribe window and lists the stations that are active on the engine's current day
 * and not yet subscribed, with one UIRadioSubscribeHolder row each. Row GameObjects are pooled
 * across openings: new ones are created only when the list grows, and surplus ones are
 * deactivated. Station covers are loaded once from Resources and looked up by each station's Image
 * name. Picking a row closes the window and passes the station to the shop's subscribeToRadio.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DAO;

public class UIRadioSubscribeList : MonoBehaviour {
	public GameObject radioWindow;
	public GameObject radioListContent;
	public GameObject radioPrefab;

	private UIRadiofyShop radiofy;
	private List<GameObject> radiosGO;
	private Radio_station_datas radios;
	private Dictionary<string,Sprite> radioImages;
	bool firstFill = false;

	public void initialize(UIRadiofyShop _radiofy)
	{
		radiofy = _radiofy;
		radios = RadioDAO.getActiveNotSubscribedRadios (Game.instance.GetEngine().current_day);
		// Sprites load only on the first initialize and later calls reuse the dictionary;
		// Dictionary.Add throws if two sprites share a name.
		if (radioImages == null) {
			radioImages = new Dictionary<string, Sprite> ();
			Sprite[] spr = Resources.LoadAll<Sprite> ("GUI/Musica/MusicStations");
			for (int i = 0; i < spr.Length; i++) {
				radioImages.Add (spr [i].name, spr [i]);
			}
		}


		radioWindow.SetActive (true);
		fillRadioItems();
		radiofy.actionButtonText.gameObject.SetActive (true);
		radiofy.actionButtonText.text = LocaleManager.getLiteral ("concert_creator_11").ToUpper();	
	}


	void fillRadioItems()
	{
		// Is true only before the pool exists, so the gamepad panel reset below runs just once.
		firstFill = radiosGO == null;
		if (radiosGO == null) {
			radiosGO = new List<GameObject>(); 
		}

		// Starts at the pool's current size, so only the missing rows are created; for example, 3
		// pooled rows and 5 stations instantiate 2.
		for (int i = radiosGO.Count; i < radios.Count; i++) {
			GameObject holder = (GameObject)GameObject.Instantiate (radioPrefab, Vector3.zero, Quaternion.identity);
			holder.transform.SetParent (radioListContent.transform, false);
			radiosGO.Add (holder);
		}
		for (int i = 0; i < radios.Count; i++) {
			radiosGO [i].SetActive (true);
			// The dictionary indexer throws KeyNotFoundException when no loaded sprite matches the
			// station's Image name.
			radiosGO [i].GetComponent<UIRadioSubscribeHolder> ().initialize (radios [i], radioImages[radios[i].Image], this,  i);
		}
		for(int i=radios.Count;i<radiosGO.Count;i++)
		{
			radiosGO [i].SetActive (false);	
		}

		if (firstFill) {
			if (GamepadGUIController.instance != null) {
				GamepadGUIController.instance.ResetPanel();
			} else {
				Debug.LogError ("GamepadGUIController NULL! en " + this.gameObject.name);
			}
		}

		// Gamepad focus goes to the first row's subscribe button on every fill that has at least
		// one station.
		if (radios.Count > 0 && GamepadGUIController.instance != null) {
			GamepadGUIController.instance.SetFirstItem (radiosGO[0].GetComponent<UIRadioSubscribeHolder> ().subscribeButtonGO.GetComponent<Selectable>());
		}
			
		
	}


	public void onRadioSelected(Radio_station_data radioSelected)
	{
		radioWindow.SetActive (false);
		radiofy.subscribeToRadio (radioSelected);
	}

	/// <summary>
	/// Unlike back, this also calls lessDepth on the shop.
	/// </summary>
	public void onClickExit()
	{
		radioWindow.SetActive (false);
		radiofy.lessDepth ();
	}

	public void back()
	{
		radioWindow.SetActive (false);
	}

}
