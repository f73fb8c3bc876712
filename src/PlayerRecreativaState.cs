using Recreativa;
using UnityEngine;
using static FriendData;

/// <summary>
/// Arcade machine: turn to face the machine, then hand the player a controller and open a random
/// minigame.
/// </summary>
public class PlayerRecreativaState : BasePlayerState
{
    TObject obj;
    bool wantedRotationReached;
    GameObject consolaMando;
    public PlayerRecreativaState(PlayerStateManager m):base(m)
    {
    }

    public override void OnEnterState()
    {
        obj = manager.currentOrderQueue.targetObject;
        wantedRotationReached = false;
    }
    public override void OnExitState()
    {
        // Leave the animator substate and return to navmesh movement before tearing down the
        // controller and any open minigame.
        manager.AnimatorSetTrigger("exitSubstate");
        manager.chrMoveto.MakeAgent();
        if (consolaMando != null)
            consolaMando.GetComponent<ConsolePlay>().Leave();

        // No minigame is open if the player left before finishing the rotation.
        if (MiniGameController.currentMiniGame == null) return;

        MiniGameController.currentMiniGame.EndGame();
        MiniGameController.CloseCurrentMinigame();
    }
    public override void OnUpdate()
    {
        //comprobamos que nos han cancelado la orden, que hacemos.
        if (manager.currentAction != EPlayerActions.PA_Recreativa)
        {
            manager.ChangeState(EPlayerStates.PS_Idle);
        }

        //comprobamos que el jugador esta rotado mirando a la maquina
        if ( wantedRotationReached==false && RotateUpdate(Quaternion.LookRotation((obj as TActionObject).trStart.forward)))
        {
            wantedRotationReached = true;
            manager.chrMoveto.MakeStatic();

            // The controller object is created once and reused on later entries.
            if (consolaMando == null)
                consolaMando = Engine.Get().objectsLoader.CreateConsole(GamingPlatformDAO.GamingPlatform.ConsoleB3G5);

            consolaMando.SetActive(false);
            consolaMando.GetComponent<ConsolePlay>().Grab(manager);
            manager.AnimatorSetTrigger("toPlayConvention");

            var minigame = MiniGameController.GetRandomMiniGame();

            // Puzzle minigames run for 30 seconds, all others for 60.
            if( minigame is MiniGamePuzzle)
            {
                minigame.TOTAL_TIME = 30F;
            }
            else
            {
                minigame.TOTAL_TIME = 60;
            }

            MiniGameController.ShowMiniGame(minigame);

        }
    }
}
