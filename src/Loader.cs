using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Every scene change goes through the "Descarga" scene; the target name waits in _LoadingScene
/// until LoaderDescarga requests it.
/// </summary>
public static class Loader
{
    public enum Escenario
    {
        Unknown,
        Casa1,
        Casa2,
        Casa3,
        Casa4,
        Casa5,
        Casa6,
        cine,
        Feria1,
        Feria2,
        Feria3,
        Presentacion,
        Disco,
        Boda,
        Barco,
        Photocall_Cine,
        Photocall_Present,
        Descarga,
        Premis,
        Conciertos1,
        Conciertos2,
        Conciertos3,
        Concierto3Cinematica,
        Restaurante1,
        Restaurante2,
        Restaurante3,
        CharacterCreation
    }


    /// <summary>
    /// Set by cLoadScene and read by cLoadSceneDescarga; if Descarga loads with no request first,
    /// it is still empty.
    /// </summary>
    private static string _LoadingScene = string.Empty;

    /// <summary>
    /// Raised only after the target scene has finished loading and ActualScene has been updated.
    /// </summary>
    public static event System.Action eventLoadScene;

    /// <summary>
    /// Stays at its previous value while Descarga is loading; it changes only after the target
    /// scene is in.
    /// </summary>
    public static Escenario ActualScene = Escenario.Unknown;

    public static void LoadScene(string level)
    {
        // Closes the pause menu and its popups and screens so that UI does not stay open over the
        // loading screen.
        if (UIController.instance != null && UIController.instance.IsPauseActive())
        {
            UIController.instance.HidePause();
            UIController.instance.HideAllPopups(null);
            UIController.instance.HideAllScreens();
        }


        // Resets the youtuber selection to index 0 before each load.
        if (Engine.Get() != null)
            Engine.Get().SelectYoutuberAt(0);

        if (UIController.instance != null && UIController.instance.uiNotificationsManager != null)
            UIController.instance.uiNotificationsManager.enabled = false;

        if (GamepadGUIController.instance != null)
            GamepadGUIController.instance.enabled = false;
        else
            Debug.LogError("GamepadGUIController NULL! en LoadScene(" + level + ")");

        // Moves the gamepad cursor under the extra canvas; this reads UIController.instance
        // without a null check, so that controller must exist whenever the cursor exists.
        UIBoxCursorPad a_cursorPad = UIBoxCursorPad.instance ;
        if ( a_cursorPad != null)
        {
            a_cursorPad.transform.SetParent(UIController.instance.canvasExtra.transform, false);
            a_cursorPad.ResetPosition();
        }

        // The coroutine runs on UILoading because this class is static and cannot start coroutines
        // itself.
        UILoading.instance.StartCoroutine(cLoadScene(level));
    }

    public static IEnumerator cLoadScene(string level)
    {
        UILoading.instance.ShowLoading(() =>
        {
            Debug.Log("Show loading callback " + level);
            UILoading.instance.SetPercent(0);
        });

        // Low priority while Descarga loads keeps the loading screen smooth; cLoadSceneDescarga
        // raises it to High for the real target.
        Application.backgroundLoadingPriority = ThreadPriority.Low;

        _LoadingScene = level;

        AsyncOperation loadOperation;
        loadOperation = SceneManager.LoadSceneAsync("Descarga");

        yield return loadOperation;
        Debug.Log("loadOperation finished Descarga: " + level);
    }

    public static void LoadRoom()
    {
        if (UIController.instance != null)
        {

            UIController.instance.HideAllPopups(null);        
        }

        if (Game.currentEngine == null)
        {
            LoadScene("main");
        }
        else
        {
            // House scene names end in the zero-based current_house index, which UpdateActualScene
            // maps to Casa1 to Casa6.
            LoadScene("habitacio_marc_house" + Game.currentEngine.current_house);
        }
    }

    /// <summary>
    /// Called from LoaderDescarga once the intermediate scene is up; it empties the object list, or
    /// creates it, before the target scene loads.
    /// </summary>
    public static void LoadSceneDescarga()
    {
        if (Game.instance != null)
        {
            if (Game.instance.tObjects != null)
            {
                Game.instance.tObjects.Clear();
            }
            else
            {
                Game.instance.tObjects = new System.Collections.Generic.List<TObject>();
            }
        }        

        // Resets any pause or slow motion so the new scene does not start frozen.
        Time.timeScale = 1;
        UILoading.instance.StartCoroutine(cLoadSceneDescarga());
    }

