/*
 * Handles arrow animation events. On the shot it shows a popup and damages the computer's tech
 * health based on a saved counter. It also shows and hides the game canvases and the arrow glass
 * objects, and plays named sounds. At the end it runs the callback passed to Init and destroys its
 * own object.
 */
using UnityEngine;
using DAO;

public class ArrowPrefabsEventListener : MonoBehaviour {

	private CallbackEnd callback;

	public PlayerSoundManager soundManager;

	public void Init(CallbackEnd _callback)
	{
		callback = _callback;
	}

	public delegate void CallbackEnd();

	/// <summary>
	/// The callback runs before Destroy, so it can still reach this object; without an Init call it
	/// is skipped.
	/// </summary>
	public void OnAnimationFinished()
	{
		if(callback != null)
		{
			callback();
		}
		Destroy(gameObject);
	}

    public void OnAnimationArrowShoot() {
        int times = (int)Engine.Get().savegameData.Arrow_times;
        string lit_key = string.Empty;
        // The saved counter picks the popup text: 0 gives comment_arrow_1, 1 gives
        // comment_arrow_2, and 2 or more gives comment_arrow_3.
        if (times < 3) {
            lit_key = "comment_arrow_" + (times + 1);
        } else {
            lit_key = "comment_arrow_3";
        }
        AssetsLoader.MyImage image = AssetsLoader.Instance.GetImage("Store/Other/arrow_face");
        UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("comment_arrow_title"), LocaleManager.getLiteral(lit_key), image.sprite, null, 0f, false);

        ///kill tech
        TComputer pc = (Game.instance.tObjects.Find(o => o is TComputer)) as TComputer;
        // Without a computer the method returns before the counter increments, so the next shot
        // shows the same text again.
        if (pc == null) return;

        // Health is loaded before the lookup and saved after the change. Health above 30 becomes
        // 30 when the counter is 0, or 15 when it is 1; health of 30 or less, or a counter above
        // 2, sets it to 0.
        pc.initHealthStatus();
        if (Game.instance.GetEngine().techHealth.objects[pc.GetUniqueID()] > 30 && Engine.Get().savegameData.Arrow_times <= 2)
        {
            //disk fail
            if (Engine.Get().savegameData.Arrow_times == 0)
                Game.instance.GetEngine().techHealth.objects[pc.GetUniqueID()] = 30;
            else if (Engine.Get().savegameData.Arrow_times == 1)
                Game.instance.GetEngine().techHealth.objects[pc.GetUniqueID()] = 15;
        }
        else
        {
            Game.instance.GetEngine().techHealth.objects[pc.GetUniqueID()] = 0;
        }
        Engine.Get().savegameData.Arrow_times++;
        pc.saveNewHealthStatus();
    }

	public void OnAudioEvent(string name)
	{
		Debug.Log("On audio event "+name);
		soundManager.playSoundDelay(name, 0, true);
	}

	public void OnHideUI(){
		// Disabling Canvas components rather than their objects hides the game UI while its
		// objects and scripts stay active; OnShowUI turns them back on.
		Canvas[] cs = UIController.instance.uiGame.GetComponentsInChildren<Canvas>();
		foreach(Canvas c in cs){
			c.enabled = false;
		}
	}

	public void OnShowUI(){
		Canvas[] cs = UIController.instance.uiGame.GetComponentsInChildren<Canvas>();
		foreach(Canvas c in cs){
			c.enabled = true;
		}
	}

    public void RemoveGlass() {
        if (Game.instance.glassArrow != null) {
            foreach (GameObject go in Game.instance.glassArrow) {
                go.SetActive(false);
            }
        }
    }

    public void ShowGlass() {
        if (Game.instance.glassArrow != null) {
            foreach (GameObject go in Game.instance.glassArrow) {
                go.SetActive(true);
            }
        }
    }

}
