/*
 * Debug panel of button handlers that call music, cooking, ingredient and company DAO methods and
 * write the results as text into outputText. Start resets a local day counter and calls
 * Engine.Get(). The next-day buttons raise that counter and show it in dayText, and the radio and
 * song update handlers pass it to MusicLibraryDAO. Each listing handler builds one line per record
 * by string concatenation and replaces the whole output through setText.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class TESTMUSIC : MonoBehaviour {


	//VARAIBLES REFERENCIA
	public Text outputText;

  int day;
  public Text dayText;
		
	//OnStart
	void Start ()
  {
    day = 0;
    Engine.Get();
	}

  public void onClickGENERALQUERY()
  {
    MusicLibraryDAO.createLibrary(Game.currentEngine, 1);
    CocinaLibraryDAO.createLibrary(Game.currentEngine, 1);
  }

	public void onClickGetActiveSongs()
	{
		// Reads IngredienteDAO.Ingredients and writes Id, Nombre, Peso and Calidad for each record
		// on its own line.
		List<DAO.Cocina_ingrediente_data> active_songs = IngredienteDAO.Ingredients;

		string data = string.Empty;
    for (int i = 0; i < active_songs.Count; i++)
    {
			data += "ID: " + active_songs[i].Id + " name : " + active_songs[i].Nombre+ " peso: " + active_songs[i].Peso + " calidad: " + active_songs[i].Calidad + "\n";
    }
    setText(data);
  }

  public void onClickGetActiveSongsAndCompanies()
  {
    DAO.Music_songs active_songs = MusicLibraryDAO.GetActiveSongs(100f);
    string data = string.Empty;
    for (int i = 0; i < active_songs.Count; i++)
    {
      data += active_songs[i].Name; 
      // Each song looks up two company names, by casting Id_company_artist and
      // Id_company_discografica to int.
      data += " By: " + CompanyDAO.GetCompanyById((int)active_songs[i].Id_company_artist).Name ;
      data += "       dist:" + CompanyDAO.GetCompanyById((int)active_songs[i].Id_company_discografica).Name ;

      data += "\n";

    }
    setText(data);
  }

  public void onClickGetCompanies()
  {
    DAO.Music_song_artists records = MusicLibraryDAO.GetArtists();

    string data = string.Empty;
    for (int i = 0; i < records.Count; i++)
    {
      data += records[i].Name + '\n';

    }

    // Company names are appended after all the artist names, in the same output.
    List<DAO.Company_data> recordsComp = CompanyDAO.GetRecords();
    for (int i = 0; i < recordsComp.Count; i++)
    {
      data += recordsComp[i].Name + '\n';

    }

    setText(data);
  }

	public void onClickGenerateDefaultSongs ()
  {
		MusicLibraryDAO.GenerateDefaultSongs ();
    setText("DEFAULT SONGS GENERATED");
    
	}

  public void onClickGenerateLaunchSongs()
  {
    MusicLibraryDAO.GenerateLaunchSongs(2);
    setText("LAUNCH SONGS GENERATED");
  }

	private void setText(string text){
		outputText.text = text;
	}

  public void onClickNext()
  {
    day += 1;
    dayText.text = day.ToString();
  }

  public void onClick25Next()
  {
    day += 25;
    dayText.text = day.ToString();
  }

  public void onClickUpdateRadio()
  {
    Debug.Log("UPDATE RADIO CLICKED");
    StartCoroutine(MusicLibraryDAO.Update(day, day,1, 1));
	}

  public void onClickUpdateSongs()
  {
    MusicLibraryDAO.UpdateSongs(day, 1, 1);
  }

  public void onClickTESTQUERY()
  {
  }


}