    public static IEnumerator cLoadSceneDescarga()
    {
        Application.backgroundLoadingPriority = ThreadPriority.High;
        AsyncOperation loadOperation;
        loadOperation = SceneManager.LoadSceneAsync(_LoadingScene);
        yield return loadOperation;
        UpdateActualScene(_LoadingScene);
        if (eventLoadScene != null)
            eventLoadScene();
    }

    public static bool IsInHouse()
    {
        // Only the six house scenes count; "main" maps to Unknown and so is not a house.
        return ActualScene == Escenario.Casa1 || ActualScene == Escenario.Casa2 || ActualScene == Escenario.Casa3 || ActualScene == Escenario.Casa4 || ActualScene == Escenario.Casa5 || ActualScene == Escenario.Casa6;
    }

    /// <summary>
    /// Names must match scene names exactly; any name not listed, including a typo, falls through
    /// to Unknown.
    /// </summary>
    public static void UpdateActualScene(string name)
    {

        if (name == "main")
        {
            ActualScene = Escenario.Unknown;
        }
        else if (name == "habitacio_marc_house0")
        {
            ActualScene = Escenario.Casa1;
        }
        else if (name == "habitacio_marc_house1")
        {
            ActualScene = Escenario.Casa2;
        }
        else if (name == "habitacio_marc_house2")
        {
            ActualScene = Escenario.Casa3;
        }
        else if (name == "habitacio_marc_house3")
        {
            ActualScene = Escenario.Casa4;
        }
        else if (name == "habitacio_marc_house4")
        {
            ActualScene = Escenario.Casa5;
        }
        else if (name == "habitacio_marc_house5")
        {
            ActualScene = Escenario.Casa6;
        }
        else if (name == "discoteca")
        {
            ActualScene = Escenario.Disco;
        }
        else if (name == "cinema")
        {
            ActualScene = Escenario.cine;
        }
        else if (name == "sala_actes")
        {
            ActualScene = Escenario.Presentacion;
        }
        else if (name == "convenciones1")
        {
            ActualScene = Escenario.Feria1;
        }
        else if (name == "convenciones2")
        {
            ActualScene = Escenario.Feria2;
        }
        else if (name == "convenciones3")
        {
            ActualScene = Escenario.Feria3;
        }
        else if (name == "Cinematica Boda")
        {
            ActualScene = Escenario.Boda;
        }
        else if (name == "barco")
        {
            ActualScene = Escenario.Barco;
        }
        else if (name == "Photocall")
        {
            ActualScene = Escenario.Photocall_Cine;
        }
        else if (name == "entrega premio")
        {
            ActualScene = Escenario.Premis;
        }
        else if (name == "Photocall Eventos")
        {
            ActualScene = Escenario.Photocall_Present;
        }
        else if (name == "Sala_Conciertos_00")
        {
            ActualScene = Escenario.Conciertos1;
        }
        else if (name == "Sala_Conciertos_01")
        {
            ActualScene = Escenario.Conciertos2;
        }
        else if (name == "Sala_Conciertos_02")
        {
            ActualScene = Escenario.Conciertos3;
        }
        else if (name == "Sala_Conciertos_02_cinematic")
        {
            ActualScene = Escenario.Concierto3Cinematica;
        }
        else if (name == "Sala_Conciertos_03")
        {
            // Both "Sala_Conciertos_02" and "Sala_Conciertos_03" map to Conciertos3.
            ActualScene = Escenario.Conciertos3;
        }
        else if (name == "CocinaMinigame")
        {
            ActualScene = Escenario.Restaurante1;
        }
        else if (name == "CocinaMinigame_01")
        {
            ActualScene = Escenario.Restaurante2;
        }
        else if (name == "CocinaMinigame_02")
        {
            ActualScene = Escenario.Restaurante3;
        }
		 else if (name == "characterCreation")
        {
            ActualScene = Escenario.CharacterCreation;

        }
        else
        {
            ActualScene = Escenario.Unknown;
        }
    }
}
