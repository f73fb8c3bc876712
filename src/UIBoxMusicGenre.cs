/*
 * Drives one selectable music-genre tile. init stores the genre, sprite, owner and selection state
 * and resets the count. completeInfo later fills in the number of videos for the song and type. A
 * click marks the tile and passes the genre and current count to
 * UICollectionSongOptions.SelectGenre.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBoxMusicGenre : MonoBehaviour {

	public Image background;
	public GameObject selected;
	public Image icon;
	public Text numText;
	public Text genreText;
	public Text hoverText;

	public Image disabled;
	private UICollectionSongOptions uiBox;
	private MusicLibraryDAO.MusicSongGenre genre;
	private bool isSelected;
	private Sprite genreImg;

	private int numVideos = 0;

	public void init(MusicLibraryDAO.MusicSongGenre _genre, Sprite _genreImg, UICollectionSongOptions _uiBox, bool _selected)
	{
		uiBox = _uiBox;
		genre = _genre;
		isSelected = _selected;
		genreImg = _genreImg;

		selected.SetActive(isSelected);

		prepareUI();
	}

	private void prepareUI()
	{
		numVideos = 0;
		numText.text = numVideos.ToString();
		genreText.text = MusicLibraryDAO.getGenreName(genre);

		disabled.gameObject.SetActive(false);

		icon.sprite = genreImg;
	}

	public void onClickGenre()
	{
		selected.SetActive (true);
		isSelected = true;
		// numVideos is still 0 here if completeInfo has not run yet.
		uiBox.SelectGenre (genre, numVideos);
	}

	public void setNotSelected()
	{
		isSelected = false;
		selected.SetActive (false);
	}

	public void completeInfo(VideoMaker.VideoType type, DAO.Music_song song)
	{
		// The genre enum is cast to int to serve as the lookup Id.
		numVideos = (int)ChannelDAO.GetNumberVideosSameExtraID (song.Id, type, (int)genre, "3");
		numText.text = numVideos.ToString();
	}

}
