/*
 * Shows an information popup with a rendered portrait of the player character and a localized
 * title and description. Show hides the portrait until the asynchronous render callback supplies
 * the texture and its id. Out releases that id, so the portrait's render texture is held from Show
 * until Out.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGenericPopupInfo : UIGenericPopup
{
    
	public enum InfoKeyPoint
	{
		Shop,Creativity,Work,MiniGame,EditorVideo,Fridge,Closet,State,ChannelInfo,ChannelArchives,ChannelPopular,Events,Exam, Course, Options, InfoPC
	}

	public Text textTitle;
	public Text textDes;
	public RawImage imagePerson;
	public Animator animator;
	/// <summary>
	/// Set by the render callback in Show and passed to Release in Out.
	/// </summary>
	int renderTextureId = 0;

	private float timeToHide;

	void OnDisable()
	{
		base.OnDisable();
	}
	public void Show(UIGenericPopup.Data _data)
	{
		imagePerson.enabled = false;
		UIController.instance.GetPersonRender(Narrativa.GetOldMeController(), new RealtimeCharacterGenerator.OnComplete(delegate (RenderTexture rt, int id) {
			imagePerson.enabled = true;
			imagePerson.texture = rt;
			renderTextureId = id;
		}));
		// Only the key suffix comes from the data; title "Shop" shows the literals of
		// "info_title_Shop" and "info_desc_Shop".
		textTitle.text = LocaleManager.getLiteral("info_title_" + _data.title);
		textDes.text = LocaleManager.getLiteral("info_desc_" + _data.title);
		In();
	}


	public override void In(delegate_InFinished callback=null, delegate_Result _callbackResult=null)
	{
		base.In();
		animator.Play("in", 0, 0);
	}
	public override void Out(delegate_OutFinished callback=null)
	{
		SoundManager.playSound("people_popup_exit");
		base.Out();

		animator.Play("out", 0, 0);
		imagePerson.enabled = false;
		RealtimeCharacterGenerator.Instance.Release(renderTextureId);
	}
	public void OnButtonClose()
	{
			Out();
	}
	void DelayedOut()
	{
		if (isVisible)
			Out();
	}
}
