/*
 * Static helpers that read and change the owned-song records: lookups fill a Music_song_owneds
 * list filtered by song id or purchase state, while writes insert, update or delete rows. After
 * AddPurchasedSong saves a song, or after a delete, the engine's games shelf is re-initialized
 * when one exists, so the shelves follow ownership. New and refreshed rows take their royalty id
 * and remaining views from the current global royalty level.
 */
using System;
using DAO;
using UnityEngine;

public class MusicSongsOwnedDAO
{
    public static StoreDAO.PuchaseState IsSongOwned(long id_song)
    {
		DAO.Music_song_owneds ownedMusic = new DAO.Music_song_owneds();
		ownedMusic.FillData((DAO.Music_song_owned o) => o.Id_song == id_song);
		// Only the first matching row is read; any further rows for the same song are ignored.
		if (ownedMusic.Count > 0) {
			return (StoreDAO.PuchaseState) ownedMusic[0].Purchasestate;
		} else {
			return StoreDAO.PuchaseState.NotOwned;
	   }  
    }

    public static void setSongOwnedState(long id_song, StoreDAO.PuchaseState state)
    {
        DAO.DAOExcel.Music_song_owned.UpdateData((DAO.Music_song_owned o) => {
			o.Purchasestate = (long) state;
        }, (DAO.Music_song_owned o) => o.Id_song == id_song);
    }

    public static void AddPurchasedSong(long id_song, StoreDAO.PuchaseState state)
    {
		// Any state other than NotOwned counts as already owned, so the add is logged and skipped
		// instead of saving a second row for the song.
		if (MusicSongsOwnedDAO.IsSongOwned(id_song) != StoreDAO.PuchaseState.NotOwned) {
			Debug.LogError("Estamos intentando comprar una cancion que ya tenemos! pero no lo vamos a hacer");
			return;
		}
		DAO.Music_song_owned ownedSong = new DAO. Music_song_owned();
		ownedSong.Id_song = id_song;
		ownedSong.Purchasestate = (long) state;
		// The level is read once so Id_royalty and Remaining_views come from the same royalty
		// level.
		int roy = MusicLibraryDAO.getRoyaltyLevel();
		ownedSong.Id_royalty = roy;
		ownedSong.Remaining_views = MusicLibraryDAO.getRoyaltyData(roy).Views;
		ownedSong.Save();
		if (Engine.Get().gamesShelf != null)
		{
			Engine.Get().gamesShelf.InitShelves();
		}
    }

    public static void RemoveAllSongsExcept(long id_song)
    {
		// A positive id keeps only that song's rows; zero or a negative id passes a null filter to
		// DeleteData instead.
		if (id_song > 0) {
			DAO.DAOExcel.Music_song_owned.DeleteData((DAO.Music_song_owned o) => o.Id_song != id_song);
		} else {
			DAO.DAOExcel.Music_song_owned.DeleteData(null);
		}
	 
		if (Engine.Get().gamesShelf != null)
		{
			Engine.Get().gamesShelf.InitShelves();
		}
    }

    public static void RemoveSong (long id_song)
    {
		DAO.DAOExcel.Music_song_owned.DeleteData((DAO.Music_song_owned o) => o.Id_song == id_song);
		if (Engine.Get().gamesShelf != null)
		{
			Engine.Get().gamesShelf.InitShelves();
		}
    }
    
    public static Music_song_owneds GetSongsOwned(StoreDAO.PuchaseState state)
    {
       DAO.Music_song_owneds ownedMusic = new DAO.Music_song_owneds();
		// The comparer orders by Id descending, so rows with Ids 3, 7, 5 come back as 7, 5, 3.
		ownedMusic.FillData((DAO.Music_song_owned o) => o.Purchasestate == ((long)state), 
		                        (DAO.Music_song_owned p1, DAO.Music_song_owned p2) => { return p2.Id.CompareTo(p1.Id);});
		return ownedMusic;
    }
    
	public static Music_song_owneds GetSongsOwned()
    {
       DAO.Music_song_owneds ownedMusic = new DAO.Music_song_owneds();
		ownedMusic.FillData((DAO.Music_song_owned o) => o.Purchasestate != (long) StoreDAO.PuchaseState.NotOwned, 
		                        (DAO.Music_song_owned p1, DAO.Music_song_owned p2) => { return p2.Id.CompareTo(p1.Id);});
		return ownedMusic;
    }
    
	public static DAO.Music_song_owned GetSongOwnedById(long id)
	{
		if (id == 0) {
			return null;
		}
		DAO.Music_song_owneds ownedMusic = new DAO.Music_song_owneds();
		ownedMusic.FillData((DAO.Music_song_owned o) => o.Purchasestate != (long) StoreDAO.PuchaseState.NotOwned && o.Id_song == id);
		if (ownedMusic.Count == 0) {
			return null;
		}
		return ownedMusic[0];
	}
	
	public static void refreshSongLicence(long songId)
	{
		// Callers must pass the id of an owned song, because the lookup's result is used without a
		// null check.
		DAO.Music_song_owned song = GetSongOwnedById(songId);

		//license level is always refreshed to the current global one
		song.Remaining_views = MusicLibraryDAO.getRoyaltyData(MusicLibraryDAO.getRoyaltyLevel()).Views;
		song.Id_royalty = MusicLibraryDAO.getRoyaltyLevel();

		song.Save();
	}

	
	public static int FreeSongsSpace() //Devuelve cuantos espacios de canciones quedan libres
	{
		DAO.Music_song_owneds ownedMusic = GetSongsOwned();
		int space = HouseData.songsSpace[Game.instance.GetEngine().current_house];
		// Capacity of the current house minus every song not in NotOwned state; capacity 10 with 7
		// owned gives 3, and the result goes negative if more are owned than fit.
		return space - ownedMusic.Count;
	}

	public static void updateSongLicences(long royalty)
	{
		// Only Id_royalty changes here; Remaining_views keeps its value, unlike
		// refreshSongLicence, which resets both.
		DAO.DAOExcel.Music_song_owned.UpdateData((DAO.Music_song_owned o) => o.Id_royalty = royalty, null);
	} 
}
