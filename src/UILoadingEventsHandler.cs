using UnityEngine;


public class UILoadingEventsHandler : MonoBehaviour
{
	public UILoading loading;

	/// <summary>
	/// Forwards an animation event to the loading screen, invoking its callback if one is set.
	/// </summary>
	public void EventAnimationLogoFinish() {
	
		if (loading.callback != null)
			loading.callback.Invoke();
	}
}
