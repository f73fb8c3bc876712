/*
 * Drives one radio slot that shows either an empty placeholder or a subscribed station, and
 * forwards its clicks to the owning UIRadiofyShop together with the slot's index. One of the two
 * initialize methods has to run before any click, because they set the shop reference that every
 * click handler uses. They also hand that reference to the UIRadioPrefabButton on the slot's
 * clickable background. The playing flag and the two playing indicators are switched on by play
 * clicks and switched off by stopRadio.
 */
using UnityEngine;
using UnityEngine.UI;
using DAO;

public class UIRadioPrefab : MonoBehaviour
{
		[Header ("Full Slot")]	
	public Text radioTitle;
	public Image playingHover;
	public Button playRadioButton;
	public Button unsubscribeRadioButton;
	public Button fullButton;
	public Image currentlyPlaying;
	public Image radioMusicImage;
	[Header ("Empty Slot")]	
	public Text emptyText;
	public Button backgroundEmpty;
	[Header ("Other")]
	public GameObject emptySlot;
	public GameObject fullSlot;

	private UIRadiofyShop radiofy;
	private Radio_station_data radio;
	/// <summary>
	/// Only decides whether the empty slot's background button can be clicked.
	/// </summary>
	private bool isEnabled=false;
	/// <summary>
	/// Keeps a second click on an already playing slot from calling playRadioClicked again; it is
	/// cleared by stopRadio and by both initializers.
	/// </summary>
	private bool playing = false;
	private int radioIndex;
	private Sprite radioImage;

	public void initializeEmpty(UIRadiofyShop _radiofy, bool _enabled, int _radioIndex){
		radioIndex=_radioIndex;
		radiofy=_radiofy;
		isEnabled=_enabled;
		backgroundEmpty.interactable = isEnabled;
		prepareEmptyUI ();
		// Hides the hover-only play and unsubscribe buttons, so a freshly initialized slot starts
		// in its not-hovered state.
		onPointerExit ();
		playing=false;
		// Expects a UIRadioPrefabButton on backgroundEmpty, which needs the shop to set the action
		// caption on hover.
		UIRadioPrefabButton bp = backgroundEmpty.GetComponent<UIRadioPrefabButton> ();
		bp.uiRadiofyShop = radiofy;
	}

	public void initializeRadio(UIRadiofyShop _radiofy, Radio_station_data _radio, int _radioIndex, Sprite _radioImage){
		radioIndex=_radioIndex;
		radiofy=_radiofy;
		radio = _radio;
		radioImage = _radioImage;
		prepareFullUI ();
		onPointerExit ();
		playing=false;
		UIRadioPrefabButton bp = fullButton.GetComponent<UIRadioPrefabButton> ();
		bp.uiRadiofyShop = radiofy;
	}

	void prepareEmptyUI(){
		fullSlot.SetActive (false);
		emptySlot.SetActive (true);
	}

	void prepareFullUI(){
		fullSlot.SetActive (true);
		emptySlot.SetActive (false);
		// radio.Name is passed through the locale lookup as a key rather than shown directly.
		radioTitle.text = LocaleManager.getLiteral (radio.Name);
		radioMusicImage.sprite = radioImage;
		currentlyPlaying.gameObject.SetActive (false);
		playingHover.gameObject.SetActive (false);
	}
		
	public void stopRadio(){
		currentlyPlaying.gameObject.SetActive (false);
		playingHover.gameObject.SetActive (false);
		playing = false;
	}


	public void onClickPlay(){
		if (!playing) {	
			radiofy.playRadioClicked (this.radio, radioIndex);
			currentlyPlaying.gameObject.SetActive (true);
			playingHover.gameObject.SetActive (true);
		}
		playing = true;

	}
		public void onClickUnsubscribe(){
		radiofy.unsubscribeRadioClicked (this.radio, radioIndex);
	}

	/// <summary>
	/// Opens the station's info and starts it in the same click, in that order, then lights both
	/// playing indicators.
	/// </summary>
	public void onClickOpenRadio(){
		radiofy.radioInfoClicked (this.radio, radioIndex);
		radiofy.playRadioClicked (this.radio, radioIndex);
		currentlyPlaying.gameObject.SetActive (true);
		playingHover.gameObject.SetActive (true);
	}

	public void onClickEmptyRadio(){
		radiofy.emptySlotClicked ();
	}

	/// <summary>
	/// The play and unsubscribe buttons appear only while the pointer is over the slot;
	/// onPointerExit hides them again.
	/// </summary>
	public void onPointerEnter(){
		playRadioButton.gameObject.SetActive (true);
		unsubscribeRadioButton.gameObject.SetActive (true);
	}

	public void onPointerExit(){
		playRadioButton.gameObject.SetActive (false);
		unsubscribeRadioButton.gameObject.SetActive (false);
	}




}
