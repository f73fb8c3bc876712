/*
 * Static helpers over the radio data tables: a lazily cached list of all stations, filters by
 * launch date, and per-station song rotation. hasToAddSongs reports how many songs a station
 * needs, getActiveSongsNotInRadio yields the candidate songs, and setRadioSong stores one link
 * row. removeRetiredSongsFromRadios clears links to songs past their retire date. The subscription
 * helpers add or delete rows in the subscription table, and CheckNewRadios queues a news
 * notification for each station launching on the checked day.
 */
using UnityEngine;
using DAO;
using System.Collections.Generic;

public class RadioDAO : MonoBehaviour
{
	/// <summary>
	/// Smallest song count a station keeps; hasToAddSongs asks to top up to it before any
	/// frequency-based rotation.
	/// </summary>
	public const int min_song_per_radio = 3;

	/// <summary>
	/// Cache shared by all callers; null means not loaded yet, and Init resets it so the next
	/// GetAllRadios call reloads the table.
	/// </summary>
	private static Radio_station_datas _allRadios = null;

	public static List<Radio_station_data> GetAllRadios()
	{
		if (_allRadios != null)
			return _allRadios;

		_allRadios = new Radio_station_datas();
		_allRadios.GetAll();
		return _allRadios;
	}

	public static void Init()
	{
		_allRadios = null;
	}

	//Gets all radios already launched
	public static List<Radio_station_data> GetActiveRadios(float current_date)
	{
		// A station launched on day 10 counts as active from current_date 10 onward.
		return GetAllRadios().FindAll(r => r.Launch_date <= current_date);
	}

	public static int[] getRadioGenres(Radio_station_data radio)
	{
		// Genres are stored as '#'-separated integers, e.g. "2#5" gives {2, 5}; any empty or
		// non-numeric piece makes int.Parse throw.
		string[] genres = radio.Genres.Split('#');

		List<int> toReturn = new List<int>();
		for (int i = 0; i < genres.Length; ++i)
		{
			toReturn.Add(int.Parse(genres[i]));
		}
		return toReturn.ToArray();
	}

	public static void CheckNewRadios(float dia)
	{
		List<Radio_station_data> activeRadios = GetActiveRadios(dia);
		foreach(Radio_station_data r in activeRadios)
		{
			// Truncating both values to int picks only stations launching on the same whole day as
			// dia, e.g. launch 12.7 with dia 12.2.
			if((int)r.Launch_date == (int)dia)
			{
				Sprite s = Resources.Load<Sprite>("GUI/Musica/MusicStations/" + r.Image);

				UINotification.Data notification = new UINotification.Data(UINotification.EType.NEWS);
				notification.des = LocaleManager.getLiteral("new_radio_available", "name", LocaleManager.getLiteral(r.Name));
				notification.sprite = s;
				// resting is the gap between the checked day and the engine's current day, zero
				// when dia is today.
				notification.resting = dia - Engine.Get().current_day;

				UIController.instance.uiNotificationsManager.EnqueueNotification(notification, null);
			}
		}
	}

	public static void setRadioSong(long idRadio,long idSong,float current_date)
	{
		Radio_station_song justNewSong = new Radio_station_song();
		justNewSong.Id_radio = idRadio;
		justNewSong.Id_song = idSong;
		justNewSong.Date_added = current_date;
		justNewSong.Save();
	}

	public static int hasToAddSongs(Radio_station_data radio,float current_date)
	{
		Radio_station_songs songs = new Radio_station_songs();
		// Comparing p2 against p1 sorts newest first, so songs[0] is the latest addition and the
		// last element is the oldest.
		songs.FillData(o => o.Id_radio == radio.Id, (p1, p2) => {
			int rslt = p2.Date_added.CompareTo(p1.Date_added);
			return rslt;
		});

		if (songs.Count == 0)
			return min_song_per_radio;
		// Below the minimum, the shortfall is returned, e.g. 1 stored song with a minimum of 3
		// gives 2.
		if (songs.Count < min_song_per_radio)
			return min_song_per_radio - songs.Count;

		// Once Update_frequency days have passed since the newest song (added on day 20 with
		// frequency 5 means day 25 or later), the oldest songs are deleted until the count is
		// below Limit_songs, and one new song is requested.
		if (current_date - (songs[0].Date_added + radio.Update_frequency )>= 0)
		{
			while(songs.Count >=  radio.Limit_songs)
			{
				// Removing from the end drops the oldest entries from storage and from the local
				// list together, so the loop condition sees the new count.
				songs[songs.Count-1].Delete();
				songs.RemoveAt(songs.Count-1);
			}
			return 1;
		}
		return 0;
	}

