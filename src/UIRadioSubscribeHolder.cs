/*
 * Fills one row of the list of stations open for subscription from a Radio_station_data record.
 * The row shows the name, cover, update frequency, song limit, an alternating background, a star
 * rating and up to three genre labels. The subscribe button reports back to the
 * UIRadioSubscribeList passed to initialize, so initialize must run before any click.
 */
using UnityEngine;
using UnityEngine.UI;
using DAO;

public class UIRadioSubscribeHolder : MonoBehaviour {
	public Text textName;
	public Image caratula;
	public GameObject[]  genresGO;
	public Text[] genresTexts;
	public Image bgImage;
	public Color32 color1;
	public Color32 color2;
	public Image[] starImages;
	public Color32 activeStarColor;
	public Color32 disableStarColor;
	public GameObject textRandomObj;
	public Text respawnSongDaysText;
	public Text maxSongsText;

	public GameObject subscribeButtonGO;
	public GameObject BoxStars;

	private Radio_station_data radio;
	private UIRadioSubscribeList uiRadioList;
	private int index;

	public void initialize(Radio_station_data _radio, Sprite radioImg, UIRadioSubscribeList _uiRadioList, int _index)
	{
		radio = _radio;
		index = _index;
		uiRadioList = _uiRadioList;

		this.textName.text = LocaleManager.getLiteral (radio.Name);
		caratula.sprite = radioImg;
		textRandomObj.SetActive (false);

		respawnSongDaysText.text = radio.Update_frequency.ToString();
		maxSongsText.text = radio.Limit_songs.ToString();

		// Rows alternate colours: indexes 0, 2 and 4 get color1, while 1 and 3 get color2.
		if (index % 2 == 0) {
			bgImage.color = color1;
		} else {
			bgImage.color = color2;
		}

		int[] genres=RadioDAO.getRadioGenres (radio);
		for(int i=0;i<genresGO.Length;i++)
		{
			// Genre slots are hidden through CanvasGroup alpha rather than deactivated, so only
			// the ones filled below become visible.
			genresGO [i].GetComponent<CanvasGroup> ().alpha = 0.0f;
		}
		// Every star starts disabled. A Value of -1 shows the random text and leaves all stars
		// off. Otherwise the first Value stars light up; for example, Value 3 lights stars 0 to 2.
		for (int i = 0; i < starImages.Length; i++) {
			starImages[i].color=disableStarColor;
			
			if (radio.Value == -1) {
				textRandomObj.SetActive (true);
			} else if (radio.Value > i) {
				starImages[i].color=activeStarColor;
			}
		}
		// More than three genres collapse into one "allgenres" label in the first slot. Three or
		// fewer fill the slots in order, and the unused slots stay at alpha 0.
		if (genres.Length > 3) {
			genresGO [0].GetComponent<CanvasGroup>().alpha = 1.0f;
			genresTexts [0].text = LocaleManager.getLiteral ("allgenres");
		}else{
			for(int i=0;i<genres.Length && i<3;i++)
			{
				genresGO [i].GetComponent<CanvasGroup>().alpha = 1.0f;
				genresTexts [i].text = MusicLibraryDAO.getGenreName ((MusicLibraryDAO.MusicSongGenre)genres[i]);
				}
		}
	}


	public void onClickSubscribeRadio()
	{
		uiRadioList.onRadioSelected (radio);
	}
}
