/*
 * Drives one selectable cooking-utensil tile. initPreparacion and initCoccion differ only in the
 * mode flag, which decides whether a click calls SelectPreparacionUtensilio or
 * SelectCoccionUtensilio on the owner. Both pass the tile's index and video count. prepareUI shows
 * the name, the icon and neutral quality bars, and showAdecuation later colours the bars from the
 * shared ChannelDAO.colorAdecuation palette.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBoxUtensilioSelect : MonoBehaviour {

	public GameObject selected;
	public Image icon;
	public Text numText;
	public Text utensilioText;
	public Image disabled;
	public Image[] calidad;
	public GameObject textRandomObj;

	private UICollectionCookingOptions uiBox;
	private DAO.Cocina_utensilio_data utensilio;
	private bool isSelected;
	private int index;
	private int adecuacion;

	/// <summary>
	/// Set by the two init methods and read only in onClickUtensilio.
	/// </summary>
	private bool isPreparacion = false;

	/// <summary>
	/// Always reset to 0 in prepareUI, and nothing in this class raises it, so clicks report 0.
	/// </summary>
	private int numVideos = 0;

	public void initPreparacion(DAO.Cocina_utensilio_data _instrument, UICollectionCookingOptions _uiBox, bool _isSelected, int _index)
	{
		isPreparacion = true;
		initBase (_instrument, _uiBox, _isSelected, _index);
	}

	public void initCoccion(DAO.Cocina_utensilio_data _instrument, UICollectionCookingOptions _uiBox, bool _isSelected, int _index)
	{
		isPreparacion = false;
		initBase (_instrument, _uiBox, _isSelected, _index);
	}

	private void initBase(DAO.Cocina_utensilio_data _instrument, UICollectionCookingOptions _uiBox, bool _isSelected, int _index)
	{
		uiBox = _uiBox;
		utensilio = _instrument;
		isSelected = _isSelected;
		index = _index;

		selected.SetActive(isSelected);

		prepareUI();
	}

	private void prepareUI()
	{
		numVideos = 0;
		numText.text = numVideos.ToString();
		utensilioText.text = UtensilioDAO.GetUtensilioName(utensilio.Id);

		icon.sprite = UtensilioDAO.GetUtensiliosImage(utensilio);

		disabled.gameObject.SetActive(false);
		textRandomObj.SetActive(true);
		for(int i=0; i<calidad.Length; i++)
			calidad[i].color = ChannelDAO.colorAdecuation[5];
	}

	public void onClickUtensilio()
	{
		selected.SetActive (true);
		if (isPreparacion) {
			uiBox.SelectPreparacionUtensilio (index, numVideos);
		} else {
			uiBox.SelectCoccionUtensilio (index, numVideos);
		}
	}

	public void setNotSelected()
	{
		selected.SetActive (false);
	}

	/// <summary>
	/// Bars below _adecuacion take their own palette colour, and the rest are neutral. For example,
	/// 2 colours bars 0 and 1. The random-text object is hidden once a real rating is shown.
	/// </summary>
	public void showAdecuation(int _adecuacion)
	{
		adecuacion = _adecuacion;
		for (int i = 0; i < calidad.Length; i++)
			calidad [i].gameObject.SetActive (true);
		for (int i = 0; i < calidad.Length; i++)
		{
			if (i < adecuacion)
				calidad[i].color = ChannelDAO.colorAdecuation[i];
			else
				calidad[i].color = ChannelDAO.colorAdecuation[5];
		}

		textRandomObj.SetActive(false);
	}
}
