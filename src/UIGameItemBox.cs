/*
 * Fills one game card with the title cut to 30 characters, the platform logo, the launch date, a
 * star count, a trend indicator, a genre icon and the cover art, then resets the digital edition
 * box and wires it to the purchase callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameItemBox : MonoBehaviour {

	public Transform myTransform;
	public Image imageItem;
	public Text title;
	public Image imagePlatform;
	public Image mercadoLow, mercadoMid, mercadoHigh;
	public GameObject stars;
	public Image category;
	public Text textLaunchDate;
	public Button button;

	public UIGameEditionBox boxDigital;

	public Sprite[] caratulas;
	public Sprite[] consolas;
	public Sprite[] generos;

	DAO.Gaming_game game;


	public void Fill(DAO.Gaming_game _game, UIGameEditionBox.OnEditionSelected callback){
		myTransform = transform;
        game = _game;
        title.text = LocaleManager.Truncate(game.Name, 30, "...");
		imagePlatform.sprite = GamingPlatformDAO.GetConsoleLogo(game.Id_platform);
		textLaunchDate.text = LocaleManager.formatDate(game.Launch_date, "default", false);

		int _stars = 0;

		// Before launch the stars come from Hype, and afterwards from Rating.
		if (Game.instance.GetEngine().current_day < game.Launch_date)
		{
			_stars = GamingGameLibraryDAO.getNumStarsRating(game.Hype);
		}
		else
		{
			_stars = GamingGameLibraryDAO.getNumStarsRating(game.Rating);
		}

		// Shows the first _stars child objects: with 3 stars and 5 children, children 0 to 2 are
		// on and 3 and 4 are off.
		for (int i = 0; i < stars.transform.childCount; i++) {
			stars.transform.GetChild (i).gameObject.SetActive ((i < _stars) ? true : false);
		}

		int increase = GamingGameLibraryDAO.GetCurrentTrending (game, Game.instance.GetEngine ().current_day);

		mercadoLow.gameObject.SetActive (false);
		mercadoMid.gameObject.SetActive (false);
		mercadoHigh.gameObject.SetActive (false);

		// The sign of the trend picks one indicator: negative is low, zero is mid, positive is
		// high.
		if (increase < 0) {
			mercadoLow.gameObject.SetActive (true);
		} else if (increase == 0) {
			mercadoMid.gameObject.SetActive (true);
		} else {
			mercadoHigh.gameObject.SetActive (true);
		}

		category.sprite = GamingGameLibraryDAO.GetGenereSprite (game.Id_genre);

		CaratulaGenerator.Instance.GetCaratulaForGame(game, imageItem, delegate(Texture tex, object data){
			// The rect starts at y 0 with height minus 28, so the top 28 pixel rows of the cover
			// texture are left out of the sprite.
			Sprite sp = Sprite.Create ((Texture2D)tex,
				new Rect(0.0f,0.0f,tex.width, tex.height-28), 
				new Vector2(0.5f,0.5f));
			if (imageItem != null) {
				imageItem.sprite = sp;
			}
		}, true);


		// ActivateBox resets the box to normal before FillEdition picks the real state.
		boxDigital.ActivateBox();
		boxDigital.FillEdition(game, false,  callback);
	}





	/// <summary>
	/// Forwards the state to the digital edition box.
	/// </summary>
	public void SetStateForEdition(UIGameEditionBox.itemState newState, int edition){
		boxDigital.ChangeState (newState);
	}
	public DAO.Gaming_game GetGame(){
		return game;
	}


}
