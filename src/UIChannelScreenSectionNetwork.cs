/*
 * Shows a channel's network section in one of two modes. The first is a list of every network, one
 * box per network with join controls. The second is a view of the network the channel belongs to,
 * with its members, monthly conditions and stats. FillData enables the section only when the
 * current house index is at least 3, then calls FillPanel. FillPanel rereads the channel's
 * membership row through NetworkDAO, always rebuilds the list, and then may switch to the network
 * view. Joining is reported back from each network box through networkJoined. Leaving goes through
 * a confirm popup that marks the membership banned, charges a fee and fires an update event.
 */
using System.Collections;
using System.Collections.Generic;
using DAO;
using UnityEngine;
using UnityEngine.UI;

public class UIChannelScreenSectionNetwork : UIChannelScreenSection
{
	public GameObject panelList;
	public GameObject panelNetwork;
	public GameObject panelNoNetworksUnlocked;
	public GameObject PADBox;

	public GameObject panelListButton;
	public GameObject panelAbandonNetworkButton;
	public GameObject panelListJoinButton;
	public GameObject panelListViewNetworkButton;
	public GameObject YourNetWorkButton;


	public GameObject boxNetworkPrefab;
	public Transform networksContainer;
	private Channel channel;
	/// <summary>
	/// Membership row of the current channel, or null when it has none; it is read again on every
	/// FillPanel call.
	/// </summary>
	private Network_user netuser;



	public GameObject boxMemberPrefab;
	public Transform membersContainer;

	[Header("Network data")]
	public Image icon;
	public Text title;
	public Sprite[] network_icons;
	public Text cpm;
	public Text strike_protection;
	public GameObject events;
	public GameObject encargos;
	public GameObject cond_views;
	public Text cond_views_num;
	public GameObject cond_subs;
	public Text cond_subs_num;
	public GameObject cond_events;
	public Text cond_events_num;
	public GameObject cond_encargos;
	public Text cond_encargos_num;

	[Header("Network stats")]
	public Text stats_views;
	public Text stats_subs;
	public Text stats_videos;
	public Text stats_money;

	/// <summary>
	/// Removes the handlers added in OnEnable, so Alt1 and Alt2 reach this section only while it is
	/// enabled.
	/// </summary>
	void OnDisable()
	{
		InputEventManager.OnAlt1 -= ButtonAbandonarNetwork;
		InputEventManager.OnAlt2 -= ButtonBackToList;
	}


	void OnEnable()
	{
		InputEventManager.OnAlt1 += ButtonAbandonarNetwork;
		InputEventManager.OnAlt2 += ButtonBackToList;
	}



	private void DeleteChildren(Transform t)
	{
		// Children are collected first so the transform is not changed while it is being
		// enumerated.
		List<GameObject> children = new List<GameObject>();
		foreach (Transform child in t)
		{
			children.Add(child.gameObject);
		}

		// DestroyImmediate removes the old boxes at once, so they are never mixed with the boxes
		// rebuilt right after. Inactive children are left in place.
		children.ForEach(child => { if(child.activeSelf)GameObject.DestroyImmediate(child); });
	}
	
	
	public override void FillData(Channel _channel)
	{

		channel = _channel;
		netuser=NetworkDAO.GetNetworkChannel(channel.Id);
		
		int curHouse = Engine.Get().current_house;
		// Networks open only from house index 3 upward; below that only the locked notice is
		// shown.
		if(curHouse>=3)
		{
			panelNoNetworksUnlocked.SetActive(false);

			PADBox.SetActive (true);


			// A channel without a membership gets the list, and a member gets its network view.
			FillPanel(netuser==null);
		
		}else{
			panelNoNetworksUnlocked.SetActive(true);

			if(PADBox!=null)PADBox.SetActive (false);

		}



		if(netuser!=null)
			YourNetWorkButton.SetActive(true);
		else
			YourNetWorkButton.SetActive(false);

	}


	/// <summary>
	/// The membership is read again here because joining or leaving may have changed it since the
	/// last fill. The list is always rebuilt first, and then replaced by the network view when the
	/// view is asked for and a membership row exists.
	/// </summary>
	public void FillPanel(bool list_panel)
	{
		netuser=NetworkDAO.GetNetworkChannel(channel.Id);
		if(!list_panel && netuser==null)list_panel=true;

		FillListPanel();
		if(!list_panel)FillNetworkPanel();
	}


