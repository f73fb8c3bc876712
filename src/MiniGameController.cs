/*
 * Opens and closes one minigame at a time over the main scene. Start copies the inspector
 * container and cameras into statics that the static methods rely on, so a controller must have
 * started before ShowMiniGame or CloseCurrentMinigame runs. ShowMiniGame parents a minigame under
 * the container, locks camera movement and enables the minigame cameras. CloseCurrentMinigame
 * reverses this and destroys the minigame; it runs on minigame completion and on
 * EventEndTimeEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MiniGameController : MonoBehaviour {

    public Transform container;
    private static Transform static_container;
    public GameObject[] camerasUsed;
    private static GameObject[] static_cameras;
    public GameObject Arrow;

    static public MiniGameAbstract currentMiniGame = null;

    /// <summary>
    /// GetRandomMiniGame picks one of these Resources paths with equal chance.
    /// </summary>
    static List<string> minigameLocations = new List<string>()
    {
        "New_GUI/UIMiniGame/MiniGameSpaceInvaders",
        "New_GUI/UIMiniGame/MiniGameLunar"
    };

    /// <summary>
    /// Hooked to SceneManager.sceneLoaded in Start, so the minigame cameras go off after every
    /// scene load.
    /// </summary>
    void OnLevelLoaded(Scene _scene, LoadSceneMode _mode)
    {
        for(int i = 0; i < camerasUsed.Length; ++i)
        {
            camerasUsed[i].SetActive(false);
        }
    }

    // Use this for initialization
    void Start () {
        static_container = container;
        static_cameras = camerasUsed;
        // Desactivar las cámaras de MiniGame aqui, porque GetRandomMiniGame() se usa para los objetos de los juguetes de Maroo y activaría la cámara si no
        for (int i = 0; i < camerasUsed.Length; ++i)
        {
            camerasUsed[i].SetActive(false);
        }

        EventMessagingManager.AddListener<EventEndTimeEvent>(UpdateEvent);
        SceneManager.sceneLoaded += OnLevelLoaded;
    }

    void UpdateEvent(EventEndTimeEvent ev)
    {
        CloseCurrentMinigame();
    }

    void OnDisable()
    {
        EventMessagingManager.RemoveListener<EventEndTimeEvent>(UpdateEvent);
    }

    /// <summary>
    /// Also unhooks sceneLoaded; without this, the static event would keep calling into a destroyed
    /// controller.
    /// </summary>
    void OnDestroy()
    {
        EventMessagingManager.RemoveListener<EventEndTimeEvent>(UpdateEvent);
        
        SceneManager.sceneLoaded -= OnLevelLoaded;
    }

    static public MiniGameAbstract GetRandomMiniGame()
    {
        if (minigameLocations == null || minigameLocations.Count == 0)
            return null;

        // Random.Range with int bounds excludes the upper bound, so the index stays within
        // 0..Count-1.
        GameObject r = Resources.Load<GameObject>(minigameLocations[Random.Range(0, minigameLocations.Count)]);

        if (r != null)
        {
            GameObject go = GameObject.Instantiate(r, Vector3.zero, Quaternion.identity) as GameObject;
            return go.GetComponent<MiniGameAbstract>();
        }

        return null;
        
    }

    static public void ShowMiniGame(MiniGameAbstract _minigame)
    {
        if (Game.instance.loading)
            return;

        if (_minigame == null)
            return;

        if (UIController.instance.IsScreenActive(UIController.EPopup.Mobile))
            UIController.instance.HideScreen(UIController.EPopup.Mobile);

        // With partyRemainingTime below zero, the new minigame is not shown and any current one is
        // closed.
        if (Game.instance.GetEngine().youtuber.partyRemainingTime >= 0.0f)
        {
            UIController.instance.uiGame.OnCancelHUD();
            Debug.Log("show minigame " + _minigame.name);
            // A different minigame that is already open is destroyed first; passing the same one
            // again just runs Init on it again.
            if (currentMiniGame != null && currentMiniGame != _minigame)
            {
                CloseCurrentMinigame();
            }
            currentMiniGame = _minigame;
            _minigame.transform.SetParent(static_container);

            _minigame.transform.localPosition = Vector3.zero;
            _minigame.transform.localRotation = Quaternion.identity;
            _minigame.transform.localScale = Vector3.one;

            PlayerStateManager.OnEvent_StartedMinigame();

            UISpawner.RemoveMenu(-1);
            Game.instance.cameras.mainCamera.GetComponent<CameraMove>().CanMoveAndClick(false);
            Debug.Log("La camara no se debe mover.");

            // The completion callback closes the minigame before reporting, so the score is sent
            // after the cameras and camera control are restored; points are truncated to int.
            _minigame.Init(1, delegate (float points)
            {
                CloseCurrentMinigame();
                PlayerStateManager.OnEvent_eventMinigameCompleteWithScore((int)points);
                Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.MiniJuego);
            });

            // Activar cámaras de minijuego
            foreach (GameObject cam in static_cameras)
            {
                cam.SetActive(true);
            }
        }
        else
        {
            CloseCurrentMinigame();
        }
    }

    static public void CloseCurrentMinigame()
    {
        Debug.Log("cerrando Minigame");
        // Does nothing during loading or when no minigame is open, so a second call in a row has
        // no effect.
        if (Game.instance.loading || currentMiniGame == null)
            return;

        // Desactivar cámaras de minijuego
        foreach (GameObject cam in static_cameras)
        {
            cam.SetActive(false);
        }

        // Cancelar animación de seleccionar video/partida de la recreativa
        if (Game.instance != null && Game.instance.player != null)
            Game.instance.player[0].CancelCurrentAction();

        // Cancelar animación de jugar partida de la recreativa
        if (Game.instance != null && Game.instance.player != null && Game.instance.player[0].currentAction == EPlayerActions.PA_Recreativa)
            Game.instance.player[0].CancelCurrentAction();

        // By this point player 0's current action has been cancelled, and cancelled again if it
        // was still PA_Recreativa, before the minigame object is destroyed.
        Destroy(currentMiniGame.gameObject);
        currentMiniGame = null;
        // Re-enables the camera movement and clicks that ShowMiniGame turned off.
        Game.instance.cameras.mainCamera.GetComponent<CameraMove>().CanMoveAndClick(true);
        Debug.Log("La camara YA se debe mover.");
    }

}
