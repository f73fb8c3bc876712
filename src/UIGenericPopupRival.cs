/*
 * Shows a popup with a rendered portrait of the youtuber from the popup data, plus its title and
 * description, and hides the title's parent object when the title is empty. In calls
 * OnAnimationInEnded right away. Out invokes the stored callback with true, then clears it, hides
 * the object and releases the portrait's render texture.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIGenericPopupRival : UIGenericPopup {
	
	public Text textTitle;
	public Text textDes;
	public RawImage imagePerson;
    public Animator animator;
	public GameObject content;
	private YoutuberController yc;

    public int renderTextureId = 0;

	private float timeToHide;

	public void Show(UIGenericPopup.Data _data)
	{
		imagePerson.enabled = false;
		yc = _data.youtuber;
		UIController.instance.GetPersonRender(yc, new RealtimeCharacterGenerator.OnComplete(delegate(RenderTexture rt, int id)
            {
                imagePerson.enabled = true;
                imagePerson.texture = rt;
                renderTextureId = id;
            }));

		textTitle.text = _data.title;
		textDes.text = _data.des;
		callbackResult = _data.callbackResult;

		if (string.IsNullOrEmpty (_data.title)) {
			textTitle.transform.parent.gameObject.SetActive (false);
		} else {
			textTitle.transform.parent.gameObject.SetActive (true);
		}

		In(null, callbackResult );
	}

	public override void In(delegate_InFinished callback = null, delegate_Result _callbackResult = null)
	{
		// Passes the field rather than the parameter, so the callback stored in Show is what base
		// receives.
		base.In( null, callbackResult );
		OnAnimationInEnded ();
	
	        content.SetActive(true);
	}
	public override void Out(delegate_OutFinished callback = null)
	{
		SoundManager.playSound("people_popup_exit");
		base.Out(callback);
		 if (callbackResult != null)
        {
            callbackResult(true);
        }
        callbackResult = null;
		gameObject.SetActive (false);
		imagePerson.enabled = false;
        RealtimeCharacterGenerator.Instance.Release(renderTextureId);
	}

	protected override void OnDisable(){
		base.OnDisable ();
	}

	public void OnButtonClose()
	{
		Out();
    }
	void DelayedOut ()
	{
		if (isVisible)
			Out ();
	}
}
