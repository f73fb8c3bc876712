/*
 * Shows purchased Music_song_owned entries on the shelf's boxes in Id order, in three passes. The
 * first applies covers from CaratulaGenerator one entry per frame, the second activates boxes for
 * entries with a nonzero Id, and the third hides boxes past that count. FreeGameSpaces compares
 * the current house's songsSpace with the owned song count.
 */
using System.Collections.Generic;
using System.Collections;
using DAO;

public class GameShelfMusic : GameShelf {

	protected override void Awake(){
		base.Awake ();
	}

	protected override IEnumerator cSetBoxes(){

		int songNumber = 0;

		List<Music_song_owned> ggos = MusicSongsOwnedDAO.GetSongsOwned(StoreDAO.PuchaseState.Purchased );
		ggos.Sort(delegate (Music_song_owned x, Music_song_owned y){
			return x.Id.CompareTo(y.Id);
		});

		if (ggos == null)
			yield break;

		yield return null;

		// Entries beyond the number of boxes are never shown.
		int MaxSongs = UnityEngine.Mathf.Min (ggos.Count, boxesList.Count);

		Music_song_owned ggo;
		for (int i=0; i < MaxSongs; i++) {
			ggo = ggos [i];
			if(ggo==null || ggo.Id==0)
				continue;

			try{
				DAO.Music_song gm = DAO.DAOExcel.Music_song.getByid (ggo.Id_song);
				if (gm != null && boxesList.Count> i ) {

					CaratulaGenerator.Instance.GetCaratulaForSong(gm, boxesList[i], delegate(UnityEngine.Texture tex, object data)
						{
							if (data != null && data is UnityEngine.GameObject)
							{
								UnityEngine.Renderer rendererAux = (data as UnityEngine.GameObject).GetComponent<UnityEngine.Renderer>();
								if (rendererAux != null && rendererAux.material != null)
								{
									rendererAux.material.mainTexture = tex;
								}
							}
						}, true);

				}
			}catch(System.Exception e){
				UnityEngine.Debug.Log("EXCEPTION: " + e.Message);
			}
			yield return null;
		}
		for (int i = 0; i < MaxSongs; i++) {
			ggo = ggos [i];
			if(ggo==null || ggo.Id==0)
				continue;

			if (boxesList [i].activeSelf == false)
				boxesList [i].SetActive (true);

			{
				songNumber ++;
			}
		}

		// With 8 boxes and 5 valid songs, boxes 5 to 7 are hidden.
		for (int i = songNumber; i < boxesList.Count; i++) {
			if (boxesList [i].activeSelf)
				boxesList [i].SetActive (false);
		}

		yield break;
	}

	/// <summary>
	/// Gets the free game spaces, space for all contents - gamein shelves
	/// </summary>
	/// <returns>The free game spaces.</returns>
	public override int FreeGameSpaces(){
		// Subtracts the length of the list from MusicLibraryDAO.GetOwnedSongs(0,-1,-1) from
		// songsSpace; 30 slots with 25 songs gives 5.
		return HouseData.songsSpace [Engine.Get ().current_house] - MusicLibraryDAO.GetOwnedSongs(0,-1,-1).Count;
	}

}
