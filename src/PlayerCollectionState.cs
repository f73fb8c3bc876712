/*
 * Chooses a shelf camera move by the exact type of the current order's target. A TCollectionGames
 * target starts the first transition and marks Games, and anything else starts the second and
 * marks Consoles. The state lasts while currentAction is PA_Collection. On exit, all screens are
 * hidden only after Consoles, and the closing transition always starts.
 */
using System.Runtime.CompilerServices;

public class PlayerCollectionState : BasePlayerState
{
	public PlayerCollectionState(PlayerStateManager m) : base(m)
	{
	}

	public override void OnEnterState()
	{
		// With no order queue, no transition starts and collection keeps its previous value (Games
		// on first use), which OnExitState still reads.
		if (this.manager.currentOrderQueue != null)
		{
			// Comparing type names matches only the exact type, so a subclass of TCollectionGames
			// takes the Consoles branch.
			if (typeof(TCollectionGames).ToString() == this.manager.currentOrderQueue.targetObject.GetType().ToString())
			{
				Game.instance.GetEngine().gamesShelf.StartFirstCameraTransition();
				this.collection = PlayerCollectionState.CollectioType.Games;
				return;
			}
			Game.instance.GetEngine().gamesShelf.StartSecondCameraTransition();
			this.collection = PlayerCollectionState.CollectioType.Consoles;
		}
	}

	public override void OnExitState()
	{
		if (this.collection == PlayerCollectionState.CollectioType.Consoles)
		{
			UIController.instance.HideAllScreens();
		}
		Game.instance.GetEngine().gamesShelf.StartCloseCameraTransition();
	}

	public override void OnUpdate()
	{
		if (this.manager.currentAction != EPlayerActions.PA_Collection)
		{
			this.manager.ChangeState(EPlayerStates.PS_Idle);
		}
	}

	public PlayerCollectionState.CollectioType collection;

	public enum CollectioType
	{
		Games,
		Consoles
	}
}
