/*
 * Offers one Play entry once the selected youtuber can interact and the base click allows it.
 * Choosing it enqueues an OA_Recreativa order for player[0] on this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class TRecreativa : TActionObject
{
	public override void ClickedObject(Vector3 world)
	{
		if (!Engine.Get().IsSelectedYoutuberInteractable())
		{
			return;
		}
		base.ClickedObject(world);
		if (!canDoClick)
		{
			return;
		}
		List<UICircularMenu.MenuData> list = new List<UICircularMenu.MenuData>();
		list.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("OA_Play"), 0));
		OutlineObject component = GetComponent<OutlineObject>();
		// The tutorial outline is cleared as soon as the menu opens, before any choice.
		if (component.isTutorialed)
		{
			component.DisableTutorialOutline();
		}
		UISpawner.CreateMenu(world, list.ToArray(), OnActionClicked, this);
	}

	private void OnActionClicked(int index)
	{
		NotClickedObject();
		// -1 means the menu was dismissed; 0 is the only entry offered.
		if (index != -1 && index == 0)
		{
			Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Recreativa, Game.instance.player[0], this));
		}
	}
}
