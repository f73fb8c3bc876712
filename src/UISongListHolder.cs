/*
 * Shows one song row in the shop's song list: cover, name, record, genre, stars, trending icon,
 * price, and a purchase button. The button's caption and the row colour follow a three-value
 * itemState. Whether the song is owned is held in ownedGo's active state, which UpdatePrice,
 * onClickAddButton and refreshState read back. A click either starts a preview or, once the play
 * image is showing, hands the song to the shop's cart through SongItemSelected. While the row is
 * enabled, money-change events redraw the price.
 */
using UnityEngine;
using UnityEngine.UI;
using DAO;

public class UISongListHolder : MonoBehaviour {
	
	public Image caratula;
	public Text songName;
	public Text songRecord;
	public Text songGenre;
	public Image[] stars;
	public Image trendingImage;
	public Text price;
	public Text addButtonText;
	public Button addButton;
	public Image imageButton;
	public Image imageBackground;
	public Sprite[] trendingSprites;
	public Color colorSelected;
	public Color colorOwned;
	public Color colorNormal;
	public Color colorNormal2;
	public GameObject playImage;
	public GameObject ownedGo;

	Music_song song;
	string recordName;

	UIRadiofyShop radiofy;
	int index;
	/// <summary>
	/// Listening only between enable and disable keeps hidden or destroyed rows from handling money
	/// events.
	/// </summary>
	private void OnEnable()
	{
		EventMessagingManager.AddListener<EventMoneyChange>(OnMoneyChange);
	}
	private void OnDisable()
	{
		EventMessagingManager.RemoveListener<EventMoneyChange>(OnMoneyChange);
	}
	void OnMoneyChange(EventMoneyChange ev){
		UpdatePrice ();
	}
	/// <summary>
	/// Owned rows keep their text and only turn it green; other rows get their text and colour from
	/// UtilsColor using song.Price.
	/// </summary>
	void UpdatePrice(){		
		if (ownedGo.activeSelf) {
			price.color = Color.green;
		} else {
			UtilsColor.SetPriceAndColor (price,song.Price);
		}
	}
	public void initialize(Music_song _song, string _recordName, UIRadiofyShop _radiofy, int _index, bool _owned)
	{	
		// Resets the row to show the cover instead of the play image, which matters when a row is
		// reused for another song.
		setPlaying (false);
		// Must come before prepareUI, because UpdatePrice reads ownedGo's active state.
		ownedGo.SetActive (_owned);
		radiofy = _radiofy;
		song = _song;
		index = _index;
		recordName = _recordName;

		prepareUI ();
		UISongListHolderButton bp = addButton.GetComponent<UISongListHolderButton> ();
		// The button's references are filled only when unset, so a reused row keeps the first shop
		// it was given.
		if (bp.uiRadiofyShop == null) {
			bp.uiRadiofyShop = radiofy;
		}
		if (bp.uiSongListHolder == null) {
			bp.uiSongListHolder = this;
		}

		// Owned takes priority over being in the cart.
		if (_owned) {
			ChangeState (itemState.owned);
		} else if (radiofy.isAlreadyInCart (song, this)) {
			ChangeState (itemState.selected);
		} else {
			ChangeState (itemState.normal);
		}
	}

    private void prepareUI()
    {
        songName.text = song.Name;
        songRecord.text = LocaleManager.getLiteral(recordName);
        songGenre.text = MusicLibraryDAO.getGenreName((MusicLibraryDAO.MusicSongGenre)song.Id_genre);
        UpdatePrice();
        int starsRatings = MusicLibraryDAO.getNumStarsRating(song.Rating);
        for (int i = 0; i < 5; i++)
        {
            // Shows the first starsRatings stars; for example, 3 turns on stars 0 to 2 and hides 3
            // and 4. The stars array needs at least five entries.
            if (i <= starsRatings - 1)
            {
                stars[i].gameObject.SetActive(true);
            }
            else {
                stars[i].gameObject.SetActive(false);
            }
        }
        // A trending value of 70 or more uses sprite 2, 40 to 69 uses sprite 1, and anything lower
        // uses sprite 0; for example, 55 picks sprite 1.
        if (song.Trending_current >= 70)
        {
            trendingImage.sprite = trendingSprites[2];
        }
        else if (song.Trending_current >= 40)
        {
            trendingImage.sprite = trendingSprites[1];
        }
        else {
            trendingImage.sprite = trendingSprites[0];
        }

        // The cover arrives through a callback and its sprite drops the top 28 pixel rows of the
        // texture. The IsDestroyed check covers a callback that arrives after the row's image is
        // gone.
        CaratulaGenerator.Instance.GetCaratulaForSong(song, null, delegate (Texture tex, object data) {
            Sprite sprite = Sprite.Create((Texture2D)tex, new Rect(0, 0, tex.width, tex.height - 28), new Vector2(0, 0), 128);
            if (caratula != null && !caratula.IsDestroyed())
            {
                caratula.sprite = sprite;
            }
        },true);
    }

