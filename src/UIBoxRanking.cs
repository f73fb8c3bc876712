/*
 * Fills one ranking row and can be run again on the same row. The youtuber, photo, friendship
 * record and channel-type icon are set only on the first Init, while the channel name, position,
 * movement arrows, network badge and counts are rewritten on every call. Each call also saves the
 * new position in the youtuber's data, so the next call's arrows compare against it.
 */
using UnityEngine;
using System.Collections;
using DAO;
using UnityEngine.UI;

public class UIBoxRanking : MonoBehaviour {

	public Text number;
	public Text nombre;
	public Text nombreCanal;
	public Image avatar;
	public Text numViews;
	public Text numSubs;

	public GameObject dontNetworkGo;
	public GameObject networkTitle;
	public Image networkIcon;
	public Text networkName;
	public Sprite[] network_icons;
	public GameObject arrowUp;
	public GameObject arrowDown;

	public Image channelTypeIcon;
	public Sprite[] channelTypeSprites;

	YoutuberController youtuber=null;
	DAO.Friend_data friendship;

	public Color highlightedColor;

	bool initialized = false;

	public IEnumerator Init(int num, YoutuberController y, DAO.Channel ch)
	{
		// Read before the stored value is overwritten below. A value of 0 means no earlier
		// position, so no arrow shows. For example, 5 before and 3 now gives the up arrow, while 3
		// before and 5 now gives the down arrow.
		long last_ranking_calculed = y.data.Last_ranking_calculed;

		if(!initialized)
		{
			youtuber = y;
			friendship = FriendData.GetByYoutuber (youtuber.GetID());	
			nombre.text = y.name;
			Game.instance.youtubeGen.GetPhoto(youtuber, delegate(Sprite s, UnityEngine.Object d)
                {
				if(avatar!=null)
                    avatar.sprite = s;
                });

			// A type outside the sprite array leaves the icon as it was.
			if(ch.Type>=0 && ch.Type<channelTypeSprites.Length)
				channelTypeIcon.sprite=channelTypeSprites[ch.Type];

			initialized=true;
		}

		nombreCanal.text=ch.Name;
		int ranking = num;
		number.text = "# " + LocaleManager.formatNumberShort((float)ranking);

		if(y.data.Last_ranking_calculed!=ranking)
		{
			y.data.Last_ranking_calculed=ranking;
			y.Save();
		}


		if(last_ranking_calculed==0)
		{
			arrowUp.SetActive(false);
			arrowDown.SetActive(false);
		}
		else if(last_ranking_calculed>ranking)
		{
			arrowUp.SetActive(true);
			arrowDown.SetActive(false);
		}
		else if(last_ranking_calculed<ranking)
		{
			arrowUp.SetActive(false);
			arrowDown.SetActive(true);
		}
		else
		{
			arrowUp.SetActive(false);
			arrowDown.SetActive(false);
		}

		Network_user network_channel=NetworkDAO.GetNetworkChannel(ch.Id);
		if(network_channel!=null)
		{
			dontNetworkGo.SetActive(false);
			networkTitle.SetActive(true);
			DAO.Network net=NetworkDAO.GetNetwork(network_channel.Id_network);

			networkIcon.gameObject.SetActive(true);
			// Icons are indexed by network id minus one, so network 1 uses element 0.
			networkIcon.sprite = network_icons[net.Id-1];	

			networkName.gameObject.SetActive(true);
			networkName.text = net.Name;

		}else
		{
			dontNetworkGo.SetActive(true);
			networkTitle.SetActive(false);
			networkIcon.gameObject.SetActive(true);			
			networkName.gameObject.SetActive(false);			
		}



		numSubs.text=LocaleManager.formatNumberShortDigits((float)ch.Subscribers,0,4);
		numViews.text=LocaleManager.formatNumberShortDigits((float)ch.Views,0,5);

		yield break;
	}

	public void ButtonAddSocial()
	{
		Game.instance.GetEngine().npc.PerformAction(null,null,FriendData.EFriendActions.FollowFB, null,friendship,PlayerTalkState.ETalkSubject.None,1);
	}
	public void ButtonVerPerfil()
	{
		Game.instance.ShowProfile(youtuber);
	}
}
