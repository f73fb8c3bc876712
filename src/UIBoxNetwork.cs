/*
 * Shows one network offer for the player's channel and drives the list panel's join and view
 * buttons for it. Fill must run first: it stores the network, channel, membership record, callback
 * and the two panel buttons, writes the network's figures, hides each monthly condition that is
 * zero, and works out the banned state and the card's opacity. OnEntrando and OnSaliendo then
 * switch the panel buttons. OnJoinButton either runs the callback for a current member or asks
 * NetworkDAO to join.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBoxNetwork : MonoBehaviour 
{
	public Image icon;
	public Text title;
	public Text cpm;
	public Text strike_protection;
    public GameObject events;
	public GameObject encargos;

	public Text req_subs;
	public Text req_message;

	public GameObject cond_views;
	public Text cond_views_num;
	public GameObject cond_subs;
	public Text cond_subs_num;
	public GameObject cond_events;
	public Text cond_events_num;
	public GameObject cond_encargos;
	public Text cond_encargos_num;

	public Button buttonJoin;
	public CanvasGroup vanishEffect;

	public GameObject accessData;
	public GameObject bannedData;
	public GameObject yourNetworkBox;


	DAO.Network net;
	DAO.Channel channel;
	DAO.Network_user netuser;

	public delegate void OnNetworkJoined();
	OnNetworkJoined callback;

	bool banned;

	GameObject panelListJoinButton;
	GameObject panelListViewNetworkButton;

	public void OnEntrando()
	{
		// A record with Banned equal to 0 counts as membership, so the view button shows;
		// otherwise the join button needs enough subscribers and no ban recorded by Fill.
		if(netuser!=null && netuser.Banned==0)
		{
			panelListViewNetworkButton.SetActive(true);
			panelListJoinButton.SetActive(false);
		}
		else if(channel.Subscribers>=net.Req_min_subs && !banned)
		{
			panelListViewNetworkButton.SetActive(false);
			panelListJoinButton.SetActive(true);
		}
		else
		{
			panelListViewNetworkButton.SetActive(false);
			panelListJoinButton.SetActive(false);
		}
	}

	public void OnSaliendo()
	{
		panelListViewNetworkButton.SetActive(false);
		panelListJoinButton.SetActive(false);
	}

	public void Fill(DAO.Network _net,DAO.Channel _channel,DAO.Network_user _netuser,OnNetworkJoined _callback,GameObject _panelListJoinButton,GameObject _panelListViewNetworkButton)
	{		
		net = _net;
		channel = _channel;
		callback = _callback;
		netuser = _netuser;

		panelListJoinButton = _panelListJoinButton;
		panelListViewNetworkButton = _panelListViewNetworkButton;

		title.text = net.Name;

		icon.sprite=NetworkDAO.GetNetworkSprite(_net);

		cpm.text=LocaleManager.formatMoney(net.Cpm);
		strike_protection.text=net.Strike_protection+"%";

		if(net.Events>0)
			events.SetActive(true);
		else
			events.SetActive(false);

		if(net.Encargos>0)
			encargos.SetActive(true);
		else
			encargos.SetActive(false);

		if(net.Cond_views_month>0)
		{
			cond_views_num.text=LocaleManager.formatNumberShort((float)net.Cond_views_month);
			cond_views.SetActive(true);
		}
		else
		{
			cond_views_num.text="-";
			cond_views.SetActive(false);
		}

		if(net.Cond_events_month>0)
		{
			cond_events_num.text=LocaleManager.formatNumberShort((float)net.Cond_events_month);
			cond_events.SetActive(true);
		}
		else
		{
			cond_events_num.text="-";
			cond_events.SetActive(false);
		}

		if(net.Cond_encargos_month>0)
		{
			cond_encargos_num.text=LocaleManager.formatNumberShort((float)net.Cond_encargos_month);
			cond_encargos.SetActive(true);
		}
		else
		{
			cond_encargos_num.text="-";
			cond_encargos.SetActive(false);
		}

		// The displayed count uses ChannelDAO.total_subscribers, while the join checks compare
		// against channel.Subscribers.
		req_subs.text = LocaleManager.formatNumberShort((float)ChannelDAO.total_subscribers)+" / "+LocaleManager.formatNumberShort((float)net.Req_min_subs);

		// Replaces the netuser passed in with a lookup that also returns banned records, so the
		// argument only matters up to this point.
		netuser=NetworkDAO.GetNetworkChannelEvenIfBanned(net.Id,channel.Id);
		accessData.SetActive(true);
		bannedData.SetActive(false);
		yourNetworkBox.SetActive(false);
		banned=false;

		if(netuser!=null && netuser.Banned>0)
		{
			banned=true;
			accessData.SetActive(false);
			bannedData.SetActive(true);
		}

		// Full opacity needs no record, enough subscribers and a current_house of at least 3. A
		// member gets the your-network box instead, and every other case, banned ones included, is
		// dimmed to half. For example, no record and enough subscribers but house 2 gives 0.5.
		if(netuser==null && channel.Subscribers>=net.Req_min_subs &&
		   Engine.Get().current_house>=3)
		{
			vanishEffect.alpha=1;
		}
		else if(netuser!=null && netuser.Banned==0)
		{
			accessData.SetActive(false);
			bannedData.SetActive(false);
			yourNetworkBox.SetActive(true);
			vanishEffect.alpha=1;
		}
		else
		{
			vanishEffect.alpha=0.5f;
		}
	}

	public void OnJoinButton()
	{		
		if(netuser!=null && netuser.Banned==0)
		{
			if (callback != null) {		
				callback ();
			}
		}
		else if(channel.Subscribers>=net.Req_min_subs && !banned)
		{
			NetworkDAO.JoinNetwork(channel.Id_youtuber, channel.Id,net.Id,callback);
		}
	}
}