	public static void removeRetiredSongsFromRadios(float current_date)
	{
        List<Radio_station_song> radioSongs = DAOExcel.Radio_station_song.fill();
		List<long> radioSongsIds = new List<long>();
		foreach(Radio_station_song song in radioSongs)
		{
			radioSongsIds.Add(song.Id_song);
		}

		// Only songs currently on some station are checked; every station link to a song retired
		// by current_date is then deleted in one pass.
		List<long> retiredSongsIds = DAOExcel.Music_song.GetIdsList(o => radioSongsIds.Contains(o.Id) && o.Retire_date <= current_date);

		DAOExcel.Radio_station_song.DeleteData(o => retiredSongsIds.Contains(o.Id_song));
	}


	public static Music_songs getActiveSongsNotInRadio(Radio_station_data radio, float current_date, int[] genres)
	{
		Music_songs songs = new Music_songs();
		string sGenre = string.Empty;
		foreach (int genre in genres)
		{
			// Genres are joined with commas, e.g. {2, 5} becomes "2,5", for the
			// DAOExcel.valueInList test.
			if (sGenre != string.Empty)
				sGenre += ",";
			sGenre += genre;
		}

		Radio_station_songs radio_songs = new Radio_station_songs();
		radio_songs.FillData(o => o.Id_radio == radio.Id);

		List<long> radio_songs_ids = new List<long>();
		foreach(Radio_station_song radio_song in radio_songs)
		{
			radio_songs_ids.Add(radio_song.Id_song);
		}

		// The station Value picks a rating band around twice its integer part, e.g. Value 3
		// accepts ratings 5 to 7; a negative Value skips the rating filter entirely.
		int ratMin = (int)radio.Value * 2 - 1;
		int ratMax = (int)radio.Value * 2 + 1;

		// Candidates need Composed equal to 0, must be launched and not yet retired, must match a
		// listed genre and must not already be on this station.
		songs.FillData(o => o.Composed == 0 && o.Launch_date <= current_date && o.Retire_date > current_date && DAOExcel.valueInList(o.Id_genre, sGenre) && (radio.Value < 0 || (o.Rating >= ratMin && o.Rating <= ratMax)) && !radio_songs_ids.Contains(o.Id));

		return songs;
	}

	public static Music_songs getSongsFromRadio(int idRadio)
	{
		Radio_station_songs radio_songs = new Radio_station_songs();
		// Sorted oldest first here, the reverse of the order used in hasToAddSongs.
		radio_songs.FillData(o => o.Id_radio == idRadio, (x, y) => x.Date_added.CompareTo(y.Date_added));

		Music_songs songs = new Music_songs();
		foreach(Radio_station_song radio_song in radio_songs)
		{
			songs.Add(DAOExcel.Music_song.getByid(radio_song.Id_song));
		}

		return songs;
	}

	public static Radio_station_datas getSubscribedRadios()
	{
		Radio_station_subscribeds radioSubs = new Radio_station_subscribeds();
		radioSubs.GetAll();

		Radio_station_datas radios = new Radio_station_datas();
		foreach(Radio_station_subscribed sub in radioSubs)
		{
			// One station is added per subscription row, so duplicate rows for a station add it
			// more than once.
			radios.Add(DAOExcel.Radio_station_data.getByid(sub.Id_radio));
		}
		return radios;
	}

	public static Radio_station_datas getActiveNotSubscribedRadios(float current_date)
	{
		Radio_station_subscribeds radioSubs = new Radio_station_subscribeds();
		radioSubs.GetAll();

		List<long> stations_subs = new List<long>();
		foreach(Radio_station_subscribed sub in radioSubs)
		{
			stations_subs.Add(sub.Id_radio);
		}

		Radio_station_datas radios = new Radio_station_datas();
		radios.FillData(o => o.Launch_date <= current_date && !stations_subs.Contains(o.Id));

		return radios;
	}

	public static void subscribeToRadio(Radio_station_data radio)
	{
		Radio_station_subscribed radio_sub = new Radio_station_subscribed();
		radio_sub.Id = 0;
		radio_sub.Id_radio = radio.Id;
		radio_sub.Save();
	}

	public static void unsubscribeFromRadio(Radio_station_data radio)
	{
		// Deletes every subscription row for the station, so duplicates are removed together.
		DAOExcel.Radio_station_subscribed.DeleteData(o => o.Id_radio == radio.Id);
	}
}
