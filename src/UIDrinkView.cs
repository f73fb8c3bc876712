/*
 * Drink panel reusing the topping view's progress bar, with an empty per-frame update.
 */
using UnityEngine;

public class UIDrinkView : UIToppingView, IUIView
{
	public override void CustomUpdate(float dt) { }
}
