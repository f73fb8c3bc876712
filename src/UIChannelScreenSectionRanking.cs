/*
 * Shows a ranking of the channels returned by ChannelDAO.getRankingChannels, one box per channel.
 * It is rebuilt at most once per game day unless force_update is set. Boxes are cached by youtuber
 * id and reused across refreshes. A refresh hides every cached box, and the coroutine then
 * reactivates and reorders those whose youtuber still has a controller. It fills them one after
 * another before revealing the list.
 */
using System.Collections;
using System.Collections.Generic;
using DAO;
using UnityEngine;

public class UIChannelScreenSectionRanking : UIChannelScreenSection
{
	public GameObject boxRankingPrefab;
	public Transform rankingContainer;
	public GameObject boxLoading;

	/// <summary>
	/// Cache of ranking boxes keyed by youtuber id, created on the first refresh.
	/// </summary>
	private Dictionary<long, UIBoxRanking> rankingBoxes;
	
	public long last_day_update=-1;

	
	/// <summary>
	/// Hides the cached boxes instead of destroying them; the transform argument is not used.
	/// </summary>
	private void DeleteChildren(Transform t)
	{
		foreach (UIBoxRanking box in rankingBoxes.Values)
		{	
			if(box.gameObject.activeSelf)
				box.gameObject.SetActive(false);
		}
	}
	
	
	public override void FillData(Channel _channel)
	{
		long cur_day= (long)Engine.Get().current_day;

		if(cur_day!=last_day_update ||force_update)	{


			Debug.Log("UPDATE RANKING!! "+ force_update +" "+cur_day+" "+last_day_update);
			
			if(rankingBoxes==null)
				rankingBoxes = new Dictionary<long, UIBoxRanking>();
			DeleteChildren(rankingContainer);
			
			
			// The list stays hidden behind the loading box until the coroutine has filled every
			// entry (it may do so at once, so it starts after them).
			rankingContainer.gameObject.SetActive(false);
			boxLoading.SetActive(true);
			StartCoroutine(cFillRankingItems());
			force_update=false;
			last_day_update=cur_day;
		}

	}

	private IEnumerator cFillRankingItems()
	{

		
		List<Channel> channels = ChannelDAO.getRankingChannels();
		for (int i = 0; i < channels.Count; i++)
		{		
			YoutuberController yt = YoutuberDAO.GetYoutuberController(channels[i].Id_youtuber);
			if( yt != null ){
				UIBoxRanking box = GetRankingBoxItem( yt.GetID() );
				box.gameObject.SetActive(true);
				// Sibling order follows list order. The rank passed to Init is the list position
				// plus one, so a skipped channel leaves its rank number unused.
				box.transform.SetSiblingIndex(i);
				yield return StartCoroutine( box.Init(i + 1,yt,channels[i]) );
			}else{
				Debug.Log("falta="+ channels[i].Id_youtuber);
			}
		}
		
		boxLoading.SetActive(false);
		rankingContainer.gameObject.SetActive(true);

		if(GamepadGUIController.instance!=null){
			GamepadGUIController.instance.ResetPanel();
		}else{
			Debug.LogError("GamepadGUIController NULL! en "+this.gameObject.name);
		}

	}
	
	/// <summary>
	/// Returns the cached box for this youtuber, or instantiates one under the container and caches
	/// it. New boxes stay inactive until the caller activates them.
	/// </summary>
	private UIBoxRanking GetRankingBoxItem(long youtuberID)
	{
		if( rankingBoxes.ContainsKey(youtuberID) ){
			return rankingBoxes[youtuberID];
		}
		
		GameObject boxObject = GameObject.Instantiate(boxRankingPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		boxObject.transform.SetParent(rankingContainer,false);
		UIBoxRanking box = boxObject.GetComponent<UIBoxRanking>();
		rankingBoxes.Add(youtuberID,box);
		return box;
	}
	
}
