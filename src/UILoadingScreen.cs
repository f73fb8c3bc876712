/*
 * Loading screen whose transitions finish at once: after the base transition starts, any given
 * callback runs immediately.
 */
using UnityEngine;

public class UILoadingScreen : UIGenericScreen {

	public override void In(UIGenericScreen.delegate_InFinished callback)
	{
		base.In (callback);
				
		if(callback != null)
			callback ();
	}
	
	public override void Out(UIGenericScreen.delegate_OutFinished callback)
    {
		base.Out (callback);
		
		if(callback != null)
			callback ();
	}
}
