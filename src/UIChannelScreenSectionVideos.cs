/*
 * Lists the videos VideoMaker.GetVideosDone returns for the channel when called with 25, one box
 * each. The list is rebuilt at most once per game day unless force_update is set. Gamepad
 * navigation is reset on every call, whether or not the list was rebuilt.
 */
using System.Collections.Generic;
using DAO;
using UnityEngine;

public class UIChannelScreenSectionVideos : UIChannelScreenSection
{
	public GameObject boxVideoPrefab;
	public Transform videosContainer;
	public UIGenericScreen parent;
	public GameObject resolve_strike_pad_info;
	public GameObject DetailsText ;

	public long last_day_update=-1;

	private Channel channel;
	
	private void DeleteChildren(Transform t)
	{
		List<GameObject> children = new List<GameObject>();
		foreach (Transform child in t)
		{
			children.Add(child.gameObject);
		}
		
		// Only active children are destroyed, and only at the end of the frame; inactive ones stay
		// under the container.
		children.ForEach(child => { if(child.activeSelf)Destroy(child); });
	}
	
	
	public override void FillData(Channel _channel)
	{
		
		DetailsText.SetActive(true);
		
		long cur_day= (long)Engine.Get().current_day;
		
		if(cur_day!=last_day_update	||force_update)	{
			
			channel = _channel;
			DeleteChildren(videosContainer);
			// The parent screen is registered as UIController's last popup before the boxes
			// receive the resolve popup.
			UIController.instance.lastPopup=parent;
			Videos videos = VideoMaker.GetVideosDone(channel.Id,25);
			foreach (Video video in videos)
			{
				UIBoxVideo box = GetVideoBoxItem();
				box.Init (video, UIController.instance.popup_resolve,parent, resolve_strike_pad_info, DetailsText);
			}
			
			last_day_update=cur_day;
			force_update=false;
		}

		if(GamepadGUIController.instance!=null){
			GamepadGUIController.instance.ResetPanel();
		}else{
			Debug.LogError("GamepadGUIController NULL! en "+this.gameObject.name);
		}
		
	}
	
	private UIBoxVideo GetVideoBoxItem()
	{
		GameObject boxObject = GameObject.Instantiate(boxVideoPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		boxObject.transform.SetParent(videosContainer,false);
		boxObject.SetActive(true);
		return boxObject.GetComponent<UIBoxVideo>();
	}
	
	
}
