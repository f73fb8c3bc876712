/*
 * Fills one reusable item card in a list or shop. SetData sets the texts, sprite, button state, a
 * payload object and a click callback, and OnButtonClicked later hands that same payload back
 * through the callback. The other setters change single parts after SetData, such as swapping the
 * button label for a coin price or showing the extra text lines for each item category.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGenericItemBox : MonoBehaviour {

	public delegate void DelegateOnItemClicked(object data);

	public enum TYPE
	{
		CLOTHES,
		PC,
		CONSOLES,
		FOOD,
		GAMES,
		PROMOTE,
		DECORATION,
		UNAVAILABLE
	};
	public Text textTitle;
	public Text textDescUpper;
	public Text textDescMid;
	public Text textDescLow;
	public Text textButton;
	public Text textPrice;
	public Text textExtra;
	public Image imageItem;
	public Button button;
	public GameObject goCheck;
	public GameObject goExclamation;
	public GameObject goMark;
	public GameObject goCoinIcon;

	/// <summary>
	/// Stored by SetData and invoked by OnButtonClicked; when it is null a click does nothing.
	/// </summary>
	private DelegateOnItemClicked callback;
	private object data;

	public int id;

	public void SetData(string _title, string _des, string _button, Sprite _sprite, bool isButtonInteractable, bool isCheckMark, object _data, DelegateOnItemClicked _callback)
	{
		textTitle.text = _title;
		textDescUpper.text = _des;
		textButton.text = _button;
		imageItem.sprite = _sprite;
		button.interactable = isButtonInteractable;
		data = _data;
		goCheck.SetActive(isCheckMark);
		callback = _callback;
	}

	public void SetDesMid(string _value)
	{
		textDescMid.text = _value;
	}

	public void SetDesLow(string _value)
	{
		textDescLow.text = _value;
	}
	
	public void SetExclamation(bool _value)
	{
		goExclamation.SetActive( _value);
	}
	
	/// <summary>
	/// Only the listed categories change visibility. FOOD and UNAVAILABLE leave every element as it
	/// was, so the card keeps whatever state earlier calls set.
	/// </summary>
	public void SetType(TYPE _type)
	{
		switch (_type)
		{
		case TYPE.CLOTHES:
		case TYPE.PC:
		case TYPE.CONSOLES:
			goCheck.SetActive(false);
			textExtra.gameObject.SetActive(true);
			textDescLow.gameObject.SetActive(true);
			textDescUpper.gameObject.SetActive(true);
			textDescMid.gameObject.SetActive(true);
			break;
		case TYPE.GAMES:
		case TYPE.PROMOTE:
		case TYPE.DECORATION:
			goCheck.SetActive(false);
			textExtra.gameObject.SetActive(false);
			textDescLow.gameObject.SetActive(true);
			textDescUpper.gameObject.SetActive(true);
			textDescMid.gameObject.SetActive(true);
			break;

		case TYPE.FOOD:
			break;
		}
	}

	public void SetExtra(string value)
	{
		textExtra.text = value;
	}

	/// <summary>
	/// Showing a price hides the button label. RemovePrice does not bring it back, so call
	/// SetButton afterwards to restore it.
	/// </summary>
	public void setPrice(float price)
	{
		goCoinIcon.SetActive(true);
		textPrice.text = LocaleManager.formatNumber(price, 2);
		textButton.gameObject.SetActive(false);
	}

	public void RemovePrice()
	{
		goCoinIcon.SetActive(false);
		textPrice.text = string.Empty;
	}

	public void SetButton(string value)
	{
		textButton.gameObject.SetActive(true);
		textButton.text = value;
	}

	public void OnButtonClicked()
	{
		if (callback != null)
		{
			callback(data);
		}
	}
	
	/// <summary>
	/// Drives goMark, a separate object from goCheck, which SetData and SetType control.
	/// </summary>
	public void SetCheckMark(bool value)
	{
		goMark.SetActive(value);
	}

	public bool GetCheckMark()
	{
		return goMark.activeSelf;
	}
}
