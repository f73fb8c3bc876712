/*
 * Links lowerFloor and upperFloor. A click picks a direction from the selected player's floor and
 * snaps the matching endpoint, trUp or trDown, onto the NavMesh. It then offers one up or down
 * entry, and choosing it queues a walk to that point for player[0]. The trigger callbacks set a
 * player's floor when it leaves an endpoint trigger, and also the game's floor when that player is
 * the own youtuber.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class TStairs : TActionObject
{
	public Transform trUp;

	public Transform trDown;

	public int upperFloor = 1;

	public int lowerFloor;

	private List<string> actions;

	/// <summary>
	/// NavMesh point used as the walk target, shared between the click and the choice.
	/// </summary>
	private Vector3 world;

	/// <summary>
	/// 1 means going up from lowerFloor and -1 means going down; it is recomputed on each click.
	/// </summary>
	private int dir;

	public override void Start()
	{
		base.Start();
		literalName = LocaleManager.getLiteral("stairs");
	}

	public override void ClickedObject(Vector3 world)
	{
		if (!Engine.Get().IsSelectedYoutuberInteractable())
		{
			return;
		}
		base.ClickedObject(world);
		dir = 0;
		if (Game.instance.GetSelectedPlayerStateManager().currentFloor == lowerFloor)
		{
			dir = 1;
		}
		else
		{
			dir = -1;
		}
		NavMeshHit hit;
		if (dir == 1)
		{
			// Searches within 1 unit across all NavMesh areas; with no hit, no menu appears.
			if (NavMesh.SamplePosition(trUp.position, out hit, 1f, -1))
			{
				List<UICircularMenu.MenuData> upMenuItems = new List<UICircularMenu.MenuData>();
				upMenuItems.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("stairs_up"), 0));
				this.world = hit.position;
				UISpawner.CreateMenu(world, upMenuItems.ToArray(), OnActionClicked, this);
			}
		}
		else if (dir == -1 && NavMesh.SamplePosition(trDown.position, out hit, 1f, -1))
		{
			List<UICircularMenu.MenuData> downMenuItems = new List<UICircularMenu.MenuData>();
			downMenuItems.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("stairs_down"), 1));
			this.world = hit.position;
			UISpawner.CreateMenu(world, downMenuItems.ToArray(), OnActionClicked, this);
		}
	}

	private void OnActionClicked(int index)
	{
		NotClickedObject();
		if (index != -1)
		{
			NavMeshHit hit;
			if (dir == 1)
			{
				if (NavMesh.SamplePosition(trUp.position, out hit, 1f, -1))
				{
					world = hit.position;
				}
				Game.instance.SetCurrentFloor(lowerFloor);
			}
			else if (NavMesh.SamplePosition(trDown.position, out hit, 1f, -1))
			{
				world = hit.position;
				Game.instance.SetCurrentFloor(upperFloor);
			}
			// If re-sampling fails, the point stored at click time is used as the target.
			Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_WalkTo, Game.instance.player[0], this, world));
		}
	}

	public void OnPlayerExitedTriggerUp(PlayerStateManager p)
	{
		// Does nothing when the player is already on that floor.
		if (p.currentFloor != upperFloor)
		{
			p.currentFloor = upperFloor;
			if (p.youtuberID == Engine.Get().youtuber.GetID())
			{
				Game.instance.SetCurrentFloor(upperFloor);
			}
		}
	}

	public void OnPlayerExitedTriggerDown(PlayerStateManager p)
	{
		if (p.currentFloor != lowerFloor)
		{
			p.currentFloor = lowerFloor;
			if (p.youtuberID == Engine.Get().youtuber.GetID())
			{
				Game.instance.SetCurrentFloor(lowerFloor);
			}
		}
	}
}