    /// <summary>
    /// Stops other previews through the shop's radioInfo, selects this song for playback, then
    /// swaps the cover for the play image.
    /// </summary>
    public void OnSelectItem()
	{
		if (radiofy != null) {
			UIRadioInfo uird=radiofy.radioInfo;
			if (uird != null) {
				radiofy.radioInfo.setOthersStop ();						
			} else {				
				Debug.Log ("Warning! uiRadioInfo NULL");
			}

		} else {
			Debug.Log ("Warning! radiofy NULL");
		}

		if (radiofy != null) {
			radiofy.SongSelection (song);
		} else {
			Debug.Log ("Warning! uiRadioInfo NULL");
		}
		setPlaying (true);

	}

	/// <summary>
	/// The play image and the cover are never shown together.
	/// </summary>
	public void setPlaying(bool playing)
	{
		playImage.SetActive (playing);
		caratula.gameObject.SetActive (!playing);
	}

	/// <summary>
	/// Owned songs only start playback. For other songs, a click while the play image is hidden
	/// starts the preview, and a click while it shows passes the song to SongItemSelected.
	/// </summary>
	public void onClickAddButton()
	{
		if (ownedGo.activeSelf && radiofy != null) { 
			radiofy.SongSelection (song);
		} else {
			if (playImage != null && !playImage.activeSelf) {
				//IF PlayImage Object is null => Elements is not for playing (For example? Buy/Subscribe to a radio
				//IF PlayImage is inactive => go to reproduction things
				OnSelectItem ();
			}else if (radiofy != null) {
				//IF is active and exits the uiRadfio instance
				//=> Buy, Subscribe or other things...
				radiofy.SongItemSelected (song,this);
			}
		}
	}

	public enum itemState
	{
		normal=0,
		selected=1,
		owned=2,
	}

	/// <summary>
	/// Normal rows alternate colorNormal and colorNormal2 by even or odd index. Selected and owned
	/// rows use their colour at alpha 0.2. The button stays interactable in every state.
	/// </summary>
	public void ChangeState(itemState newState)
	{
		if (newState == itemState.normal) 
		{
			if (index % 2 == 0) {
				imageBackground.color = colorNormal; 
			} else {
				imageBackground.color = colorNormal2;
			}
			ownedGo.SetActive (false);
			addButton.interactable = true;
			addButtonText.text=LocaleManager.getLiteral("purchase");
		} else if (newState == itemState.selected) {
			Color color = new Color (colorSelected.r,colorSelected.g,colorSelected.b, 0.2f);
			imageBackground.color = color;
			ownedGo.SetActive (false);
			addButton.interactable = true;
			addButtonText.text=LocaleManager.getLiteral ("cancel");
		} else if (newState == itemState.owned)
		{
			Color color = new Color (colorOwned.r,colorOwned.g,colorOwned.b, 0.2f);
			imageBackground.color = color;
			ownedGo.SetActive (true);
			addButton.interactable = true;
			addButtonText.text=LocaleManager.getLiteral("purchased");
			// Owned rows replace the price text with the purchased caption.
			price.text = addButtonText.text;
			price.color = Color.green;
		}
	}
	/// <summary>
	/// Runs the button's hover handler with null event data so the shop's caption matches the row's
	/// current state without a pointer event; that handler does not read its argument.
	/// </summary>
	public void updateTextLegend()
	{
		UISongListHolderButton bp = addButton.GetComponent<UISongListHolderButton> ();
		if (bp.uiRadiofyShop == null) {
			bp.uiRadiofyShop = radiofy;
		}
		if (bp.uiSongListHolder == null) {
			bp.uiSongListHolder = this;
		}
		bp.OnPointerEnter (null);
	}
	/// <summary>
	/// Recomputes the state from ownedGo and the cart; unlike initialize, it tolerates a null shop.
	/// </summary>
	public void refreshState()
	{       	
		if (ownedGo.activeSelf) { 
		
			ChangeState (itemState.owned);
		} else if (radiofy!=null && radiofy.isAlreadyInCart (song, this)) {
	
			ChangeState (itemState.selected);
		} else {	
			
			ChangeState (itemState.normal);
		}
	}
	/// <summary>
	/// Writes the new price into the song record itself, then redraws the price.
	/// </summary>
	public void setPrice(float _price) { 
		song.Price = _price;
		UpdatePrice ();
	}
}
