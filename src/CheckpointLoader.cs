/*
 * Resumes from the latest checkpoint: Start asks the save manager to load the most recent save,
 * and LoadGame then takes the first savegame returned by GetAll, points both slots at its id,
 * clears the current engine and opens a scene.
 */
using System;
using DAO;
using UnityEngine;

public class CheckpointLoader : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        SaveGameDataManager.Instance.LoadMostRecentSave(GameSaver.GetSaveGameName(), LoadGame);
    }
    private void LoadGame(bool loaded_ok)
    {
        if (loaded_ok)
        {
            try
            {
                Savegames saves = new Savegames();
                saves.GetAll();
                if (saves.Count > 0)
                {
                    Savegame save = saves[0];
                    Game.slotToSave = (int)save.Id;
                    Game.slotToLoad = (int)save.Id;
                    Game.currentEngine = null;
                    // An Unpayed value of 2 or more goes to the main scene. Otherwise Unpayed is
                    // reset and saved first, and a House of 3, for example, loads
                    // habitacio_marc_house3.
                    if (save.Unpayed >= 2)
                    {
                        Loader.LoadScene("main");
                    }
                    else
                    {
                        save.Unpayed = 0;
                        save.Save();
                        Loader.LoadScene("habitacio_marc_house" + save.House);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log("DEVELOPER INFO Checkpoint Loader -> " + e.Message);
            }
        }
    }
}