	private void FillListPanel()
	{

		panelList.SetActive(true);
		panelNetwork.SetActive(false);
		panelListButton.SetActive(false);
		panelAbandonNetworkButton.SetActive(false);

		DeleteChildren(networksContainer);
		Networks networks = NetworkDAO.GetNetworks();
		// Gamepad focus starts on the first box. It moves to the box of the network the channel is
		// actively in (not banned) when there is one.
		GameObject firstObject=null;
		for (int i = 0; i < networks.Count; i++)
		{
			GameObject nob=createNetwork(networks[i],i);
			if(firstObject==null)
				firstObject=nob;

			if(netuser!=null && netuser.Banned==0 &&  networks[i].Id==netuser.Id_network){
				firstObject=nob;
			}
		}

		GamepadGUIController.instance.ResetPanel();
		StartCoroutine( Utils.DelayedFunction ( () =>
			{
				GamepadGUIController.instance.SetFirstItem(firstObject.GetComponent<UIBoxNetwork>().buttonJoin);
			}, 0f) );


	}

	
	private void FillNetworkPanel()
	{
		panelList.SetActive(false);
		panelNetwork.SetActive(true);
		panelListButton.SetActive(true);
		panelAbandonNetworkButton.SetActive(true);
		
		DeleteChildren(membersContainer);
		Network_users memberships = NetworkDAO.GetNetworkMembers(netuser.Id_network);
		for (int i = 0; i < memberships.Count; i++)
		{
			// Each coroutine instantiates its box before its first yield, so boxes appear in
			// member order even though the fills run side by side and may finish in any order.
			StartCoroutine( cFillMemberItem(memberships[i],i) );
		}
		
		Network net = NetworkDAO.GetNetwork(netuser.Id_network);
		title.text = net.Name;
		// Network ids serve as 1-based indexes into network_icons, so id 1 takes element 0.
		icon.sprite = network_icons[net.Id-1];
		cpm.text = LocaleManager.formatMoney(net.Cpm, 0);
		strike_protection.text = net.Strike_protection + "%";
		
		events.SetActive(net.Events>0);
		encargos.SetActive(net.Encargos>0);

		// Each condition row appears only when the network sets a positive monthly threshold. It
		// shows the channel's count for the month over that threshold.
		if(net.Cond_views_month>0)
		{
			cond_views.SetActive(true);
			cond_views_num.text = LocaleManager.formatNumberShort(netuser.Month_views,0) +" / "+ LocaleManager.formatNumberShort(net.Cond_views_month,0);
		}else{
			cond_views.SetActive(false);
		}
		if(net.Cond_events_month>0)
		{
			cond_events.SetActive(true);
			cond_events_num.text = LocaleManager.formatNumberShort(netuser.Month_events,0)     +" / "+ LocaleManager.formatNumberShort(net.Cond_events_month,0);
		}else{
			cond_events.SetActive(false);
		}
		if(net.Cond_encargos_month>0)
		{
			cond_encargos.SetActive(true);
			cond_encargos_num.text = LocaleManager.formatNumberShort(netuser.Month_encargos,0) +" / "+ LocaleManager.formatNumberShort(net.Cond_encargos_month,0);
		}else{
			cond_encargos.SetActive(false);
		}

		// Monthly totals for the whole network, returned in the shape of a membership row.
		Network_user monthstats =NetworkDAO.GetNetworkStats(net.Id);
		stats_views.text =LocaleManager.formatNumberShort(monthstats.Month_views);
		stats_subs.text = LocaleManager.formatNumberShort(monthstats.Month_subs);
		stats_videos.text = LocaleManager.formatNumberShort(monthstats.Month_videos);
		stats_money.text = LocaleManager.formatMoneyShort(monthstats.Month_money);


		GamepadGUIController.instance.ResetPanel();

	}
	
	IEnumerator cFillMemberItem(Network_user user, int i)
	{
		UIBoxMember box = GetMemberBoxItem(i);
		yield return StartCoroutine( box.Fill(i+1, user) );
	}

	private UIBoxMember GetMemberBoxItem(int i)
	{
		GameObject boxObject = GameObject.Instantiate(boxMemberPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		boxObject.transform.SetParent(membersContainer,false);
		boxObject.SetActive(true);
		return boxObject.GetComponent<UIBoxMember>();
	}


	private GameObject createNetwork(Network net, int i)
	{
		
		GameObject boxObject = GameObject.Instantiate(boxNetworkPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		boxObject.transform.SetParent(networksContainer,false);
		boxObject.SetActive(true);
		
		boxObject.GetComponent<UIBoxNetwork>().Fill(net, channel, netuser,networkJoined, panelListJoinButton, panelListViewNetworkButton);

		// The box index is appended to the join button's name, giving each box's button a distinct
		// name.
		boxObject.GetComponent<UIBoxNetwork>().buttonJoin.name = "ButtonFalta"+i;


		return  boxObject;
		
		
	}


	/// <summary>
	/// Callback handed to every network box. After a join it asks for the network view, and
	/// FillPanel falls back to the list if no membership row is found.
	/// </summary>
	private void networkJoined()
	{
		FillPanel(false);
		
		if(netuser!=null)
			YourNetWorkButton.SetActive(true);
		else
			YourNetWorkButton.SetActive(false);

	}



	private void ButtonBackToList()
	{
		Debug.Log ("back to list");
		// Alt2 only acts while the network view is shown.
		if (!panelNetwork.activeSelf)
						return;
		FillPanel(true);

	}

	public void ButtonAbandonarNetwork()
	{
		Debug.Log ("abandonar");

		if (!panelNetwork.activeSelf)
						return;

		int moneyMulta=0;
		string multa=string.Empty;
		// The fee is 5000 when the network has encargos, else 2000 when it has events, else none.
		// The amount is added to the confirm text only when it is positive.
		Network net = DAOExcel.Network.getByid(netuser.Id_network);
		if(net.Encargos==1)
			moneyMulta=5000;
		else if(net.Events==1)
			moneyMulta=2000;

		multa=LocaleManager.getLiteral("_confirm_abandon_network");
		if(moneyMulta>0)
			multa+=" " +	LocaleManager.getLiteral("_confirm_change_network_indemnizacion", "money", LocaleManager.formatMoney(moneyMulta,0) ) ;




		UIController.instance.ShowConfirmPopup(multa, LocaleManager.getLiteral("_aceptar"),LocaleManager.getLiteral("_cancelar"), (ok)=> 
		                                       {
			if (ok)
			{
				// The membership row is kept but marked banned with the current day. A banned row
				// also stops the list from focusing this network.
				netuser.Banned=1;
				netuser.Date_banned= Engine.Get().current_day;					
				netuser.Save();
				if(moneyMulta>0)
					Engine.Get().SpendMoney(moneyMulta);
				FillPanel(true);
				Debug.Log("lanzamos un evento de refresh de la net");

				EventUpdateNewNetwork myEvent = new EventUpdateNewNetwork();
				EventMessagingManager.TriggerEvent(myEvent);
				YourNetWorkButton.SetActive(false);
			}

		});

	}

}
